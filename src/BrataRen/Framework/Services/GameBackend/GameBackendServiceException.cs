using System;

namespace BrataRen.Framework.Services.GameBackend
{
	/// <summary>An error answered by the backend: 503 unavailable, 401 not signed in, 404 unknown, 400/403/409 refused.</summary>
	public class GameBackendServiceException : Exception
	{
		public int ErrorCode { get; private set; }

		public GameBackendServiceException(string i_message, int i_errorCode) : base(i_message)
		{
			ErrorCode = i_errorCode;
		}

		public override string ToString()
		{
			return "GameBackendServiceException(" + ErrorCode + "): " + Message;
		}
	}
}
