// Stand-in for the Facebook Unity SDK (namespace Facebook.Unity): SDK init and the app request
// (invite friends) dialog. The dialog's answer is the device side: a test or run picks the friends
// with SetNextAppRequestRecipients; with nobody picked the dialog is cancelled. Every request is
// recorded in AppRequests.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public interface IAppRequestResult : IResult
	{
		string RequestID { get; }
		IEnumerable<string> To { get; }
	}

	/// <summary>One app request as the SDK received it.</summary>
	public class AppRequestRecord
	{
		public string Message;
		public List<string> To;
		public string Data;
		public string Title;
	}

	public static class FB
	{
		private class AppRequestResult : IAppRequestResult
		{
			public string Error { get; set; }
			public bool Cancelled { get; set; }
			public string RawResult { get; set; }
			public string RequestID { get; set; }
			public IEnumerable<string> To { get; set; }
		}

		private static List<string> s_nextRecipients;
		private static int s_requestCount;

		public static bool IsInitialized { get; private set; }

		public static readonly List<AppRequestRecord> AppRequests = new List<AppRequestRecord>();

		public static void Init(Action onInitComplete = null)
		{
			IsInitialized = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		/// <summary>Device side: the friends the player picks in the next app request dialog.</summary>
		public static void SetNextAppRequestRecipients(params string[] ids)
		{
			s_nextRecipients = new List<string>(ids);
		}

		public static void Reset()
		{
			IsInitialized = false;
			s_nextRecipients = null;
			s_requestCount = 0;
			AppRequests.Clear();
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

				if (recipients == null || recipients.Count == 0)
				{
					result.Cancelled = true;
					result.RawResult = "{\"cancelled\":true}";
				}
				else
				{
					s_requestCount++;
					result.RequestID = s_requestCount.ToString();
					result.To = recipients;
					result.RawResult = "{\"request\":\"" + result.RequestID + "\",\"to\":\"" + string.Join(",", recipients) + "\"}";
					AppRequests.Add(new AppRequestRecord { Message = message, To = recipients, Data = data, Title = title });
				}
			}

			if (callback != null)
			{
				callback(result);
			}
		}
	}
}
