/// <summary>How AudioManager picks the clip of a sound bundle.</summary>
public enum BundlePlayTypeID
{
    Random
}
