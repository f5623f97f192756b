/*
 * Reads the whole table once in the constructor into a column-name index and the rows' cells; the
 * getters then read cells by row and column name and convert them, falling back to empty, default
 * or false rather than failing.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>A tab-separated table from Resources/&lt;name&gt; (first row: column names); missing cells read empty.</summary>
public class ExcelTextDatabase
{
    private readonly Dictionary<string, int> m_columns = new Dictionary<string, int>();
    private readonly List<string[]> m_rows = new List<string[]>();

    public ExcelTextDatabase(string name)
    {
        TextAsset asset = Resources.Load<TextAsset>(name);
        if (asset == null)
        {
            Debug.LogError("[ExcelTextDatabase] Table not found: " + name);
            // A missing table keeps no columns and no rows, so NumRows is 0 and every cell reads
            // empty.
            return;
        }
        // Carriage returns are removed so tables saved with Windows line endings split the same
        // way.
        string[] lines = asset.text.Replace("\r", string.Empty).Split('\n');
        string[] header = lines[0].Split('\t');
        for (int i = 0; i < header.Length; i++)
        {
            // When two columns share a name, the later one wins.
            m_columns[header[i]] = i;
        }
        for (int i = 1; i < lines.Length; i++)
        {
            // Blank lines are skipped, so row numbers count only the rows with data.
            if (lines[i].Trim().Length > 0)
            {
                m_rows.Add(lines[i].Split('\t'));
            }
        }
    }

    public int NumRows
    {
        get { return m_rows.Count; }
    }

    public string GetString(int row, string column)
    {
        int index;
        // The row must be between 0 and NumRows - 1. An unknown column, or a row shorter than the
        // header, reads empty.
        if (!m_columns.TryGetValue(column, out index) || index >= m_rows[row].Length)
        {
            return string.Empty;
        }
        return m_rows[row][index].Trim();
    }

    public int GetInt(int row, string column, int defaultValue = 0)
    {
        int value;
        // An empty or non-numeric cell gives defaultValue.
        return int.TryParse(GetString(row, column), out value) ? value : defaultValue;
    }

    public float GetFloat(int row, string column)
    {
        float value;
        // The invariant culture reads "1.5" as 1.5 whatever the device's locale. A cell that fails
        // to parse leaves 0.
        float.TryParse(GetString(row, column), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        return value;
    }

    /// <summary>"true" or "1" read as true.</summary>
    public bool GetBool(int row, string column)
    {
        // The test ignores case, so "TRUE" counts too; any other text is false.
        string value = GetString(row, column).ToLowerInvariant();
        return value == "true" || value == "1";
    }

    /// <summary>A comma-separated cell as its non-empty items.</summary>
    public List<string> GetList(int row, string column)
    {
        List<string> items = new List<string>();
        foreach (string item in GetString(row, column).Split(','))
        {
            // "a, ,b" gives a and b; the blank item is dropped.
            if (item.Trim().Length > 0)
            {
                items.Add(item.Trim());
            }
        }
        return items;
    }
}
