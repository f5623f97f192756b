using System.Collections.Generic;

namespace BrataRen.Framework.Services.CRMService
{
	/// <summary>
	/// The game's part of redeeming: turns gift entries into in-game grants and tells whether
	/// anything was granted.
	/// </summary>
	public interface ICRMServiceRedeemGiftImpl
	{
		bool CompleteRedeem(List<RedeemGiftData> i_redeemedGifts);
	}
}
