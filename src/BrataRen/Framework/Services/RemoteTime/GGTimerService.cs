using System;
using Newtonsoft.Json.Linq;
using BrataRen.Framework.Services.GameBackend;

namespace BrataRen.Framework.Services.RemoteTime
{
	/// <summary>Keeps the backend's clock minus the device's, so the game's timers follow server time.</summary>
	public class GGTimerService : AbstractService
	{
		/// <summary>Server time minus local time, in whole seconds; 0 until the backend answers.</summary>
		public double RemoteLocalTimeDelta { get; private set; }

		public event Action RemoteTimeUpdated;

		public GGTimerService() : base("TimerService")
		{
		}

		public override void Start()
		{
			UpdateRemoteTime();
		}

		/// <summary>Asks the backend for its time; on failure the last difference stays.</summary>
		public void UpdateRemoteTime()
		{
			GameBackend.GameBackend.Call("GetServerTime", null,
				(JObject i_answer) => {
					RemoteLocalTimeDelta = (long)Math.Round(((long)i_answer["ServerTime"] - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()) / 1000.0);
					logger.Info("Server minus local time: " + RemoteLocalTimeDelta + " s");
					if (RemoteTimeUpdated != null)
					{
						RemoteTimeUpdated();
					}
				},
				null);
		}

		public void RemoveAllListeners()
		{
			RemoteTimeUpdated = null;
		}
	}
}
