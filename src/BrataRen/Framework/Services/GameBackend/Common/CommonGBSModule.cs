/*
 * Wraps the backend's GetApplicationSettings call, which sends the app id and hands the answer to
 * i_onSuccess as RemoteAppSettings.
 */
using System;

namespace BrataRen.Framework.Services.GameBackend.Common
{
	/// <summary>Backend calls common to every app.</summary>
	public class CommonGBSModule
	{
		public void GetApplicationSettings(string i_appId, Action<RemoteAppSettings> i_onSuccess, Action<GameBackendServiceException> i_onError)
		{
			GameBackend.Call("GetApplicationSettings", new { AppId = i_appId }, i_onSuccess, i_onError);
		}
	}
}
