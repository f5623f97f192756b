using System.Collections.Generic;
using UnityEngine;

/// <summary>A level's board layout from Resources/Levels/&lt;LevelID&gt;.txt: "Row" lines (top first; '.' dead, 'H' healed, '1'-'9' fog area, 'A'-'C' premium land, '#' none) and "Object prefab x y" lines.</summary>
public class LevelMap
{
    public class StartObject
    {
        public string PrefabName;
        public int X;
        public int Y;
    }

    public string LevelID;
    public readonly List<string> Rows = new List<string>();
    public readonly List<StartObject> Objects = new List<StartObject>();

    public int Width
    {
        get
        {
            int width = 0;
            foreach (string row in Rows)
            {
                width = Mathf.Max(width, row.Length);
            }
            return width;
        }
    }

    public int Height
    {
        get { return Rows.Count; }
    }

    /// <summary>The map of a level, or null when the level has none.</summary>
    public static LevelMap Load(string levelID)
    {
        TextAsset asset = Resources.Load<TextAsset>("Levels/" + levelID);
        if (asset == null)
        {
            return null;
        }

        LevelMap map = new LevelMap();
        map.LevelID = levelID;
        foreach (string rawLine in asset.text.Split('\n'))
        {
            string line = rawLine.TrimEnd('\r');
            if (line.Length == 0 || line.StartsWith("//"))
            {
                continue;
            }
            string[] fields = line.Split('\t');
            switch (fields[0])
            {
                case "Row":
                    map.Rows.Add(fields[1]);
                    break;
                case "Object":
                    map.Objects.Add(new StartObject { PrefabName = fields[1], X = int.Parse(fields[2]), Y = int.Parse(fields[3]) });
                    break;
            }
        }
        return map;
    }
}
