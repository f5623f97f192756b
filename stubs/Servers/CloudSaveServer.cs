// Stand-in for the platform cloud save service (the signed-in account's cloud storage of a save
// game). Static and in memory; one save per account, kept as bytes (JSON strings go in and out as
// UTF-8). AccountId is the account the device is signed in to (null: not signed in); Available
// switches the service off to simulate it being unreachable. Reset() empties it.
using System;
using System.Collections.Generic;
using System.Text;

public static class CloudSaveServer
{
	public static bool Available = true;
	public static string AccountId = "player-1";

	private static readonly Dictionary<string, byte[]> s_saves = new Dictionary<string, byte[]>();

	public static void Reset()
	{
		s_saves.Clear();
		Available = true;
		AccountId = "player-1";
	}

	/// <summary>
	/// Stores the account's save, replacing the one before. False when the service is unavailable.
	/// </summary>
	public static bool TryUploadBytes(string i_accountId, byte[] i_data)
	{
		if (!Available)
		{
			return false;
		}
		s_saves[i_accountId] = (byte[])i_data.Clone();
		return true;
	}

	/// <summary>
	/// The account's save, or null when it has none. False when the service is unavailable.
	/// </summary>
	public static bool TryDownloadBytes(string i_accountId, out byte[] o_data)
	{
		o_data = null;
		if (!Available)
		{
			return false;
		}
		byte[] data;
		if (s_saves.TryGetValue(i_accountId, out data))
		{
			o_data = (byte[])data.Clone();
		}
		return true;
	}

	public static bool TryUpload(string i_accountId, string i_json)
	{
		return TryUploadBytes(i_accountId, Encoding.UTF8.GetBytes(i_json));
	}

	public static bool TryDownload(string i_accountId, out string o_json)
	{
		byte[] data;
		bool ok = TryDownloadBytes(i_accountId, out data);
		o_json = data == null ? null : Encoding.UTF8.GetString(data);
		return ok;
	}
}
