using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class IniParser
{
    /// <summary>
    /// Section name to key to value. String keys use the default ordinal, case-sensitive
    /// comparison.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> _sections = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>
    /// When isPlainText is true, path is the INI text itself rather than a file path.
    /// </summary>
    public IniParser(string path, bool isPlainText = false)
    {
        if (isPlainText)
        {
            Parse(path);
        }
        else
        {
            Load(path);
        }
    }

    public static string GetIniPath(string fileName)
    {
        return Application.streamingAssetsPath + "/" + fileName;
    }

    public string Get(string section, string key)
    {
        if (true == _sections.ContainsKey(section))
        {
            Dictionary<string, string> items = _sections[section];

            if (true == items.ContainsKey(key))
            {
                return items[key];
            }
        }

        // Missing sections and keys both give an empty string, so they cannot be told apart from
        // an empty value.
        return string.Empty;
    }

    public void Set(string section, string key, string val)
    {
        if (_sections.ContainsKey(section))
        {
            Dictionary<string, string> items = _sections[section];
            // Assigning during the enumeration works only because the method returns at once,
            // before the enumerator advances.
            foreach (KeyValuePair<string, string> item in items)
            {
                if (item.Key.CompareTo(key) == 0)
                {
                    items[item.Key] = val;
                    return;
                }
            }

            items.Add(key, val);
        }
        else
        {
            // A section is created on its first Set.
            _sections.Add(section, new Dictionary<string, string>());
            _sections[section].Add(key, val);
        }
    }

    public void Remove(string section, string key)
    {
        if (_sections.ContainsKey(section))
        {
            Dictionary<string, string> items = _sections[section];
            if (items.ContainsKey(key))
            {
                items.Remove(key);
            }
        }
    }

    public void Save(string fileName)
    {
        // The file is overwritten. Sections and keys are written in dictionary enumeration order,
        // and blank or comment lines from the source are not kept.
        StreamWriter sw = new StreamWriter(fileName);

        foreach(KeyValuePair<string, Dictionary<string, string>> section in _sections)
        {
            //write section name
            sw.WriteLine("[" + section.Key + "]");

            Dictionary<string, string> items = section.Value;

            foreach(KeyValuePair<string, string> item in items)
            {
                //write key=value
                sw.WriteLine(item.Key + "=" + item.Value);
            }
        }

        sw.Close();
    }

    public void Load(string path)
    {
        try
        {
            using (StreamReader sr = new StreamReader(path))
            {
                string line = string.Empty;
                string sec = string.Empty;

                // Lines before any header are stored under the section named by the empty string.
                while ((line = sr.ReadLine()) != null)
                {
                    string secName = GetSectionName(line);

                    if (null == secName)
                    {
                        SetLine(sec, line);
                    }
                    else
                    {
                        sec = secName;
                    }
                }

                sr.Close();
            }
        }
        catch (IOException)
        {
        }
    }

    public void Parse(string text)
    {
        try
        {
            // Normalizing CRLF keeps a trailing '\r' out of the last value on each line.
            string newText = text.Replace("\r\n", "\n");
            string[] lines = newText.Split('\n');

            string sec = string.Empty;

            for (int i = 0; i < lines.Length; ++i)
            {
                string secName = GetSectionName(lines[i]);

                if (null == secName)
                {
                    SetLine(sec, lines[i]);
                }
                else
                {
                    sec = secName;
                }
            }
        }
        catch (IOException)
        {
        }
    }

    private string GetSectionName(string line)
    {
        // Everything between the first character and the first ']' is the name, so "[Audio]" gives
        // "Audio". Any line containing ']' is treated as a header.
        int end = line.IndexOf("]");

        if (-1 != end)
        {
            return line.Substring(1, end - 1);
        }

        return null;
    }

    private void SetLine(string section, string line)
    {
        // Only exactly one space on each side of '=' is removed: "volume = 5" gives key "volume"
        // and value "5", but "volume =5" gives key "volume ".
        line = line.Replace(" = ", "=");

        int pivot = line.IndexOf("=");

        // Lines with no '=' or starting with '=' are skipped, including blank lines.
        if (0 < pivot)
        {
            Set(section,
                line.Substring(0, pivot),
                line.Substring(pivot + 1));
        }
    }
}
