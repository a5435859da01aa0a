/*
 * Appends each exception, stamped with the local time, to log.txt in the startup folder through
 * one shared instance; the lock keeps writers in this process from overlapping.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace JS_Visual_Programmer.Log
{
    /// <summary>
    /// 异常日志：追加写入程序目录下的 log.txt
    /// </summary>
    public class LogInterface
    {
        public static readonly LogInterface Instance = new LogInterface();

        private static readonly string log_path = Application.StartupPath + @"\log.txt";
        private readonly Object lockobj = new object();

        public void WriteException(Exception e)
        {
            lock (lockobj)
            {
                File.AppendAllText(log_path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + e + "\r\n");
            }
        }
    }
}
