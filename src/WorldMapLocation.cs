/*
 * Drives one level node of the world map. The node reads its level data from LevelDataManager by
 * id and picks which id is active. It decides whether it is open and sets its markers to match.
 * Init must run first: it stores the start position, takes the challenge id from level data when
 * none is set, and for a camp on the V2 map sets the lock from WorldMapManager. Clicks reach
 * WorldMapManager only while the node is open.
 */
using System.Collections.Generic;
using BrataRen.MergeDragons;
using UnityEngine;

/// <summary>A level node of the world map; its challenge level is the active one once the regular one is won.</summary>
public class WorldMapLocation : MonoBehaviour
{
	public string m_levelID;
	public string m_challengeLevelID = string.Empty;
	public List<WorldMapLocation> m_unlocks = new List<WorldMapLocation>();

	public GameObject m_lockedObj;
	public GameObject m_unlockedObj;
	public GameObject m_completedObj;
	public GameObject m_goalStarsObj;
	public UILabel m_inProgressLabel;
	public GameObject m_newlyCompletedParticlesPrefab;

	[HideInInspector]
	public Vector3 m_originalPosition;

	private bool m_locked = false;

	public LevelData m_regularLevelData
	{
		get { return LevelDataManager.LevelData[m_levelID]; }
	}

	public string ActiveLevelID
	{
		get
		{
			// All three conditions must hold; e.g. a completed regular level with an empty
			// challenge id still plays its regular id.
			if (!string.IsNullOrEmpty(m_challengeLevelID) && MergeDragonsAppConfig.CHALLENGE_LEVELS_ENABLED && m_regularLevelData.EverCompleted)
			{
				return m_challengeLevelID;
			}
			return m_levelID;
		}
	}

	public LevelData ActiveLevelData
	{
		get { return LevelDataManager.LevelData[ActiveLevelID]; }
	}

	public bool IsCamp
	{
		get { return m_regularLevelData.IsAHomeArea; }
	}

	public bool IsSecret
	{
		get { return m_regularLevelData.IsSecret; }
	}

	/// <summary>Open as its level data says; a secret level once played; the V2 camp once its towers fall.</summary>
	public bool Unlocked
	{
		get
		{
			if (DEBUG.UnlockAllLevels)
			{
				return true;
			}
			// m_locked is set only by Init for a V2 camp or by ToggleLockedState. It overrides the
			// level data, but not the debug unlock flag checked above.
			if (m_locked)
			{
				return false;
			}
			if (IsSecret)
			{
				// A secret level counts as open once it is completed or once a save file exists
				// for its regular id.
				return m_regularLevelData.EverCompleted || Level.LevelSaveFileExists(m_levelID);
			}
			return m_regularLevelData.IsUnlocked;
		}
	}

	public void Init()
	{
		m_originalPosition = transform.position;
		if (string.IsNullOrEmpty(m_challengeLevelID))
		{
			m_challengeLevelID = m_regularLevelData.ChallengeLevelID;
		}
		if (IsCamp && Game.WorldMapV2)
		{
			m_locked = !Singleton<WorldMapManager>.Instance.isWorldMapV2CampUnlocked;
		}
		UpdateElementVisibility();
	}

	/// <summary>Closed levels are hidden (the locked V2 camp shows its lock).</summary>
	public void UpdateElementVisibility()
	{
		// A closed node stays active only when it is a camp held by m_locked, so its lock graphic
		// can show.
		gameObject.SetActive(Unlocked || (IsCamp && m_locked));
		m_lockedObj.SetActive(m_locked);
		m_unlockedObj.SetActive(Unlocked);
		m_completedObj.SetActive(ActiveLevelData.EverCompleted);
		m_goalStarsObj.SetActive(!Game.WorldMapV2 || Singleton<WorldMapManager>.Instance.AreAllTowersDestroyed("star"));
		// Camps never show the label; other nodes show it while a save exists for the active id,
		// whether that is the challenge id or the regular one.
		m_inProgressLabel.gameObject.SetActive(!IsCamp && Level.LevelSaveFileExists(ActiveLevelID));
	}

	public void ToggleLockedState(bool locked)
	{
		m_locked = locked;
		m_lockedObj.SetActive(locked);
		// Unlike UpdateElementVisibility, this leaves the node's active state and its other
		// markers as they are.
		m_unlockedObj.SetActive(Unlocked);
		Debug.Log("[Map] " + m_levelID + (locked ? " locked" : " unlocked"));
	}

	public void HideInProgressText()
	{
		m_inProgressLabel.gameObject.SetActive(false);
	}

	public void AddNewlyCompletedParticles()
	{
		GameObject fx = Instantiate(m_newlyCompletedParticlesPrefab);
		fx.transform.parent = transform;
		fx.transform.localPosition = Vector3.zero;
		Debug.Log("[Map] " + m_levelID + " newly completed");
	}

	private void OnClick()
	{
		if (Unlocked)
		{
			Singleton<WorldMapManager>.Instance.LevelClicked(this);
		}
	}
}
