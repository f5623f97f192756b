using System;
using Newtonsoft.Json;

namespace BrataRen.Framework.Services.GameBackend
{
	/// <summary>Base of the module requests: their fields are sent, the callbacks stay on the game side.</summary>
	public abstract class GBSRequest<TResponse>
	{
		[JsonIgnore]
		public Action<TResponse> OnSuccess;

		[JsonIgnore]
		public Action<GameBackendServiceException> OnError;

		protected GBSRequest(Action<TResponse> i_onSuccess, Action<GameBackendServiceException> i_onError)
		{
			OnSuccess = i_onSuccess;
			OnError = i_onError;
		}
	}
}
