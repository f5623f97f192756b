/// <summary>Where a floating text appears relative to the object it belongs to.</summary>
public enum TextAppearLocationID
{
    Above,
    Right
}
