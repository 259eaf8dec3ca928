using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads a data table kept as a CSV text asset under Resources: one entry a line after the header.
/// </summary>
public static class TableReader
{
    public static List<string[]> Read(string path)
    {
        TextAsset asset = Resources.Load(path) as TextAsset;
        List<string[]> rows = new List<string[]>();
        string[] lines = asset.text.Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            string line = lines[i].Trim();
            if (line.Length > 0)
            {
                rows.Add(line.Split(','));
            }
        }
        return rows;
    }
}
