/*
 * Drives the 烧录配置 dialog. Settings are saved to config.cfg and reappear on reopening, and the
 * counter stays locked without the right unlock code. Saving still works when cipher.bin is
 * missing, and the super-download choice reshapes the radio buttons. OpenSettings opens the dialog
 * through Harness.Modal and runs the callback on it via BeginInvoke; every other window is closed.
 * Each callback ends with a save or a Close, so the click that opened the dialog can return.
 */
using System.Windows.Forms;
using JS_Visual_Programmer;
using Xunit;

namespace JS_Visual_Programmer.Tests
{
    /// <summary>The production settings dialog (烧录配置).</summary>
    public class SettingsTests
    {
        /// <summary>
        /// BeginInvoke moves the callback out of the timer tick, so a message box opened by its
        /// save is found by a later tick and closed.
        /// </summary>
        private static string OpenSettings(MainForm form, System.Action<SettingFrom> onDialog)
        {
            return Harness.Modal(Harness.Field<ToolStripMenuItem>(form, "ToolStripMenuItem_DownloadSet").PerformClick, w =>
            {
                if (w is SettingFrom)
                {
                    w.BeginInvoke((MethodInvoker)(() => onDialog((SettingFrom)w)));
                }
                else
                {
                    w.Close();
                }
            });
        }

        private static void Save(SettingFrom dialog)
        {
            Harness.Field<Button>(dialog, "button_save").PerformClick();
        }

        [Fact]
        public void SettingsAreSavedAndLoadedBack()
        {
            using (MainForm form = Harness.Start())
            {
                string seen = OpenSettings(form, dialog =>
                {
                    // A fresh config shows a count of 0.
                    Assert.Equal("0", Harness.Field<TextBox>(dialog, "textBox_programmer_count").Text);
                    Harness.Field<RadioButton>(dialog, "radioButton_AutomatedDownload").Checked = true;
                    Harness.Field<RadioButton>(dialog, "radioButton_ChipErase").Checked = true;
                    Harness.Field<TextBox>(dialog, "textBox_StableTime").Text = "50";
                    Save(dialog);
                });
                Assert.Contains("|保存成功", seen);
                string config = Harness.Config();
                Assert.Contains("automated_download_enable=1", config);
                Assert.Contains("manual_start_enable=0", config);
                Assert.Contains("power_up_stable_time=50", config);
                Assert.Contains("chip_erase_enable=1", config);
                // Saving also writes work_mode=4 for this set of choices.
                Assert.Contains("work_mode=4", config);
                // A count of 0 appears on the main window as 无限次.
                Assert.Equal("无限次", Harness.Field<Label>(form, "label_DownloadCnt").Text);

                // Starting values are the opposite of the expected ones, so the asserts catch a
                // callback that never ran.
                bool automated = false, erase = false;
                string stable = null;
                OpenSettings(form, dialog =>
                {
                    automated = Harness.Field<RadioButton>(dialog, "radioButton_AutomatedDownload").Checked;
                    erase = Harness.Field<RadioButton>(dialog, "radioButton_ChipErase").Checked;
                    stable = Harness.Field<TextBox>(dialog, "textBox_StableTime").Text;
                    dialog.Close();
                });
                Assert.True(automated);
                Assert.True(erase);
                Assert.Equal("50", stable);
            }
        }

