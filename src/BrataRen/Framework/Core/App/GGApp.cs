using UnityEngine;

namespace BrataRen.Framework.Core.App
{
	public static class GGApp
	{
		/// <summary>
		/// The version of the running app (e.g. "1.2.3").
		/// </summary>
		public static string AppVersion
		{
			get { return Application.version; }
		}
	}
}
