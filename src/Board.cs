using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board of the level being played: a grid of cells built from the level's map (one world unit
/// per cell, cell (0,0) at the world origin), its fog areas, and the objects standing in its
/// cells.
/// </summary>
public class Board : Singleton<Board>
{
    public FogMap m_fogMap = new FogMap();

    BoardCell[,] m_cells = new BoardCell[0, 0];

    public int Width
    {
        get { return m_cells.GetLength(0); }
    }

    public int Height
    {
        get { return m_cells.GetLength(1); }
    }

    /// <summary>
    /// Builds the cells and fog areas of a map. Objects are added afterwards.
    /// </summary>
    public void Build(LevelMap map)
    {
        foreach (Component_FogArea area in m_fogMap.m_fogAreas)
        {
            if (area != null)
            {
                Destroy(area.gameObject);
            }
        }
        m_fogMap = new FogMap();
        m_cells = new BoardCell[map.Width, map.Height];

        for (int row = 0; row < map.Height; row++)
        {
            string line = map.Rows[row];
            int y = map.Height - 1 - row;
            for (int x = 0; x < line.Length; x++)
            {
                char c = line[x];
                if (c == '#')
                {
                    continue;
                }
                BoardCell cell = new BoardCell(x, y);
                cell.IsHealed = (c == 'H');
                if ((c >= '1' && c <= '9') || (c >= 'A' && c <= 'C'))
                {
                    cell.FogArea = GetOrCreateFogArea(c);
                    cell.FogArea.m_cells.Add(cell);
                }
                m_cells[x, y] = cell;
            }
        }
    }

    /// <summary>
    /// Puts back a saved board: healed cells, cleared fog and the objects with their dragons'
    /// names.
    /// </summary>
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
            Monster monster = obj.GetComponent<Monster>();
            if (monster != null)
            {
                monster.FirstName = saved.m_firstName;
                monster.Summoned = saved.m_summoned;
            }
        }
    }

    Component_FogArea GetOrCreateFogArea(char c)
    {
        string areaID = c.ToString();
        Component_FogArea area = m_fogMap.GetArea(areaID);
        if (area == null)
        {
            GameObject areaObject = new GameObject("FogArea_" + areaID);
            areaObject.transform.parent = transform;
            area = areaObject.AddComponent<Component_FogArea>();
            area.m_areaID = areaID;
            area.m_premiumIndex = (c >= 'A' && c <= 'C') ? (c - 'A' + 1) : 0;
            m_fogMap.m_fogAreas.Add(area);
        }
        return area;
    }

    public BoardCell GetCell(int x, int y)
    {
        if (x < 0 || y < 0 || x >= Width || y >= Height)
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

    /// <summary>
    /// The objects standing in the board's cells.
    /// </summary>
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

    /// <summary>
    /// Healed land out of the fog.
    /// </summary>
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

    /// <summary>
    /// A free cell: the one nearest the camera's centre, or the first in row order.
    /// Null when the board is full.
    /// </summary>
    public BoardCell GetFreeCell(bool nearCameraCenter)
    {
        Camera camera = Camera.main;
        Vector3 centre = (nearCameraCenter && camera != null) ? camera.transform.position : Vector3.zero;
        BoardCell best = null;
        float bestDistance = float.MaxValue;
        for (int y = Height - 1; y >= 0; y--)
        {
            for (int x = 0; x < Width; x++)
            {
                BoardCell cell = m_cells[x, y];
                if (cell == null || !cell.IsFree)
                {
                    continue;
                }
                if (!nearCameraCenter || camera == null)
                {
                    return cell;
                }
                float dx = x - centre.x;
                float dy = y - centre.y;
                float distance = dx * dx + dy * dy;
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
        if (obj.Cell != null && obj.Cell.Occupant == obj)
        {
            obj.Cell.Occupant = null;
        }
        cell.Occupant = obj;
        obj.Cell = cell;
        obj.transform.position = cell.WorldPosition;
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
