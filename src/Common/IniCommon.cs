/*
 * Holds fixed, ordered name tables for an INI-style settings file: config_node lists section
 * names, and each other array lists the key names used under one such section. The arrays carry no
 * values and no link to one another, so a caller pairs a key table with its section string by
 * choosing both. Several tables start with a count key at index 0, followed by 21 numbered keys,
 * so a key's suffix number equals its index. Every entry is a plain string literal, so changing a
 * spelling changes which key in the file is addressed.
 */
namespace JS_Visual_Programmer.Common
{
    /// <summary>
    /// Static holder with only static readonly fields, so each table exists once and needs no
    /// instance; readonly fixes which array a field points to, but array elements stay writable, so
    /// code that assigns into an element changes it for every later reader.
    /// </summary>
    public static class IniCommon
    {
        /// <summary>
        /// Section names whose order sets each one's index: "UI_CONFIG" is at index 4 and
        /// "UI_CHIP_CORE" at index 11, with 14 entries in all (indexes 0 to 13). Entries 1 and 2
        /// are not whole section names but a leading and a trailing fragment: joining them around a
        /// middle string, as in "UI_CONFIG_CHIP_" + x + "_SEL_TABLE", gives a name ending in
        /// "_SEL_TABLE" like entries 0 and 3. Inserting or removing an entry moves every later one
        /// to a new index.
        /// </summary>
        public static readonly string[] config_node = {  "UI_CONFIG_CHIP_SERIES_SEL_TABLE"        //选择不同系列
                                                ,"UI_CONFIG_CHIP_"
                                                ,"_SEL_TABLE"
                                                ,"UI_CONFIG_PROTOCOL_SEL_TABLE"        //选择不同协议
                                                ,"UI_CONFIG"
                                                ,"UI_SETTING_CONFIG_SYSTEM"      //选择不同系统设置
                                                ,"UI_SETTING_CONFIG_PRODUCE"        //选择不同产量计数器
                                                ,"UI_SETTING_CONFIG_MACHINE"      //选择不同机台设置
                                                ,"UI_SETTING_CONFIG_DOWNLOAD_MODE"        //选择不同下载方式
                                                ,"UI_SETTING_CONFIG_PARAMETER"      //选择不同参数设置
                                                ,"UI_CONFIG_CHIP_FLAG_TABLE"      //选择不同芯片标志
                                                ,"UI_CHIP_CORE"      //选择不同芯片内核
                                                ,"UI_CONFIG_CUSTOMER_ID_TABLE"      //customer_id
                                                ,"UI_CONFIG_ADDR_CUSTOMER_ID_TABLE"      //addr_customer_id
    };

        /// <summary>
        /// Single-entry key table; its key "chip_core" is a different string from "chip_core_sel"
        /// in ui_config_table, so the two address separate keys in the file.
        /// </summary>
        public static readonly string[] ui_chip_core_table = {    "chip_core"
        };

        /// <summary>
        /// Index 0 is "chip_all_num" and indexes 1 to 21 hold chip_series_type_1 to
        /// chip_series_type_21, so Length is 22. A loop from 1 to Length - 1 visits every numbered
        /// key, with index n matching suffix n. Appending "chip_series_type_22" at the end keeps
        /// that match; inserting elsewhere breaks it.
        /// </summary>
        public static readonly string[] ui_config_chip_series_sel_table = {     "chip_all_num"
                                                ,"chip_series_type_1"
                                                ,"chip_series_type_2"
                                                ,"chip_series_type_3"
                                                ,"chip_series_type_4"
                                                ,"chip_series_type_5"
                                                ,"chip_series_type_6"
                                                ,"chip_series_type_7"
                                                ,"chip_series_type_8"
                                                ,"chip_series_type_9"
                                                ,"chip_series_type_10"
                                                ,"chip_series_type_11"
                                                ,"chip_series_type_12"
                                                ,"chip_series_type_13"
                                                ,"chip_series_type_14"
                                                ,"chip_series_type_15"
                                                ,"chip_series_type_16"
                                                ,"chip_series_type_17"
                                                ,"chip_series_type_18"
                                                ,"chip_series_type_19"
                                                ,"chip_series_type_20"
                                                ,"chip_series_type_21"  };