        [Fact]
        public void CounterStaysLockedWithoutTheUnlockCode()
        {
            using (MainForm form = Harness.Start())
            {
                string shown = null;
                bool lockedAtOpen = false, lockedAfterWrongCode = false;
                string seen = OpenSettings(form, dialog =>
                {
                    // The counter and the unlock controls are on the second tab.
                    Harness.Field<TabControl>(dialog, "tabControl_setting").SelectedIndex = 1;
                    TextBox count = Harness.Field<TextBox>(dialog, "textBox_programmer_count");
                    shown = count.Text;
                    lockedAtOpen = !count.Enabled;
                    // "1" is a wrong unlock code, which brings up 输入密码错误 and leaves the count
                    // disabled.
                    Harness.Field<TextBox>(dialog, "textBox_cipher").Text = "1";
                    Harness.Field<Button>(dialog, "button_Unlock").PerformClick();
                    lockedAfterWrongCode = !count.Enabled;
                    // Saving after the failed unlock must keep the count at 0, as the reopened
                    // dialog below confirms.
                    Save(dialog);
                });
                Assert.Equal("0", shown);
                Assert.True(lockedAtOpen);
                Assert.Contains("|输入密码错误", seen);
                Assert.True(lockedAfterWrongCode);
                Assert.Equal("无限次", Harness.Field<Label>(form, "label_DownloadCnt").Text);
                string saved = null;
                OpenSettings(form, dialog =>
                {
                    saved = Harness.Field<TextBox>(dialog, "textBox_programmer_count").Text;
                    dialog.Close();
                });
                Assert.Equal("0", saved);
            }
        }

        [Fact]
        public void SettingsAreSavedWithoutCipherBin()
        {
            using (MainForm form = Harness.Start())
            {
                // cipher.bin is deleted after start, so the window starts normally and only the
                // save runs without the file.
                System.IO.File.Delete(System.IO.Path.Combine(Harness.Dir, "cipher", "cipher.bin"));
                string seen = OpenSettings(form, dialog =>
                {
                    try
                    {
                        // finally closes the dialog even if the save click throws, so Modal can
                        // return.
                        Save(dialog);
                    }
                    finally
                    {
                        dialog.Close();
                    }
                });
                // Both message boxes appear, the missing-file warning and then the save
                // confirmation, each handled once by Modal.
                Assert.Contains("|cipher.bin文件缺失！", seen);
                Assert.Contains("|保存成功", seen);
                Assert.Equal("无限次", Harness.Field<Label>(form, "label_DownloadCnt").Text);
            }
        }

        [Fact]
        public void SuperModeMovesChipVerificationToBareChipDownload()
        {
            using (MainForm form = Harness.Start())
            {
                bool moved = false;
                OpenSettings(form, dialog =>
                {
                    // Verification is chosen first so that the switch away from it can be seen.
                    Harness.Field<RadioButton>(dialog, "radioButton_ChipVerification").Checked = true;
                    // Index 1 turns super download on, which must move the choice to bare-chip
                    // download and clear verification.
                    Harness.Field<ComboBox>(dialog, "comboBox_SuperDownload").SelectedIndex = 1;
                    moved = Harness.Field<RadioButton>(dialog, "radioButton_ChipDownload").Checked && !Harness.Field<RadioButton>(dialog, "radioButton_ChipVerification").Checked;
                    dialog.Close();
                });
                Assert.True(moved);
            }
        }

        [Fact]
        public void Js32L011SettingsOpenInNormalModeThoughSuperModeIsSaved()
        {
            // super_download_enable=1 is saved in the machine section, yet the JS32L011 dialog
            // must open in normal mode.
            using (MainForm form = Harness.Start(false, "chip_series_type_sel=JS32L011\r\n[UI_SETTING_CONFIG_MACHINE]\r\nsuper_download_enable=1\r\n"))
            {
                int items = 0, index = -1;
                bool verification = true;
                OpenSettings(form, dialog =>
                {
                    ComboBox state = Harness.Field<ComboBox>(dialog, "comboBox_SuperDownload");
                    items = state.Items.Count;
                    index = state.SelectedIndex;
                    verification = Harness.Field<RadioButton>(dialog, "radioButton_ChipVerification").Enabled;
                    dialog.Close();
                });
                // The state box holds a single entry, which is selected, and verification is
                // disabled.
                Assert.Equal(1, items);
                Assert.Equal(0, index);
                Assert.False(verification);
            }
        }
    }
}
