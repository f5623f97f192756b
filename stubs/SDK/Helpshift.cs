// Stand-in for the Helpshift SDK (in-app customer support): install() sets it up; here it logs that.
using UnityEngine;

namespace Helpshift
{
	public class HelpshiftSdk
	{
		private static readonly HelpshiftSdk s_instance = new HelpshiftSdk();

		public static HelpshiftSdk getInstance()
		{
			return s_instance;
		}

		public void install()
		{
			Debug.Log("[Helpshift] SDK installed");
		}
	}
}
