/*
 * Reads and writes single key values in one INI file through the Windows profile API. The file is
 * named by the public path field, set by a constructor or directly, which both methods pass to the
 * native calls. Reads go through a fixed 256-character buffer.
 */
using System;
using System.Runtime.InteropServices;

namespace Common
{
    public class IniFile
    {
        /// <summary>
        /// A path without a folder makes Windows look for the file in the Windows directory.
        /// </summary>
        public string path;

        /// <summary>
        /// Fixed 256-character buffer filled by GetPrivateProfileString; the declared size limits
        /// how long a value can be read.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct STRINGBUFFER
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string szText;
        }

        /// <summary>
        /// A null val deletes the key and a null key deletes the whole section; the native return
        /// value is ignored by WriteValue.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Auto)]
        static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32", CharSet = CharSet.Auto)]
        static extern int GetPrivateProfileString(string section, string key, string def, out STRINGBUFFER retVal, int size, string filePath);

        public IniFile() 
        {
            
        }

        public IniFile(string INIPath)
        {
            path = INIPath;
        }

        /// <summary>
        /// 写入INI文件
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <param name="Value"></param>
        public void WriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, this.path);
        }

        /// <summary>
        /// 读出INI文件
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <returns></returns>
        public string ReadValue(string Section, string Key)
        {
            STRINGBUFFER retVal;
            // A missing key falls back to the null default, which yields an empty string; values
            // too long for size 255 come back cut short.
            GetPrivateProfileString(Section, Key, null, out retVal, 255, this.path);
            // Surrounding whitespace is removed from the value that was read.
            return retVal.szText.Trim();
        }
    }
}
