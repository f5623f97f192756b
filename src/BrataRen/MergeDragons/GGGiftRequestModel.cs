/*
 * Gift request that adds a gift identifier to the base sender, recipient and key.
 */
using BrataRen.Framework;

namespace BrataRen.MergeDragons
{
	public class GGGiftRequestModel : GGBaseRequestModel
	{
		public string GiftID;

		public GGGiftRequestModel( GGUserModel i_from , GGUserModel i_to , string i_requestKey , string i_giftID) : base ( i_from , i_to , i_requestKey )
		{
			this.GiftID = i_giftID;
		}
	
	}
}
