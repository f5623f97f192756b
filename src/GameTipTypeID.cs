/// <summary>
/// Game tips shown once, at the moment the feature they explain first appears. Each value is also
/// the ID of its tip in the tome tip table.
/// </summary>
public enum GameTipTypeID
{
    Tip_DragonBook,
}
