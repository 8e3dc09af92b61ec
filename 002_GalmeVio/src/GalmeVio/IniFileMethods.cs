using System;
using System.IO;

namespace GalmeVio
    {
    /// <summary>
    /// Reads values from an INI file (e.g. GARVEVIA.INI).
    /// </summary>
    public class IniFileMethods
        {
        /// <summary>
        /// Returns the value of a key in a section of an INI file, or the default value when the file, the section or the key is absent.
        /// </summary>
        public string GetIniFileString(string filePath, string section, string key, string defaultValue)
            {
            if (!File.Exists(filePath))
                {
                return defaultValue;
                }

            var inSection = false;
            foreach (var rawLine in File.ReadAllLines(filePath))
                {
                var line = rawLine.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                    inSection = line.Substring(1, line.Length - 2).Trim().Equals(section, StringComparison.OrdinalIgnoreCase);
                    }
                else if (inSection && !line.StartsWith(";"))
                    {
                    var pos = line.IndexOf('=');
                    if (pos > 0 && line.Substring(0, pos).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                        {
                        return line.Substring(pos + 1).Trim();
                        }
                    }
                }
            return defaultValue;
            }
        }
    }
