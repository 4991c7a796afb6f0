using System;
using System.IO;
using g2.Definitions;

namespace allatro.Common
{
    /// <summary>
    /// The program's settings: the INI file config\config.ini beside the program, by section and key.
    /// </summary>
    public class ConfigMan : IConfigMan
    {
        private readonly global::Common.IniFile _iniFile =
            new global::Common.IniFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "config.ini"));

        public string GetStringByKey(string key, string section)
        {
            return _iniFile.ReadValue(section, key);
        }

        public string GetGlobalConfig(string key, string section, string defaultValue)
        {
            string value = GetStringByKey(key, section);
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }
    }
}