        /// <summary>
        /// Same layout as the series table: "chip_all_num" at 0 and chip_flag_1 to chip_flag_21 at
        /// 1 to 21, length 22. The count key is the same string as in the chip tables, not a
        /// flag-specific name.
        /// </summary>
        public static readonly string[] ui_config_chip_flag_table = {     "chip_all_num"
                                                ,"chip_flag_1"
                                                ,"chip_flag_2"
                                                ,"chip_flag_3"
                                                ,"chip_flag_4"
                                                ,"chip_flag_5"
                                                ,"chip_flag_6"
                                                ,"chip_flag_7"
                                                ,"chip_flag_8"
                                                ,"chip_flag_9"
                                                ,"chip_flag_10"
                                                ,"chip_flag_11"
                                                ,"chip_flag_12"
                                                ,"chip_flag_13"
                                                ,"chip_flag_14"
                                                ,"chip_flag_15"
                                                ,"chip_flag_16"
                                                ,"chip_flag_17"
                                                ,"chip_flag_18"
                                                ,"chip_flag_19"
                                                ,"chip_flag_20"
                                                ,"chip_flag_21"  };

        /// <summary>
        /// Customer-id keys, 22 entries; index 0 again uses "chip_all_num" as its count key, then
        /// customer_id_1 at index 1 through customer_id_21 at index 21.
        /// </summary>
        public static readonly string[] ui_config_customer_id_table = {     "chip_all_num"
                                                ,"customer_id_1"
                                                ,"customer_id_2"
                                                ,"customer_id_3"
                                                ,"customer_id_4"
                                                ,"customer_id_5"
                                                ,"customer_id_6"
                                                ,"customer_id_7"
                                                ,"customer_id_8"
                                                ,"customer_id_9"
                                                ,"customer_id_10"
                                                ,"customer_id_11"
                                                ,"customer_id_12"
                                                ,"customer_id_13"
                                                ,"customer_id_14"
                                                ,"customer_id_15"
                                                ,"customer_id_16"
                                                ,"customer_id_17"
                                                ,"customer_id_18"
                                                ,"customer_id_19"
                                                ,"customer_id_20"
                                                ,"customer_id_21"  };

        /// <summary>
        /// Parallel to ui_config_customer_id_table: same length (22) and same numbering, so
        /// addr_customer_id_n here sits at the same index as customer_id_n there. Keeping both
        /// arrays the same length and order keeps that index pairing intact.
        /// </summary>
        public static readonly string[] ui_config_addr_customer_id_table = {     "chip_all_num"
                                                ,"addr_customer_id_1"
                                                ,"addr_customer_id_2"
                                                ,"addr_customer_id_3"
                                                ,"addr_customer_id_4"
                                                ,"addr_customer_id_5"
                                                ,"addr_customer_id_6"
                                                ,"addr_customer_id_7"
                                                ,"addr_customer_id_8"
                                                ,"addr_customer_id_9"
                                                ,"addr_customer_id_10"
                                                ,"addr_customer_id_11"
                                                ,"addr_customer_id_12"
                                                ,"addr_customer_id_13"
                                                ,"addr_customer_id_14"
                                                ,"addr_customer_id_15"
                                                ,"addr_customer_id_16"
                                                ,"addr_customer_id_17"
                                                ,"addr_customer_id_18"
                                                ,"addr_customer_id_19"
                                                ,"addr_customer_id_20"
                                                ,"addr_customer_id_21"  };




        /// <summary>
        /// Chip-type keys in the same 22-entry layout: "chip_all_num" at 0, chip_type_1 to
        /// chip_type_21 at 1 to 21. config_node has no complete section string named for chip types
        /// alone; its only other "_SEL_TABLE" names besides the series and protocol ones come from
        /// the fragment pair at its indexes 1 and 2.
        /// </summary>
        public static readonly string[] ui_config_chip_sel_table = {     "chip_all_num"
                                                ,"chip_type_1"
                                                ,"chip_type_2"
                                                ,"chip_type_3"
                                                ,"chip_type_4"
                                                ,"chip_type_5"
                                                ,"chip_type_6"
                                                ,"chip_type_7"
                                                ,"chip_type_8"
                                                ,"chip_type_9"
                                                ,"chip_type_10"
                                                ,"chip_type_11"
                                                ,"chip_type_12"
                                                ,"chip_type_13"
                                                ,"chip_type_14"
                                                ,"chip_type_15"
                                                ,"chip_type_16"
                                                ,"chip_type_17"
                                                ,"chip_type_18"
                                                ,"chip_type_19"
                                                ,"chip_type_20"
                                                ,"chip_type_21"  };

