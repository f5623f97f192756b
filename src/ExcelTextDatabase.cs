using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One data table, read from the text asset Resources/&lt;name&gt;: tab-separated, the first row
/// holds the column names and every later non-empty row is one record. Loaders read the cells by
/// row index and column name; a missing column or cell reads as empty.
/// </summary>
public class ExcelTextDatabase
{
    public readonly string Name;

    private readonly Dictionary<string, int> m_columnIndex = new Dictionary<string, int>();
    private readonly List<string[]> m_rows = new List<string[]>();

    public ExcelTextDatabase(string name)
    {
        Name = name;

        TextAsset asset = Resources.Load<TextAsset>(name);
        if (asset == null)
        {
            Debug.LogError("[ExcelTextDatabase] Table not found: " + name);
            return;
        }

        string[] lines = asset.text.Replace("\r", string.Empty).Split('\n');
        string[] header = lines[0].Split('\t');
        for (int i = 0; i < header.Length; i++)
        {
            m_columnIndex[header[i].Trim()] = i;
        }
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length == 0)
            {
                continue;
            }
            m_rows.Add(lines[i].Split('\t'));
        }
    }

    public int NumRows
    {
        get { return m_rows.Count; }
    }

    public string GetString(int row, string column)
    {
        int index;
        if (!m_columnIndex.TryGetValue(column, out index) || index >= m_rows[row].Length)
        {
            return string.Empty;
        }
        return m_rows[row][index].Trim();
    }

    public int GetInt(int row, string column, int defaultValue = 0)
    {
        int value;
        return int.TryParse(GetString(row, column), out value) ? value : defaultValue;
    }

    public float GetFloat(int row, string column, float defaultValue = 0f)
    {
        float value;
        return float.TryParse(GetString(row, column), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    /// <summary>
    /// "true", "yes" and "1" (any case) read as true; anything else, and an empty cell, as false.
    /// </summary>
    public bool GetBool(int row, string column)
    {
        string value = GetString(row, column).ToLowerInvariant();
        return value == "true" || value == "yes" || value == "1";
    }

    /// <summary>
    /// A comma-separated cell as a list of its trimmed, non-empty items.
    /// </summary>
    public List<string> GetList(int row, string column)
    {
        List<string> items = new List<string>();
        foreach (string item in GetString(row, column).Split(','))
        {
            if (item.Trim().Length > 0)
            {
                items.Add(item.Trim());
            }
        }
        return items;
    }
}
