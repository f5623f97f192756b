/*
 * Tracks first discoveries of chained items and shows a scrolling list of every item in a chain.
 * The static TryItemDiscovered marks a definition as just discovered during play, announces it and
 * queues it in NewDiscoveryList. ShowFor fills the grid from the item's chain and remembers the
 * item. Update repositions the grid on one frame and centres on that item on a later frame.
 * CloseAndClear destroys the items and hides the menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menu_ItemsDiscovered : MonoBehaviour
{
	public Component_NGUI_UITransition m_transitioner;

	public UILabel m_labelChain;
	public UIGrid m_grid;
	public UIScrollView m_scrollView;
	public UIPanel m_scrollViewClippingUIPanel;
	public UICenterOnChild m_centerOnChild;
	public GameObject m_headerDiscovery;
	public GameObject m_headerChainInfo;
	
	// ------
	static public List<MatchObjectDefinition> NewDiscoveryList = new List<MatchObjectDefinition>();
	
	// ------
	private bool m_needsLayoutRefresh = false;
	private List<ScrollItem_ItemDiscovered> GridChildren = new List<ScrollItem_ItemDiscovered>( );
	private MatchObjectDefinition m_itemToFocusOnDuringRefresh;

	// ---------------------
	private void OnEnable()
	{
		Game.NumAndroidBackButtonHandlersShowing++;
		
	}
	
	private void OnDisable()
	{
		if( Game.NumAndroidBackButtonHandlersShowing > 0 )
		{
			Game.NumAndroidBackButtonHandlersShowing--;
		}
	}
	
	private void Update()
	{
		if( m_needsLayoutRefresh )
		{
			m_needsLayoutRefresh = false;
			m_grid.Reposition();
		}
		else if( m_itemToFocusOnDuringRefresh != null )
		{
			FocusScrollViewOnItem( m_itemToFocusOnDuringRefresh );
			m_itemToFocusOnDuringRefresh = null;
		}
		
		if( Game.AndroidBackButtonOrESCPressed() )
		{
			ConsoleCommands.TEST_SimulateAndroidBackButtonPress = false;
			CloseAndClear();
		}
	}
	
	static public void TryItemDiscovered( DrawnObject obj )
	{
		// Discoveries count only while a level is loaded and playing.
		if( Game.Instance.CurrentLevel == null )
		{
			return;
		}
		
		if( Game.Instance.CurrentLevel.State != LevelStateID.Playing )
		{
			return;
		}
		
		MatchObjectDefinition def = obj.Definition;
		if( def.HasChain == false )
		{
			return;
		}
		
		// Only a definition still Unknown or Undiscovered passes. Repeat merges of an already
		// discovered item are therefore not announced or added to NewDiscoveryList again.
		if( def.m_discoveryState == DiscoveryItemStateID.Unknown || def.m_discoveryState == DiscoveryItemStateID.Undiscovered )
		{
			def.m_discoveryState = DiscoveryItemStateID.JustDiscoveredAndUnlockable;
		}
		else
		{
			return;
		}
		
		// discovery message
		string sDiscoveryMsg = I2.Loc.ScriptLocalization.Script.Info_ObjectDiscovered;
		sDiscoveryMsg = sDiscoveryMsg.Replace("{0}", obj.Definition.Name);
		FloatingText.CreateInfoText( sDiscoveryMsg, InfoTextColorID.Green, obj );
		
		Singleton<AudioManager>.Instance.PlayAtGui( Singleton<AudioManager>.Instance.SFX_JustDiscoveredItem,
		                                           Singleton<InLevel_UIEventHandler>.Instance.DiscoveryHudButton.gameObject );

		NewDiscoveryList.Add(def);
		
		// updated visibility
		Singleton<HUDButtonSpotManager>.Instance.UpdateButtonVisibility();
	}
	
	public void ShowFor(MatchObjectDefinition def, DiscoveryMenuTypeID menuType)
	{
		m_headerChainInfo.SetActive(menuType == DiscoveryMenuTypeID.ChainInfo);
		m_headerDiscovery.SetActive(menuType == DiscoveryMenuTypeID.Discovery);
		
		m_labelChain.text = def.ChainName;
		
		AddAllItems( def );
		
		m_transitioner.Show();
	}
	
	/// <summary>
	/// Called by UI to hide
	/// </summary>
	public void CloseAndClear()
	{
		ClearAllItems();
		
		m_transitioner.Hide();
	}
	
	private void ClearAllItems()
	{
		m_grid.enabled = true;
		foreach (var c in GridChildren)
		{
			// Detached before the destroy so the grid's next Reposition, requested below, does not
			// lay out items still being destroyed.
			c.gameObject.transform.parent = null;
			
			c.m_drawnIcon_main.DrawnObj.DestroyDrawnObject_UI_Icon();
			NGUITools.Destroy(c.gameObject);
		}
		GridChildren.Clear();
		
		m_needsLayoutRefresh = true;
	}
	
	private void AddAllItems(MatchObjectDefinition discoveredItem)
	{
		m_grid.enabled = true; // reenable grid

		DiscoveryChain discoveryChain = DiscoveryChain.DiscoveryChains[discoveredItem.EnglishChainName];
		// One grid item is made per chain entry, in chain order, and only the last is flagged as
		// the final item. A chain of 5 gives items 0 to 4, with item 4 final.
		for( int i = 0; i < discoveryChain.ChainSize; i++ )
		{
			bool isFinalItem = (i == discoveryChain.ChainSize-1);
			
			var gridChild = NGUITools.AddChild(m_grid.gameObject, PrefabDB.GetPrefab("NGUI_ItemDiscovered_Scroll_Item"));
			var scrollItem = gridChild.GetComponent<ScrollItem_ItemDiscovered>();
			scrollItem.SetInfo( discoveryChain.Chain[i], isFinalItem );
			
			GridChildren.Add(scrollItem);
		}

		m_itemToFocusOnDuringRefresh = discoveredItem;
		m_needsLayoutRefresh = true;
	}
	
	void FocusScrollViewOnItem(MatchObjectDefinition focusOn)
	{
		// ChainPosition counts from 1 while GridChildren counts from 0, so position 3 centres on
		// GridChildren[2].
		m_centerOnChild.CenterOn( GridChildren[focusOn.ChainPosition-1].transform );
		
		m_centerOnChild.enabled = false;
	}
}
