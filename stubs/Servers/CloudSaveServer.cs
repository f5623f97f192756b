// Stand-in for the platform cloud save service (the signed-in account's cloud copy of a save game): one
// save per account, in memory. AccountId is the signed-in account (null: none); Available false simulates
// the service being unreachable.
using System.Collections.Generic;

public static class CloudSaveServer
{
	public static bool Available = true;
	public static string AccountId = "player-1";

	private static readonly Dictionary<string, string> s_saves = new Dictionary<string, string>();

	public static void Reset()
	{
		s_saves.Clear();
		Available = true;
		AccountId = "player-1";
	}

	// Stores the account's save, replacing the one before; false when the service is unavailable.
	public static bool TryUpload(string i_accountId, string i_json)
	{
		if (Available)
		{
			s_saves[i_accountId] = i_json;
		}
		return Available;
	}

	// The account's save (null when it has none); false when the service is unavailable.
	public static bool TryDownload(string i_accountId, out string o_json)
	{
		o_json = null;
		if (!Available)
		{
			return false;
		}
		s_saves.TryGetValue(i_accountId, out o_json);
		return true;
	}
}
