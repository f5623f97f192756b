using System;
using Newtonsoft.Json.Linq;

namespace BrataRen.Framework.Services.GameBackend.LiveEvent
{
	/// <summary>Backend calls of live events.</summary>
	public class LiveEventGBSModule
	{
		/// <summary>Hands the live event running now to i_onSuccess, null when there is none.</summary>
		public void GetCurrentLiveEvent(Action<LiveEventRO> i_onSuccess, Action<GameBackendServiceException> i_onError)
		{
			GameBackend.Call("GetCurrentLiveEvent", null,
				(JObject i_answer) => i_onSuccess(i_answer["LiveEvent"].Type == JTokenType.Null ? null : i_answer["LiveEvent"].ToObject<LiveEventRO>()),
				i_onError);
		}
	}
}
