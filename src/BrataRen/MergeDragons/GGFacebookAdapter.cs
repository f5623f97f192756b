using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Facebook.Unity;
using BrataRen.Framework.Services;

namespace BrataRen.MergeDragons
{
	/// <summary>
	/// Wraps the Facebook SDK for the game: initialises it and sends app requests (friend invites).
	/// Reached through GGServices.GetFacebookAdapter().
	/// </summary>
	public class GGFacebookAdapter : AbstractService
	{
		public GGFacebookAdapter() : base(null)
		{
		}

		public override void Awake()
		{
			if (!FB.IsInitialized)
			{
				FB.Init();
			}
		}

		/// <summary>
		/// Opens the app request dialog. The success callback gets the ids the request went to; a
		/// cancelled dialog calls neither callback.
		/// </summary>
		public void SendAppRequest(string i_message, IEnumerable<string> i_to, IEnumerable<object> i_filters, IEnumerable<string> i_excludeIds, int? i_maxRecipients, Action<List<string>> i_successCallback, Action i_errorCallback)
		{
			Debug.Log("[Facebook] App request: " + i_message);
			FB.AppRequest(i_message, i_to, i_filters, i_excludeIds, i_maxRecipients, string.Empty, string.Empty, (IAppRequestResult i_result) => {
				if (!string.IsNullOrEmpty(i_result.Error))
				{
					Debug.Log("[Facebook] App request failed: " + i_result.Error);
					if (i_errorCallback != null)
					{
						i_errorCallback();
					}
				}
				else if (i_result.Cancelled)
				{
					Debug.Log("[Facebook] App request cancelled");
				}
				else
				{
					List<string> ids = i_result.To.ToList();
					Debug.Log("[Facebook] App request sent to " + string.Join(", ", ids));
					if (i_successCallback != null)
					{
						i_successCallback(ids);
					}
				}
			});
		}
	}
}
