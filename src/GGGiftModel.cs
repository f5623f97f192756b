/// <summary>
/// Links a gift to a player and the request key it came from; values are stored unchecked.
/// </summary>
public class GGGiftModel
{
	public string PlayerId;
	public string GiftId;
	public string GiftRequestKey;

	/// <summary>
	/// Initializes a new instance of the <see cref="GGGiftModel"/> class.
	/// </summary>
	/// <param name="i_playerId">I player identifier.</param>
	/// <param name="i_giftId">Current giftId</param>
	public GGGiftModel(string i_playerId,string i_giftId,string i_giftRequestKey)
	{
		this.PlayerId = i_playerId;
        this.GiftId = i_giftId;
		this.GiftRequestKey = i_giftRequestKey;
	}
}
