/*
 * Runs the world map scene. At Awake it collects the active level locations and links each one to
 * the locations of its child levels. On the V2 map it also builds the four groups of zomblin
 * towers from static per-type counts. Start places the pawn, camp arrow and friend avatars, then
 * replays a first-time level completion, which fires a pulse that arms the next tower of that
 * level's type. Taps caught in Update wear a tower down over three hits, and the destroy sequence
 * counts it and plays the unlock once a whole group is cleared. On the V2 map Init must run before
 * Awake, because tower setup reads the static counts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using BrataRen.MergeDragons;
using BrataRen.MergeDragons.Components;
using I2.Loc;


/// <summary>
/// Reached through Singleton&lt;WorldMapManager&gt;.Instance by the static save, load and
/// level-entry methods below, so those need a live map scene except where Exists is checked.
/// </summary>
public class WorldMapManager : Singleton<WorldMapManager>
{
	public CameraManager cameraManager;
	public BoxCollider2D boundsCollider;

	public GameObject kalasShip;
	public GameObject markerPawn;
	public GameObject levelContainer;
	public GameObject friendNodePrefab;
	public GameObject kalaRescuePrefab;
	public GameObject campUnlockFxPrefab;
	public GameObject zomblinTowerArrowPrefab;
	public GameObject zomblinTowerPulsePrefab;
	public GameObject zomblinTowerTapFxPrefab;
	public GameObject zomblinTowerPulseHitFxPrefab;

	/// <summary>
	/// Each array is ordered the way its towers fall. Startup hides the first N towers when N are
	/// destroyed, and a pulse arms index N when N are active, so array order is unlock order.
	/// </summary>
	public Component_ZomblinTower[] campZomblinTowers;
	public Component_ZomblinTower[] chestZomblinTowers;
	public Component_ZomblinTower[] starZomblinTowers;
	public Component_ZomblinTower[] kalaZomblinTowers;
	public Component_LevelLootChest_InWorld levelLootChest;

	/// <summary>
	/// Built in InitZomblinTowers only on the V2 map, keyed by the type of each array's first
	/// tower. The rest of the class looks up "camp", "levelrewards", "star" and "kala", so those
	/// must be the four types, and every tower helper assumes the V2 map.
	/// </summary>
	private Dictionary<string, Component_ZomblinTower[]> zomblinTowers;
	/// <summary>
	/// Per tower type, how many towers a level pulse has armed, which is also the index of the next
	/// tower to arm. Because it is static, counts raised during a session outlive the scene until
	/// Init rebuilds them.
	/// </summary>
	private static Dictionary<string, int> zomblinTowersActiveByType;
	/// <summary>
	/// Per tower type, how many towers are destroyed. Startup hides that many towers by index, so
	/// this count must not exceed the matching array length.
	/// </summary>
	private static Dictionary<string, int> zomblinTowersDestroyedByType;

	/// <summary>
	/// Set when a level is entered and written to the map save. An empty value means the pawn is
	/// not repositioned on load.
	/// </summary>
	[HideInInspector]
	public string mostRecentLevelId = string.Empty;

	private List<WorldMapLocation> worldMapLocations;
	private Dictionary<string, WorldMapLocation> worldMapLocationById;
	/// <summary>
	/// Keyed by ActiveLevelID, which friend data reports as a best level. Awake's ToDictionary
	/// throws if two active locations share an ID in either dictionary.
	/// </summary>
	private Dictionary<string, WorldMapLocation> worldMapLocationByActiveId;
	
	/// <summary>
	/// Time.time of the click that opened the current double-click window in LevelClicked.
	/// </summary>
	[HideInInspector]
	public float lastClickTime;
	/// <summary>
	/// Shared by new-level slides and pawn moves, so both finish together.
	/// </summary>
	private const float k_newLevelSlideOutAndPawnMoveSeconds = 0.75f;
	private const float k_DOUBLE_CLICK_TIME = 0.6f;
	/// <summary>
	/// Also reused as the punch-scale duration for newly shown levels and as the 1.5-unit lift of
	/// the pulse path's control points.
	/// </summary>
	private const float k_LEVEL_COMPLETION_DELAY = 1.5f;

    public bool IsCampHealing = false;

	/// <summary>
	/// True once every camp tower is destroyed. It reads zomblinTowers, so it is only valid on the
	/// V2 map after Awake.
	/// </summary>
	public bool isWorldMapV2CampUnlocked
	{
		get
		{
			return zomblinTowersDestroyedByType["camp"] >= zomblinTowers["camp"].Length;
		}
	}

	#region Public Static Methods
	
    /// <summary>
    /// Reads only the static counts, so it works without a map instance, but it compares against a
    /// fixed three rather than the kala array length. Init must have run.
    /// </summary>
    public static bool IsKalaRescued()
    {
		return zomblinTowersDestroyedByType["kala"] >= 3;
	}

	/// <summary>
	/// Creates both static counts from level data. Each level with a tower adds its tower type at
	/// zero, and each ever-completed one raises both active and destroyed by one. For example, two
	/// completed camp-tower levels give camp 2 active and 2 destroyed, so startup hides two towers
	/// and arms none.
	/// </summary>
	public static void Init()
	{
		zomblinTowersDestroyedByType = new Dictionary<string, int>();
		zomblinTowersActiveByType = new Dictionary<string, int>();
		foreach (LevelData level in LevelDataManager.LevelData.Values)
		{
			if (level.HasZomblinTower)
			{
				string zomblinTowerID = level.ZomblinTowerID;
				if (!zomblinTowersDestroyedByType.ContainsKey(zomblinTowerID))
				{
					zomblinTowersActiveByType.Add(zomblinTowerID, 0);
					zomblinTowersDestroyedByType.Add(zomblinTowerID, 0);
				}
				if (level.EverCompleted)
				{
					zomblinTowersActiveByType[zomblinTowerID]++;
					zomblinTowersDestroyedByType[zomblinTowerID]++;
				}
			}
		}
	}

	#endregion

	#region Monobehaviour Messages
	
	/// <summary>
	/// World-space extent of the map, taken from the bounds collider; Start hands it to the camera
	/// manager.
	/// </summary>
	public Bounds bounds
	{
		get
		{
			return boundsCollider.bounds;
		}
	}

	/// <summary>
	/// Towers are set up before the location scan so the chest, ship and Ezra HUD states match the
	/// restored counts. While reward towers remain, the world chest shows and the HUD chest is
	/// hidden. Only locations active right now are collected (GetComponentsInChildren with false),
	/// so inactive ones never enter any lookup.
	/// </summary>
	void Awake()
	{
		if (Game.WorldMapV2)
		{
			InitZomblinTowers();
			levelLootChest.gameObject.SetActive(!AreAllTowersDestroyed("levelrewards"));
			if (!AreAllTowersDestroyed("levelrewards")) 
				Singleton<WorldMap_UIEventHandler>.Instance.levelLootChest.SetActive(false);
			kalasShip.gameObject.SetActive(!AreAllTowersDestroyed("kala"));
			Singleton<WorldMap_UIEventHandler>.Instance.ezraHud.gameObject.SetActive(IsLevelCompleted("Level_Start_1"));
		}

		worldMapLocations = levelContainer.GetComponentsInChildren<WorldMapLocation>(false).ToList();
		foreach (WorldMapLocation loc in worldMapLocations)
		{
			loc.Init();
		}
		worldMapLocationById = worldMapLocations.ToDictionary(l => l.m_levelID, l => l);
		worldMapLocationByActiveId = worldMapLocations.ToDictionary(l => l.ActiveLevelID, l => l);

		// Rebuilds each location's unlock list from level data. A child level with no entry in
		// worldMapLocationById throws here, so every child level needs an active location.
		foreach (WorldMapLocation loc in worldMapLocations)
		{
			loc.m_unlocks.Clear();
			var childLevels = LevelDataManager.LevelData[loc.m_levelID].Children;
			foreach (LevelData child in childLevels)
			{
				loc.m_unlocks.Add(worldMapLocationById[child.LevelID]);
			}
		}
	}

	private bool IsLevelCompleted(string levelId)
    {
		return LevelDataManager.LevelData[levelId].EverCompleted;
	}

	/// <summary>
	/// True when the destroyed count reaches the array length, for example 3 of 3. The type must be
	/// a key in both dictionaries.
	/// </summary>
	public bool AreAllTowersDestroyed(string type)
	{
		return zomblinTowersDestroyedByType[type] >= zomblinTowers[type].Length;
	}

	/// <summary>
	/// Towers still standing: 3 towers with 1 destroyed gives 2, which is formatted into the bubble
	/// text.
	/// </summary>
	private int GetRemainingTowers(string type)
	{
		return zomblinTowers[type].Length - zomblinTowersDestroyedByType[type];
	}

	/// <summary>
	/// Progress label such as "1/3", with the destroyed count first.
	/// </summary>
	private string GetTowersDestroyedProgress(string type)
	{
		return zomblinTowersDestroyedByType[type] + "/" + zomblinTowers[type].Length;
	}

	/// <summary>
	/// Toggles the bubble: an open one is hidden, otherwise the current goal is shown. The happy
	/// sound plays either way.
	/// </summary>
	public void OnEzraHudTap()
    {
		GGEzraHud ezra = Singleton<WorldMap_UIEventHandler>.Instance.ezraHud;

		if (ezra.genericBubble.gameObject.activeSelf)
        {
			ezra.HideGenericBubble();
		}
		else
        {
			ShowEzraQuestBubble();
		}
		ezra.PlayRandomSound(GGEzraHud.Expression.Happy);
	}

	/// <summary>
	/// Shows the first unmet goal in the order camp, reward chest, star quests, then kala, and kala
	/// only after Level_Outskirts_1 is done. With every group cleared it just hides any open
	/// bubble. OnLevelCompleteFirstTime invokes it by name, so a rename must also update that
	/// string.
	/// </summary>
	public void ShowEzraQuestBubble()
    {
		GGEzraHud ezra = Singleton<WorldMap_UIEventHandler>.Instance.ezraHud;
		if (ezra.genericBubble.gameObject.activeSelf)
		{
			ezra.HideGenericBubble();
		}

		if (!AreAllTowersDestroyed("camp"))
		{
			ezra.ShowGenericBubble("Icon - Home", string.Format(ScriptLocalization.Script.ToUnlockCampV2, GetRemainingTowers("camp")), GetTowersDestroyedProgress("camp"));
		}
		else if (!AreAllTowersDestroyed("levelrewards"))
		{
			ezra.ShowGenericBubble("Icon - Chest", ScriptLocalization.Script.ToUnlockRewards, GetTowersDestroyedProgress("levelrewards"));
		}
		else if (!AreAllTowersDestroyed("star"))
		{
			ezra.ShowGenericBubble("Icon - Star - Full", string.Format(ScriptLocalization.Script.ToUnlockLevelQuests, GetRemainingTowers("star")), GetTowersDestroyedProgress("star"));
		}
		else if (!AreAllTowersDestroyed("kala") && IsLevelCompleted("Level_Outskirts_1"))
		{
			ezra.ShowGenericBubble("RewardObjectKala", string.Format(ScriptLocalization.Script.ToSaveKala, GetRemainingTowers("kala")), GetTowersDestroyedProgress("kala"));
		}
	}

	/// <summary>
	/// Needs Init to have run. Every key in the static counts must match an array type, and its
	/// destroyed count must not exceed that array's length, or the hiding loop throws.
	/// </summary>
	private void InitZomblinTowers()
	{
		zomblinTowers = new Dictionary<string, Component_ZomblinTower[]>()
		{
			{ campZomblinTowers[0].type, campZomblinTowers },
			{ chestZomblinTowers[0].type, chestZomblinTowers },
			{ starZomblinTowers[0].type, starZomblinTowers },
			{ kalaZomblinTowers[0].type, kalaZomblinTowers }
		};
		foreach (string type in zomblinTowers.Keys)
		{
			if (!zomblinTowersDestroyedByType.ContainsKey(type))
			{
				zomblinTowersActiveByType.Add(type, 0);
				zomblinTowersDestroyedByType.Add(type, 0);
			}
		}
		foreach (KeyValuePair<string, int> towerEntry in zomblinTowersDestroyedByType)
		{
			for (int i = 0; i < towerEntry.Value; i++)
			{
				zomblinTowers[towerEntry.Key][i].gameObject.SetActive(false);
			}
		}
		// Arms towers that were activated but not destroyed, walking back from index active - 1.
		// With 3 active and 1 destroyed the target is 2: towers 2 and 1 get isActive and an arrow,
		// and tower 0 was already hidden above.
		foreach (string type in zomblinTowers.Keys)
		{
			int activeTowers = zomblinTowersActiveByType[type];
			int targetTowers = activeTowers - zomblinTowersDestroyedByType[type];
			for (int i = 0; i < targetTowers; i++)
			{
				Component_ZomblinTower tower = zomblinTowers[type][activeTowers - i - 1];
				tower.isActive = true;
				ShowArrowOnTower(tower);
			}
		}
	}

	/// <summary>
	/// Before Ezra's level is ever completed, the arrow to it shows and the pawn is hidden, which
	/// also turns MovePawnTo into a no-op.
	/// </summary>
	void Start()
	{
		if (Singleton<WorldMap_UIEventHandler>.Instance.EzrasLevel.m_regularLevelData.EverCompleted)
		{
			markerPawn.SetActive(true);
			Singleton<WorldMap_UIEventHandler>.Instance.EzrasLevelArrow.SetActive(false);
		}
		else
		{
			markerPawn.SetActive(false);
			Singleton<WorldMap_UIEventHandler>.Instance.EzrasLevelArrow.SetActive(true);
		}

		cameraManager.bounds = bounds;

		// The camp button arrow shows when the camp is open but its level has no HomeStats yet. V2
		// judges openness by the camp towers, the older map by the camp marker being active.
		bool showCampArrow = false;
		if (Game.WorldMapV2)
		{
			showCampArrow = isWorldMapV2CampUnlocked && Singleton<WorldMap_UIEventHandler>.Instance.Location_Home.m_regularLevelData.HomeStats == null;
		}
		else
		{
			showCampArrow = Singleton<WorldMap_UIEventHandler>.Instance.CampLevelMarker.activeSelf && Singleton<WorldMap_UIEventHandler>.Instance.Location_Home.m_regularLevelData.HomeStats == null;
		}
		Singleton<WorldMap_UIEventHandler>.Instance.ToggleCampLevelButtonArrow(showCampArrow);
		
		if(BrataRen.MergeDragons.GGServices.GetFriendService().IsSocialModuleEnabled())
		{
			// The first callback runs when the friend service answers with its lists; the second,
			// empty handler does nothing.
			BrataRen.MergeDragons.GGServices.GetFriendService().GetFriendLists((i_activeFriendsList, i_hiddenFriendsList, i_blockedPlayer) => {
				// Build a dictionary mapping levelId to a list of users
				var friendEachLevelInfo  = new Dictionary<string, List<GGUserModel>>();
				foreach(GGUserModel user in i_activeFriendsList)
				{
					if(!friendEachLevelInfo.ContainsKey(user.BestLevelId))
					{
						friendEachLevelInfo.Add(user.BestLevelId, new List<GGUserModel>());
					}
					friendEachLevelInfo[user.BestLevelId].Add(user);
				}

				// One node per level holds every friend whose best level it is. Levels without an
				// active map location are logged and skipped.
				foreach(string levelId in friendEachLevelInfo.Keys)
				{
					if(!worldMapLocationByActiveId.ContainsKey(levelId))
					{
						Debug.LogWarning("[WorldMap] Couldn't find friend level " + levelId);
						continue;
					}

					WorldMapLocation loc = worldMapLocationByActiveId[levelId];

					IEnumerable<string> profilePicUrls = friendEachLevelInfo[levelId].Select(f => f.ProfilePicUrl);

					Component_NGUI_FriendNode friendNode = (Instantiate(friendNodePrefab) as GameObject).GetComponent<Component_NGUI_FriendNode>();
					// Assigning transform.parent keeps the world transform, so local values are
					// set afterwards: V2 replaces the -50 offset with -1.2 units, and the older
					// map resets scale to one.
					friendNode.transform.parent = loc.transform;
					friendNode.transform.localPosition = new Vector3(0, -50, 0);
					friendNode.Init(profilePicUrls.ToArray());

					if (Game.WorldMapV2)
					{
						friendNode.transform.localPosition = new Vector3(0, -1.2f, 0);
					}
					else
					{
						friendNode.transform.localScale = Vector3.one;
					}

				}
			}, () => {});
		}

		// A level finished for the first time just before returning here gets its reveal sequence.
		if (!string.IsNullOrEmpty(Game.Instance.m_levelIDJustCompletedForFirstTime))
		{
			StartCoroutine(OnLevelCompleteFirstTime(Game.Instance.m_levelIDJustCompletedForFirstTime));
		}
	}

	void Update()
	{
		CheckForZomblinTowerTap();
	}
	
	/// <summary>
	/// Only a left-button press this frame is checked, against the single collider under the
	/// pointer. Inactive towers ignore taps, and a friend node gets its tap here only when its own
	/// NGUI input is off.
	/// </summary>
	private void CheckForZomblinTowerTap()
    {
		if (Input.GetMouseButtonDown(0))
		{
			Vector3 worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Collider2D collider = Physics2D.OverlapPoint(worldPos);

			if (collider != null)
            {
				var tower = collider.GetComponent<Component_ZomblinTower>();
				if (tower != null && tower.isActive)
				{
					OnZomblinTowerTap(tower);
				}

				var node = collider.GetComponent<Component_NGUI_FriendNode>();
				if (node != null && !node.enableNGUIInput)
				{
					node.OnNodeTapped();
				}
			}
		}
	}

	/// <summary>
	/// Taps one and two shake the camera, play damage sounds, change the tap text and play the hit
	/// effect. Tap three removes the arrow and starts destruction, whose coroutine clears isActive
	/// before its first yield, so no later tap reaches here.
	/// </summary>
	private void OnZomblinTowerTap(Component_ZomblinTower tower)
	{
		tower.tapCount++;

		if (tower.tapCount == 3)
        {
			Destroy(tower.arrow);
			tower.arrow = null;
			tower.HideTapText();
			Tween.ShakeCamera();
			StartCoroutine(PlayZomblinTowerDestroySequence(tower));
		}
        else if (tower.tapCount < 3)
        {
			Tween.ShakeCamera();
			Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Bundle_ZomblinTowerDamaged, BundlePlayTypeID.Random);
			Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_ZomblinTowerTappedByPlayer_Overlay1, 1.0f);
			tower.CycleTapText();
			StartCoroutine(PlayZomblinTowerTapFx(tower));
		}
	}

	/// <summary>
	/// The tap effect lives one second at the tower's position.
	/// </summary>
	private IEnumerator PlayZomblinTowerTapFx(Component_ZomblinTower tower)
	{
		tower.animation.PlayTapAnim();
		GameObject tapFx = Instantiate(zomblinTowerTapFxPrefab);
		tapFx.transform.position = tower.transform.position;
		yield return new WaitForSeconds(1.0f);
		Destroy(tapFx);
	}

	/// <summary>
	/// The destroyed count rises first, so an unlock flag is true only for the tower that completes
	/// its group: with 3 camp towers, destroying the last gives 3 &gt;= 3 and sets unlockCamp.
	/// </summary>
	private IEnumerator PlayZomblinTowerDestroySequence(Component_ZomblinTower tower)
	{
		zomblinTowersDestroyedByType[tower.type]++;

		int towerCount = zomblinTowers[tower.type].Length;
		int destroyedTowers = zomblinTowersDestroyedByType[tower.type];
		bool unlockCamp = tower.type == "camp" && destroyedTowers >= towerCount;
		bool flyChest = tower.type == "levelrewards" && destroyedTowers >= towerCount;
		bool rescueKala = tower.type == "kala" && destroyedTowers >= towerCount;
		bool questsUnlocked = tower.type == "star" && destroyedTowers >= towerCount;
		tower.isActive = false;
		tower.animation.PlayDestroyAnim();

		if (tower.type == "camp")
		{
			// The step value adds one extra once the count passes two, so the sequence skips 4.
			GGAnalyticsHelper.SendFirstStepsEvent("world_map", "camp_tower_" + destroyedTowers, ((1 + destroyedTowers + (destroyedTowers > 2 ? 1 : 0)).ToString())); // 2,3,5
		}
		else if (tower.type == "star")
		{
			GGAnalyticsHelper.SendFirstStepsEvent("world_map", "level_quests_tower_" + destroyedTowers, (11 + destroyedTowers).ToString()); // 12,13,14
		}
		else if (tower.type == "levelrewards")
		{
			GGAnalyticsHelper.SendFirstStepsEvent("world_map", "level_rewards_tower_" + destroyedTowers, "10"); // 10
		}
		else if (tower.type == "kala")
		{
			GGAnalyticsHelper.SendFirstStepsEvent("world_map", "kala_tower_" + destroyedTowers, (15 + destroyedTowers).ToString()); // 16,17,18
		}

		// Waits out the destroy animation before hiding the tower. After that, the first camp
		// tower shows a tip, and any tower that unlocks nothing moves to the highest unlocked
		// level after 0.4 s.
		yield return new WaitForSeconds(3.0f);
		tower.gameObject.SetActive(false);

		if (tower.type == "camp" && destroyedTowers == 1)
        {
			TomeTip.ShowDialog("PEPPE_CampTower1_Destroyed");
		}
        else if (!unlockCamp && !flyChest && !rescueKala && !questsUnlocked)
        {
			yield return new WaitForSeconds(0.4f);
			JumpToHighestUnlockedLevel();
		}
		
		if (unlockCamp)
		{
			GGAnalyticsHelper.SendFirstStepsEvent("world_map", "camp_unlocked", "8");
            // IsCampHealing stays true for the 3.7 s healing effect; the camp node is unlocked at
            // the start of it and celebrated at the end.
            IsCampHealing = true;
            GameObject campFx = Instantiate(campUnlockFxPrefab) as GameObject;
			campFx.transform.position = worldMapLocationById["Level_Home"].transform.position;
			Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_CampNodeHeal, 1.0f);
			worldMapLocationById["Level_Home"].ToggleLockedState(false);
			yield return new WaitForSeconds(3.7f);
			Destroy(campFx);
            IsCampHealing = false;
            Singleton<WorldMap_UIEventHandler>.Instance.CampLevelArrow.SetActive(true);
			Singleton<WorldMap_UIEventHandler>.Instance.victoryPopup.Show(ScriptLocalization.Script.Celebration_CampUnlocked_Header);
			Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Celebrate_CampUnlocked, 1.0f);
			yield return new WaitForSeconds(4.0f);
		}
		else if (flyChest)
		{
			GGAnalyticsHelper.SendFirstStepsEvent("world_map", "level_rewards_unlocked", "11");
			// The chest flies to the HUD chest's world position, 0.1 below it, shrinking to 0.29
			// scale in 0.3 s on a higher sorting layer. Then the HUD chest takes over and a
			// Treasure_Chest is saved as a bring-home reward.
			GameObject chestFx = Instantiate(zomblinTowerPulseHitFxPrefab) as GameObject;
			chestFx.transform.position = levelLootChest.transform.position;
			Destroy(levelLootChest.fx);
			yield return new WaitForSeconds(1.0f);
			Destroy(chestFx);

			GameObject chestUi = Singleton<WorldMap_UIEventHandler>.Instance.levelLootChest;
			Vector3 worldPos = GuiManager.GetWorldPositionOfGUI(chestUi);

			LTDescr tween = LeanTween.move(levelLootChest.gameObject, (Vector2)worldPos - new Vector2(0f, 0.1f), 0.3f);
			LeanTween.scale(levelLootChest.gameObject, Vector3.one * 0.29f, 0.3f);
			levelLootChest.GetComponent<SpriteRenderer>().sortingLayerName = "Flying Objects";

			yield return tween.Wait();
			
			levelLootChest.gameObject.SetActive(false);
			Singleton<WorldMap_UIEventHandler>.Instance.levelLootChest.SetActive(true);
			SaveLoad.AddItemToSavedBringHomeRewards("Treasure_Chest");
			Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Celebrate_LevelRewardsUnlocked, 1.0f);
			Singleton<WorldMap_UIEventHandler>.Instance.victoryPopup.Show(ScriptLocalization.Script.Celebration_RewardsUnlocked_Header, ScriptLocalization.Script.Celebration_RewardsUnlocked_Bullets, JumpToHighestUnlockedLevel);
			yield return new WaitForSeconds(8.0f);
		}
		else if (rescueKala)
		{
			GGAnalyticsHelper.SendFirstStepsEvent("world_map", "kala_saved", "19");
			// A cinematic starts at a point 4 units left of the last kala tower while the rescue
			// animation replaces the ship for 4 s.
			Singleton<WorldMap_UIEventHandler>.Instance.GGCinematicController.TryStartCinematic(tower.transform.position - new Vector3(4f, 0), null, true);
			GameObject rescueAnim = Instantiate(kalaRescuePrefab) as GameObject;
			rescueAnim.transform.position = kalasShip.transform.position;
			kalasShip.SetActive(false);
			yield return new WaitForSeconds(4.0f);
			Destroy(rescueAnim);
			Singleton<WorldMap_UIEventHandler>.Instance.GGCinematicController.EndCinematic();
			Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Celebrate_KalaSaved, 1.0f);
			Singleton<WorldMap_UIEventHandler>.Instance.CampLevelArrow.SetActive(true);
			MoveCameraTo("Level_Home");
			Singleton<WorldMap_UIEventHandler>.Instance.victoryPopup.Show(ScriptLocalization.Script.Celebration_KalaUnlocked_Header, ScriptLocalization.Script.Celebration_KalaUnlocked_Bullets);
		}
		else if (questsUnlocked)
        {
			GGAnalyticsHelper.SendFirstStepsEvent("world_map", "level_quests_unlocked", "15");
			Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Celebrate_QuestsUnlocked, 1.0f);
			Singleton<WorldMap_UIEventHandler>.Instance.victoryPopup.Show(ScriptLocalization.Script.Celebration_QuestsUnlocked_Header, ScriptLocalization.Script.Celebration_QuestsUnlocked_Bullets, JumpToHighestUnlockedLevel);
			yield return new WaitForSeconds(5.0f);
			// After the popup wait, Level_Grasslands_8 refreshes its visible elements.
			worldMapLocationById["Level_Grasslands_8"].UpdateElementVisibility();
		}
	}

	/// <summary>
	/// Arms the next tower of a type, using the active count as its index, and fires the pulse from
	/// the location of the level that destroys that index. The pulse raises the active count before
	/// any yield, so back-to-back calls pick successive towers, and each call needs a tower left at
	/// that index.
	/// </summary>
	public void ShootZomblinTowerPulse(string towerType)
	{
		int towerIndex = zomblinTowersActiveByType[towerType];
		Component_ZomblinTower tower = zomblinTowers[towerType][towerIndex];
		LevelData level = LevelDataManager.GetLevelThatDestroysZomblinTowerOfTypeAtIndex(towerType, towerIndex);
		WorldMapLocation mapLocation = worldMapLocationById[level.LevelID];
		StartCoroutine(PlayZomblinTowerPulseSequence(mapLocation.transform, tower));
	}

	/// <summary>
	/// The pulse follows one cubic curve over 2 s. Both control points sit 1.5 units up, one near
	/// the tower and one near the start, each moved 1 unit sideways by the sign of the horizontal
	/// gap. isActive is set at once, so the tower takes taps before the pulse lands; the arrow
	/// appears only after the one-second hit effect.
	/// </summary>
	private IEnumerator PlayZomblinTowerPulseSequence(Transform from, Component_ZomblinTower tower)
	{
		zomblinTowersActiveByType[tower.type]++;
		tower.isActive = true;

		GameObject pulse = Instantiate(zomblinTowerPulsePrefab);
		pulse.transform.position = (Vector2)from.position;

		float diffX = tower.transform.position.x - from.position.x;
		LTBezierPath path = new LTBezierPath(new Vector3[]
		{
			from.position,
			tower.transform.position + new Vector3((2f * diffX > 0) ? -1f : 1f, k_LEVEL_COMPLETION_DELAY),
			from.position + new Vector3((-2f * diffX > 0) ? -1f : 1f, k_LEVEL_COMPLETION_DELAY),
			tower.transform.position
		});
		LTDescr animTravel = LeanTween.move(pulse, path, 2f).setOrientToPath2d(true);
		Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_ZomblinTowerHitByEnergyFull, 1.0f);
		yield return animTravel.Wait();
		Destroy(pulse);

		GameObject hitFx = Instantiate(zomblinTowerPulseHitFxPrefab);
		hitFx.transform.position = tower.transform.position;
		yield return new WaitForSeconds(1.0f);
		Destroy(hitFx);
		ShowArrowOnTower(tower);
	}
	
	/// <summary>
	/// The arrow floats 1.2 units above the tower and is stored on it so the third tap can destroy
	/// it.
	/// </summary>
	private void ShowArrowOnTower(Component_ZomblinTower tower)
	{
		GameObject arrow = Instantiate(zomblinTowerArrowPrefab);
		arrow.transform.position = tower.transform.position + new Vector3(0, 1.2f, 0);
		tower.arrow = arrow;
		tower.CycleTapText();
	}

	/// <summary>
	/// Shows the first tip, in TomeTip.Tips iteration order, whose trigger level matches. It
	/// reports whether one showed, so the caller can hold back camera moves and the Ezra bubble.
	/// </summary>
	private bool CheckForTomeTip(string levelId)
    {
		foreach (KeyValuePair<string, TomeTip> entry in TomeTip.Tips)
        {
			if(entry.Value.m_showInWorldMapAfterLevel == levelId)
            {
				TomeTip.ShowDialog(entry.Value.ID);
				return true;
			}
        }
		return false;
	}

	/// <summary>
	/// Runs once the world has loaded: music, HUD, then pawn placement. It then sends a best-level
	/// update only when the highest unlocked level differs from the stored one, passing the other
	/// stats back unchanged.
	/// </summary>
	public void OnWorldFinishedLoading()
	{
		Singleton<MusicManager>.Instance.StartTrack();
		Singleton<HUDButtonSpotManager>.Instance.UpdateButtonVisibility ();
		Component_NGUI_VictoryChestsEntryButton.ShowChestHUD (false);
		ForcePawnToMostRecentLevel();

		// Update the user's best level if changed
		if(BrataRen.MergeDragons.GGServices.GetFriendService().HasCampProfileBeenSet() && GetHighestUnlockedLevel() != null)
		{
			string levelId = GetHighestUnlockedLevel().m_levelID;
			
			var user = BrataRen.MergeDragons.GGServices.GetFriendService().GetMyUserModel();
			if(user.BestLevelId != levelId)
			{
				BrataRen.MergeDragons.GGServices.GetFriendService().SetUserStats(user.DragonPower, user.StarCount, user.Score, user.DragonsDiscovered, levelId, () => {}, () => {});
			}
		}

		// Handle checks for the Event Type 2 Leaderboard & Pop Up Score Contest
		ChecksForEventType2Leaderboard();

		// Timer listeners are dropped. The mastery flag is cleared before the popup, so it shows
		// once.
		BrataRen.MergeDragons.GGServices.GetTimerService().RemoveAllListeners();
		if (LevelDataManager.AwaitingMasteryUpgradePopup && MergeDragonsAppConfig.IS_NEW_DRAGON_SLEEPING_ACTIVE)
        {
			LevelDataManager.AwaitingMasteryUpgradePopup = false;
			Singleton<WorldMap_UIEventHandler>.Instance.ShowMasteryLevelUp();
		}
	}

	private void ChecksForEventType2Leaderboard()
    {
		// Acts only when the last played level is this score-puzzle event level.
		string level_Event_ScorePuzzle_1 = "Level_Event_ScorePuzzle_1";
		if (Game.Instance.m_mostRecentLevelID == level_Event_ScorePuzzle_1)
		{
			// opens the leaderboard
			Singleton<WorldMap_UIEventHandler>.Instance.CompetitionEventButtonClicked();
		}

	}


	/// <summary>
	/// It only acts while the path's rightmost level is unfinished. If the pawn sits on a camp
	/// location, it jumps to the highest unlocked level, once for each matching camp.
	/// </summary>
	private void ForcePawnToMostRecentLevel()
	{
		if (HasCompletedLevelPath())
		{
			return;
		}
		foreach (WorldMapLocation loc in worldMapLocations)
		{
			if (loc.IsCamp)
			{
				bool pawnAtHome = IsPawnAtLocation(loc);
				if (pawnAtHome)
				{
					JumpToHighestUnlockedLevel();
				}
			}
		}
	}

	/// <summary>
	/// Matches within 0.05 units on x and y; z is ignored.
	/// </summary>
	private bool IsPawnAtLocation(WorldMapLocation location)
	{
		return System.Math.Abs(markerPawn.transform.position.x - location.transform.position.x) < 0.05f
			&& System.Math.Abs(markerPawn.transform.position.y - location.transform.position.y) < 0.05f;
	}

	/// <summary>
	/// Empty means no level has been entered yet; TeleportPawnTo also ignores IDs that have no
	/// location.
	/// </summary>
	private void PositionMarkerPawnAtMostRecentLevel()
	{
		if (mostRecentLevelId != string.Empty)
		{
			TeleportPawnTo(mostRecentLevelId);
		}
	}
	
	/// <summary>
	/// Order matters: reward or rating dialogs first, then the V2 tower pulse. If the level unlocks
	/// anything, its children are hidden, particles added, and after a 1.5 s wait the children are
	/// revealed. A level with no unlocks clears the first-time ID and ends early.
	/// </summary>
	private IEnumerator OnLevelCompleteFirstTime(string levelId)
	{
		TryShowProgressRewardOrRatingsDialog_AndClearLevelJustWonID();

		LevelData completedLevel = LevelDataManager.LevelData[levelId];
		if (Game.WorldMapV2 && completedLevel.HasZomblinTower)
			ShootZomblinTowerPulse(completedLevel.ZomblinTowerID);

		WorldMapLocation completedLocation = GetLocationForLevelID(levelId);
		if (completedLocation.m_unlocks == null || completedLocation.m_unlocks.Count == 0)
		{
			Game.Instance.m_levelIDJustCompletedForFirstTime = string.Empty;
			yield break;
		}

		PrepareLocationChildrenForAppearance(completedLocation);

		completedLocation.AddNewlyCompletedParticles();

		yield return new UnityEngine.WaitForSeconds(k_LEVEL_COMPLETION_DELAY);

		// after the pause, we check to make sure we're still alive. The user could have left the world scene
		// (via Ezra HUD, etc, or possibly even back out to the menus with Android Back Button)
		if (!Game.InWorld)
		{
			yield break;
		}

		// A tip shown here stops the reveal from moving the camera and stops the Ezra bubble from
		// appearing a second later.
		bool tomeTipActivated = CheckForTomeTip(Game.Instance.m_levelIDJustCompletedForFirstTime);

		TriggerLocationChildrenAppearance(completedLocation, tomeTipActivated);

		if (!tomeTipActivated && Game.WorldMapV2)
		{
			Invoke("ShowEzraQuestBubble", 1.0f);
		}

		// Cleared last, so Start does not replay the sequence on the next load.
		Game.Instance.m_levelIDJustCompletedForFirstTime = string.Empty;
	}

	/// <summary>
	/// Reads m_levelJustWon. A pending progress reward shows a modal and a sound, then is cleared
	/// so it shows once; otherwise the rating dialog is tried, then the notification prompt. The
	/// reward name fills the {0} slot via Replace.
	/// </summary>
	private void TryShowProgressRewardOrRatingsDialog_AndClearLevelJustWonID()
	{
		if (Game.Instance.m_levelJustWon == string.Empty)
		{
			return;
		}
		
		LevelData levelWon = LevelDataManager.LevelData[Game.Instance.m_levelJustWon];

		if (levelWon.RewardPrefabNameEarned != string.Empty)
		{
			string actualRewardName = MatchObjectDefinition.Definitions[levelWon.RewardPrefabNameEarned].Name;
			string rewardBodyTranslation = ScriptLocalization.Script.Level_MultiWinRewardGotten_Body;
			rewardBodyTranslation = rewardBodyTranslation.Replace("{0}", actualRewardName);

			// action is occurring on world map after leveling up, so can't pass a textureName because it gets unloaded for the level
			GuiManager.ShowModal_1Button(ScriptLocalization.Script.Level_MultiWinRewardGotten_Title, rewardBodyTranslation, ScriptLocalization.Script.Button_Awesome, true, levelWon.RewardPrefabNameEarned );

			Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_GotLevelProgressReward, 1.0f);

			levelWon.RewardPrefabNameEarned = string.Empty;
		}
		else
		{
			bool showedRatings = Game.Instance.TryShowRatingDialog();
			if (!showedRatings)
			{
				Game.Instance.TryAskForNotificationPermission();
			}
		}
		
		Game.Instance.m_levelJustWon = string.Empty;
	}

	/// <summary>
	/// Older map only: hides the children so they can slide out from the completed level. V2 leaves
	/// them in place.
	/// </summary>
	private void PrepareLocationChildrenForAppearance(WorldMapLocation completedLocation)
	{
		if (Game.WorldMapV2) return;

		foreach (WorldMapLocation child in completedLocation.m_unlocks)
		{
			if (!VerifyChildLocation(child, completedLocation))
			{
				continue;
			}
			child.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// A null unlock entry is reported with an error message and skipped.
	/// </summary>
	private bool VerifyChildLocation( WorldMapLocation child, WorldMapLocation parent )
	{
		if (child == null)
		{
			GuiManager.ErrorMessage("Level Unlock is null in m_unlocks list for: " + parent);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Secret children stay hidden. The first child shown gets the pawn and camera: a camp gets a
	/// direct swoop and the home-unlock event, a level gets its info panel and a select sound.
	/// Camera moves are skipped while a tip is open. The unlock sound plays once after the loop,
	/// even when every child was secret.
	/// </summary>
	private void TriggerLocationChildrenAppearance(WorldMapLocation completedLocation, bool tomeTipActive)
	{
		bool doSelectFirst = true;

		foreach(WorldMapLocation child in completedLocation.m_unlocks)
		{
			if (child.IsSecret)
			{
				// secret levels must be manually unlocked
				continue;
			}

			child.gameObject.SetActive(true);
			child.UpdateElementVisibility();

			if (Game.WorldMapV2)
			{
				if (!child.IsCamp)
				{
					Tween.PunchScale(child.gameObject, "NewLevelAppear_PunchScale", k_LEVEL_COMPLETION_DELAY, 0.5f);
				}
			}
			else
			{
				// Older map: non-camp children start on the completed level and slide over 0.75 s
				// to m_originalPosition while punching, and the camp snaps straight there.
				child.transform.position = completedLocation.transform.position;

				if (!child.IsCamp)
				{
					// Slide the level out to its position
					Tween.MoveTo(child.gameObject, "NewLevelAppear_Slide", false, k_newLevelSlideOutAndPawnMoveSeconds, child.m_originalPosition.x, child.m_originalPosition.y);
					Tween.PunchScale(child.gameObject, "NewLevelAppear_PunchScale", k_LEVEL_COMPLETION_DELAY, 0.5f);
				}
				else
				{
					child.transform.position = child.m_originalPosition;
				}
			}

			// Select the first level (force user to it)
			if (doSelectFirst)
			{
				// Uses m_originalPosition because sliding children are still at the parent's
				// position this frame.
				MovePawnTo(child.m_originalPosition.x, child.m_originalPosition.y);
				doSelectFirst = false;
				if (child.IsCamp)
				{
					if (!tomeTipActive)
					{
						cameraManager.SwoopTo(child.m_originalPosition.x, child.m_originalPosition.y);
					}
					//# Adjust IOS Event
					BrataRen.MergeDragons.AdjustEvents.OnHomeUnlock();
				}
				else
				{
					if (!tomeTipActive)
					{
						MoveCameraTo(child.ActiveLevelID);
						Singleton<WorldMap_UIEventHandler>.Instance.LevelInfoPanelScript.ShowForLevel(child.ActiveLevelID);
					}
					if (LevelDataManager.LevelData[child.ActiveLevelID].IsSecret)
					{
						Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_SelectSecretLevel, 1.0f);
					}
					else
					{
						Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Bundle_PageFlipSound, BundlePlayTypeID.Random);
					}
				}
			}

			TriggerLocationChildrenAppearance_SpecialCases( child );
		}
		Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_WorldLevelUnlock, 1.0f);
	}

	private void TriggerLocationChildrenAppearance_SpecialCases( WorldMapLocation location )
	{
		if(!Game.WorldMapV2 && location == Singleton<WorldMap_UIEventHandler>.Instance.Location_Home )
		{
			Singleton<WorldMap_UIEventHandler>.Instance.CampLevelArrow.SetActive(true);
		}
	}
	
    /// <summary>
    /// Covers only the locations collected at Awake.
    /// </summary>
    public void DEBUG_SHOW_ALL_LOCATIONS()
	{
		foreach(WorldMapLocation loc in worldMapLocations)
		{
			loc.gameObject.SetActive(true);
			loc.UpdateElementVisibility();
		}
	}

	/// <summary>
	/// Linear search in location order, matching either the regular or the challenge level ID;
	/// returns null when none matches.
	/// </summary>
	public WorldMapLocation GetLocationForLevelID(string levelID)
	{
		foreach(WorldMapLocation loc in worldMapLocations)
		{
			if (loc.m_levelID == levelID || loc.m_challengeLevelID == levelID)
			{
				return loc;
			}
		}
		return null;
	}

	public void LevelClicked(WorldMapLocation location)
	{
		LevelClicked(location.ActiveLevelID);
	}
	
	/// <summary>
	/// Example: with the panel already showing a level since a click at 10.0 s, a click at 10.4 s
	/// starts it, while one at 10.8 s restarts the window instead. Clicking a different level moves
	/// pawn and camera, opens its panel and starts the window, so a quick second click plays it.
	/// </summary>
	public void LevelClicked(string levelID)
	{
		LevelClicked_HandleSpecialCases(levelID);

		// A second click on the level already shown within 0.6 s starts it; any other click starts the window.
		if (Singleton<WorldMap_UIEventHandler>.Instance.LevelInfoPanelScript.IsShowingFor(levelID))
		{
			// click speed for double-click detection
			float timeSinceLastClick = Time.time - lastClickTime;
			if (timeSinceLastClick <= k_DOUBLE_CLICK_TIME)
			{
				Singleton<WorldMap_UIEventHandler>.Instance.LevelInfoPanelScript.PlayLevelButtonClicked();
			}
			else
			{
				lastClickTime = Time.time;
			}
		}
		else
		{
			lastClickTime = Time.time;
						
			MovePawnTo(levelID);
			MoveCameraTo(levelID);

			Singleton<WorldMap_UIEventHandler>.Instance.LevelInfoPanelScript.ShowForLevel(levelID);

			if (LevelDataManager.LevelData[levelID].IsSecret)
			{
				Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_SelectSecretLevel, 1.0f);
			}
			else
			{
				Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Bundle_PageFlipSound, BundlePlayTypeID.Random);
			}
		}
	}

	/// <summary>
	/// Treats the location with the largest x among non-test, non-secret ones as the end of the
	/// path, the first one on ties, and returns whether that level was ever completed. At least one
	/// such location must exist.
	/// </summary>
	private bool HasCompletedLevelPath()
	{
		float maxX = float.MinValue;
		WorldMapLocation maxXLoc = null;
		foreach (WorldMapLocation loc in worldMapLocations)
		{
			if (loc.ActiveLevelData.IsTest || loc.ActiveLevelData.IsSecret)
			{
				continue;
			}
			if (loc.transform.position.x > maxX)
			{
				maxX = loc.transform.position.x;
				maxXLoc = loc;
			}
		}
		return maxXLoc.ActiveLevelData.EverCompleted;
	}

	/// <summary>
	/// Same rightmost-by-x rule, limited to unlocked locations; returns null when none qualifies.
	/// </summary>
	private WorldMapLocation GetHighestUnlockedLevel()
	{
		float maxX = float.MinValue;
		WorldMapLocation maxXLoc = null;
		foreach (WorldMapLocation loc in worldMapLocations)
		{
			if (!loc.Unlocked)
			{
				continue;
			}
			if (loc.ActiveLevelData.IsTest || loc.ActiveLevelData.IsSecret)
			{
				continue;
			}
			if (loc.transform.position.x > maxX)
			{
				maxX = loc.transform.position.x;
				maxXLoc = loc;
			}
		}
		return maxXLoc;
	}

	/// <summary>
	/// Moves pawn and camera to that level, opens its panel and plays a select sound. Does nothing
	/// when no level is unlocked.
	/// </summary>
	public void JumpToHighestUnlockedLevel()
	{
		WorldMapLocation loc = GetHighestUnlockedLevel();
		if (loc == null)
		{
			return;
		}
		
		MovePawnTo(loc.ActiveLevelID);
		MoveCameraTo(loc.ActiveLevelID);
		
		Singleton<WorldMap_UIEventHandler>.Instance.LevelInfoPanelScript.ShowForLevel(loc.ActiveLevelID);

		if (LevelDataManager.LevelData[loc.ActiveLevelID].IsSecret)
		{
			Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_SelectSecretLevel, 1.0f);
		}
		else
		{
			Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Bundle_PageFlipSound, BundlePlayTypeID.Random);
		}
	}

	/// <summary>
	/// Clicking Ezra's level or the camp clears that location's guide arrow.
	/// </summary>
	private void LevelClicked_HandleSpecialCases(string levelID)
	{
		if (Singleton<WorldMap_UIEventHandler>.Instance.EzrasLevel.m_levelID == levelID)
		{
			Singleton<WorldMap_UIEventHandler>.Instance.EzrasLevelArrow.SetActive(false);
		}
		else if (Singleton<WorldMap_UIEventHandler>.Instance.Location_Home.m_levelID == levelID)
		{
			Singleton<WorldMap_UIEventHandler>.Instance.CampLevelArrow.SetActive(false);
			Singleton<WorldMap_UIEventHandler>.Instance.ToggleCampLevelButtonArrow(false);
		}
	}

	/// <summary>
	/// Heads for the location's current transform position, not m_originalPosition.
	/// </summary>
	private void MovePawnTo(string levelID)
	{
		WorldMapLocation destination = GetLocationForLevelID(levelID);
		MovePawnTo(destination.transform.position.x, destination.transform.position.y);
	}

	/// <summary>
	/// Skipped while the pawn is hidden; the tween takes 0.75 s.
	/// </summary>
	private void MovePawnTo(float x, float y)
	{
		if (markerPawn.activeSelf)
		{
			Tween.MoveTo(markerPawn, "WorldPawnMoveToLevel", true, k_newLevelSlideOutAndPawnMoveSeconds, x, y);
		}
	}

	/// <summary>
	/// Places the pawn instantly and keeps its own z.
	/// </summary>
	private void TeleportPawnTo(string levelID)
	{
		WorldMapLocation location = GetLocationForLevelID(levelID);

		if (location == null)
		{
			return;
		}

		markerPawn.transform.position = new Vector3(location.transform.position.x, location.transform.position.y, markerPawn.transform.position.z);
	}

	/// <summary>
	/// Targets m_originalPosition and passes SwoopTo an offset: the info-panel marker width,
	/// converted from GUI to screen pixels and negated.
	/// </summary>
	private void MoveCameraTo(string levelID)
	{
		WorldMapLocation loc = GetLocationForLevelID(levelID);

		float offsetPixels = GuiManager.GuiPixelsToScreenPixels(Singleton<WorldMap_UIEventHandler>.Instance.LevelInfoPanelScript.CameraScreenOffsetWidthMarker.width);
		cameraManager.SwoopTo(loc.m_originalPosition.x, loc.m_originalPosition.y, 0, (int)(-offsetPixels), 0, 0);
	}

	#endregion
	
	#region Save & Load
	
	/// <summary>
	/// Snapshot of the camera state and the most recent level, read through the singleton.
	/// </summary>
	public static SaveData_Map_World GetSaveDataObject()
	{
		return new SaveData_Map_World()
		{
			m_cameraData = Singleton<WorldMapManager>.Instance.cameraManager.GetSaveDataObject(),
			m_mostRecentLevelID = Singleton<WorldMapManager>.Instance.mostRecentLevelId,
		};
	}

	/// <summary>
	/// Restores the camera first, then the stored level, then snaps the pawn there. It needs the
	/// locations built in Awake.
	/// </summary>
	public static void InitFromSaveData(SaveData_Map_World data)
	{
		Singleton<WorldMapManager>.Instance.cameraManager.InitFromSaveData(data.m_cameraData);

		Singleton<WorldMapManager>.Instance.mostRecentLevelId = data.m_mostRecentLevelID;
		Singleton<WorldMapManager>.Instance.PositionMarkerPawnAtMostRecentLevel();
	}
	
	#endregion
	
	/// <summary>
	/// Returns false without charging when the player cannot afford the level or a stale save was
	/// deleted. A camp save with an outdated map version is kept, the mismatch is reported and
	/// entry continues. Any other level's outdated save and backup are deleted, and the
	/// level-updated dialog is shown.
	/// </summary>
	public static bool TryEnterLevelAndChargeProperEnergyCost(string levelID, bool addCurrentLevelToAndroidStack, Component_NGUI_UITransition uiTransitionerToHide = null, WorldMapLocation mapLocation = null)
	{
		LevelData level = LevelDataManager.LevelData[levelID];

		if (Level.LevelSaveFileExists(levelID))
		{
			int levelSaveVersion = Level.GetSaveFileMapVersion_IfSaveExists(levelID);
			int levelSaveFileLatestVersion = Level.GetMostCurrentMapVersionNumber(levelID);

			if (levelSaveVersion != levelSaveFileLatestVersion)
			{
				if (level.IsAHomeArea)
				{
					GuiManager.ErrorMessage("Camp had an unexpected version number: " + levelSaveVersion + ". Expected " + levelSaveFileLatestVersion);
				}
				else
				{
					if (uiTransitionerToHide != null)
					{
						uiTransitionerToHide.Hide();
					}
					
					Level.DeleteSaveFileAndBackup(levelID);
					if (mapLocation != null)
					{
						mapLocation.HideInProgressText();
					}

					GuiManager.ShowModal_1Button(ScriptLocalization.Script.Dialog_LevelUpdated_Title, ScriptLocalization.Script.Dialog_LevelUpdated_Body);
					return false;
				}
			}
		}

		// ENERGY COST FOR THE LEVEL
		if (level.EnergyCost > 0)
		{
			// Resuming adds one per earlier exit, capped at the energy cap: a cost of 5 with 3
			// exits gives 8, and with 7 exits and a cap of 10 it gives 10.
			int trueCost = level.EnergyCost;
			if (Level.LevelSaveFileExists(levelID)) // resuming level
			{
				trueCost += level.TimesExitedWithoutEnd; // add 1 for every time exited
				if (trueCost > Currencies.CurrencyCaps[CurrencyID.Energy])	// cannot go over max
				{
					trueCost = Currencies.CurrencyCaps[CurrencyID.Energy];
				}
			}

			// CHECK FOR SUFFICIENT ENERGY
			if (Currencies.CanAfford(global::CurrencyID.Energy, trueCost) == false)
			{
				Currencies.ShowNotEnoughEnergyDialog(trueCost);
				return false;
			}
			else
			{
				Currencies.Charge(CurrencyID.Energy, trueCost, EnumEconSpendType.PLAY_LEVEL );
			}
		}

		// Exists guards callers outside the map scene.
		if (Singleton<WorldMapManager>.Exists)
		{
			Singleton<WorldMapManager>.Instance.mostRecentLevelId = levelID;
		}
		if (addCurrentLevelToAndroidStack)
		{
			AndroidBackPathItem.AddWorldMap();
		}

		// The level loads only after energy is charged and the level is recorded.
		Game.Instance.LoadLevel(levelID);
		return true;
	}
}
