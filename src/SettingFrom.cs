/*
 * Dialog for viewing and saving programmer settings. The programming type, work mode, work state
 * and timing values are stored in config.cfg under section and key names from IniCommon. A
 * production count and an unlock code are stored in cipher.bin. The constructor loads both files
 * into the controls, rewrites the code bytes from this machine's MAC and selects the first
 * work-mode flag that is set. The checked-changed and combo handlers keep the enabled states
 * consistent with the chip type and programming type. Save writes every control back, writes the
 * count only after unlock, reports the count through UILabelText and closes the dialog.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using Microsoft.Win32;
using JS_Visual_Programmer.Common;

namespace JS_Visual_Programmer
{
    public class SettingFrom : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl tabControl_setting;
        private System.Windows.Forms.TabPage tabPage_machine;
        private System.Windows.Forms.Label label_NG_time;
        private System.Windows.Forms.Label label_OK_time;
        private System.Windows.Forms.Label label_busy_time;
        private System.Windows.Forms.Label label_start_time;
        private System.Windows.Forms.TabPage tabPage_produce;
        private System.Windows.Forms.TextBox textBox_NG_time;
        private System.Windows.Forms.TextBox textBox_OK_time;
        private System.Windows.Forms.TextBox textBox_busy_time;
        private System.Windows.Forms.TextBox textBox_start_time;
        private System.Windows.Forms.Label label_programmer_count;
        private System.Windows.Forms.TextBox textBox_programmer_count;
        private System.Windows.Forms.Button button_Unlock;
        private System.Windows.Forms.TextBox textBox_cipher;
        private System.Windows.Forms.RadioButton radioButton_AutoDownload;
        private System.Windows.Forms.RadioButton radioButton_BarcodeScanner;
        private System.Windows.Forms.RadioButton radioButton_ManuallyDownload;
        private System.Windows.Forms.RadioButton radioButton_AutomatedDownload;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.PageSetupDialog pageSetupDialog1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox_MAC;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton radioButton_ChipVerification;
        private System.Windows.Forms.RadioButton radioButton_ChipErase;
        private System.Windows.Forms.RadioButton radioButton_ChipCheck;
        private System.Windows.Forms.RadioButton radioButton_UpgradeDownload;
        private System.Windows.Forms.RadioButton radioButton_SingleUpgrade;
        private System.Windows.Forms.RadioButton radioButton_ChipDownload;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.ComboBox comboBox_SuperDownload;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox_StableTime;
        private System.Windows.Forms.Label label_StableTime;
        private System.Windows.Forms.Button button_save;
        private System.Windows.Forms.Button button_closs;
        private System.Windows.Forms.Label label_PowerOffTime;
        private System.Windows.Forms.TextBox textBox_PowerOffTime;

        /// <summary>
        /// Selects which region of cipher.bin FileRead and FileWrite work on: NUMBER is bytes 0 to
        /// 3, holding the count, and CIPHER is bytes 4 to 9, holding the unlock code.
        /// </summary>
        public enum TYPE_ENCRYPT
        {
            NUMBER = 0,
            CIPHER = 1,
        }

        /*声明 参数access函数指针*/
        public delegate void ContPrint(string str);
        /// <summary>
        /// Receives the count as a decimal string each time Save is clicked; the owner of the form
        /// assigns it.
        /// </summary>
        public ContPrint UILabelText;
        /*获取该文件路径，不带文件名*/
        static readonly string dir = Application.StartupPath;
        /// <summary>
        /// Both paths are built from the startup folder once, when the class is first used, so they
        /// follow the executable's location and not the current directory.
        /// </summary>
        public static readonly string config_path = dir + @"\dll\config.cfg";
        public static readonly string cipher_path = dir + @"\cipher\cipher.bin";
        public FileOperation update_cfg = new FileOperation();
        /// <summary>
        /// Count last read from or written to cipher.bin; Save passes it to UILabelText.
        /// </summary>
        public uint num;
        /// <summary>
        /// Only the low byte of this key reaches the file bytes, because every use is masked or
        /// cast to byte.
        /// </summary>
        private const UInt32 ENCRYPT_KEY = 0x12345678;

        public SettingFrom()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads the saved settings into the controls. Setting Checked or SelectedIndex here
        /// already fires the handlers wired in InitializeComponent, so later lines can override
        /// enable states those handlers set.
        /// </summary>
        public SettingFrom(UInt32 conut)
        {
            InitializeComponent();
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            // 999 marks "no mode flag found"; the switch below then falls to default and no
            // work-mode button is checked.
            int burner_control_mode = 999;
            /*参数读取*/
            radioButton_ManuallyDownload.Checked = Convert.ToBoolean(update_cfg.File_ReadInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[0], config_path));
            radioButton_AutoDownload.Checked = Convert.ToBoolean(update_cfg.File_ReadInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[1], config_path));
            radioButton_AutomatedDownload.Checked = Convert.ToBoolean(update_cfg.File_ReadInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[2], config_path));
            radioButton_BarcodeScanner.Checked = Convert.ToBoolean(update_cfg.File_ReadInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[3], config_path));
            // The JS32L011 chip gets only the normal entry, so its list has one item and index 1
            // cannot be selected.
            if ((uint)MainForm.TYPE_ENUM_CHIP_ID.CHIP_ID_JS32L011 == MainForm.emain.GetCurChipID())
            {
                comboBox_SuperDownload.Items.Add("普通模式");
            }
            else
            {
                comboBox_SuperDownload.Items.Add("普通模式");
                comboBox_SuperDownload.Items.Add("超级模式");
            }
            // Super mode is taken only where the list offers it.
            if (Convert.ToBoolean(update_cfg.File_ReadInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[4], config_path)) && comboBox_SuperDownload.Items.Count > 1)
            {
                comboBox_SuperDownload.SelectedIndex = 1;
                radioButton_ChipVerification.Enabled = true;
            }
            else
            {
                comboBox_SuperDownload.SelectedIndex = 0;
                if ((uint)MainForm.TYPE_ENUM_CHIP_ID.CHIP_ID_JS32L011 == MainForm.emain.GetCurChipID())
                {
                    radioButton_ChipVerification.Enabled = false;
                }
                else
                {
                    radioButton_ChipVerification.Enabled = true;
                }
            }
            // With the barcode flag set, verification is disabled whatever the chip or work state
            // decided above, as barcode mode allows only PCBA programming.
            if(Convert.ToBoolean(update_cfg.File_ReadInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[3], config_path)))
            {
                radioButton_ChipVerification.Enabled = false;
            }

            // The timing values are copied as raw strings and written back unchanged by Save;
            // nothing here checks that they are numbers.
            textBox_StableTime.Text = update_cfg.File_ReadString(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[5], config_path);
            textBox_start_time.Text = update_cfg.File_ReadString(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[6], config_path);
            textBox_busy_time.Text = update_cfg.File_ReadString(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[7], config_path);
            textBox_OK_time.Text = update_cfg.File_ReadString(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[8], config_path);
            textBox_NG_time.Text = update_cfg.File_ReadString(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[9], config_path);
            textBox_PowerOffTime.Text = update_cfg.File_ReadString(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[10], config_path);

            // If cipher.bin is missing, FileRead leaves count null, and Convert.ToUInt32 of a null
            // string gives 0, so num starts at 0.
            String count = null;
            FileRead(ref count, TYPE_ENCRYPT.NUMBER);
            textBox_programmer_count.Text = count;
            num = Convert.ToUInt32(count);

            // GetMac returns an empty string, not null, when too few address digits are found; the
            // box then shows that empty string.
            String mac = GetMac();
            textBox_MAC.Text = "XX:XX:XX:XX:XX:XX";
            if (mac != null)
            {
                textBox_MAC.Text = mac;
            }
            /*更新并保存密码*/
            FileWrite(null, TYPE_ENCRYPT.CIPHER);

            /*校准烧录器模式*/
            for (int i = 0; i < 6; i++)
            {
                if (Convert.ToBoolean(update_cfg.File_ReadInteger(IniCommon.config_node[8], IniCommon.ui_setting_config_download_mode_table[i], config_path)))
                {
                    burner_control_mode = i;
                    break;
                }
            }
            /*判断烧录器模式*/
            switch (burner_control_mode)
            {
                case 0:
                    radioButton_ChipDownload.Checked = true;    //如果是0,裸片烧录
                    break;
                case 1:
                    radioButton_UpgradeDownload.Checked = true; //如果是1,PCBA烧录
                    break;
                case 2:
                    radioButton_SingleUpgrade.Checked = true;   //如果是2,单线升级
                    break;
                case 3:
                    radioButton_ChipCheck.Checked = true;       //如果是3,芯片检查
                    break;
                case 4:
                    radioButton_ChipErase.Checked = true;       //如果是4,芯片擦除
                    break;
                case 5:
                    radioButton_ChipVerification.Checked = true;//如果是5,芯片校验
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Standard form cleanup: releases designer components only on explicit disposal, then lets
        /// the base form dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /* 密码加密 */
        static public string MD5Encrypt32(string password)
        {
            string pwd = password;

            MD5 md5 = MD5.Create();
            byte[] s = md5.ComputeHash(Encoding.UTF8.GetBytes(pwd));
            String cipher = "";

            for (int i = 0; i < s.Length; i++)
            {
                cipher = cipher + s[i].ToString("X");
            }

            return cipher;
        }
        /* 配置编码 */
        public void FileDateEncrypt(ref byte[] buf)
        {
            UInt32 i = 0x00;
            for (i = 0; i < buf.Length; i++)
            {
                buf[i] = (byte)(buf[i] ^ (i + 0x00) ^ (UInt32)ENCRYPT_KEY & 0x000000FF);
            }
        }

        /* 配置处理 */
        public void DateDisposal(ref byte[] fd, String str, TYPE_ENCRYPT type)
        {
            switch (type)
            {
                case TYPE_ENCRYPT.NUMBER:
                    {
                        fd[0] = (byte)(Convert.ToUInt32(str) & 0x000000FF);
                        fd[1] = (byte)((Convert.ToUInt32(str) >> 8) & 0x000000FF);
                        fd[2] = (byte)((Convert.ToUInt32(str) >> 16) & 0x000000FF);
                        fd[3] = (byte)((Convert.ToUInt32(str) >> 24) & 0x000000FF);
                    }
                    break;
                case TYPE_ENCRYPT.CIPHER:
                    {

                    }
                    break;
            }
        }
        /* 获取MAC地址 */
        public static string GetMac()
        {
            StringBuilder sMac = new StringBuilder();
            StringBuilder sTemp = new StringBuilder();
            NetworkInterface[] ni = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface n in ni)
            {
                sTemp.Append(n.GetPhysicalAddress().ToString());
            }

            if (sTemp.Length >= 12)
            {
                sTemp.Insert(2, ':');
                sTemp.Insert(5, ':');
                sTemp.Insert(8, ':');
                sTemp.Insert(11, ':');
                sTemp.Insert(14, ':');
                sMac.Append(sTemp.ToString(), 0, 17);
            }

            return sMac.ToString();
        }

        /* 获取烧录次数 */
        public bool GetNumber(ref String str, byte[] fd)
        {
            UInt32 count = (UInt32)fd[0] | ((UInt32)fd[1] << 8) | ((UInt32)fd[2] << 16) | ((UInt32)fd[3] << 24);

            str = count.ToString();

            return true;
        }

        /* 设置烧录次数 */
        public bool SetNumber(String str,ref byte[] fd)
        {
            fd[0] = (byte)(Convert.ToUInt32(str) & 0x000000FF);
            fd[1] = (byte)((Convert.ToUInt32(str) >> 8) & 0x000000FF);
            fd[2] = (byte)((Convert.ToUInt32(str) >> 16) & 0x000000FF);
            fd[3] = (byte)((Convert.ToUInt32(str) >> 24) & 0x000000FF);

            return true;
        }

        /* 读取密码 */
        public bool GetCipher(ref String str, byte[] fd)
        {
            int offset = 4;

            for (int i = 0; i < 6; i++)
            {
                str = str + fd[i + offset].ToString();
            }

            return true;
        }

        /* 设置密码 */
        public bool SetCipher(String str, ref byte[] fd)
        {
            int offset = 4;
            String mac_d = GetMac();

            if (mac_d.Length == 0)
            {
                return false;
            }

            String mac_s = mac_d;
            String[] mac_v = mac_s.Split(':');
            byte[][] mac_b = new byte[mac_v.Length][];

            // GetMac's format guarantees six parts of two characters, so the [0] and [1] indexing
            // and the writes to fd[4..9] stay in range. The file must still hold at least ten
            // bytes.
            for (uint i = 0; i < mac_v.Length; i++)
            {
                mac_b[i] = Encoding.Default.GetBytes(mac_v[i]);
            }
            for (uint i = 0; i < mac_v.Length; i++)
            {
                fd[offset + i] = (byte)(mac_b[i][0] ^ mac_b[i][1] ^ (offset + i) ^ ENCRYPT_KEY);
            }

            return true;
        }

        /*文件读取*/
        public void FileRead(ref String str, TYPE_ENCRYPT type)
        {
            if (File.Exists(cipher_path) == false)
            {
                MessageBox.Show("cipher.bin文件缺失！\r\n请查看安装目录下是否存在当前文件\r\n" + cipher_path, "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                textBox_programmer_count.Text = "********";
                textBox_cipher.Text = "********";
                textBox_programmer_count.Enabled = false;
                textBox_cipher.Enabled = false;
                button_Unlock.Enabled = false;
                return;
            }
            // File.ReadAllBytes throws if the file cannot be opened; no handler here catches it.
            byte[] fd = File.ReadAllBytes(cipher_path);
            FileDateEncrypt(ref fd);
            switch (type)
            {
                case TYPE_ENCRYPT.NUMBER:
                    {
                        GetNumber(ref str,fd);
                    }
                    break;
                case TYPE_ENCRYPT.CIPHER:
                    {
                        GetCipher(ref str, fd);
                    }
                    break;
                default:
                    break;
            }
        }

        /*文件写入*/
        public bool FileWrite(String str, TYPE_ENCRYPT type)
        {
            if (File.Exists(cipher_path) == false)
            {
                MessageBox.Show("cipher.bin文件缺失！\r\n请查看安装目录下是否存在当前文件\r\n" + cipher_path, "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                textBox_programmer_count.Text = "********";
                textBox_cipher.Text = "********";
                textBox_programmer_count.Enabled = false;
                textBox_cipher.Enabled = false;
                button_Unlock.Enabled = false;
                return false;
            }
            byte[] fd = File.ReadAllBytes(cipher_path);
            FileDateEncrypt(ref fd);
            switch (type)
            {
                case TYPE_ENCRYPT.NUMBER:
                    {
                        SetNumber(str, ref fd);
                    }
                    break;
                case TYPE_ENCRYPT.CIPHER:
                    {
                        SetCipher(str, ref fd);
                    }
                    break;
                default:
                    break;
            }
            // Masking again before writing keeps the file in the form FileRead expects.
            FileDateEncrypt(ref fd);
            // File.OpenWrite does not truncate. Because fd has the same length as the file just
            // read, every byte is overwritten and no stale tail remains.
            FileStream Fileformat = File.OpenWrite(cipher_path);
            Fileformat.Write(fd, 0, fd.Length);
            Fileformat.Close();

            return true;
        }

        //关闭时
        private void button_closs_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        //保存时
        public void button_save_Click(object sender, EventArgs e)
        {
            //量产计数同步操作
            if (textBox_programmer_count.Enabled)
            {
                // The count below is converted to both uint and int (ContPrint), so only a
                // non-negative int is taken; anything else keeps the dialog open.
                int count;
                if (!int.TryParse(textBox_programmer_count.Text, out count) || count < 0)
                {
                    MessageBox.Show("烧录次数输入错误", "提示");
                    return;
                }
                // num changes only after the file write succeeds, so UILabelText below reports
                // what cipher.bin holds.
                if (FileWrite(textBox_programmer_count.Text, TYPE_ENCRYPT.NUMBER))
                {
                    num = (uint)count;
                }

            }
            // UILabelText is invoked unconditionally, so the caller must assign it before Save is
            // clicked. It gets the stored count, as the box shows ******** without cipher.bin.
            UILabelText(num.ToString());
            // Booleans are stored as 0 or 1, matching the Convert.ToBoolean reads in the
            // constructor.
            update_cfg.File_WriteInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[0], (uint)Convert.ToInt32(radioButton_ManuallyDownload.Checked), config_path);
            update_cfg.File_WriteInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[1], (uint)Convert.ToInt32(radioButton_AutoDownload.Checked), config_path);
            update_cfg.File_WriteInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[2], (uint)Convert.ToInt32(radioButton_AutomatedDownload.Checked), config_path);
            update_cfg.File_WriteInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[3], (uint)Convert.ToInt32(radioButton_BarcodeScanner.Checked), config_path);
            // The selected index is saved as the super-mode flag: 1 for super, 0 for normal. The
            // constructor treats any non-zero value as super.
            update_cfg.File_WriteInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[4], (uint)comboBox_SuperDownload.SelectedIndex, config_path);
            update_cfg.File_WriteString(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[5], textBox_StableTime.Text, config_path);
            update_cfg.File_WriteString(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[6], textBox_start_time.Text, config_path);
            update_cfg.File_WriteString(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[7], textBox_busy_time.Text, config_path);
            update_cfg.File_WriteString(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[8], textBox_OK_time.Text, config_path);
            update_cfg.File_WriteString(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[9], textBox_NG_time.Text, config_path);
            update_cfg.File_WriteString(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[10], textBox_PowerOffTime.Text, config_path);

            // The work-mode buttons share one group box, so at most one of the six flags written
            // here is 1.
            update_cfg.File_WriteInteger(IniCommon.config_node[8], IniCommon.ui_setting_config_download_mode_table[0], (uint)Convert.ToInt32(radioButton_ChipDownload.Checked), config_path);   //裸片烧录
            update_cfg.File_WriteInteger(IniCommon.config_node[8], IniCommon.ui_setting_config_download_mode_table[1], (uint)Convert.ToInt32(radioButton_UpgradeDownload.Checked), config_path);//PCBA烧录
            update_cfg.File_WriteInteger(IniCommon.config_node[8], IniCommon.ui_setting_config_download_mode_table[2], (uint)Convert.ToInt32(radioButton_SingleUpgrade.Checked), config_path);  //单线升级
            update_cfg.File_WriteInteger(IniCommon.config_node[8], IniCommon.ui_setting_config_download_mode_table[3], (uint)Convert.ToInt32(radioButton_ChipCheck.Checked), config_path);      //芯片检查
            update_cfg.File_WriteInteger(IniCommon.config_node[8], IniCommon.ui_setting_config_download_mode_table[4], (uint)Convert.ToInt32(radioButton_ChipErase.Checked), config_path);      //芯片擦除
            update_cfg.File_WriteInteger(IniCommon.config_node[8], IniCommon.ui_setting_config_download_mode_table[5], (uint)Convert.ToInt32(radioButton_ChipVerification.Checked), config_path);//芯片校验
            // Reads the flags back and stores the index of the first one set under table entry 6.
            // For example, when PCBA is checked the value written is 1. If no flag is set, entry 6
            // keeps its old value.
            for (uint i = 0; i < 6; i++)
            {
                if (Convert.ToBoolean(update_cfg.File_ReadInteger(IniCommon.config_node[8], IniCommon.ui_setting_config_download_mode_table[i], config_path)))
                {
                    update_cfg.File_WriteInteger(IniCommon.config_node[8], IniCommon.ui_setting_config_download_mode_table[6], i, config_path);
                    break;
                }
            }
            // The dialog closes whichever message-box button is pressed.
            MessageBox.Show("保存成功", "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
            this.Close();
        }


        //解锁量产计数按钮
        private void button_Unlock_Click(object sender, EventArgs e)
        {
            // The stored code is read fresh from the file on each attempt, and the typed text must
            // match the digit string from GetCipher exactly.
            String cipher = null;
            FileRead(ref cipher, TYPE_ENCRYPT.CIPHER);
            if (cipher == textBox_cipher.Text)
            {
                // A successful unlock lasts for this dialog only; the count box starts disabled
                // again the next time the form is built.
                textBox_programmer_count.Enabled = true;
                button_Unlock.Enabled = false;
                textBox_cipher.Enabled = false;
            }
            else
            {
                MessageBox.Show("输入密码错误", "提示");
            }
        }
        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /*设置选择框勾选事件*/
        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            radioButton_ChipDownload.Enabled = true;
            radioButton_UpgradeDownload.Enabled = true;
            radioButton_SingleUpgrade.Enabled = false;//单线升级禁止勾选
            radioButton_ChipCheck.Enabled = true;
            radioButton_ChipErase.Enabled = true;
            radioButton_ChipVerification.Enabled = true;

            // Single-wire upgrade is offered only for these two chips; for every other chip it
            // stays disabled from the baseline.
            if ((uint)MainForm.TYPE_ENUM_CHIP_ID.CHIP_ID_TS32FX == MainForm.emain.GetCurChipID() ||
                (uint)MainForm.TYPE_ENUM_CHIP_ID.CHIP_ID_JS32L010 == MainForm.emain.GetCurChipID())
            {
                radioButton_SingleUpgrade.Enabled = true;
            }
            if ((uint)MainForm.TYPE_ENUM_CHIP_ID.CHIP_ID_JS32L011 == MainForm.emain.GetCurChipID())
            {
                radioButton_ChipVerification.Enabled = false;
            }
            // Machine mode removes the PCBA and single-wire modes and moves a selection away from
            // them to bare-chip download. Only in this mode can the four machine timing boxes be
            // edited.
            if (radioButton_AutomatedDownload.Checked == true)
            {
                radioButton_SingleUpgrade.Enabled = false;
                radioButton_UpgradeDownload.Enabled = false;
                if (radioButton_UpgradeDownload.Checked || radioButton_SingleUpgrade.Checked)
                {
                    radioButton_ChipDownload.Checked = true;
                }
                textBox_start_time.Enabled = true;
                textBox_busy_time.Enabled = true;
                textBox_OK_time.Enabled = true;
                textBox_NG_time.Enabled = true;
            }
            else
            {
                textBox_start_time.Enabled = false;
                textBox_busy_time.Enabled = false;
                textBox_OK_time.Enabled = false;
                textBox_NG_time.Enabled = false;
            }
            // Barcode mode forces PCBA programming and disables every other work mode. Because
            // this step runs last, it overrides the chip and machine rules above.
            if (radioButton_BarcodeScanner.Checked == true)
            {
                if (radioButton_UpgradeDownload.Checked == false)
                {
                    radioButton_UpgradeDownload.Checked = true;
                }
                radioButton_ChipDownload.Enabled = false;
                radioButton_SingleUpgrade.Enabled = false;
                radioButton_ChipCheck.Enabled = false;
                radioButton_ChipErase.Enabled = false;
                radioButton_ChipVerification.Enabled = false;
            }

        }
        private void comboBox_SuperDownload_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Entering super mode moves a selected verification mode over to bare-chip download.
            // Both branches leave verification enabled; the constructor may disable it afterwards
            // for JS32L011 or barcode mode.
            if (comboBox_SuperDownload.SelectedIndex == 1)
            {
                if (radioButton_ChipVerification.Checked == true)
                {
                    radioButton_ChipDownload.Checked = true;
                }
                radioButton_ChipVerification.Enabled = true;
            }
            else
            {
                radioButton_ChipVerification.Enabled = true;
            }
        }
        //禁止输入
        private void comboBox_SuperDownload_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Swallowing every key keeps the combo text limited to the list items, so the saved
            // index always matches a real entry.
            e.Handled = true;
        }

        private void comboBox_SuperDownload_MouseDown(object sender, MouseEventArgs e)
        {
            // Any click on the combo opens its list, since typing into it is blocked.
            comboBox_SuperDownload.DroppedDown = true;
        }

        private void RadioButton_ChipDownload_CheckedChanged(object sender, EventArgs e)
        {
        }

        //数字发生变化
        private void TextBox_StableTime_TextChanged(object sender, EventArgs e)
        {
        }
        private void TextBox_start_time_TextChanged(object sender, EventArgs e)
        {

        }

        private void RadioButton_UpgradeDownload_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void SettingFrom_Load(object sender, EventArgs e)
        {
            // Runs when the form first loads, after the constructor has filled the controls.
            this.BackColor = Color.White;
        }

        private void label_StableTime_Click(object sender, EventArgs e)
        {

        }

        private void label_PowerOffTime_Click(object sender, EventArgs e)
        {

        }

        private void radioButton_ChipVerification_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Builds and places the controls and wires their events. The four machine timing boxes and
        /// the count box start disabled, the code box masks input and holds at most 20 characters,
        /// and the count box accepts at most 7 characters. Only the four programming-type buttons,
        /// not the work-mode buttons, are wired to radioButton_CheckedChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl_setting = new System.Windows.Forms.TabControl();
            this.tabPage_machine = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label_PowerOffTime = new System.Windows.Forms.Label();
            this.comboBox_SuperDownload = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox_StableTime = new System.Windows.Forms.TextBox();
            this.label_StableTime = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.radioButton_ChipVerification = new System.Windows.Forms.RadioButton();
            this.radioButton_ChipErase = new System.Windows.Forms.RadioButton();
            this.radioButton_ChipCheck = new System.Windows.Forms.RadioButton();
            this.radioButton_UpgradeDownload = new System.Windows.Forms.RadioButton();
            this.radioButton_SingleUpgrade = new System.Windows.Forms.RadioButton();
            this.radioButton_ChipDownload = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioButton_AutoDownload = new System.Windows.Forms.RadioButton();
            this.radioButton_AutomatedDownload = new System.Windows.Forms.RadioButton();
            this.radioButton_BarcodeScanner = new System.Windows.Forms.RadioButton();
            this.radioButton_ManuallyDownload = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label_start_time = new System.Windows.Forms.Label();
            this.label_busy_time = new System.Windows.Forms.Label();
            this.label_OK_time = new System.Windows.Forms.Label();
            this.label_NG_time = new System.Windows.Forms.Label();
            this.textBox_start_time = new System.Windows.Forms.TextBox();
            this.textBox_busy_time = new System.Windows.Forms.TextBox();
            this.textBox_OK_time = new System.Windows.Forms.TextBox();
            this.textBox_NG_time = new System.Windows.Forms.TextBox();
            this.tabPage_produce = new System.Windows.Forms.TabPage();
            this.textBox_MAC = new System.Windows.Forms.TextBox();
            this.button_Unlock = new System.Windows.Forms.Button();
            this.textBox_cipher = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label_programmer_count = new System.Windows.Forms.Label();
            this.textBox_programmer_count = new System.Windows.Forms.TextBox();
            this.button_save = new System.Windows.Forms.Button();
            this.button_closs = new System.Windows.Forms.Button();
            this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
            this.textBox_PowerOffTime = new System.Windows.Forms.TextBox();
            this.tabControl_setting.SuspendLayout();
            this.tabPage_machine.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage_produce.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl_setting
            // 
            this.tabControl_setting.Controls.Add(this.tabPage_machine);
            this.tabControl_setting.Controls.Add(this.tabPage_produce);
            this.tabControl_setting.Location = new System.Drawing.Point(1, 8);
            this.tabControl_setting.Name = "tabControl_setting";
            this.tabControl_setting.SelectedIndex = 0;
            this.tabControl_setting.Size = new System.Drawing.Size(555, 284);
            this.tabControl_setting.TabIndex = 0;
            // 
            // tabPage_machine
            // 
            this.tabPage_machine.Controls.Add(this.groupBox4);
            this.tabPage_machine.Controls.Add(this.groupBox3);
            this.tabPage_machine.Controls.Add(this.groupBox2);
            this.tabPage_machine.Controls.Add(this.groupBox1);
            this.tabPage_machine.Location = new System.Drawing.Point(4, 22);
            this.tabPage_machine.Name = "tabPage_machine";
            this.tabPage_machine.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_machine.Size = new System.Drawing.Size(547, 258);
            this.tabPage_machine.TabIndex = 0;
            this.tabPage_machine.Text = "烧录控制";
            this.tabPage_machine.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.textBox_PowerOffTime);
            this.groupBox4.Controls.Add(this.label_PowerOffTime);
            this.groupBox4.Controls.Add(this.comboBox_SuperDownload);
            this.groupBox4.Controls.Add(this.label1);
            this.groupBox4.Controls.Add(this.textBox_StableTime);
            this.groupBox4.Controls.Add(this.label_StableTime);
            this.groupBox4.Location = new System.Drawing.Point(251, 15);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(277, 104);
            this.groupBox4.TabIndex = 21;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "状态设置";
            // 
            // label_PowerOffTime
            // 
            this.label_PowerOffTime.AutoSize = true;
            this.label_PowerOffTime.Location = new System.Drawing.Point(31, 77);
            this.label_PowerOffTime.Name = "label_PowerOffTime";
            this.label_PowerOffTime.Size = new System.Drawing.Size(125, 12);
            this.label_PowerOffTime.TabIndex = 24;
            this.label_PowerOffTime.Text = "掉电完成时间（ms）：";
            this.label_PowerOffTime.Click += new System.EventHandler(this.label_PowerOffTime_Click);
            // 
            // comboBox_SuperDownload
            // 
            this.comboBox_SuperDownload.FormattingEnabled = true;
            this.comboBox_SuperDownload.Location = new System.Drawing.Point(161, 16);
            this.comboBox_SuperDownload.Name = "comboBox_SuperDownload";
            this.comboBox_SuperDownload.Size = new System.Drawing.Size(106, 20);
            this.comboBox_SuperDownload.TabIndex = 23;
            this.comboBox_SuperDownload.SelectedIndexChanged += new System.EventHandler(this.comboBox_SuperDownload_SelectedIndexChanged);
            this.comboBox_SuperDownload.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_SuperDownload_KeyPress);
            this.comboBox_SuperDownload.MouseDown += new System.Windows.Forms.MouseEventHandler(this.comboBox_SuperDownload_MouseDown);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(90, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 22;
            this.label1.Text = "工作状态：";
            // 
            // textBox_StableTime
            // 
            this.textBox_StableTime.Location = new System.Drawing.Point(161, 44);
            this.textBox_StableTime.MaxLength = 5;
            this.textBox_StableTime.Name = "textBox_StableTime";
            this.textBox_StableTime.Size = new System.Drawing.Size(106, 21);
            this.textBox_StableTime.TabIndex = 21;
            this.textBox_StableTime.Text = "50";
            this.textBox_StableTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_StableTime.TextChanged += new System.EventHandler(this.TextBox_StableTime_TextChanged);
            // 
            // label_StableTime
            // 
            this.label_StableTime.AutoSize = true;
            this.label_StableTime.Location = new System.Drawing.Point(30, 47);
            this.label_StableTime.Name = "label_StableTime";
            this.label_StableTime.Size = new System.Drawing.Size(125, 12);
            this.label_StableTime.TabIndex = 20;
            this.label_StableTime.Text = "上电稳定时间（ms）：";
            this.label_StableTime.Click += new System.EventHandler(this.label_StableTime_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.radioButton_ChipVerification);
            this.groupBox3.Controls.Add(this.radioButton_ChipErase);
            this.groupBox3.Controls.Add(this.radioButton_ChipCheck);
            this.groupBox3.Controls.Add(this.radioButton_UpgradeDownload);
            this.groupBox3.Controls.Add(this.radioButton_SingleUpgrade);
            this.groupBox3.Controls.Add(this.radioButton_ChipDownload);
            this.groupBox3.Location = new System.Drawing.Point(6, 125);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(218, 129);
            this.groupBox3.TabIndex = 20;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "工作模式";
            // 
            // radioButton_ChipVerification
            // 
            this.radioButton_ChipVerification.AutoSize = true;
            this.radioButton_ChipVerification.Location = new System.Drawing.Point(137, 84);
            this.radioButton_ChipVerification.Name = "radioButton_ChipVerification";
            this.radioButton_ChipVerification.Size = new System.Drawing.Size(71, 16);
            this.radioButton_ChipVerification.TabIndex = 13;
            this.radioButton_ChipVerification.TabStop = true;
            this.radioButton_ChipVerification.Text = "芯片校验";
            this.radioButton_ChipVerification.UseVisualStyleBackColor = true;
            // 
            // radioButton_ChipErase
            // 
            this.radioButton_ChipErase.AutoSize = true;
            this.radioButton_ChipErase.Location = new System.Drawing.Point(12, 84);
            this.radioButton_ChipErase.Name = "radioButton_ChipErase";
            this.radioButton_ChipErase.Size = new System.Drawing.Size(71, 16);
            this.radioButton_ChipErase.TabIndex = 14;
            this.radioButton_ChipErase.TabStop = true;
            this.radioButton_ChipErase.Text = "芯片擦除";
            this.radioButton_ChipErase.UseVisualStyleBackColor = true;
            // 
            // radioButton_ChipCheck
            // 
            this.radioButton_ChipCheck.AutoSize = true;
            this.radioButton_ChipCheck.Location = new System.Drawing.Point(137, 59);
            this.radioButton_ChipCheck.Name = "radioButton_ChipCheck";
            this.radioButton_ChipCheck.Size = new System.Drawing.Size(71, 16);
            this.radioButton_ChipCheck.TabIndex = 11;
            this.radioButton_ChipCheck.TabStop = true;
            this.radioButton_ChipCheck.Text = "空片检查";
            this.radioButton_ChipCheck.UseVisualStyleBackColor = true;
            // 
            // radioButton_UpgradeDownload
            // 
            this.radioButton_UpgradeDownload.AutoSize = true;
            this.radioButton_UpgradeDownload.Location = new System.Drawing.Point(137, 34);
            this.radioButton_UpgradeDownload.Name = "radioButton_UpgradeDownload";
            this.radioButton_UpgradeDownload.Size = new System.Drawing.Size(71, 16);
            this.radioButton_UpgradeDownload.TabIndex = 9;
            this.radioButton_UpgradeDownload.TabStop = true;
            this.radioButton_UpgradeDownload.Text = "PCBA烧录";
            this.radioButton_UpgradeDownload.UseVisualStyleBackColor = true;
            this.radioButton_UpgradeDownload.CheckedChanged += new System.EventHandler(this.RadioButton_UpgradeDownload_CheckedChanged);
            // 
            // radioButton_SingleUpgrade
            // 
            this.radioButton_SingleUpgrade.AutoSize = true;
            this.radioButton_SingleUpgrade.Location = new System.Drawing.Point(12, 59);
            this.radioButton_SingleUpgrade.Name = "radioButton_SingleUpgrade";
            this.radioButton_SingleUpgrade.Size = new System.Drawing.Size(71, 16);
            this.radioButton_SingleUpgrade.TabIndex = 12;
            this.radioButton_SingleUpgrade.TabStop = true;
            this.radioButton_SingleUpgrade.Text = "单线升级";
            this.radioButton_SingleUpgrade.UseVisualStyleBackColor = true;
            // 
            // radioButton_ChipDownload
            // 
            this.radioButton_ChipDownload.AutoSize = true;
            this.radioButton_ChipDownload.Location = new System.Drawing.Point(12, 34);
            this.radioButton_ChipDownload.Name = "radioButton_ChipDownload";
            this.radioButton_ChipDownload.Size = new System.Drawing.Size(71, 16);
            this.radioButton_ChipDownload.TabIndex = 10;
            this.radioButton_ChipDownload.TabStop = true;
            this.radioButton_ChipDownload.Text = "裸片烧录";
            this.radioButton_ChipDownload.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.radioButton_AutoDownload);
            this.groupBox2.Controls.Add(this.radioButton_AutomatedDownload);
            this.groupBox2.Controls.Add(this.radioButton_BarcodeScanner);
            this.groupBox2.Controls.Add(this.radioButton_ManuallyDownload);
            this.groupBox2.Location = new System.Drawing.Point(6, 15);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(218, 104);
            this.groupBox2.TabIndex = 16;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "烧录类型";
            // 
            // radioButton_AutoDownload
            // 
            this.radioButton_AutoDownload.AutoSize = true;
            this.radioButton_AutoDownload.Location = new System.Drawing.Point(137, 34);
            this.radioButton_AutoDownload.Name = "radioButton_AutoDownload";
            this.radioButton_AutoDownload.Size = new System.Drawing.Size(71, 16);
            this.radioButton_AutoDownload.TabIndex = 11;
            this.radioButton_AutoDownload.TabStop = true;
            this.radioButton_AutoDownload.Text = "自动烧录";
            this.radioButton_AutoDownload.UseVisualStyleBackColor = true;
            this.radioButton_AutoDownload.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButton_AutomatedDownload
            // 
            this.radioButton_AutomatedDownload.AutoSize = true;
            this.radioButton_AutomatedDownload.Location = new System.Drawing.Point(137, 59);
            this.radioButton_AutomatedDownload.Name = "radioButton_AutomatedDownload";
            this.radioButton_AutomatedDownload.Size = new System.Drawing.Size(71, 16);
            this.radioButton_AutomatedDownload.TabIndex = 12;
            this.radioButton_AutomatedDownload.TabStop = true;
            this.radioButton_AutomatedDownload.Text = "机台烧录";
            this.radioButton_AutomatedDownload.UseVisualStyleBackColor = true;
            this.radioButton_AutomatedDownload.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButton_BarcodeScanner
            // 
            this.radioButton_BarcodeScanner.AutoSize = true;
            this.radioButton_BarcodeScanner.Location = new System.Drawing.Point(6, 59);
            this.radioButton_BarcodeScanner.Name = "radioButton_BarcodeScanner";
            this.radioButton_BarcodeScanner.Size = new System.Drawing.Size(71, 16);
            this.radioButton_BarcodeScanner.TabIndex = 14;
            this.radioButton_BarcodeScanner.TabStop = true;
            this.radioButton_BarcodeScanner.Text = "扫码烧录";
            this.radioButton_BarcodeScanner.UseVisualStyleBackColor = true;
            this.radioButton_BarcodeScanner.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButton_ManuallyDownload
            // 
            this.radioButton_ManuallyDownload.AutoSize = true;
            this.radioButton_ManuallyDownload.Location = new System.Drawing.Point(6, 34);
            this.radioButton_ManuallyDownload.Name = "radioButton_ManuallyDownload";
            this.radioButton_ManuallyDownload.Size = new System.Drawing.Size(71, 16);
            this.radioButton_ManuallyDownload.TabIndex = 13;
            this.radioButton_ManuallyDownload.TabStop = true;
            this.radioButton_ManuallyDownload.Text = "手动烧录";
            this.radioButton_ManuallyDownload.UseVisualStyleBackColor = true;
            this.radioButton_ManuallyDownload.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label_start_time);
            this.groupBox1.Controls.Add(this.label_busy_time);
            this.groupBox1.Controls.Add(this.label_OK_time);
            this.groupBox1.Controls.Add(this.label_NG_time);
            this.groupBox1.Controls.Add(this.textBox_start_time);
            this.groupBox1.Controls.Add(this.textBox_busy_time);
            this.groupBox1.Controls.Add(this.textBox_OK_time);
            this.groupBox1.Controls.Add(this.textBox_NG_time);
            this.groupBox1.Location = new System.Drawing.Point(251, 125);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(277, 129);
            this.groupBox1.TabIndex = 15;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "机台配置";
            // 
            // label_start_time
            // 
            this.label_start_time.AutoSize = true;
            this.label_start_time.Location = new System.Drawing.Point(6, 28);
            this.label_start_time.Name = "label_start_time";
            this.label_start_time.Size = new System.Drawing.Size(149, 12);
            this.label_start_time.TabIndex = 0;
            this.label_start_time.Text = "开始时延（Start Time）：";
            // 
            // label_busy_time
            // 
            this.label_busy_time.AutoSize = true;
            this.label_busy_time.Location = new System.Drawing.Point(12, 55);
            this.label_busy_time.Name = "label_busy_time";
            this.label_busy_time.Size = new System.Drawing.Size(143, 12);
            this.label_busy_time.TabIndex = 0;
            this.label_busy_time.Text = "等待时延（Busy Time）：";
            // 
            // label_OK_time
            // 
            this.label_OK_time.AutoSize = true;
            this.label_OK_time.Location = new System.Drawing.Point(12, 81);
            this.label_OK_time.Name = "label_OK_time";
            this.label_OK_time.Size = new System.Drawing.Size(143, 12);
            this.label_OK_time.TabIndex = 0;
            this.label_OK_time.Text = "OK信号时延（OK Time）：";
            // 
            // label_NG_time
            // 
            this.label_NG_time.AutoSize = true;
            this.label_NG_time.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_NG_time.Location = new System.Drawing.Point(12, 107);
            this.label_NG_time.Name = "label_NG_time";
            this.label_NG_time.Size = new System.Drawing.Size(143, 12);
            this.label_NG_time.TabIndex = 0;
            this.label_NG_time.Text = "NG信号时延（NG Time）：";
            // 
            // textBox_start_time
            // 
            this.textBox_start_time.Enabled = false;
            this.textBox_start_time.Location = new System.Drawing.Point(161, 25);
            this.textBox_start_time.MaxLength = 5;
            this.textBox_start_time.Name = "textBox_start_time";
            this.textBox_start_time.Size = new System.Drawing.Size(106, 21);
            this.textBox_start_time.TabIndex = 3;
            this.textBox_start_time.Text = "80";
            this.textBox_start_time.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_start_time.TextChanged += new System.EventHandler(this.TextBox_start_time_TextChanged);
            this.textBox_start_time.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            // 
            // textBox_busy_time
            // 
            this.textBox_busy_time.Enabled = false;
            this.textBox_busy_time.Location = new System.Drawing.Point(161, 52);
            this.textBox_busy_time.MaxLength = 5;
            this.textBox_busy_time.Name = "textBox_busy_time";
            this.textBox_busy_time.Size = new System.Drawing.Size(106, 21);
            this.textBox_busy_time.TabIndex = 4;
            this.textBox_busy_time.Text = "80";
            this.textBox_busy_time.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_busy_time.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            // 
            // textBox_OK_time
            // 
            this.textBox_OK_time.Enabled = false;
            this.textBox_OK_time.Location = new System.Drawing.Point(161, 78);
            this.textBox_OK_time.MaxLength = 5;
            this.textBox_OK_time.Name = "textBox_OK_time";
            this.textBox_OK_time.Size = new System.Drawing.Size(106, 21);
            this.textBox_OK_time.TabIndex = 5;
            this.textBox_OK_time.Text = "80";
            this.textBox_OK_time.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_OK_time.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            // 
            // textBox_NG_time
            // 
            this.textBox_NG_time.Enabled = false;
            this.textBox_NG_time.Location = new System.Drawing.Point(161, 104);
            this.textBox_NG_time.MaxLength = 5;
            this.textBox_NG_time.Name = "textBox_NG_time";
            this.textBox_NG_time.Size = new System.Drawing.Size(106, 21);
            this.textBox_NG_time.TabIndex = 6;
            this.textBox_NG_time.Text = "80";
            this.textBox_NG_time.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_NG_time.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            // 
            // tabPage_produce
            // 
            this.tabPage_produce.Controls.Add(this.textBox_MAC);
            this.tabPage_produce.Controls.Add(this.button_Unlock);
            this.tabPage_produce.Controls.Add(this.textBox_cipher);
            this.tabPage_produce.Controls.Add(this.label2);
            this.tabPage_produce.Controls.Add(this.label_programmer_count);
            this.tabPage_produce.Controls.Add(this.textBox_programmer_count);
            this.tabPage_produce.Location = new System.Drawing.Point(4, 22);
            this.tabPage_produce.Name = "tabPage_produce";
            this.tabPage_produce.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_produce.Size = new System.Drawing.Size(547, 258);
            this.tabPage_produce.TabIndex = 2;
            this.tabPage_produce.Text = "量产配置";
            this.tabPage_produce.UseVisualStyleBackColor = true;
            // 
            // textBox_MAC
            // 
            this.textBox_MAC.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox_MAC.Location = new System.Drawing.Point(173, 148);
            this.textBox_MAC.Name = "textBox_MAC";
            this.textBox_MAC.Size = new System.Drawing.Size(124, 14);
            this.textBox_MAC.TabIndex = 2;
            this.textBox_MAC.Text = "XX:XX:XX:XX:XX:XX";
            this.textBox_MAC.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // button_Unlock
            // 
            this.button_Unlock.Location = new System.Drawing.Point(87, 59);
            this.button_Unlock.Name = "button_Unlock";
            this.button_Unlock.Size = new System.Drawing.Size(80, 25);
            this.button_Unlock.TabIndex = 5;
            this.button_Unlock.Text = "获取权限";
            this.button_Unlock.UseVisualStyleBackColor = true;
            this.button_Unlock.Click += new System.EventHandler(this.button_Unlock_Click);
            // 
            // textBox_cipher
            // 
            this.textBox_cipher.Location = new System.Drawing.Point(181, 59);
            this.textBox_cipher.MaxLength = 20;
            this.textBox_cipher.Name = "textBox_cipher";
            this.textBox_cipher.PasswordChar = '*';
            this.textBox_cipher.Size = new System.Drawing.Size(109, 21);
            this.textBox_cipher.TabIndex = 4;
            this.textBox_cipher.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_cipher.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(102, 148);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 6;
            this.label2.Text = "本机 MAC：";
            // 
            // label_programmer_count
            // 
            this.label_programmer_count.AutoSize = true;
            this.label_programmer_count.Location = new System.Drawing.Point(102, 109);
            this.label_programmer_count.Name = "label_programmer_count";
            this.label_programmer_count.Size = new System.Drawing.Size(65, 12);
            this.label_programmer_count.TabIndex = 2;
            this.label_programmer_count.Text = "烧录次数：";
            // 
            // textBox_programmer_count
            // 
            this.textBox_programmer_count.Enabled = false;
            this.textBox_programmer_count.Location = new System.Drawing.Point(181, 106);
            this.textBox_programmer_count.MaxLength = 7;
            this.textBox_programmer_count.Name = "textBox_programmer_count";
            this.textBox_programmer_count.Size = new System.Drawing.Size(109, 21);
            this.textBox_programmer_count.TabIndex = 1;
            this.textBox_programmer_count.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_programmer_count.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            // 
            // button_save
            // 
            this.button_save.Location = new System.Drawing.Point(372, 298);
            this.button_save.Name = "button_save";
            this.button_save.Size = new System.Drawing.Size(75, 23);
            this.button_save.TabIndex = 23;
            this.button_save.Text = "保存";
            this.button_save.UseVisualStyleBackColor = true;
            this.button_save.Click += new System.EventHandler(this.button_save_Click);
            // 
            // button_closs
            // 
            this.button_closs.Location = new System.Drawing.Point(465, 298);
            this.button_closs.Name = "button_closs";
            this.button_closs.Size = new System.Drawing.Size(75, 23);
            this.button_closs.TabIndex = 22;
            this.button_closs.Text = "退出";
            this.button_closs.UseVisualStyleBackColor = true;
            this.button_closs.Click += new System.EventHandler(this.button_closs_Click);
            // 
            // textBox_PowerOffTime
            // 
            this.textBox_PowerOffTime.Location = new System.Drawing.Point(162, 73);
            this.textBox_PowerOffTime.MaxLength = 5;
            this.textBox_PowerOffTime.Name = "textBox_PowerOffTime";
            this.textBox_PowerOffTime.Size = new System.Drawing.Size(106, 21);
            this.textBox_PowerOffTime.TabIndex = 25;
            this.textBox_PowerOffTime.Text = "50";
            this.textBox_PowerOffTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // SettingFrom
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(552, 327);
            this.Controls.Add(this.button_save);
            this.Controls.Add(this.tabControl_setting);
            this.Controls.Add(this.button_closs);
            this.Name = "SettingFrom";
            this.Text = "烧录器参数";
            this.Load += new System.EventHandler(this.SettingFrom_Load);
            this.tabControl_setting.ResumeLayout(false);
            this.tabPage_machine.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage_produce.ResumeLayout(false);
            this.tabPage_produce.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
