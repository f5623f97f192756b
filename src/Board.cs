using System.Collections.Generic;
using BrataRen.MergeDragons;
using UnityEngine;

/// <summary>
/// The board of the level being played: cells built from the level's map (one world unit per
/// cell, cell (0,0) at the origin), its fog areas and the objects standing in the cells.
/// </summary>
public class Board : Singleton<Board>
{
    public FogMap m_fogMap = new FogMap();

    BoardCell[,] m_cells = new BoardCell[0, 0];

    public void Build(LevelMap map)
    {
        foreach (Component_FogArea area in m_fogMap.m_fogAreas)
        {
            Destroy(area.gameObject);
        }
        m_fogMap = new FogMap();
        m_cells = new BoardCell[map.Width, map.Height];
        for (int row = 0; row < map.Height; row++)
        {
            string line = map.Rows[row];
            for (int x = 0; x < line.Length; x++)
            {
                char c = line[x];
                if (c == '#')
                {
                    continue;
                }
                BoardCell cell = new BoardCell(x, map.Height - 1 - row);
                cell.IsHealed = (c == 'H');
                if ((c >= '1' && c <= '9') || (c >= 'A' && c <= 'C'))
                {
                    cell.FogArea = GetOrCreateFogArea(c);
                    cell.FogArea.m_cells.Add(cell);
                }
                m_cells[cell.X, cell.Y] = cell;
            }
        }
        foreach (Goal goal in LevelDataManager.LevelData[map.LevelID].FogGoals)
        {
            m_fogMap.GetArea(goal.FogAreaID).m_fogGoal = goal;
        }
    }

    /// <summary>Puts back a saved board: healed cells, cleared fog, the objects, their loot and their dragons' names.</summary>
    public void RestoreFromSaveData(SaveData_Level save)
    {
        foreach (BoardCell cell in AllCells)
        {
            cell.IsHealed = save.m_healedCells.Contains(cell.X + "," + cell.Y);
        }
        foreach (string areaID in save.m_clearedFogAreas)
        {
            Component_FogArea area = m_fogMap.GetArea(areaID);
            if (area != null)
            {
                area.SetClearedFromSave();
            }
        }
        foreach (SaveData_LevelObject saved in save.m_objects)
        {
            BoardCell cell = GetCell(saved.m_x, saved.m_y);
            if (cell == null || !cell.IsFree)
            {
                continue;
            }
            DrawnObject obj = DrawnObject.Create(PrefabDB.GetPrefab(saved.m_prefabName), cell);
            if (saved.m_loot.Count > 0)
            {
                obj.CustomLootBundle = new LootBundle();
                saved.m_loot.ForEach(name => obj.CustomLootBundle.AddLoot(PrefabDB.GetPrefab(name)));
            }
            Monster monster = obj.GetComponent<Monster>();
            if (monster != null)
            {
                monster.FirstName = saved.m_firstName;
                monster.Summoned = saved.m_summoned;
                monster.SeenInDragonBook = saved.m_seenInDragonBook;
            }
        }
    }

    Component_FogArea GetOrCreateFogArea(char c)
    {
        Component_FogArea area = m_fogMap.GetArea(c.ToString());
        if (area == null)
        {
            GameObject areaObject = new GameObject("FogArea_" + c);
            areaObject.transform.parent = transform;
            area = areaObject.AddComponent<Component_FogArea>();
            area.m_areaID = c.ToString();
            area.m_premiumIndex = (c >= 'A' && c <= 'C') ? (c - 'A' + 1) : 0;
            m_fogMap.m_fogAreas.Add(area);
        }
        return area;
    }

    public BoardCell GetCell(int x, int y)
    {
        if (x < 0 || y < 0 || x >= m_cells.GetLength(0) || y >= m_cells.GetLength(1))
        {
            return null;
        }
        return m_cells[x, y];
    }

    public BoardCell GetCellAtWorldPosition(Vector3 position)
    {
        return GetCell(Mathf.RoundToInt(position.x), Mathf.RoundToInt(position.y));
    }

    public IEnumerable<BoardCell> AllCells
    {
        get
        {
            foreach (BoardCell cell in m_cells)
            {
                if (cell != null)
                {
                    yield return cell;
                }
            }
        }
    }

    public List<DrawnObject> GetAllObjects()
    {
        List<DrawnObject> objects = new List<DrawnObject>();
        foreach (BoardCell cell in AllCells)
        {
            if (cell.Occupant != null)
            {
                objects.Add(cell.Occupant);
            }
        }
        return objects;
    }

