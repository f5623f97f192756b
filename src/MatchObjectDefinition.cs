using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One kind of object on the board (its ID is also its prefab's name), read from the
/// _Data_MatchObjects table: name, merge chain and position in it, dragon book order. The player's
/// discovery state of each kind is kept here too (saved through SaveData_ObjectDefState).
/// </summary>
public class MatchObjectDefinition
{
    public const string k_table = "_Data_MatchObjects";

    /// <summary>
    /// Rows read per call of LoadMatchObjectDefs, so the loading screen moves on between batches.
    /// </summary>
    public const int k_rowsPerLoadStep = 25;

    public static Dictionary<string, MatchObjectDefinition> Definitions = new Dictionary<string, MatchObjectDefinition>();

    private static ExcelTextDatabase s_loadingTable;
    private static int s_nextRowToLoad;

    public string ID;
    public string Name;
    public string EnglishChainName;
    /// <summary>
    /// 1-based position in the chain; 0 when the object belongs to no chain.
    /// </summary>
    public int ChainPosition;
    public int CollectionBookSortOrder;
    public DiscoveryItemStateID m_discoveryState = DiscoveryItemStateID.Unknown;

    public string PrefabName
    {
        get { return ID; }
    }

    public string ChainName
    {
        get { return EnglishChainName; }
    }

    public bool HasChain
    {
        get { return EnglishChainName != string.Empty; }
    }

    public bool IsAMonsterDef
    {
        get { return MonsterDefinition.Definitions.ContainsKey(ID); }
    }

    /// <summary>
    /// Reads the next batch of rows. While rows remain, loadState is StillLoading so the caller
    /// calls again next frame; progressDelta is the share of the table this call read.
    /// </summary>
    public static void LoadMatchObjectDefs(ref DataLoadStateID loadState, ref float progressDelta)
    {
        if (s_loadingTable == null)
        {
            Definitions = new Dictionary<string, MatchObjectDefinition>();
            s_loadingTable = new ExcelTextDatabase(k_table);
            s_nextRowToLoad = 0;
        }

        int end = Mathf.Min(s_nextRowToLoad + k_rowsPerLoadStep, s_loadingTable.NumRows);
        for (int i = s_nextRowToLoad; i < end; i++)
        {
            MatchObjectDefinition def = new MatchObjectDefinition();
            def.ID = s_loadingTable.GetString(i, "ID");
            def.Name = s_loadingTable.GetString(i, "Name");
            def.EnglishChainName = s_loadingTable.GetString(i, "Chain");
            def.ChainPosition = s_loadingTable.GetInt(i, "ChainPosition");
            def.CollectionBookSortOrder = s_loadingTable.GetInt(i, "SortOrder");
            Definitions[def.ID] = def;
        }

        progressDelta = s_loadingTable.NumRows == 0 ? 1f : (end - s_nextRowToLoad) / (float)s_loadingTable.NumRows;
        s_nextRowToLoad = end;
        loadState = s_nextRowToLoad < s_loadingTable.NumRows ? DataLoadStateID.StillLoading : DataLoadStateID.AllDataLoaded;

        if (loadState == DataLoadStateID.AllDataLoaded)
        {
            DiscoveryChain.BuildChains(Definitions.Values);
            Debug.Log("[MatchObjectDefinition] " + Definitions.Count + " object definitions, " + DiscoveryChain.DiscoveryChains.Count + " chains");
        }
    }

    /// <summary>
    /// Drops the table read during loading, once every loader is done.
    /// </summary>
    public static void CleanUpAfterLoad()
    {
        s_loadingTable = null;
        s_nextRowToLoad = 0;
    }
}
