using System.Collections.Generic;

/// <summary>
/// A timed bundle offer: its store product, what it holds and how long it is offered.
/// </summary>
public class BundleData
{
	public string id;
	public string productId;
	public List<string> itemIds = new List<string>();
	public int secondsRemaining;
}
