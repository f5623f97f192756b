// Stand-in for the UniRate plugin (asks the player to rate the app): each launch counts a use; from
// usesUntilPrompt uses a prompt is due unless this version was rated or declined or the player asked to be
// reminded later. State is kept in PlayerPrefs; NetworkAvailable lets a test or run take the network away.
using UnityEngine;

public class UniRate : MonoBehaviour
{
	public enum Error
	{
		BundleIdDoesNotMatchAppStore,
		AppStoreIDNotFound,
		AppNotFoundOnAppStore,
		NotTheLatestVersion,
		NetworkError
	}

	public delegate void OnUniRateFaildDelegate(Error error);
	public event OnUniRateFaildDelegate OnUniRateFaild;

	public delegate void OnPromptedForRatingDelegate();
	public event OnPromptedForRatingDelegate OnPromptedForRating;

	private const string k_usesCountKey = "UniRate.usesCount";
	private const string k_ratedVersionKey = "UniRate.ratedVersion";
	private const string k_declinedVersionKey = "UniRate.declinedVersion";
	private const string k_remindLaterKey = "UniRate.remindLater";

	public static bool NetworkAvailable = true;

	public int usesUntilPrompt = 10;

	private static UniRate s_instance;

	public static UniRate Instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject obj = new GameObject("UniRate");
				DontDestroyOnLoad(obj);
				s_instance = obj.AddComponent<UniRate>();
			}
			return s_instance;
		}
	}

	public int usesCount
	{
		get { return PlayerPrefs.GetInt(k_usesCountKey, 0); }
	}

	public bool ratedThisVersion
	{
		get { return PlayerPrefs.GetString(k_ratedVersionKey, string.Empty) == Application.version; }
	}

	public bool declinedThisVersion
	{
		get { return PlayerPrefs.GetString(k_declinedVersionKey, string.Empty) == Application.version; }
	}

	public bool declinedAnyVersion
	{
		get { return PlayerPrefs.GetString(k_declinedVersionKey, string.Empty) != string.Empty; }
	}

	public bool waitingByRemindLater
	{
		get { return PlayerPrefs.GetInt(k_remindLaterKey, 0) != 0; }
	}

	public bool RatingDelegateSet
	{
		get { return OnPromptedForRating != null; }
	}

	void Awake()
	{
		PlayerPrefs.SetInt(k_usesCountKey, usesCount + 1);
		PlayerPrefs.Save();
	}

	public bool ShouldPromptForRating()
	{
		return !ratedThisVersion && !declinedThisVersion && !waitingByRemindLater && usesCount >= usesUntilPrompt;
	}

	public void PromptIfNetworkAvailable()
	{
		if (!NetworkAvailable)
		{
			Debug.Log("[UniRate] No network, not prompting");
			if (OnUniRateFaild != null)
			{
				OnUniRateFaild(Error.NetworkError);
			}
			return;
		}
		PromptForRating();
	}

	// The game's own prompt when it set one (OnPromptedForRating), else the plugin's dialog.
	public void PromptForRating()
	{
		if (OnPromptedForRating != null)
		{
			OnPromptedForRating();
		}
		else
		{
			Debug.Log("[UniRate] Rate prompt shown");
		}
	}

	// Opens the store's rating page; this version counts as rated.
	public void OpenRatePage()
	{
		Debug.Log("[UniRate] Opening rate page for version " + Application.version);
		PlayerPrefs.SetString(k_ratedVersionKey, Application.version);
		PlayerPrefs.SetInt(k_remindLaterKey, 0);
		PlayerPrefs.Save();
	}

	// Answers of the rate prompt, sent by name as the plugin's dialog does.
	void UniRateUserDeclinedPrompt()
	{
		Debug.Log("[UniRate] Player declined to rate version " + Application.version);
		PlayerPrefs.SetString(k_declinedVersionKey, Application.version);
		PlayerPrefs.SetInt(k_remindLaterKey, 0);
		PlayerPrefs.Save();
	}

	void UniRateUserWantRemind()
	{
		Debug.Log("[UniRate] Player asked to be reminded later");
		PlayerPrefs.SetInt(k_remindLaterKey, 1);
		PlayerPrefs.Save();
	}
}
