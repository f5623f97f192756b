/*
 * Holds the sender, recipient and request key that friend and gift requests share.
 */
namespace BrataRen.MergeDragons
{
	
	public abstract class GGBaseRequestModel
	{
		public GGUserModel From;
		public GGUserModel To;
		public string RequestKey;

		protected GGBaseRequestModel( GGUserModel i_from , GGUserModel i_to , string i_requestKey)
		{
			this.From = i_from;
			this.To = i_to;
			this.RequestKey = i_requestKey;
		}

	}
}
