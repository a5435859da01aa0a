using System.Linq;
using JS_Visual_Programmer.Common;

namespace JS_Visual_Programmer
{
    /// <summary>
    /// Chip parameter dialog for JS32L011: the parameter dialog without super_mode_enable, since
    /// JS32L011 has no super mode (SettingFrom offers it only 普通模式).
    /// </summary>
    public class OptionForm : ParameterForm
    {
        public OptionForm(string bin_path, bool versions)
            : base(bin_path, versions, IniCommon.ui_setting_config_parameter_table.Where(key => key != IniCommon.ui_setting_config_parameter_table[9]).ToArray())
        {
            this.Name = "OptionForm";
        }
    }
}
