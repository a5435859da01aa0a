/*
 * Opens the chip parameter dialog from the 芯片配置 menu through Harness.Modal and checks that its
 * values are saved to config.cfg and shown again. It also checks that the JS32L011 series gets
 * OptionForm without a super-mode box, and that nothing opens without a matching bin. Find
 * searches all nested controls by name and returns null when none exists, which is how a missing
 * checkbox is detected.
 */
using System.Linq;
using System.Windows.Forms;
using JS_Visual_Programmer;
using Xunit;

namespace JS_Visual_Programmer.Tests
{
    /// <summary>The chip parameter dialogs of the 芯片配置 menu.</summary>
    public class DialogTests
    {
        private static Control Find(Form window, string name)
        {
            return window.Controls.Find(name, true).FirstOrDefault();
        }

        [Fact]
        public void ParameterDialogSavesItsValuesAndShowsThemAgain()
        {
            using (MainForm form = Harness.Start())
            {
                string bin = Harness.WriteBin("TS32F020A", 0x1001);
                Harness.SelectBin(form, bin);
                ToolStripMenuItem menu = Harness.Field<ToolStripMenuItem>(form, "ToolStripMenuItem_parameter");
                string seen = Harness.Modal(menu.PerformClick, w =>
                {
                    // Any other window, such as the 保存成功 message box raised by saving, is simply
                    // closed.
                    if (w is ParameterForm)
                    {
                        Assert.Equal("芯片配置 - " + bin, w.Text);
                        ((CheckBox)Find(w, "checkBox_code_proteck_enable")).Checked = true;
                        ((CheckBox)Find(w, "checkBox_super_mode_enable")).Checked = true;
                        Find(w, "textBox_check_length").Text = "4096";
                        // Save goes through BeginInvoke because it opens a message box; clicking
                        // it directly would block this timer tick inside that box's modal loop.
                        w.BeginInvoke((MethodInvoker)((Button)Find(w, "button_save")).PerformClick);
                    }
                    else
                    {
                        w.Close();
                    }
                });
                Assert.Contains("|保存成功", seen);
                string config = Harness.Config();
                Assert.Contains("[UI_SETTING_CONFIG_PARAMETER]", config);
                Assert.Contains("code_proteck_enable=1", config);
                Assert.Contains("super_mode_enable=1", config);
                // BootLoader was left unchecked, so it is saved as 0.
                Assert.Contains("BootLoader_enable=0", config);
                Assert.Contains("main_code_check_length=4096", config);

                // Starting values are the opposite of the expected ones, so the asserts fail if
                // the callback never ran.
                bool proteck = false, boot = true;
                string length = null;
                Harness.Modal(menu.PerformClick, w =>
                {
                    proteck = ((CheckBox)Find(w, "checkBox_code_proteck_enable")).Checked;
                    boot = ((CheckBox)Find(w, "checkBox_BootLoader_enable")).Checked;
                    length = Find(w, "textBox_check_length").Text;
                    w.Close();
                });
                Assert.True(proteck);
                Assert.False(boot);
                Assert.Equal("4096", length);
            }
        }

        [Fact]
        public void Js32L011DialogHasNoSuperMode()
        {
            using (MainForm form = Harness.Start(false, "chip_series_type_sel=JS32L011\r\n"))
            {
                // Selecting the JS32L011 series in config gives chip ID 0xC100, which the bin
                // header must carry to be accepted.
                Assert.Equal(0xC100u, form.GetCurChipID());
                Harness.SelectBin(form, Harness.WriteBin("JS32L011", 0xC100));
                Form dialog = null;
                bool superMode = true, proteck = false;
                Harness.Modal(Harness.Field<ToolStripMenuItem>(form, "ToolStripMenuItem_parameter").PerformClick, w =>
                {
                    dialog = w;
                    superMode = Find(w, "checkBox_super_mode_enable") != null;
                    proteck = Find(w, "checkBox_code_proteck_enable") != null;
                    w.Close();
                });
                Assert.IsType<OptionForm>(dialog);
                Assert.False(superMode);
                Assert.True(proteck);
            }
        }

        [Fact]
        public void ParameterMenuOpensNothingWithoutAValidBin()
        {
            using (MainForm form = Harness.Start())
            {
                string seen = Harness.Modal(Harness.Field<ToolStripMenuItem>(form, "ToolStripMenuItem_parameter").PerformClick, w => w.Close());
                // An empty result means no window opened; the refusal appears in the main window's
                // message box text instead.
                Assert.Equal("", seen);
                Assert.Contains("所选的Bin文件不存在或Bin文件格式与所选的芯片型号不符！", Harness.Messages(form));
            }
        }
    }
}
