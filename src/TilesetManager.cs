/*
 * Builds and caches, for each tileset name, a map from tile kind to sprite name read from the
 * _Data_Tilesets table, reached through the singleton Instance. The first request for a name scans
 * the whole table once. Later requests return the same cached dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Board tilesets from _Data_Tilesets: per tileset, the sprite of each tile kind; loaded on first ask.</summary>
public class TilesetManager : Singleton<TilesetManager>
{
    private readonly Dictionary<string, Dictionary<string, string>> m_tilesets = new Dictionary<string, Dictionary<string, string>>();

    public Dictionary<string, string> GetTileset(string name)
    {
        Dictionary<string, string> tileset;
        // An unknown name caches an empty dictionary, so the table is not scanned again for it.
        if (!m_tilesets.TryGetValue(name, out tileset))
        {
            tileset = new Dictionary<string, string>();
            ExcelTextDatabase table = new ExcelTextDatabase("_Data_Tilesets");
            for (int i = 0; i < table.NumRows; i++)
            {
                if (table.GetString(i, "Tileset") == name)
                {
                    // A repeated Tile within one tileset keeps the sprite of the later row.
                    tileset[table.GetString(i, "Tile")] = table.GetString(i, "Sprite");
                }
            }
            m_tilesets[name] = tileset;
            Debug.Log("[TilesetManager] Tileset " + name + ": " + tileset.Count + " tiles");
        }
        // The cached dictionary itself is returned, so a caller's changes to it show up in every
        // later call.
        return tileset;
    }
}
