/*
 * Runs the production edition's offline download, version read and cancel, and checks the
 * resulting layout of HIDDevice.Storage. That layout is the command block near the start, a
 * four-entry address table at 0x1000 and the areas it points to. 下载 reads 取消 while the download
 * thread runs, and the tests pump the message loop until the result text appears and the button
 * reads 下载 again. Storage starts at 0xFF in every test, so untouched bytes are checked against
 * 0xFF.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using JS_Visual_Programmer;
using Xunit;

namespace JS_Visual_Programmer.Tests
{
    /// <summary>Offline download (下载), version read (获取) and cancel, production edition.</summary>
    public class DownloadTests
    {
        [Fact]
        public void DownloadStoresCommandTableAndFilesInTheProgrammer()
        {
            using (MainForm form = Harness.Start())
            {
                string bin = Harness.WriteBin("TS32F020A", 0x1001);
                Harness.SelectBin(form, bin);
                Harness.DownloadSucceeds(form);
                // The progress bar stands at 100 once the download has succeeded.
                Assert.Equal(100, Harness.Field<ProgressBar>(form, "progressBar_course").Value);

                byte[] storage = HIDDevice.Storage;
                // Command block: 13 steps of the TS32FX full download, series name at byte 60.
                Assert.Equal(13, storage[256]);
                // Six characters plus the terminating zero are compared, so a longer name at the
                // same place would fail.
                Assert.Equal("TS32FX\0", Encoding.ASCII.GetString(storage, 60, 7));
                // Table: NVR at 0x3000 (8 KiB), driver (1 KiB) at 0x5000, short at 0x6000, code at 0x7000.
                Assert.Equal(new uint[] { 0x3000, 0x5000, 0x6000, 0x7000 }, Enumerable.Range(0, 4).Select(i => System.BitConverter.ToUInt32(storage, 0x1000 + i * 4)).ToArray());
                byte[] data = File.ReadAllBytes(bin);
                // The NVR area holds the 1536 NVR bytes of the bin, taken after its 16-byte
                // header.
                Assert.Equal(Harness.Slice(data, 16, 1536), Harness.Slice(storage, 0x3000, 1536));
                Assert.Equal(Harness.Slice(data, 16 + 1536, 3000), Harness.Slice(storage, 0x7000, 3000));
                // The byte after the 3000 code bytes stays 0xFF, so nothing beyond the code length
                // is written.
                Assert.Equal(0xFF, storage[0x7000 + 3000]);
            }
        }

        [Fact]
        public void DownloadErasesOldContentOfALargeImageInPieces()
        {
            using (MainForm form = Harness.Start())
            {
                // Old content everywhere; the code needs more sectors than one erase command takes.
                for (int i = 0; i < HIDDevice.Storage.Length; i++) HIDDevice.Storage[i] = 0;
                // 300 * 4096 + 100 bytes need 301 sectors; any sector left unerased would keep its
                // zeros and spoil the compare below.
                string bin = Harness.WriteBin("TS32F020A", 0x1001, 1536, 300 * 4096 + 100);
                Harness.SelectBin(form, bin);
                Harness.DownloadSucceeds(form);
                byte[] data = File.ReadAllBytes(bin);
                Assert.Equal(Harness.Slice(data, 16 + 1536, 300 * 4096 + 100), Harness.Slice(HIDDevice.Storage, 0x7000, 300 * 4096 + 100));
            }
        }

        [Fact]
        public void GetVersionShowsTheProgrammerFirmwareVersion()
        {
            using (MainForm form = Harness.Start())
            {
                Harness.Field<TabControl>(form, "tabControl1").SelectedIndex = 1;
                Harness.Field<Button>(form, "button_GetVersions").PerformClick();
                Label version = Harness.Field<Label>(form, "label_FirmwareVersions");
                // The label shows the version as eight upper-case hexadecimal digits.
                Assert.True(Harness.PumpUntil(() => version.Text == HIDDevice.FIRMWARE_VERSION.ToString("X8")), version.Text);
            }
        }

        [Fact]
        public void DownloadRefusesAWrongOrMissingBinAndStartsNothing()
        {
            using (MainForm form = Harness.Start())
            {
                Button send = Harness.Field<Button>(form, "buttonSend");
                // No bin at all, then one built for another chip.
                foreach (string bin in new[] { "", Harness.WriteBin("JS32L011", 0xC100) })
                {
                    Harness.SelectBin(form, bin);
                    // Each attempt must raise the format-error message box, which the callback
                    // closes.
                    string seen = Harness.Modal(send.PerformClick, w => w.Close());
                    Assert.Contains("选择的bin文件格式错误！", seen);
                    Assert.Equal("下载", send.Text);
                    // No download thread is created when the bin is refused.
                    Assert.Null(Harness.Field<Thread>(form, "DownloadThread"));
                }
                // Storage byte 0 is still 0xFF, so not even the command block was written.
                Assert.Equal(0xFF, HIDDevice.Storage[0]);
            }
        }

        [Fact]
        public void PressingDownloadAgainCancelsTheRunningDownload()
        {
            using (MainForm form = Harness.Start())
            {
                Harness.SelectBin(form, Harness.WriteBin("TS32F020A", 0x1001));
                Button send = Harness.Field<Button>(form, "buttonSend");
                BurnInterface burn = Harness.Field<BurnInterface>(form, "ProcessDownload");
                // started tells the test that the worker has passed its first page. resume
                // releases the worker only after 取消 has been clicked, so the cancel arrives
                // mid-download.
                ManualResetEvent started = new ManualResetEvent(false), resume = new ManualResetEvent(false);
                // Holds the download thread after its first page until 取消 has been pressed.
                burn.UICoursePrint += value => { if (value > 0 && !started.WaitOne(0)) { started.Set(); resume.WaitOne(); } };
                send.PerformClick();
                Assert.True(started.WaitOne(10000));
                Assert.Equal("取消", send.Text);
                // This second click, made while the worker is held, is the cancel.
                send.PerformClick();
                resume.Set();
                Assert.True(Harness.PumpUntil(() => Harness.Messages(form).Contains("下载已取消！")), Harness.Messages(form));
                Assert.DoesNotContain("下载成功！", Harness.Messages(form));
                Assert.Equal("下载", send.Text);
                // The code area at 0x7000 stays erased, so the cancelled download wrote no code.
                Assert.Equal(0xFF, HIDDevice.Storage[0x7000]);

                // The next download starts afresh and runs to its end.
                Harness.DownloadSucceeds(form);
            }
        }
    }
}
