// Stand-in for the localization plug-in's `Language` / `LanguageCode` (global namespace); see README.
// Looks keys up in the strings table shipped as data: Resources/Localization/strings.csv (columns key, EN, TH),
// read once through UnityEngine.Resources.Load<TextAsset>. Not to be confused with Bon_LanguageData.Language.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public enum LanguageCode
{
    EN,
    TH
}

public static class Language
{
    private const string TABLE_PATH = "Localization/strings";

    private static LanguageCode current = LanguageCode.EN;
    private static Dictionary<string, Dictionary<string, string>> table;   // language column -> key -> text

    /// <summary>The text of key in the current language; an empty cell falls back to English, an unknown key gives the key.</summary>
    public static string Get(string key)
    {
        if (key == null) return string.Empty;
        Load();
        string text;
        Dictionary<string, string> column;
        if (table.TryGetValue(current.ToString(), out column) && column.TryGetValue(key, out text) && text.Length > 0) return text;
        if (table.TryGetValue(LanguageCode.EN.ToString(), out column) && column.TryGetValue(key, out text) && text.Length > 0) return text;
        return key;
    }

    public static LanguageCode CurrentLanguage()
    {
        return current;
    }

    public static void SwitchLanguage(LanguageCode code)
    {
        current = code;
    }

    private static void Load()
    {
        if (table != null) return;
        table = new Dictionary<string, Dictionary<string, string>>();
        TextAsset asset = Resources.Load<TextAsset>(TABLE_PATH);
        if (asset == null)
        {
            Debug.LogWarning("Language: no strings table at Resources/" + TABLE_PATH);
            return;
        }
        List<List<string>> rows = ReadCsv(asset.text);
        if (rows.Count == 0) return;
        List<string> header = rows[0];
        for (int c = 1; c < header.Count; c++) table[header[c].Trim()] = new Dictionary<string, string>();
        for (int r = 1; r < rows.Count; r++)
        {
            List<string> row = rows[r];
            if (row.Count == 0 || row[0].Length == 0) continue;
            for (int c = 1; c < header.Count && c < row.Count; c++) table[header[c].Trim()][row[0]] = row[c];
        }
    }

    /// <summary>Comma-separated rows; a field in double quotes may hold commas, line breaks and "" for a quote.</summary>
    private static List<List<string>> ReadCsv(string text)
    {
        var rows = new List<List<string>>();
        var row = new List<string>();
        var field = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char ch = text[i];
            if (quoted)
            {
                if (ch == '"' && i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                else if (ch == '"') quoted = false;
                else field.Append(ch);
            }
            else if (ch == '"') quoted = true;
            else if (ch == ',') { row.Add(field.ToString()); field.Length = 0; }
            else if (ch == '\n' || ch == '\r')
            {
                if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                row.Add(field.ToString()); field.Length = 0;
                rows.Add(row); row = new List<string>();
            }
            else if (ch != '\uFEFF') field.Append(ch);
        }
        if (field.Length > 0 || row.Count > 0) { row.Add(field.ToString()); rows.Add(row); }
        return rows;
    }
}
