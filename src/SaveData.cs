using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// A named set of bool, int and float values, saved as text with one "type key value" line each,
/// so every value loads back as the type it was saved with.
/// </summary>
public class SaveData
{
    /// <summary>
    /// Ending of a save file's name
    /// </summary>
    public static string extension = ".save";

    public string name;

    private Dictionary<string, object> _values = new Dictionary<string, object>();

    public SaveData(string name)
    {
        this.name = name;
    }

    /// <summary>
    /// Sets a bool, int or float value
    /// </summary>
    public object this[string key]
    {
        set { _values[key] = value; }
    }

    public bool HasKey(string key)
    {
        return _values.ContainsKey(key);
    }

    public T GetValue<T>(string key)
    {
        return (T)_values[key];
    }

    /// <summary>
    /// The first line is the name; keys hold no white space, so each line splits in three.
    /// </summary>
    public void Save(string path)
    {
        List<string> lines = new List<string> { name };
        foreach (KeyValuePair<string, object> pair in _values)
        {
            lines.Add(pair.Value.GetType().Name + " " + pair.Key + " " + string.Format(CultureInfo.InvariantCulture, "{0}", pair.Value));
        }
        File.WriteAllLines(path, lines);
    }

    public static SaveData Load(string path)
    {
        string[] lines = File.ReadAllLines(path);
        SaveData data = new SaveData(lines[0]);
        for (int i = 1; i < lines.Length; i++)
        {
            string[] parts = lines[i].Split(' ');
            switch (parts[0])
            {
                case "Boolean":
                    data[parts[1]] = bool.Parse(parts[2]);
                    break;
                case "Int32":
                    data[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                    break;
                default:
                    data[parts[1]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                    break;
            }
        }
        return data;
    }
}
