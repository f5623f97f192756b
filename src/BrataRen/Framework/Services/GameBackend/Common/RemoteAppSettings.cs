namespace BrataRen.Framework.Services.GameBackend.Common
{
	/// <summary>The live store version and whether older versions must update.</summary>
	public class RemoteAppSettings
	{
		public string CurrentVersion;
		public bool ForceUpdate;
	}
}
