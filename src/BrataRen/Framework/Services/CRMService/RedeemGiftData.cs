namespace BrataRen.Framework.Services.CRMService
{
	/// <summary>
	/// One gift entry from the CRM server. Status is "WAITING" until it has been granted.
	/// </summary>
	public class RedeemGiftData
	{
		public string ID;
		public string Product;
		public int Amount;
		public string Status;
	}
}
