using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Stubs.Servers;
using UnityEngine;
using BrataRen.MergeDragons.Server;

namespace BrataRen.Framework.Services.GameBackend
{
	/// <summary>
	/// The connection to the backend (the stand-in GameBackendServer): the signed-in player and the calls,
	/// each sent as JSON and answered as JSON to the success or the error callback.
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
			PlayerId = null;
			Answer("SignIn", GameBackendServer.SignIn(i_deviceId), (JObject i_answer) => {
				PlayerId = (string)i_answer["PlayerId"];
				i_onSuccess();
			}, i_onError);
		}

		public static void Call<TResponse>(string i_operation, object i_request, Action<TResponse> i_onSuccess, Action<GameBackendServiceException> i_onError)
		{
			Answer(i_operation, GameBackendServer.Send(i_operation, PlayerId, JsonConvert.SerializeObject(i_request ?? new object())), i_onSuccess, i_onError);
		}

		private static void Answer<TResponse>(string i_operation, string i_answerJson, Action<TResponse> i_onSuccess, Action<GameBackendServiceException> i_onError)
		{
			JObject answer = JObject.Parse(i_answerJson);
			if (answer["Error"] != null)
			{
				GameBackendServiceException error = new GameBackendServiceException((string)answer["Error"], (int)answer["Code"]);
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
	}
}
