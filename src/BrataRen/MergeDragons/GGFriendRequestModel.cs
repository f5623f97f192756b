/*
 * Friend request that adds a source string and an integer status to the base sender, recipient and
 * key.
 */
using BrataRen.Framework;

namespace BrataRen.MergeDragons
{
	public class GGFriendRequestModel : GGBaseRequestModel
	{
		public string FriendSource;
		public int FriendRequestStatus;

		public GGFriendRequestModel( GGUserModel i_from , GGUserModel i_to , string i_requestKey , string i_friendSource , int i_friendRequestStatus ) : base ( i_from , i_to , i_requestKey )
		{
			this.FriendSource = i_friendSource;
			this.FriendRequestStatus = i_friendRequestStatus;
		}

	}
}
