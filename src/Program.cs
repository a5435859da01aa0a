/*
 * Starts the app: a --dev argument sets MainForm.Versions before MainForm is built, and then
 * MainForm runs as the main window on an STA thread.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace JS_Visual_Programmer
{
    static class Program
    {
        /// <summary>
        /// 应用程序入口：带 --dev 参数启动开发版，否则启动量产版
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            MainForm.Versions = args.Contains("--dev");
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
