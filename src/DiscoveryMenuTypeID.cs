/// <summary>
/// Which header the chain menu shows: a fresh discovery or plain chain info.
/// </summary>
public enum DiscoveryMenuTypeID
{
	Discovery,
	ChainInfo
}
