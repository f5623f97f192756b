// Stand-in for the Helpshift SDK (in-app customer support). install() sets the SDK up for the
// app; here it records that it was installed and logs it.
using UnityEngine;

namespace Helpshift
{
	public class HelpshiftSdk
	{
		private static HelpshiftSdk s_instance;

		public bool IsInstalled { get; private set; }

		public static HelpshiftSdk getInstance()
		{
			if (s_instance == null)
			{
				s_instance = new HelpshiftSdk();
			}
			return s_instance;
		}

		public void install()
		{
			IsInstalled = true;
			Debug.Log("[Helpshift] SDK installed");
		}
	}
}