    /// <summary>Healed land out of the fog.</summary>
    public int GetHealedCellCount()
    {
        int count = 0;
        foreach (BoardCell cell in AllCells)
        {
            if (cell.IsHealed && !cell.IsFogged)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>The free cell nearest the camera's centre, or the first from the top; null when full.</summary>
    public BoardCell GetFreeCell(bool nearCameraCenter)
    {
        Camera camera = nearCameraCenter ? Camera.main : null;
        BoardCell best = null;
        float bestDistance = float.MaxValue;
        for (int y = m_cells.GetLength(1) - 1; y >= 0; y--)
        {
            for (int x = 0; x < m_cells.GetLength(0); x++)
            {
                BoardCell cell = m_cells[x, y];
                if (cell == null || !cell.IsFree)
                {
                    continue;
                }
                if (camera == null)
                {
                    return cell;
                }
                float distance = (cell.WorldPosition - new Vector3(camera.transform.position.x, camera.transform.position.y, 0f)).magnitude;
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    best = cell;
                }
            }
        }
        return best;
    }

    public void Place(DrawnObject obj, BoardCell cell)
    {
        Remove(obj);
        cell.Occupant = obj;
        obj.Cell = cell;
        obj.transform.position = cell.WorldPosition;
    }

    /// <summary>
    /// A carried object let go over a cell: it lands there if the cell is free and merges with its like neighbours
    /// (in the camp only when dropped onto them, if a merge requires overlap), or merges with the like objects it
    /// is dropped onto; else it goes back to its cell.
    /// </summary>
    public void Drop(DrawnObject obj, BoardCell cell)
    {
        if (cell != null && (cell.IsFree || cell.Occupant == obj))
        {
            Place(obj, cell);
            if (!Game.InAHomeArea || !Game.CampMergeRequiresOverlapToInitiate)
            {
                TryMerge(obj, cell);
            }
        }
        else if (cell == null || cell.Occupant == null || cell.Occupant.m_prefabName != obj.m_prefabName || !TryMerge(obj, cell))
        {
            obj.transform.position = obj.Cell.WorldPosition;
            Debug.Log("[Board] " + obj.m_prefabName + " back to (" + obj.Cell.X + "," + obj.Cell.Y + ")");
        }
    }

    /// <summary>
    /// The object and the like objects connected to the cell, three or more with a recipe, leave the board; the
    /// recipe's output is made in the cell, one per three merged, and adds its creation points. Made objects merge on
    /// with their own neighbours (in the camp as CampAllowChainReactions says). True when they merged.
    /// </summary>
    public bool TryMerge(DrawnObject obj, BoardCell cell)
    {
        MatchRecipe recipe;
        if (!MatchRecipe.Recipes.TryGetValue(obj.m_prefabName, out recipe))
        {
            return false;
        }
        List<DrawnObject> like = new List<DrawnObject> { obj };
        List<BoardCell> open = new List<BoardCell> { cell };
        for (int i = 0; i < open.Count; i++)
        {
            DrawnObject occupant = open[i].Occupant;
            if (open[i] != cell && (occupant == null || occupant == obj || occupant.m_prefabName != obj.m_prefabName))
            {
                continue;
            }
            if (occupant != null && occupant != obj)
            {
                like.Add(occupant);
            }
            foreach (BoardCell next in new[] { GetCell(open[i].X + 1, open[i].Y), GetCell(open[i].X - 1, open[i].Y), GetCell(open[i].X, open[i].Y + 1), GetCell(open[i].X, open[i].Y - 1) })
            {
                if (next != null && !open.Contains(next))
                {
                    open.Add(next);
                }
            }
        }
        if (like.Count < 3)
        {
            return false;
        }
        bool alarms = obj.GetComponent<Component_AlarmBonus>() != null;
        List<BoardCell> freed = new List<BoardCell> { cell };
        foreach (DrawnObject merged in like.GetRange(0, like.Count / 3 * 3))
        {
            if (merged.Cell != null && merged.Cell != cell && merged != obj)
            {
                freed.Add(merged.Cell);
            }
            merged.DestroyDrawnObject();
        }
        Debug.Log("[Board] " + like.Count / 3 * 3 + " " + obj.m_prefabName + " merged into " + like.Count / 3 + " " + recipe.OutputID);
        List<DrawnObject> made = new List<DrawnObject>();
        for (int i = 0; i < like.Count / 3; i++)
        {
            made.Add(DrawnObject.CreateInFreeCell(PrefabDB.GetPrefab(recipe.OutputID), null, true, true, true, freed[i]));
            AddCreationPoints(made[i].Definition);
        }
        if (alarms)
        {
            GGAlarmClockManager.OnAlarmsMerge();
        }
        if (!Game.InAHomeArea || Game.CampAllowChainReactions)
        {
            foreach (DrawnObject m in made)
            {
                if (m.Cell != null)
                {
                    TryMerge(m, m.Cell);
                }
            }
        }
        return true;
    }

    // Creation points grow with the made object's chain position; the chance of bonus points (doubled) grows with it too.
    static void AddCreationPoints(MatchObjectDefinition made)
    {
        int depth = Mathf.Max(0, made.ChainPosition - 1);
        int points = Mathf.RoundToInt(3 * (1f + Game.k_additionalMultiplierPerChainDepthForCreationPoints * depth));
        if (Random.value < Game.k_chanceForBonusPointsOnMatch + Game.k_chanceIncreasePerChainDepth * depth)
        {
            points *= 2;
        }
        Game.Instance.CurrentLevel.Points += points;
        Debug.Log("[Board] +" + points + " points, " + Game.Instance.CurrentLevel.Points + " in all");
    }

    public void Remove(DrawnObject obj)
    {
        if (obj.Cell != null && obj.Cell.Occupant == obj)
        {
            obj.Cell.Occupant = null;
        }
        obj.Cell = null;
    }
}
