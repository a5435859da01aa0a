/*
 * Drives the development window started with Harness.Start(true) through online download and the
 * 下载参数 mode. It then checks what reached the target memory and the programmer's storage through
 * the static HIDDevice collections. Start clears TargetMemory and sets storage to 0xFF, so each
 * check compares against that erased state. Word turns file bytes into the 32-bit values that
 * TargetMemory holds per address.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JS_Visual_Programmer;
using Xunit;

namespace JS_Visual_Programmer.Tests
{
    /// <summary>The development edition (--dev): online download over SWD and the 下载参数 mode.</summary>
    public class DevelopmentEditionTests
    {
        /// <summary>
        /// Reads four bytes at offset in BitConverter's byte order. Missing bytes count as zero, so
        /// a 3001-byte file read at offset 3000 gives its last byte alone.
        /// </summary>
        private static uint Word(byte[] data, int offset)
        {
            byte[] word = new byte[4];
            // Min keeps the copy inside data when the buffer ends mid-word; the untouched bytes of
            // word stay zero.
            System.Array.Copy(data, offset, word, 0, System.Math.Min(4, data.Length - offset));
            return System.BitConverter.ToUInt32(word, 0);
        }

        [Fact]
        public void OnlineDownloadLoadsDriverAndCodeIntoTheTargetAndStartsTheDriver()
        {
            using (MainForm form = Harness.Start(true))
            {
                Assert.Equal("开发烧录工具 V1.1.0-20230220", form.Text);
                ComboBox mode = Harness.Field<ComboBox>(form, "comboBox_OfflineModeSelect");
                Assert.Equal(new object[] { "在线下载", "离线下载", "下载参数", "下载Code" }, mode.Items.Cast<object>().ToArray());
                Assert.Equal(0, mode.SelectedIndex);
                // A 3001-byte code leaves a partial final word, so the loops check 3000 bytes word
                // by word and byte 3000 on its own.
                string bin = Harness.WriteBin("TS32F020A", 0x1001, 1536, 3001);
                Harness.SelectBin(form, bin);
                Harness.DownloadSucceeds(form);

                byte[] driver = File.ReadAllBytes(Path.Combine(Harness.Dir, "Driver", "CORTEX-M0", "TS32FX", "TS32FX_driver.bin"));
                // The code begins after the 16-byte header and the 1536-byte NVR that WriteBin
                // wrote.
                byte[] code = Harness.Slice(File.ReadAllBytes(bin), 16 + 1536, 3001);
                for (int i = 0; i < driver.Length; i += 4)
                {
                    Assert.Equal(Word(driver, i), HIDDevice.TargetMemory[0x20000000u + (uint)i]);
                }
                // The code is expected straight after the driver, with no gap beyond the driver's
                // own length.
                uint code_addr = 0x20000000u + (uint)driver.Length;
                for (int i = 0; i < 3000; i += 4)
                {
                    Assert.Equal(Word(code, i), HIDDevice.TargetMemory[code_addr + (uint)i]);
                }
                // Byte 3000 is the only byte of the final partial word, so only the low byte of
                // that entry is compared.
                Assert.Equal(code[3000], (byte)HIDDevice.TargetMemory[code_addr + 3000]);
                // Func put the driver's address into DCRDR and then wrote it to the PC.
                Assert.Equal(0x20000000u, HIDDevice.TargetMemory[0xE000EDF8]);
                // Online download leaves the programmer's storage as Start erased it.
                Assert.Equal(0xFF, HIDDevice.Storage[0]);
            }
        }

        [Fact]
        public void OnlineDownloadStopsAtAnUnknownTarget()
        {
            using (MainForm form = Harness.Start(true))
            {
                Harness.SelectBin(form, Harness.WriteBin("TS32F020A", 0x1001));
                // An IDCODE the download refuses. It is restored in finally because HIDDevice is
                // static and shared with later tests.
                HIDDevice.IDCODE = 0x2BA01477;
                try
                {
                    Harness.Field<Button>(form, "buttonSend").PerformClick();
                    Assert.True(Harness.PumpUntil(() => Harness.Messages(form).Contains("芯片IDCODE错误：0x2BA01477")), Harness.Messages(form));
                    // Pumps a while longer so that a download going on past the error would have
                    // had time to report success.
                    Harness.Pump(200);
                    Assert.DoesNotContain("下载成功！", Harness.Messages(form));
                    Assert.Empty(HIDDevice.TargetMemory);
                }
                finally
                {
                    HIDDevice.IDCODE = 0x0BB11477;
                }
            }
        }

        [Fact]
        public void ParameterModeStoresOnlyTheCommandBlockAndIsSaved()
        {
            using (MainForm form = Harness.Start(true))
            {
                ComboBox mode = Harness.Field<ComboBox>(form, "comboBox_OfflineModeSelect");
                // Index 2 is 下载参数, and the choice is written to config.cfg at once, before any
                // download.
                mode.SelectedIndex = 2;
                Assert.Contains("download_mode_select=2", Harness.Config());
                Harness.SelectBin(form, Harness.WriteBin("TS32F020A", 0x1001));
                Harness.DownloadSucceeds(form);
                Assert.Equal(13, HIDDevice.Storage[256]);
                // Everything from 0x1000 up to 0x10000 stays 0xFF, so neither the table nor the
                // data areas behind it are written in this mode.
                Assert.True(Harness.Slice(HIDDevice.Storage, 0x1000, 0x10000).All(b => b == 0xFF));
            }
        }
    }
}
