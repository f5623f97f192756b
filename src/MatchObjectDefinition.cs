/*
 * Loads board-object kinds from _Data_MatchObjects in batches over repeated calls, keeping the
 * open table and the next row in static fields between calls. The discovery chains are built once
 * the last batch is read. Each definition is keyed by its ID, and the dragon check looks that ID
 * up in MonsterDefinition's table. CleanUpAfterLoad drops the table reference.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>A kind of board object (ID = prefab name) from _Data_MatchObjects, with the player's discovery state.</summary>
public class MatchObjectDefinition
{
    private const int k_rowsPerLoadStep = 25;

    public static Dictionary<string, MatchObjectDefinition> Definitions = new Dictionary<string, MatchObjectDefinition>();

    private static ExcelTextDatabase s_loadingTable;
    private static int s_nextRow;

    public string ID;
    public string Name;
    public string EnglishChainName;
    /// <summary>1-based; 0 outside any chain.</summary>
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
        // This reads MonsterDefinition's current table, so the answer depends on that table having
        // been loaded.
        get { return MonsterDefinition.Definitions.ContainsKey(ID); }
    }

    /// <summary>Reads a batch of rows per call (StillLoading until done); progressDelta is the share read.</summary>
    public static void LoadMatchObjectDefs(ref DataLoadStateID loadState, ref float progressDelta)
    {
        // A null table marks a fresh load, so definitions are cleared and reading restarts at row
        // 0. After CleanUpAfterLoad, the next call reloads from scratch.
        if (s_loadingTable == null)
        {
            Definitions = new Dictionary<string, MatchObjectDefinition>();
            s_loadingTable = new ExcelTextDatabase("_Data_MatchObjects");
            s_nextRow = 0;
        }
        // Each batch is at most 25 rows. With 60 rows, the calls read rows 0-24, 25-49, then
        // 50-59.
        int end = Mathf.Min(s_nextRow + k_rowsPerLoadStep, s_loadingTable.NumRows);
        for (int i = s_nextRow; i < end; i++)
        {
            MatchObjectDefinition def = new MatchObjectDefinition();
            def.ID = s_loadingTable.GetString(i, "ID");
            def.Name = s_loadingTable.GetString(i, "Name");
            def.EnglishChainName = s_loadingTable.GetString(i, "Chain");
            def.ChainPosition = s_loadingTable.GetInt(i, "ChainPosition");
            def.CollectionBookSortOrder = s_loadingTable.GetInt(i, "SortOrder");
            // A repeated ID overwrites the earlier row.
            Definitions[def.ID] = def;
        }
        // This is the share of all rows read by this call: 25 of 60 gives about 0.417. Max(1, …)
        // keeps an empty table from dividing by zero.
        progressDelta = (end - s_nextRow) / (float)Mathf.Max(1, s_loadingTable.NumRows);
        s_nextRow = end;
        // The state is set after advancing, so an empty table finishes on the first call with a
        // delta of 0.
        loadState = s_nextRow < s_loadingTable.NumRows ? DataLoadStateID.StillLoading : DataLoadStateID.AllDataLoaded;
        if (loadState == DataLoadStateID.AllDataLoaded)
        {
            DiscoveryChain.BuildChains(Definitions.Values);
            Debug.Log("[MatchObjectDefinition] " + Definitions.Count + " objects, " + DiscoveryChain.DiscoveryChains.Count + " chains");
        }
    }

    /// <summary>Drops the table read while loading.</summary>
    public static void CleanUpAfterLoad()
    {
        s_loadingTable = null;
    }
}
