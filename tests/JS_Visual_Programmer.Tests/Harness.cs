using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using JS_Visual_Programmer;
using Xunit;

// MainForm.emain, the config files and the programmer stand-in are shared by all tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JS_Visual_Programmer.Tests
{
    /// <summary>
    /// Starts the window as Main does, over fresh data files and an erased programmer, and drives
    /// it through its controls.
    /// </summary>
    public static class Harness
    {
        public static readonly string Dir = Application.StartupPath;

        public static MainForm Start(bool dev = false, string config = "", string core = "CORTEX-M0")
        {
            File.WriteAllText(Path.Combine(Dir, "dll", "config.cfg"), "[UI_CONFIG]\r\nchip_core_sel=" + core + "\r\n" + config);
            File.WriteAllBytes(Path.Combine(Dir, "cipher", "cipher.bin"), Enumerable.Range(0, 10).Select(i => (byte)(i ^ 0x78)).ToArray());
            for (int i = 0; i < HIDDevice.Storage.Length; i++) HIDDevice.Storage[i] = 0xFF;
            for (int i = 0; i < HIDDevice.Firmware.Length; i++) HIDDevice.Firmware[i] = 0xFF;
            HIDDevice.TargetMemory.Clear();
            MainForm.Versions = dev;
            MainForm form = new MainForm();
            form.Show();
            Pump();
            return form;
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static string Messages(MainForm form)
        {
            return Field<TextBox>(form, "textBox_InputMessage").Text;
        }

        public static void Pump(int ms = 100)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(5);
            }
        }

        /// <summary>Clicks 下载 and pumps until the job has ended with the success message.</summary>
        public static void DownloadSucceeds(MainForm form)
        {
            Button send = Field<Button>(form, "buttonSend");
            send.PerformClick();
            Assert.True(PumpUntil(() => Messages(form).Contains("下载成功！") && send.Text == "下载"), Messages(form));
        }

        /// <summary>Pumps until the condition holds; false after 30 s.</summary>
        public static bool PumpUntil(Func<bool> done)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done())
            {
                if (sw.ElapsedMilliseconds > 30000) return false;
                Application.DoEvents();
                System.Threading.Thread.Sleep(5);
            }
            return true;
        }

        /// <summary>
        /// Runs action (a click that opens modal windows); each window it opens is handed once to
        /// onWindow, which must close it, through BeginInvoke where that opens another. Returns
        /// each window's title and message box text, one line each.
        /// </summary>
        public static string Modal(Action action, Action<Form> onWindow)
        {
            StringBuilder seen = new StringBuilder();
            List<Form> handled = Application.OpenForms.Cast<Form>().ToList();
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => !handled.Contains(f) && f.Visible);
                if (top == null) return;
                handled.Add(top);
                seen.Append(top.Text).Append('|').Append(MessageText(top)).Append('\n');
                onWindow(top);
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return seen.ToString();
        }

        private static string MessageText(Form window)
        {
            FieldInfo text = window.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return text != null ? (string)text.GetValue(window) : "";
        }

        public static string Config()
        {
            return File.ReadAllText(Path.Combine(Dir, "dll", "config.cfg"));
        }

        /// <summary>A bin as BinFileCheck reads it: a 16-byte header XORed with 0x9A, the NVR, then the code.</summary>
        public static string WriteBin(string model, uint chipId, int nvrLength = 1536, int codeLength = 3000)
        {
            byte[] header = Enumerable.Repeat((byte)0xFF, 16).ToArray();
            Encoding.ASCII.GetBytes(model).CopyTo(header, 0);
            header[model.Length] = 1;
            header[12] = (byte)(chipId >> 8);
            header[13] = (byte)chipId;
            header[14] = (byte)(nvrLength >> 8);
            header[15] = (byte)nvrLength;
            byte[] bin = new byte[16 + nvrLength + codeLength];
            for (int i = 0; i < 16; i++) bin[i] = (byte)(header[i] ^ 0x9A);
            for (int i = 16; i < bin.Length; i++) bin[i] = (byte)(i * 7 + 3);
            string path = Path.Combine(Dir, model + ".bin");
            File.WriteAllBytes(path, bin);
            return path;
        }

        /// <summary>Selects a bin in the window's bin box, as choosing it from the list does.</summary>
        public static void SelectBin(MainForm form, string path)
        {
            ComboBox box = Field<ComboBox>(form, "comboBox_load_bin_file");
            box.Items.Add(path);
            box.SelectedItem = path;
        }

        public static byte[] Slice(byte[] data, int offset, int length)
        {
            byte[] part = new byte[length];
            Array.Copy(data, offset, part, 0, length);
            return part;
        }
    }
}
