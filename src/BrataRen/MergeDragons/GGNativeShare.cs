using UnityEngine;

namespace BrataRen.MergeDragons
{
	/// <summary>
	/// Opens the device's share sheet with a text, e.g. the friend invite message.
	/// </summary>
	public static class GGNativeShare
	{
		public static void Share(string i_text)
		{
			Debug.Log("[Share] " + i_text);
			new NativeShare().SetText(i_text).Share();
		}
	}
}
