using UnityEngine;
using System.Collections.Generic;

public class CSVReader
{
    /// <summary>
    /// Receives each line's index together with that line's fields as strings.
    /// </summary>
    public delegate void ReadLineDelegate(int line_index, System.Collections.Generic.List<string> line);

    private readonly List<List<string>> rows = new List<List<string>>();

    public int RowCount { get { return rows.Count; } }
    /// <summary>The widest row's field count; shorter rows read as empty past their end.</summary>
    public int ColumnCount { get; private set; }

    /// <summary>
    /// Reads the text asset of that name from Resources.
    /// </summary>
    public CSVReader(string name)
    {
        LoadFromString(Resources.Load<TextAsset>(name).text, (index, line) =>
        {
            rows.Add(line);
            ColumnCount = Mathf.Max(ColumnCount, line.Count);
        });
    }

    public string Get(int row, int col)
    {
        return col < rows[row].Count ? rows[row][col] : "";
    }

    /// <summary>
    /// Fields may be quoted, with commas, line breaks and doubled quotes inside; lines end in LF or CRLF; blank lines are skipped.
    /// </summary>
    public static void LoadFromString(string file_contents, CSVReader.ReadLineDelegate line_reader)
    {
        var line = new List<string>();
        var field = new System.Text.StringBuilder();
        bool quoted = false;
        int index = 0;
        for (int i = 0; i <= file_contents.Length; i++)
        {
            char c = i < file_contents.Length ? file_contents[i] : '\n';
            if (i == file_contents.Length)
                quoted = false;
            if (quoted)
            {
                if (c != '"')
                    field.Append(c);
                else if (i + 1 < file_contents.Length && file_contents[i + 1] == '"')
                    field.Append(file_contents[i++]);
                else
                    quoted = false;
            }
            else if (c == '"')
                quoted = true;
            else if (c == ',')
            {
                line.Add(field.ToString());
                field.Clear();
            }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < file_contents.Length && file_contents[i + 1] == '\n')
                    i++;
                if (line.Count == 0 && field.Length == 0)
                    continue;
                line.Add(field.ToString());
                field.Clear();
                line_reader(index++, line);
                line = new List<string>();
            }
            else
                field.Append(c);
        }
    }
}
