/*
 * Reads and writes settings in an INI file, opening a new IniFileOperate on the given path in
 * every method so nothing is cached between calls. The two list readers read a count from a
 * section's first table key, then that many names from the keys after it, and record the count in
 * config_name_num. The other methods read or write a single key.
 */
using System;

using JS_Visual_Programmer;
using JS_Visual_Programmer.Common;

namespace JS_Visual_Programmer
{
    public class FileOperation
    {
        public string[] config_protocol_name = new string[10];
        /// <summary>
        /// Slot 0 receives the chip series count and slot 2 the protocol count; no other slot is
        /// set here.
        /// </summary>
        public int []config_name_num = new int[10];
        public string[] Get_ChipSeriesName(string filepatch)
        {
            IniFileOperate operateFile = new IniFileOperate(filepatch);

            int ui_config_chip_series_sel = operateFile.ReadInteger(IniCommon.config_node[0], IniCommon.ui_config_chip_series_sel_table[0], 0);
            this.config_name_num[0] = ui_config_chip_series_sel;
            // A negative stored count makes this allocation throw OverflowException; a missing key
            // yields the passed default 0 and so an empty array.
            string []CHIP_SERIES_NAME = new string[ui_config_chip_series_sel];

            for (int num = 0; num < ui_config_chip_series_sel; num++)
            {
                // Index 0 of the table is the count key, so the names start at index 1: a count of
                // 3 reads keys 1, 2 and 3.
                CHIP_SERIES_NAME[num] = operateFile.ReadString(IniCommon.config_node[0], IniCommon.ui_config_chip_series_sel_table[num + 1], null);
            }
            return CHIP_SERIES_NAME;
        }
        public string Get_ChipCore(string filepatch)
        {
            IniFileOperate operateFile = new IniFileOperate(filepatch);
            return operateFile.ReadString(IniCommon.config_node[11], IniCommon.ui_chip_core_table[0], null);
        }

        public string[] Get_Protocol(string filepatch)
        {
            IniFileOperate operateFile = new IniFileOperate(filepatch);

            int ui_config_protocol_sel = operateFile.ReadInteger(IniCommon.config_node[3], IniCommon.ui_config_protocol_sel_table[0], 0);
            this.config_name_num[2] = ui_config_protocol_sel;

            // Sized from the stored count, as in Get_ChipSeriesName, so no names from an earlier
            // call remain.
            this.config_protocol_name = new string[ui_config_protocol_sel];
            for (int num = 0; num < ui_config_protocol_sel; num++)
            {
                config_protocol_name[num] = operateFile.ReadString(IniCommon.config_node[3], IniCommon.ui_config_protocol_sel_table[num + 1], null);
            }
            return this.config_protocol_name;
        }



        /// <summary>
        /// Both overloads store the number as decimal text, so File_ReadInteger can read it back.
        /// </summary>
        public void File_WriteInteger(string Section, string Ident, ulong Value, string filepatch)
        {
            IniFileOperate operateFile = new IniFileOperate(filepatch);
            operateFile.WriteString(Section, Ident, Value.ToString());
        }

        public void File_WriteInteger(string Section, string Ident, uint Value, string filepatch)
        {
            IniFileOperate operateFile = new IniFileOperate(filepatch);
            operateFile.WriteString(Section, Ident, Value.ToString());
        }


        public string File_ReadString(string Section, string Ident, string filepatch)
        {
            IniFileOperate operateFile = new IniFileOperate(filepatch);
            return operateFile.ReadString(Section, Ident, null);
        }
        public int File_ReadInteger(string Section, string Ident, string filepatch)
        {
            IniFileOperate operateFile = new IniFileOperate(filepatch);
            return operateFile.ReadInteger(Section, Ident, 0);
        }
        public void File_WriteString(string Section, string Ident, string Value, string filepatch)
        {
            IniFileOperate operateFile = new IniFileOperate(filepatch);
            operateFile.WriteString(Section, Ident, Value);
        }

        public int File_ReadHex(string Section, string Ident,string filepatch)
        {
            IniFileOperate operateFile = new IniFileOperate(filepatch);
            string IdentVlaue = operateFile.ReadString(Section, Ident, "0");
            try
            {
                // Parses base 16, so "1F" gives 31; values from 80000000 up come back negative,
                // and "FFFFFFFF" gives -1. Text that does not parse is logged and read as 0.
                return Convert.ToInt32(IdentVlaue, 16);

            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return 0;
            }
        }
    }
}
