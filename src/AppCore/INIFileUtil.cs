using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Resources;

namespace AppCore
{
    /// <summary>
    /// Reads and writes one INI file in managed code: [section] lines with key=value lines below
    /// them. Section and key names are matched without regard to letter case.
    /// </summary>
    class INIFileUtil
    {
        private string path;

        public string ImageSave;
        public string PrintSet;
        public string licenses;
        public string timestamp;

        public INIFileUtil(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Adds or replaces one key and keeps every other line of the file.
        /// </summary>
        public void IniWriteValue(string section, string key, string value)
        {
            List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path, Encoding.Default)) : new List<string>();
            int insertAt = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("["))
                {
                    if (insertAt >= 0)
                    {
                        break;
                    }
                    if (IsSection(line, section))
                    {
                        insertAt = i + 1;
                    }
                }
                else if (insertAt >= 0)
                {
                    if (IsKey(line, key))
                    {
                        lines[i] = key + "=" + value;
                        File.WriteAllLines(path, lines.ToArray(), Encoding.Default);
                        return;
                    }
                    if (line.Length > 0)
                    {
                        insertAt = i + 1;
                    }
                }
            }
            if (insertAt < 0)
            {
                lines.Add("[" + section + "]");
                insertAt = lines.Count;
            }
            lines.Insert(insertAt, key + "=" + value);
            File.WriteAllLines(path, lines.ToArray(), Encoding.Default);
        }

        /// <summary>
        /// Gives the key's value, or null when the file, the section or the key is absent.
        /// </summary>
        private string IniReadValue(string section, string key)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            bool inSection = false;
            foreach (string raw in File.ReadAllLines(path, Encoding.Default))
            {
                string line = raw.Trim();
                if (line.StartsWith("["))
                {
                    inSection = IsSection(line, section);
                }
                else if (inSection && IsKey(line, key))
                {
                    return line.Substring(line.IndexOf('=') + 1).Trim();
                }
            }
            return null;
        }

        /// <summary>
        /// Absent keys stay null, so a PrintSet of null means that no printer was ever saved.
        /// </summary>
        public void getConfigIni()
        {
            ImageSave = IniReadValue(StringResources.GetString(226), StringResources.GetString(286));
            PrintSet = IniReadValue(StringResources.GetString(226), StringResources.GetString(316));
        }

        /// <summary>
        /// Absent keys read as empty strings, as the Windows INI reader gives them with an empty
        /// default.
        /// </summary>
        public void getLicenseIni()
        {
            licenses = IniReadValue(StringResources.GetString(226), StringResources.GetString(266)) ?? "";
            timestamp = IniReadValue(StringResources.GetString(226), StringResources.GetString(244)) ?? "";
        }

        private static bool IsSection(string line, string section)
        {
            return line.EndsWith("]") && string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsKey(string line, string key)
        {
            int equals = line.IndexOf('=');
            return equals > 0 && string.Equals(line.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase);
        }
    }
}
