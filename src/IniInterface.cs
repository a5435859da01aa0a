using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace JS_Visual_Programmer
{
    /// <summary>
    /// Thin static wrapper over the Win32 private profile functions; every call reopens the file
    /// named by path.
    /// </summary>
    public class IniInterface
    {
        /// 声明读写INI文件的API函数
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        public static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, Byte[] retVal, int nSize, string lpFileName);
        /// <summary>
        /// Returns false on failure, but Ini_Write and the delete helpers discard that result.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        public static extern bool WritePrivateProfileString(string mpAppName, string mpKeyName, string mpDefault, string mpFileName);
        ///读取ini文件键值
        ///段落名称
        ///键值
        ///对应文件路径
        public static string ReadIniFile(string section, string key, string path, string def = "")
        {
            Byte[] Buffer = new Byte[1024];
            // The return value counts bytes written, excluding the terminating null, so only that
            // prefix is decoded; values longer than 1023 bytes come back truncated, and a missing
            // key yields the default (empty unless given).
            int length = GetPrivateProfileString(section, key, def, Buffer, 1024, path);
            // Encoding.Default is the system ANSI code page, matching the bytes the ANSI entry
            // point returns.
            return Encoding.Default.GetString(Buffer, 0, length);
        }

        ///修改ini文件键值
        ///段落名称
        ///需要修改键值
        ///需要修改的值
        ///对应文件路径
        public static void Ini_Write(string section, string key, string iValue, string path)
        {
            WritePrivateProfileString(section, key, iValue, path);
        }

        ///创建ini文件
        ///所创建的.ini文件路径
        public static void CreatIniFile(string path)
        {
            // Existing files are left untouched, so calling this again never clears saved
            // settings.
            if (!File.Exists(path))
            {
                FileStream fileStream = File.Create(path);
                fileStream.Close();
            }
        }

        ///删除ini文件下指定段落下的指定key
        public static void DeleteIniFileKey(string section, string key, string path)
        {
            // Passing null as the value removes the key instead of writing an empty string.
            WritePrivateProfileString(section, key, null, path);
        }

        ///删除ini文件下指定段落的所有内容
        public static void DeleteIniFileSection(string section, string path)
        {
            // A null key tells the API to remove the whole section with all its keys.
            WritePrivateProfileString(section, null, null, path);
        }
    }

    /// <summary>
    /// IniInterface bound to one file, as FileOperation uses it: a missing key reads as the
    /// default, and a null default reads as "" as the profile function gives it.
    /// </summary>
    public class IniFileOperate : IniInterface
    {
        private readonly string path;

        public IniFileOperate(string path)
        {
            this.path = path;
        }

        public string ReadString(string section, string key, string def)
        {
            return ReadIniFile(section, key, path, def ?? "");
        }

        public int ReadInteger(string section, string key, int def)
        {
            int value;
            return int.TryParse(ReadString(section, key, null), out value) ? value : def;
        }

        public void WriteString(string section, string key, string value)
        {
            Ini_Write(section, key, value, path);
        }
    }
}
