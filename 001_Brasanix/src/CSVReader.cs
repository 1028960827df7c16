using UnityEngine;

public class CSVReader
{
    /// <summary>
    /// Receives each line's index together with that line's fields as strings.
    /// </summary>
    public delegate void ReadLineDelegate(int line_index, System.Collections.Generic.List<string> line);

    public static void LoadFromString(string file_contents, CSVReader.ReadLineDelegate line_reader)
    {
    }
}