        /// <summary>
        /// Protocol keys, 22 entries; unlike the chip, flag and customer tables, its count key at
        /// index 0 is "protocol_all_num", followed by protocol_type_1 to protocol_type_21.
        /// </summary>
        public static readonly string[] ui_config_protocol_sel_table = {     "protocol_all_num"
                                                ,"protocol_type_1"
                                                ,"protocol_type_2"
                                                ,"protocol_type_3"
                                                ,"protocol_type_4"
                                                ,"protocol_type_5"
                                                ,"protocol_type_6"
                                                ,"protocol_type_7"
                                                ,"protocol_type_8"
                                                ,"protocol_type_9"
                                                ,"protocol_type_10"
                                                ,"protocol_type_11"
                                                ,"protocol_type_12"
                                                ,"protocol_type_13"
                                                ,"protocol_type_14"
                                                ,"protocol_type_15"
                                                ,"protocol_type_16"
                                                ,"protocol_type_17"
                                                ,"protocol_type_18"
                                                ,"protocol_type_19"
                                                ,"protocol_type_20"
                                                ,"protocol_type_21"  };

        /// <summary>
        /// Ten keys with no count entry and no numbering, so positions 0 to 9 carry only their
        /// order; "bin_file_path" is at index 4 and "chip_core_sel" at index 9.
        /// "online_download_en" ends in "_en", not "_enable", and must be used in that form.
        /// </summary>
        public static readonly string[] ui_config_table = {    "chip_series_type_sel"
                                                ,"chip_type_sel"
                                                ,"protocol_sel"
                                                ,"port_type_sel"
                                                ,"bin_file_path"
                                                ,"nvr_file_path"
                                                ,"swd_speed_khz"
                                                ,"online_download_en"
                                                ,"download_mode_select"
                                                ,"chip_core_sel"
        };

        /// <summary>
        /// Six keys, indexes 0 to 5, each ending in "_enable".
        /// </summary>
        public static readonly string[] ui_setting_config_system_table = {  "green_led_enable"
                                                ,"red_led_enable"
                                                ,"beep_enable"
                                                ,"display_enable"
                                                ,"key_enable"
                                                ,"crc_read_enable"
        };

        /// <summary>
        /// One key, "produce_count", at index 0.
        /// </summary>
        public static readonly string[] ui_setting_config_produce_table = {  "produce_count"
        };

        /// <summary>
        /// Eleven keys: the first five, indexes 0 to 4, end in "_enable", and the last six, from
        /// "power_up_stable_time" at index 5 to "power_off_stable_time" at index 10, end in
        /// "_time".
        /// </summary>
        public static readonly string[] ui_setting_config_machine_table = {   "manual_start_enable"
                                                ,"auto_download_enable"
                                                ,"automated_download_enable"
                                                ,"barcode_scanner_enable"
                                                ,"super_download_enable"
                                                ,"power_up_stable_time"
                                                ,"machine_start_time"
                                                ,"machine_busy_time"
                                                ,"machine_ok_time"
                                                ,"machine_ng_time"
                                                ,"power_off_stable_time"
        };

        /// <summary>
        /// Seven keys: six "_enable" keys at indexes 0 to 5, then "work_mode" at index 6, the only
        /// key without that suffix.
        /// </summary>
        public static readonly string[] ui_setting_config_download_mode_table = {  "chip_download_enable"
                                                ,"upgrade_download_enable"
                                                ,"single_upgrade_enable"
                                                ,"chip_check_enable"
                                                ,"chip_erase_enable"
                                                ,"chip_verification_enable"
                                                ,"work_mode"
        };

        /// <summary>
        /// Ten keys, some with capital letters such as "BootLoader_enable" and "SWD_CLK_up_enable",
        /// used exactly as written; "main_code_check_length" at index 4 is the only one not ending
        /// in "_enable".
        /// </summary>
        public static readonly string[] ui_setting_config_parameter_table = {   "code_proteck_enable"
                                                ,"BootLoader_enable"
                                                ,"write_main_code_area_enable"
                                                ,"main_code_check_enable"
                                                ,"main_code_check_length"
                                                ,"write_NVR_0_1_area_enable"
                                                ,"reset_pin_enable"
                                                ,"SWD_CLK_up_enable"
                                                ,"MAP_enable"
                                                ,"super_mode_enable"
        };
    }
}
