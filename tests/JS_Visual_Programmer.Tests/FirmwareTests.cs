/*
 * Checks the firmware upgrade on the 固件升级 tab. The chosen file's version is read from a marker in
 * the file and shown, and 升级 writes the whole file into HIDDevice.Firmware and leaves the
 * programmer out of its boot loader. A file without the marker is refused. WriteFirmware builds a
 * 12000-byte file with the marker at offset 8192, and ChooseFirmware adds the path to the firmware
 * box and selects it.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using JS_Visual_Programmer;
using Xunit;

namespace JS_Visual_Programmer.Tests
{
    /// <summary>The programmer's firmware upgrade (固件升级 tab: 升级).</summary>
    public class FirmwareTests
    {
        private static string WriteFirmware(string name, string marker)
        {
            // A varying filler pattern, so a shifted or partial copy shows up in the compare.
            byte[] file = Enumerable.Range(0, 12000).Select(i => (byte)(i * 13 + 5)).ToArray();
            // PadRight(32) fills the rest of the 32-byte marker field with spaces.
            Encoding.ASCII.GetBytes(marker.PadRight(32)).CopyTo(file, 8192);
            string path = Path.Combine(Harness.Dir, name);
            File.WriteAllBytes(path, file);
            return path;
        }

        private static void ChooseFirmware(MainForm form, string path)
        {
            ComboBox box = Harness.Field<ComboBox>(form, "comboBox_BootBin");
            box.Items.Add(path);
            box.SelectedItem = path;
        }

        // The file may be open in another program that lets others only read it.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void UpgradeWritesTheFirmwareAndRestartsTheProgrammer(bool heldForReading)
        {
            using (MainForm form = Harness.Start())
            {
                Harness.Field<TabControl>(form, "tabControl1").SelectedIndex = 1;
                string firmware = WriteFirmware("firmware.bin", "JS32-JSLINK FW VER V2.1.3");
                // With true, the file is held open for reading with FileShare.Read, so the upgrade
                // must work with shared read access; using accepts the null of the false case.
                using (heldForReading ? new FileStream(firmware, FileMode.Open, FileAccess.Read, FileShare.Read) : null)
                {
                    ChooseFirmware(form, firmware);
                    // Only the version after the marker text is shown, here V2.1.3.
                    Assert.Equal("V2.1.3", Harness.Field<Label>(form, "label_FileVersions").Text);

                    Harness.Field<Button>(form, "button_Update").PerformClick();
                    Button send = Harness.Field<Button>(form, "buttonSend");
                    // 下载 is disabled while the upgrade runs and is enabled again when it ends.
                    Assert.False(send.Enabled);
                    Assert.True(Harness.PumpUntil(() => Harness.Messages(form).Contains("固件升级成功！") && send.Enabled), Harness.Messages(form));
                }
                byte[] data = File.ReadAllBytes(firmware);
                Assert.Equal(data, Harness.Slice(HIDDevice.Firmware, 0, data.Length));
                Assert.False(HIDDevice.InBootLoader);
                Assert.Equal(0xFF, HIDDevice.Storage[0]);
            }
        }

        [Fact]
        public void UpgradeRefusesAFileWithoutTheMarker()
        {
            using (MainForm form = Harness.Start())
            {
                Harness.Field<TabControl>(form, "tabControl1").SelectedIndex = 1;
                ChooseFirmware(form, WriteFirmware("other.bin", "SOMETHING ELSE V1"));
                // Without the marker the version label shows XXXX.
                Assert.Equal("XXXX", Harness.Field<Label>(form, "label_FileVersions").Text);

                string seen = Harness.Modal(Harness.Field<Button>(form, "button_Update").PerformClick, w => w.Close());
                Assert.Contains("选择固件升级Bin文件格式错误！", seen);
                Harness.Pump(300);
                // After pumping, the first firmware byte is still 0xFF, so no write was started.
                Assert.Equal(0xFF, HIDDevice.Firmware[0]);
            }
        }
    }
}
