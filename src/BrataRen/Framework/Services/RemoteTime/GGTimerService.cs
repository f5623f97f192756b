using System;
using Newtonsoft.Json.Linq;
using BrataRen.Framework.Services.GameBackend;

namespace BrataRen.Framework.Services.RemoteTime
{
	/// <summary>
	/// Keeps the difference between the backend's clock and the device's, so times the game
	/// measures follow server time rather than the device clock.
	/// </summary>
	public class GGTimerService : AbstractService
	{
		/// <summary>Server time minus local time, in whole seconds; 0 until the backend answers.</summary>
		public double RemoteLocalTimeDelta { get; private set; }

		/// <summary>Called after each update of the remote time.</summary>
		public event Action RemoteTimeUpdated;

		public GGTimerService() : base("TimerService")
		{
		}

		public override void Start()
		{
			UpdateRemoteTime();
		}

		/// <summary>Asks the backend for its time; on failure the last known difference stays.</summary>
		public void UpdateRemoteTime()
		{
			GameBackend.GameBackend.Call("GetServerTime", null,
				(JObject i_answer) => {
					long serverTime = (long)i_answer["ServerTime"];
					long deltaSeconds = (long)Math.Round((serverTime - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()) / 1000.0);
					RemoteLocalTimeDelta = deltaSeconds;
					logger.Info("Remote time updated, server minus local: " + RemoteLocalTimeDelta + " s");
					if (RemoteTimeUpdated != null)
					{
						RemoteTimeUpdated();
					}
				},
				(GameBackendServiceException i_error) => {
					logger.Info("Remote time update failed, keeping " + RemoteLocalTimeDelta + " s: " + i_error.Message);
				});
		}

		public void RemoveAllListeners()
		{
			RemoteTimeUpdated = null;
		}
	}
}
