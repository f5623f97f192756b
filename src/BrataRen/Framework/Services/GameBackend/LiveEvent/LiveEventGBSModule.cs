using System;
using Newtonsoft.Json.Linq;

namespace BrataRen.Framework.Services.GameBackend.LiveEvent
{
	/// <summary>
	/// Backend calls of live events: the event running now.
	/// </summary>
	public class LiveEventGBSModule
	{
		/// <summary>
		/// Hands the current live event to i_onSuccess, or null when there is none.
		/// </summary>
		public void GetCurrentLiveEvent(Action<LiveEventRO> i_onSuccess, Action<GameBackendServiceException> i_onError)
		{
			GameBackend.Call("GetCurrentLiveEvent", null,
				(JObject i_answer) => {
					JToken liveEvent = i_answer["LiveEvent"];
					if (i_onSuccess != null)
					{
						i_onSuccess((liveEvent == null || liveEvent.Type == JTokenType.Null) ? null : liveEvent.ToObject<LiveEventRO>());
					}
				},
				i_onError);
		}
	}
}
