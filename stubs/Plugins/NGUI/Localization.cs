// Stand-in for NGUI's Localization (NGUI package): reads the game's table Resources/Localization.txt (NGUI's CSV: a header
// "KEY,English[,other languages]", then one row per key) on first use; Get returns the current language's text (the English
// text where that language's is empty), or the key itself when the table lacks it.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    private static bool _loaded;
    private static string[] _languages;
    private static Dictionary<string, string[]> _table = new Dictionary<string, string[]>();
    private static int _languageIndex;

    static Localization()
    {
        UnityEngine.StandIn.Runner.Resetting += StandInReset;
    }

    public static string[] knownLanguages
    {
        get
        {
            Load();
            return _languages;
        }
    }

    // Setting a language the table lacks keeps the current one.
    public static string language
    {
        get
        {
            Load();
            return _languages != null && _languages.Length > 0 ? _languages[_languageIndex] : "English";
        }
        set
        {
            Load();
            if (_languages == null) return;
            int index = System.Array.IndexOf(_languages, value);
            if (index >= 0) _languageIndex = index;
        }
    }

    public static string Get(string key)
    {
        Load();
        if (key == null) return null;
        string[] values;
        if (!_table.TryGetValue(key, out values)) return key;
        if (_languageIndex < values.Length && !string.IsNullOrEmpty(values[_languageIndex])) return values[_languageIndex];
        int english = EnglishIndex();
        return english < values.Length && !string.IsNullOrEmpty(values[english]) ? values[english] : key;
    }

    private static void StandInReset()
    {
        _languageIndex = EnglishIndex();
    }

    private static int EnglishIndex()
    {
        int index = _languages != null ? System.Array.IndexOf(_languages, "English") : -1;
        return index >= 0 ? index : 0;
    }

    private static void Load()
    {
        if (_loaded) return;
        _loaded = true;
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null || string.IsNullOrEmpty(asset.text))
        {
            Debug.LogWarning("Localization: Resources/Localization.txt not found");
            return;
        }
        List<List<string>> rows = ReadCsv(asset.text);
        if (rows.Count == 0 || rows[0].Count < 2) return;

        List<string> header = rows[0];
        _languages = header.GetRange(1, header.Count - 1).ToArray();
        for (int r = 1; r < rows.Count; r++)
        {
            List<string> row = rows[r];
            if (row.Count == 0 || string.IsNullOrEmpty(row[0])) continue;
            string[] values = new string[_languages.Length];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = i + 1 < row.Count ? row[i + 1].Replace("\\n", "\n") : "";
            }
            _table[row[0]] = values;
        }
        _languageIndex = EnglishIndex();
    }

    // Comma-separated rows; a value in double quotes may hold commas, new lines and doubled quotes.
    private static List<List<string>> ReadCsv(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder value = new StringBuilder();
        bool quoted = false;
        bool rowHasContent = false;
        int i = text.Length > 0 && text[0] == '\uFEFF' ? 1 : 0;
        for (; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c == '"')
                {
                    if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        value.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else
                {
                    value.Append(c);
                }
            }
            else if (c == '"')
            {
                quoted = true;
                rowHasContent = true;
            }
            else if (c == ',')
            {
                row.Add(value.ToString());
                value.Length = 0;
                rowHasContent = true;
            }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                if (rowHasContent || value.Length > 0)
                {
                    row.Add(value.ToString());
                    rows.Add(row);
                }
                row = new List<string>();
                value.Length = 0;
                rowHasContent = false;
            }
            else
            {
                value.Append(c);
                rowHasContent = true;
            }
        }
        if (rowHasContent || value.Length > 0)
        {
            row.Add(value.ToString());
            rows.Add(row);
        }
        return rows;
    }
}
