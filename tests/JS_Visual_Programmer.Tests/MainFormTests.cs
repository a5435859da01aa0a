/*
 * Checks the main window right after start, whatever core name config.cfg holds, and the
 * device-path test that tells the programmer apart from other HID devices. With a saved core that
 * is missing or only a prefix, the window still settles on CORTEX-M0, the TS32FX series and its
 * first model, with chip ID 0x1001.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using JS_Visual_Programmer;
using Xunit;

namespace JS_Visual_Programmer.Tests
{
    public class MainFormTests
    {
        // A first start has no saved core name; a saved name may match the listed core by prefix only.
        [Theory]
        [InlineData("CORTEX-M0")]
        [InlineData("")]
        [InlineData("CORTEX")]
        public void StartShowsChipListsAndConnectsToTheProgrammer(string savedCore)
        {
            using (MainForm form = Harness.Start(core: savedCore))
            {
                Assert.Equal("CORTEX-M0", form.comboBox_chip_core_sel.Text);
                Assert.Equal(new object[] { "TS32FX", "JS32L011" }, form.comboBox_chip_series_sel.Items.Cast<object>().ToArray());
                Assert.Equal("TS32FX", form.comboBox_chip_series_sel.Text);
                ComboBox models = Harness.Field<ComboBox>(form, "comboBox_chip_sel");
                Assert.Equal(new object[] { "TS32F020A", "TS32F020B" }, models.Items.Cast<object>().ToArray());
                Assert.Equal(0x1001u, form.GetCurChipID());
                // The green LED shows the window connected to the programmer at start.
                Assert.Equal(Color.Green, form.led1.Color1);
                Assert.Equal("量产烧录工具 V1.1.0-20230220", form.Text);
            }
        }

        [Fact]
        public void OnlyTheProgrammersVendorAndProductIdsCountAsABurner()
        {
            // Only VID_0D28 together with PID_0204 is accepted; a different product ID or a
            // different vendor ID is refused.
            Assert.True(Common.Common.IsExistBurnerDevice(@"\\?\HID#VID_0D28&PID_0204#7&1a2b3c&0&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}"));
            Assert.False(Common.Common.IsExistBurnerDevice(@"\\?\hid#vid_0d28&pid_0205#7&1a2b3c&0&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}"));
            Assert.False(Common.Common.IsExistBurnerDevice(@"\\?\hid#vid_046d&pid_0204#7&1a2b3c&0&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}"));
        }
    }
}
