using UnityEngine;

namespace BrataRen.MergeDragons
{
	public static class GGAppRateUtils
	{
		/// <summary>
		/// Only the iOS store offers a review sheet inside the app; elsewhere rating goes through
		/// the store page.
		/// </summary>
		public static bool SupportsInsideAppReview()
		{
			return Application.platform == RuntimePlatform.IPhonePlayer;
		}
	}
}
