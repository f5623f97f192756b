/// <summary>Colours of the floating info texts.</summary>
public enum InfoTextColorID
{
    Green
}
