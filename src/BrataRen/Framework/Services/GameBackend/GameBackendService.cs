using System;
using System.Collections.Generic;
using UnityEngine;
using BrataRen.Framework.Core.EventSystem;
using BrataRen.Framework.Services.GameBackend.Common;
using BrataRen.Framework.Services.GameBackend.LiveEvent;
using Stubs.Servers;

namespace BrataRen.Framework.Services.GameBackend
{
	/// <summary>Signs the device's player in when it starts (again once the backend is back), then dispatches "ggevent-gbs-auth-success"; hands out the modules.</summary>
	public class GameBackendService : AbstractService
	{
		// The device's id, kept locally so the same player signs in on every launch.
		private const string k_deviceIdKey = "gbs_device_id";

		private readonly Dictionary<Type, object> m_modules = new Dictionary<Type, object>();

		public GameBackendService() : base("GameBackendService")
		{
			m_modules[typeof(CommonGBSModule)] = new CommonGBSModule();
			m_modules[typeof(LiveEventGBSModule)] = new LiveEventGBSModule();
		}

		/// <summary>Signed in and reachable; after a failed sign-in it signs in again once the backend answers.</summary>
		public bool IsAvailable
		{
			get
			{
				if (GameBackend.PlayerId == null && GameBackendServer.Available)
				{
					Start();
				}
				return GameBackend.IsAvailable;
			}
		}

		public T GetModule<T>() where T : class
		{
			object module;
			return m_modules.TryGetValue(typeof(T), out module) ? (T)module : null;
		}

		public override void Start()
		{
			string deviceId = PlayerPrefs.GetString(k_deviceIdKey, string.Empty);
			if (string.IsNullOrEmpty(deviceId))
			{
				deviceId = Guid.NewGuid().ToString("N");
				PlayerPrefs.SetString(k_deviceIdKey, deviceId);
				PlayerPrefs.Save();
			}
			GameBackend.SignIn(deviceId,
				() => {
					logger.Info("Signed in as " + GameBackend.PlayerId);
					EventDispatcher.DispatchEvent("ggevent-gbs-auth-success");
				},
				(GameBackendServiceException i_error) => logger.Info("Sign-in failed, backend features are off: " + i_error.Message));
		}
	}
}
