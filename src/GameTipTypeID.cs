/// <summary>Game tips shown once; each value is also its tome tip's ID.</summary>
public enum GameTipTypeID
{
    Tip_DragonBook,
}
