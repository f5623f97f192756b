using System;

namespace BrataRen.Framework.Services.GameBackend
{
	/// <summary>
	/// An error answered by the game backend, with its code (503 while the backend is unavailable,
	/// 401 before sign-in, 404 for something unknown, 400/403/409 for a refused request).
	/// </summary>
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
