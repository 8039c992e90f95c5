/*
 * Reads a table from a Resources text file: UTF-8, one row per line, cells separated by tabs,
 * with a header line that is skipped. Cells are read by row and column; a missing or unparsable
 * cell gives the caller's default, and numbers are read in the invariant culture.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class DataTable
{
    public List<string[]> rows = new List<string[]>();

    public int GetInt(int row, int col, int def = 0)
    {
        int value;
        if (int.TryParse(GetCell(row, col), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
        {
            return value;
        }
        return def;
    }

    public float GetFloat(int row, int col, float def = 0f)
    {
        float value;
        if (float.TryParse(GetCell(row, col), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
        {
            return value;
        }
        return def;
    }

    public string GetString(int row, int col, string def = "")
    {
        string cell = GetCell(row, col);
        return string.IsNullOrEmpty(cell) ? def : cell;
    }

    private string GetCell(int row, int col)
    {
        if (row < 0 || row >= rows.Count || col < 0 || col >= rows[row].Length)
        {
            return null;
        }
        return rows[row][col];
    }
}

public static class TableFileReader
{
    /// <param name="skipHeader">the first line names the columns and is not a row</param>
    /// <param name="keyColumns">how many leading columns form a row's key; they stay ordinary
    /// columns, read by position like the others</param>
    public static DataTable ReadTableFileFromRes(string path, bool skipHeader, int keyColumns = 1)
    {
        DataTable table = new DataTable();
        TextAsset asset = Resources.Load<TextAsset>(path);
        if (asset == null)
        {
            return table;
        }

        string[] lines = asset.text.TrimStart('\uFEFF').Split('\n');
        for (int i = skipHeader ? 1 : 0; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            if (line.Length > 0)
            {
                table.rows.Add(line.Split('\t'));
            }
        }
        return table;
    }
}
