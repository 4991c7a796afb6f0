/*
 * String helpers: an MD5 fingerprint, a null-or-empty test for any object, and hex conversion of
 * UTF-8 text in both directions. Str2Hex and Hex2Str are inverses of each other for valid input.
 */
using System;
using System.Text;

namespace Common
{
    public class StringUtil
    {
        /// <summary>
        /// 得到字符串的md5值
        /// </summary>
        /// <param name="srcStr"></param>
        /// <returns></returns>
        public static string GetStringMd5(string srcStr)
        {
            System.Security.Cryptography.MD5 md5Hash = System.Security.Cryptography.MD5.Create();
            // The hash covers the UTF-16 little-endian bytes of the string, so the same text
            // hashed as UTF-8 gives a different value.
            byte[] data = md5Hash.ComputeHash(Encoding.Unicode.GetBytes(srcStr));

            int length = data.Length;
            string[] strHash = new string[length];
            for (int i = 0; i < length; i++)
            {
                strHash[i] = data[i].ToString("X2");
            }
            // The 16 hash bytes become uppercase pairs joined by dashes, 47 characters in all.
            return string.Join("-", strHash);
        }

        /// <summary>  
        /// 检测对象是否为空或空字符串  
        /// </summary>  
        /// <param name="strObj"></param>  
        /// <returns></returns>  
        public static bool IsNullOrEmpty(object strObj)
        {
            // Any object whose ToString() is empty counts, DBNull.Value among them; a string of
            // spaces does not.
            if (strObj == null) return true;
            else if (strObj.ToString() == "") return true;
            else return false;
        }

        /// <summary>
        /// 字符串转16进制字符串
        /// </summary>
        /// <param name="Str"></param>
        /// <returns></returns>
        public static string Str2Hex(string Str)
        {
            // Each UTF-8 byte becomes two lowercase hex digits: "A" gives "41" and "é" gives
            // "c3a9".
            byte[] bytesUTF8 = Encoding.UTF8.GetBytes(Str);

            StringBuilder hexString = new StringBuilder();
            for (int i = 0; i < bytesUTF8.Length; i++)
                hexString.Append(bytesUTF8[i].ToString("x2"));
            return hexString.ToString();
        }

        /// <summary>
        /// 16进制字符串转字符串
        /// </summary>
        /// <param name="hexStr"></param>
        /// <returns></returns>
        public static string Hex2Str(string hexStr)
        {

            if (string.IsNullOrEmpty(hexStr)) throw new Exception("hexStr can not be null.");
            // An odd-length input drops its last character: "414" gives one byte, 0x41, which
            // decodes as "A".
            byte[] bytes = new byte[hexStr.Length / 2];
            for (int i = 0, j = 0; i + 2 <= hexStr.Length; i += 2, j++)
            {
                // Both upper- and lowercase digits are accepted; any other character throws
                // FormatException.
                bytes[j] = Convert.ToByte(hexStr.Substring(i, 2), 16);
            }
            return Encoding.UTF8.GetString(bytes);
        }

    }
}
