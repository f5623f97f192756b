/*
 * Fills a scrolling grid with one item per dragon, either the player's own dragons or a list
 * passed in for a friend, and centres the view on one item. Show adds items and sets
 * m_needsLayoutRefresh, so the next Update repositions the grid and centres on the item whose book
 * sort order is nearest m_repositionSortOrder. CloseAndClear records the sort order of the item
 * nearest the centre before destroying every item. Static members decide when the book button
 * shows and keep its badge count current.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class Menu_DragonBook : MonoBehaviour
{
	public Component_NGUI_UITransition m_transitioner;

	public UIGrid m_grid;
	public UIScrollView m_scrollView;
	public UIPanel m_scrollViewClippingUIPanel;
	public UICenterOnChild m_centerOnChild;
	public GameObject m_headerTitle;
	public GameObject m_headerDragonPower;
	public UILabel m_dragonPowerNumber;
	public UILabel m_dragonDiscoveredCount;

	// ------
	private bool m_needsLayoutRefresh = false;
	private List<ScrollItem_DragonBookDragon> GridChildren = new List<ScrollItem_DragonBookDragon>();

	/// <summary>
	/// Sort order to centre on the next time the grid is laid out. It is set only when the book
	/// closes, so until the first close it keeps this lowest int value.
	/// </summary>
	private int m_repositionSortOrder = Int32.MinValue;

	// -----------------------
	private void Awake()
	{
		// Kept off until items exist. AddAllDragons turns it on and TryReposition turns it off, so
		// it is active only between adding items and the single centring.
		m_centerOnChild.enabled = false;
	}

	// -------------
	public static bool ShouldDragonBookButtonBeVisible
	{
		get
		{
			// True only inside a home area with a total dragon power of at least 5.
			if( Game.InAHomeArea == false )
				return false;
			if( Monster.TotalDragonPower < 5 )
				return false;
			return true;
		}
	}

	public static void DragonBookButtonPressed()
	{
		if( !Singleton<InLevel_UIEventHandler>.Instance.Modal_DragonBook.gameObject.activeSelf )
		{
			Singleton<InLevel_UIEventHandler>.Instance.Modal_DragonBook.Show();
		}
	}
	
	private void OnEnable()
	{
		// Counts open back-button handlers. OnDisable decrements only when the count is above
		// zero, so the shared count never goes negative.
		Game.NumAndroidBackButtonHandlersShowing++;
	}
	
	private void OnDisable()
	{
		if( Game.NumAndroidBackButtonHandlersShowing > 0 )
		{
			Game.NumAndroidBackButtonHandlersShowing--;
		}
	}
	
	/// <summary>
	/// Own-dragon view: one entry per monster, sorted in AddAllDragons by the monsters' own
	/// comparison, with each button live only where a monster is attached.
	/// </summary>
	public void Show()
	{
		SetInfo( Monster.TotalDragonPower, Monster.GetTotalDragonsDiscovered() );

		AddAllDragons( Monster.Monsters.Select( m => new BrataRen.MergeDragons.GGDragonInfo() {
			prefabName = m.MonsterDef.PrefabName,
			firstName = m.FirstName,
			isSummoned = m.Summoned,
			levelId = m.m_currentLevelID,
			monster = m,
		}).ToList() );

		m_transitioner.Show();
		// The dragons shown leave the badge's count.
		Monster.Monsters.ForEach( m => m.SeenInDragonBook = true );
		ForceUpdatePIPCount();

		BouncingArrow.Disable( HelpArrowTypeID.DragonBook );
	}
	
	/// <summary>
	/// Friend view: entries come from the caller, nulls are dropped, order is kept as given and
	/// buttons stay as the prefab has them. Nothing is marked seen.
	/// </summary>
	public void Show(List<BrataRen.MergeDragons.GGDragonInfo> dragons, int dragonPower, int dragonsDiscovered)
	{
		SetInfo( dragonPower, dragonsDiscovered );
		AddAllDragons( dragons, i_friend:true );
		m_transitioner.Show();
	}

	private void Update()
	{
		if( m_needsLayoutRefresh )
		{
			m_needsLayoutRefresh = false;
			m_grid.Reposition();

			TryReposition();
		}

		if( Game.AndroidBackButtonOrESCPressed() )
		{
			ConsoleCommands.TEST_SimulateAndroidBackButtonPress = false;
			CloseAndClear();
		}
	}
	
	private void SetInfo(int dragonPower, int dragonsDiscovered)
	{
		m_dragonPowerNumber.text = dragonPower.ToString();
		m_dragonDiscoveredCount.text = dragonsDiscovered.ToString();
	}
	
	private void AddAllDragons(List<BrataRen.MergeDragons.GGDragonInfo> dragons, bool i_friend=false)
	{
		m_grid.enabled = true; // reenable grid

		if( dragons != null )
		{
			if( i_friend )
			{
				dragons = dragons.Where( item => item != null ).ToList();
			}

			if( !i_friend )
			{
				dragons.Sort( (a, b) => a.monster.CompareTo(b.monster) );
			}

			for( int i = 0; i < dragons.Count; i++ )
			{
				var gridChild = NGUITools.AddChild(m_grid.gameObject, PrefabDB.GetPrefab("NGUI_DragonBook_ScrollItem"));
				var scrollItem = gridChild.GetComponent<ScrollItem_DragonBookDragon>();
				scrollItem.SetInfo( dragons[i] );

				// prevent selecting other player's dragons for now
				if( !i_friend )
				{
					gridChild.GetComponent<UIButton>().enabled = (dragons[ i ].monster != null);
				}
				
				GridChildren.Add( scrollItem );
			}
		}
		m_needsLayoutRefresh = true;
		m_centerOnChild.enabled = true;
	}

	public void CloseAndClear()
	{
		// Must run before ClearAllItems, which empties the GridChildren list that this method
		// reads.
		SetUpRepositionForNextOpen();
		ClearAllItems();

		m_transitioner.Hide();
	}

	private void SetUpRepositionForNextOpen()
	{
		m_centerOnChild.enabled = true;

		var closestValue = float.MaxValue;
		// With no drawn items this stays int.MaxValue, and the next open centres on whatever is
		// closest to that.
		int sortOrder = int.MaxValue;
		// Picks the item with the smallest DeltaXFromCenter value. For drawn items at 40 and 10,
		// the second one's sort order is kept.
		foreach( var scrollItem in GridChildren )
		{
			// Only items with a drawn icon have a sort order to keep.
			if( scrollItem.DeltaXFromCenter < closestValue && scrollItem.m_drawnIcon_dragon.DrawnObj != null )
			{
				closestValue = scrollItem.DeltaXFromCenter;
				sortOrder = scrollItem.m_drawnIcon_dragon.DrawnObj.Definition.CollectionBookSortOrder;
			}
		}

		m_repositionSortOrder = sortOrder;
	}

	private void TryReposition()
	{
		ScrollItem_DragonBookDragon closestSorted = null;
		var closestSort = long.MaxValue;

		foreach( var scrollItem in GridChildren )
		{
			var drawn = scrollItem.m_drawnIcon_dragon.DrawnObj;
			// The scan stops at the first item with no drawn icon rather than skipping it, so only
			// the items before it are candidates.
			if( drawn == null ) break;

			var matchDef = drawn.Definition;
			// Example: saved order 12, candidates 10 and 15 give distances 2 and 3, so the 10
			// entry wins. Taken in long, so the unset Int32.MinValue centres on the lowest order.
			var sortDist = Math.Abs( (long)matchDef.CollectionBookSortOrder - m_repositionSortOrder );
			if( sortDist < closestSort )
			{
				closestSort = sortDist;
				closestSorted = scrollItem;
			}
		}

		if( closestSorted != null )
		{
			m_centerOnChild.CenterOn( closestSorted.transform );
		}

		m_centerOnChild.enabled = false;
	}
	
	private void ClearAllItems()
	{
		m_grid.enabled = true;
		foreach (var c in GridChildren)
		{
			// Detached before NGUITools.Destroy so the grid no longer counts it as a child while
			// the destroy is pending.
			c.gameObject.transform.parent = null;

			if( c.m_drawnIcon_dragon.DrawnObj != null ) c.m_drawnIcon_dragon.DrawnObj.DestroyDrawnObject_UI_Icon();
			NGUITools.Destroy(c.gameObject);
		}
		GridChildren.Clear();

		m_needsLayoutRefresh = true;
	}

	static public void TryUpdateDragonBookPIP(DrawnObject thingCreatedOrDestroyed)
	{
		// Only monster objects affect the badge. Any other creation or removal returns at once.
		if( thingCreatedOrDestroyed.Definition.IsAMonsterDef == false )
		{
			return;
		}

		// A hidden button is shown once ShouldDragonBookButtonBeVisible holds. While the button
		// stays hidden, the count is not refreshed.
		if( Singleton<InLevel_UIEventHandler>.Instance.Obj_DragonBookButton.activeSelf == false )
		{
			if( ShouldDragonBookButtonBeVisible == true )
			{
				Singleton<InLevel_UIEventHandler>.Instance.Obj_DragonBookButton.SetActive( true );
			}
			else
			{
				return;
			}
		}

		ForceUpdatePIPCount();
	}

	static public void ForceUpdatePIPCount()
	{
		int numNew = Monster.CountMergesForDragonBookPIP();
		Singleton<InLevel_UIEventHandler>.Instance.Label_DragonBook_PipCount.text = numNew.ToString();
		Singleton<InLevel_UIEventHandler>.Instance.DragonBook_Pip.SetActive( numNew > 0 );
	}
}
