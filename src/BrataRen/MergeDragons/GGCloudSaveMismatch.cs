using System;
using System.Collections.Generic;

namespace BrataRen.MergeDragons
{
	/// <summary>
	/// A cloud save that differs from the one this device last synced: made by another device (or
	/// an earlier install). Resolved through GGCloudSaveManager.UseCloudSave or KeepLocalSave.
	/// </summary>
	public class GGCloudSaveMismatch
	{
		public readonly DateTime cloudSaveTime;
		public readonly Dictionary<string, string> cloudFiles;

		public GGCloudSaveMismatch(DateTime i_cloudSaveTime, Dictionary<string, string> i_cloudFiles)
		{
			cloudSaveTime = i_cloudSaveTime;
			cloudFiles = i_cloudFiles;
		}
	}
}
