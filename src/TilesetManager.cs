using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board's tilesets: for each tileset name, the sprite used for each kind of tile, read from
/// the _Data_Tilesets table the first time a tileset is asked for and kept from then on.
/// </summary>
public class TilesetManager : Singleton<TilesetManager>
{
    public const string k_table = "_Data_Tilesets";

    private readonly Dictionary<string, Tileset> m_tilesets = new Dictionary<string, Tileset>();

    public Tileset GetTileset(string name)
    {
        Tileset tileset;
        if (!m_tilesets.TryGetValue(name, out tileset))
        {
            tileset = new Tileset(name);
            ExcelTextDatabase table = new ExcelTextDatabase(k_table);
            for (int i = 0; i < table.NumRows; i++)
            {
                if (table.GetString(i, "Tileset") == name)
                {
                    tileset.Sprites[table.GetString(i, "Tile")] = table.GetString(i, "Sprite");
                }
            }
            m_tilesets[name] = tileset;
            Debug.Log("[TilesetManager] Tileset " + name + " loaded with " + tileset.Sprites.Count + " tiles");
        }
        return tileset;
    }
}

/// <summary>
/// One tileset: the sprite name for each tile kind.
/// </summary>
public class Tileset
{
    public readonly string Name;
    public readonly Dictionary<string, string> Sprites = new Dictionary<string, string>();

    public Tileset(string name)
    {
        Name = name;
    }
}
