/// <summary>
/// Why currency was earned (for the economy records).
/// </summary>
public enum EnumEconEarnType
{
	CRM_CODE_REDEEM,
	STORE_PURCHASE,
	DAILY_PASS,
}
