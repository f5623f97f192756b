// Stand-in for the Facebook Unity SDK (namespace Facebook.Unity): init and the app request (invite friends)
// dialog, in which the player picks the friends set with SetNextAppRequestRecipients (none: cancelled).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result);

	public interface IAppRequestResult
	{
		string Error { get; }
		bool Cancelled { get; }
		IEnumerable<string> To { get; }
	}

	public static class FB
	{
		private class AppRequestResult : IAppRequestResult
		{
			public string Error { get; set; }
			public bool Cancelled { get; set; }
			public IEnumerable<string> To { get; set; }
		}

		private static List<string> s_nextRecipients;

		public static bool IsInitialized { get; private set; }

		public static void Init(Action onInitComplete = null)
		{
			IsInitialized = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		public static void SetNextAppRequestRecipients(params string[] ids)
		{
			s_nextRecipients = new List<string>(ids);
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			AppRequestResult result = new AppRequestResult();
			if (!IsInitialized)
			{
				result.Error = "You must call FB.Init before AppRequest";
			}
			else
			{
				// Given recipients are sent to directly; otherwise the player picks in the dialog.
				List<string> recipients = (to != null) ? to.ToList() : s_nextRecipients;
				s_nextRecipients = null;
				result.Cancelled = recipients == null || recipients.Count == 0;
				result.To = recipients;
			}

			if (callback != null)
			{
				callback(result);
			}
		}
	}
}
