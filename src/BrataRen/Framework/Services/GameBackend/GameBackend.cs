using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Stubs.Servers;
using UnityEngine;
using BrataRen.MergeDragons.Server;

namespace BrataRen.Framework.Services.GameBackend
{
	/// <summary>
	/// The game's connection to the backend: the signed-in player, whether the backend answers,
	/// and the calls (each request goes out as JSON, each answer comes back as JSON and is handed
	/// to the success or the error callback). The backend is the stand-in GameBackendServer.
	/// </summary>
	public static class GameBackend
	{
		public static readonly MDSocialGBSModule MDSocialModule = new MDSocialGBSModule();

		/// <summary>The signed-in player, null before sign-in.</summary>
		public static string PlayerId { get; private set; }

		/// <summary>Signed in, and the connection to the backend is up.</summary>
		public static bool IsAvailable
		{
			get { return PlayerId != null && GameBackendServer.Available; }
		}

		public static void SignIn(string i_deviceId, Action i_onSuccess, Action<GameBackendServiceException> i_onError)
		{
			JObject answer = JObject.Parse(GameBackendServer.SignIn(i_deviceId));
			GameBackendServiceException error = ErrorOf(answer);
			if (error != null)
			{
				PlayerId = null;
				Debug.Log("[GameBackend] SignIn failed: " + error.Message);
				if (i_onError != null)
				{
					i_onError(error);
				}
				return;
			}
			PlayerId = (string)answer["PlayerId"];
			Debug.Log("[GameBackend] SignIn ok: player " + PlayerId + " tag " + (string)answer["PlayerTag"]);
			if (i_onSuccess != null)
			{
				i_onSuccess();
			}
		}

		/// <summary>
		/// Sends one call for the signed-in player and hands the answer, read as TResponse, to
		/// i_onSuccess, or the error to i_onError.
		/// </summary>
		public static void Call<TResponse>(string i_operation, object i_request, Action<TResponse> i_onSuccess, Action<GameBackendServiceException> i_onError)
		{
			string requestJson = JsonConvert.SerializeObject(i_request ?? new object());
			JObject answer = JObject.Parse(GameBackendServer.Send(i_operation, PlayerId, requestJson));
			GameBackendServiceException error = ErrorOf(answer);
			if (error != null)
			{
				Debug.Log("[GameBackend] " + i_operation + " failed: " + error.Message);
				if (i_onError != null)
				{
					i_onError(error);
				}
				return;
			}
			Debug.Log("[GameBackend] " + i_operation + " ok");
			if (i_onSuccess != null)
			{
				i_onSuccess(answer.ToObject<TResponse>());
			}
		}

		private static GameBackendServiceException ErrorOf(JObject i_answer)
		{
			if (i_answer["Error"] == null)
			{
				return null;
			}
			return new GameBackendServiceException((string)i_answer["Error"], (int?)i_answer["Code"] ?? 0);
		}
	}
}
