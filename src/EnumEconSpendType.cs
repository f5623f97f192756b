/// <summary>
/// What currency was spent on (for the economy records).
/// </summary>
public enum EnumEconSpendType
{
	BUY_GACHA,
	PLAY_LEVEL,
}
