/*
 * Tests drive the main window through the Harness helpers and check both what the window shows and
 * what it writes to the config file. The chip tests pick a series or a model and then build a
 * second MainForm directly, so the assertions on it show the choice was read back from that
 * config. The bin test checks the checksum label against the form's own CRC32 over the payload
 * window, then feeds a bin for another chip. The message box test saves the text through the real
 * save dialog, clears it, and then checks the prompt shown when there is nothing to save.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JS_Visual_Programmer;
using Xunit;

namespace JS_Visual_Programmer.Tests
{
    /// <summary>Chip selection, bin check and the message box of the main window.</summary>
    public class WindowJobTests
    {
        [Fact]
        public void ChoosingASeriesFillsItsModelsAndTheNextStartComesBackToIt()
        {
            using (MainForm form = Harness.Start())
            {
                form.comboBox_chip_series_sel.SelectedItem = "JS32L011";
                ComboBox models = Harness.Field<ComboBox>(form, "comboBox_chip_sel");
                Assert.Equal(new object[] { "JS32L011" }, models.Items.Cast<object>().ToArray());
                Assert.Equal(0xC100u, form.GetCurChipID());
                Assert.Contains("chip_series_type_sel=JS32L011", Harness.Config());
                Assert.Contains("chip_type_sel=JS32L011", Harness.Config());
            }
            // The second form is built with new MainForm, so the series text and chip ID it shows
            // can only come from the config lines asserted above.
            using (MainForm form = new MainForm())
            {
                Assert.Equal("JS32L011", form.comboBox_chip_series_sel.Text);
                Assert.Equal(0xC100u, form.GetCurChipID());
            }
        }

        [Fact]
        public void ChosenModelComesBackAtTheNextStart()
        {
            using (MainForm form = Harness.Start())
            {
                Harness.Field<ComboBox>(form, "comboBox_chip_sel").SelectedItem = "TS32F020B";
                Assert.Contains("chip_type_sel=TS32F020B", Harness.Config());
            }
            // Reopening shows the chosen model is restored from the config written by the first
            // form.
            using (MainForm form = new MainForm())
            {
                Assert.Equal("TS32F020B", Harness.Field<ComboBox>(form, "comboBox_chip_sel").Text);
            }
        }

        [Fact]
        public void BinCheckShowsTheChecksumOfAMatchingBinOnly()
        {
            using (MainForm form = Harness.Start())
            {
                Label check = Harness.Field<Label>(form, "label_check_sel");
                string bin = Harness.WriteBin("TS32F020A", 0x1001);
                Harness.SelectBin(form, bin);
                // TS32FX leaves the last 32 bytes out of the checksum.
                byte[] data = File.ReadAllBytes(bin);
                // The range starts at byte 16 and spans length minus 48 bytes, so a 1024-byte file
                // checksums 976 bytes.
                Assert.Equal(form.CRC32(data, 16, (uint)(data.Length - 16 - 32)).ToString("X8"), check.Text);
                Assert.Contains("bin_file_path=" + bin, Harness.Config());
                Assert.EndsWith("选择bin文件成功！\r\n", Harness.Messages(form));

                // A bin made for a different chip than the selected one leaves the label at
                // XXXXXXXX.
                Harness.SelectBin(form, Harness.WriteBin("JS32L011", 0xC100));
                Assert.Equal("XXXXXXXX", check.Text);
                Assert.EndsWith("选择的bin文件格式错误！\r\n", Harness.Messages(form));
            }
        }

        [Fact]
        public void MessageBoxIsSavedToATextFileAndCleared()
        {
            using (MainForm form = Harness.Start())
            {
                string path = Path.Combine(Harness.Dir, "messages.txt");
                File.Delete(path);
                string text = Harness.Messages(form);
                Assert.NotEqual("", text);
                // The save dialog: its file name box is the combo box left empty.
                Harness.Modal(Harness.Field<Button>(form, "button_SaveText").PerformClick, w =>
                {
                    // Flattens the controls one level deep, each top-level control plus its direct
                    // children, so the file name box and Save button are found even when nested
                    // once.
                    Control[] all = w.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<Control>())).ToArray();
                    all.OfType<ComboBox>().First(c => c.Text == "").Text = path;
                    // BeginInvoke posts the click so it runs after this callback returns, inside
                    // the dialog's own message loop.
                    w.BeginInvoke((MethodInvoker)all.OfType<Button>().First(b => b.Text == "Save").PerformClick);
                });
                Assert.Equal(text, File.ReadAllText(path));
                Assert.EndsWith("数据保存成功！\r\n", Harness.Messages(form));

                Harness.Field<Button>(form, "button_ClearText").PerformClick();
                Assert.Equal("", Harness.Messages(form));
                // With the box empty, the save button opens a prompt instead of a save dialog, and
                // the callback closes it.
                string seen = Harness.Modal(Harness.Field<Button>(form, "button_SaveText").PerformClick, w => w.Close());
                Assert.Equal("提示|信息框无信息！\n", seen);
            }
        }
    }
}
