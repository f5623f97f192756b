using System;

namespace BrataRen.Framework.Services.CRMService
{
	public interface ICRMService
	{
		/// <summary>
		/// Redeems a promo code: its gifts are granted, then i_onSuccess runs; a code the CRM
		/// server does not accept runs i_onError.
		/// </summary>
		void RedeemPromoCode(string i_code, Action i_onSuccess, Action i_onError);

		/// <summary>
		/// Grants the gifts waiting for this player on the CRM server.
		/// </summary>
		void RedeemGift(Action i_onSuccess, Action i_onError);
	}
}
