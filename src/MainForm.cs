/*
 * Drives a USB programmer from a WinForms window: it scans HID devices through BurnInterface,
 * keeps the chosen one in selectBurn, checks a chosen bin file against the selected chip, and
 * hands BurnInterface each image it needs before running its Download on a new thread. Chip core,
 * series and model choices are read from and written back to config.cfg and a per-core cfg under
 * the Driver folder, and the chip id that the series selection yields steers the bin header check,
 * the checksum range and the work-state sequence placed in the command block. The core selection
 * has to run first, because it sets chip_core_config_path, which the series handler and GetCmd
 * read. Text, progress, button and version updates come back from the worker through BurnInterface
 * events and are posted to the UI thread with BeginInvoke. A 16-byte offset table is filled in
 * order as the NVR, driver, short and code images are placed, and GetTable will not send it while
 * any entry is still unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Drawing;

/* 系统常量配置 */
using JS_Visual_Programmer.Common;




namespace JS_Visual_Programmer
{
    /// <summary>
    /// The constructor stores its instance in the static emain, and
    /// ToolStripMenuItem_parameter_Click reads the chip id back through it. The static fields below
    /// hold paths and the core name table, which are shared by the whole class.
    /// </summary>
    public class MainForm : Form
    {
        //实例化函数
        public static MainForm emain = null;

        //获取软件当前路径
        private static readonly string dir = Application.StartupPath;

        //设置文件应用程序路径
        public static readonly string config_path = dir + @"\dll\config.cfg";
        /// <summary>
        /// Stays null until ComboBox_chip_core_sel_SelectedIndexChanged builds it from the selected
        /// core name. The series handler, init_combobox_chip_core and GetCmd all read chip lists,
        /// ids and customer values from this file, so the core selection must have run before any
        /// of them.
        /// </summary>
        public static string chip_core_config_path = null;

        //芯片内核名称表
        public static readonly string[] chip_core_tab = { "CORTEX-M0", "C51", "RISC-V" };

        //USB通讯接口
        public List<HIDDevice.interfaceDetails> gDeviceList = new List<HIDDevice.interfaceDetails>();
    
        //设备插拔消息
        public const int WM_DEVICE_CHANGE = 0x0219;

        //烧录情况
        public struct SelectBurn
        {
            /// <summary>
            /// The device last made current. WndProc checks whether a fresh scan still contains it,
            /// and Connect is called with its devicePath.
            /// </summary>
            public HIDDevice.interfaceDetails burnInfo;
            /// <summary>
            /// -1 means no list entry is chosen. Whenever a device is picked it is set to 0, which
            /// is always the first scanned device.
            /// </summary>
            public int selectItemIndex;
            /// <summary>
            /// Becomes true only after Connect succeeds. buttonSend_Click and button_Update_Click
            /// refuse to start a job while it is false, and WndProc clears it when the device
            /// disappears.
            /// </summary>
            public bool IsOpen;
        }

        //托盘信息表
        private byte[] table = 
            {0x00,0x30,0x00,0x00,
             0xFF,0xFF,0xFF,0xFF,
             0xFF,0xFF,0xFF,0xFF,
             0xFF,0xFF,0xFF,0xFF,};

        // 枚举烧录状态
        public enum TYPE_ENUM_PROGRAMMER_WORK_STATUS
        {
            /// <summary>
            /// Members take the values 0, 1, 2 and so on in declaration order, up to 24 for
            /// TYPE_ENUM_WORK_STATUS_END. GetCmd casts each entry of WorkModeTable to one byte, so
            /// inserting or reordering a member changes every later code handed to BurnInterface.
            /// </summary>
            WORK_STATUS_IDLE = 0,            // 空闲
            WORK_STATUS_WAIT_FOR_START,      // 等待开始
            WORK_STATUS_CHECK_CHIP_ONLINE,   // 检查芯片是否在线
            WORK_STATUS_CHIP_RESET,          // 芯片复位
            WORK_STATUS_DOWNLOAD_SHORT,      // 下载short段
            WORK_STATUS_DOWNLOAD_DRIVER,     // 下载driver段
            WORK_STATUS_CHIP_EMPTY_CHECK,    // Flash空检查
            WORK_STATUS_CHIP_SEASE,          // Flash擦除
            WORK_STATUS_PROGRAM,             // 写入
            WORK_STATUS_VERIFY,              // 校验
            WORK_STATUS_NVR_CHIP_EMPTY_CHECK,// Nvr擦除状态检查
            WORK_STATUS_NVR_CHIP_SEASE,      // Nvr区域擦除
            WORK_STATUS_NVR_PROGRAM,         // Nvr区域烧录
            WORK_STATUS_NVR_VERIFY,          // Nvr区域校验
            WORK_STATUS_SUCCESS,             // 烧录成功
            WORK_STATUS_SINGLE_LINE_UPGRADE, // 单线串口升级
            WORK_STATUS_SINGLE_LINE_SUCCESS, // 单线串口升级升级成功
            WORK_STATUS_CMD_NVR_CHIP_SEASE,  // 下载命令后，擦除Nvr区域
            WORK_STATUS_EXIT,           // 退出状态
            WORK_STATUS_CHECK_CHIP_ID,  // 检查芯片ID
            WORK_STATUS_READ_CHIP_CRC16, // 读取Flash计算的CRC16值
            WORK_STATUS_WAIT_FOR_FREE,  // 处于等待空闲状态
            WORK_STATUS_CHECK_PROGRAM_CNT_FULL,  // 可烧录次数判断
            WORK_STATUS_NVR_DOWNLOAD_DRIVER,     // Nvr下载 driver
            /// <summary>
            /// This member only marks the end of the list. None of the sequences built in
            /// SetWorkModeTable contain it.
            /// </summary>
            TYPE_ENUM_WORK_STATUS_END,           // 标志枚举类型定义的终止
        }

        #region 托管匿名函数定义

        /// <summary>
        /// 声明方法定义
        /// </summary>
        /// <param name="IsDownload"></param>
        public delegate void CallButtonText(bool IsDownload);
        /// <summary>
        /// 设置文本框打印
        /// </summary>
        /// <param name="str"></param>
        public delegate void CallTextPrint(string str);
        /// <summary>
        /// 设置进度条显示
        /// </summary>
        /// <param name="value"></param>
        public delegate void CallCoursePrint(int value);
        /// <summary>
        /// 设置固件显示框打印
        /// </summary>
        /// <param name="str"></param>
        public delegate void CallVersionPrint(string str);
        /// <summary>
        /// 设置烧录次数框打印
        /// </summary>
        /// <param name="str"></param>
        public delegate void CallContPrint(string str);
        #endregion

        #region 常量定义

        /// <summary>
        /// 芯片内核类型 
        /// </summary>
        public enum TYPE_ENUM_CHIP_CORE
        {
            /// <summary>
            /// Values 0 to 2 line up with the positions in chip_core_tab, because
            /// ComboBox_chip_core_sel_SelectedIndexChanged converts a core name by its index in
            /// that array. A name missing from the array becomes -1, which matches no member.
            /// </summary>
            CHIP_CORE_CORTEX_M0 = 0, //CORTEX-M0
            CHIP_CORE_C51, //C51
            CHIP_CORE_RISC_V, // RISC-V
            /// <summary>
            /// Equals 3, one past the last core.
            /// </summary>
            CHIP_CORE_TYPE_MAX
        }

        /// <summary>
        /// 芯片ID号
        /// </summary>
        public enum TYPE_ENUM_CHIP_ID
        {
            /// <summary>
            /// CHIP_ID_TS32FX and CHIP_ID_JSH300X share 0x1001. Every comparison against
            /// CHIP_ID_TS32FX, such as the ones in BinFileCheck, GetCode and SetWorkModeTable,
            /// therefore also matches a chip configured with the JSH300X id.
            /// </summary>
            CHIP_ID_TS32FX = 0x1001,
            CHIP_ID_JSH300X = 0x1001, 
            CHIP_ID_JS32L010 = 0x2000,
            CHIP_ID_JS32L011 = 0xC100,
            CHIP_ID_JS32T030 = 4,
            CHIP_ID_JS32T030_1 = 5,
            CHIP_ID_JS8L810 = 6,
            /// <summary>
            /// CHIP_ID_JS32T031 and CHIP_ID_JS32T0C0 share 7, so the chip id alone cannot tell them
            /// apart, and SetWorkModeTable gives both the same branch.
            /// </summary>
            CHIP_ID_JS32T031 = 7,
            CHIP_ID_JS32T0C0 = 7,
            CHIP_ID_JS32M040 = 8,
            /// <summary>
            /// Follows the value 8 and so equals 9. It is not an upper bound for the hex ids listed
            /// above.
            /// </summary>
            CHIP_ID_TYPE_MAX
        }

        /// <summary>
        /// 当前芯片ID
        /// </summary>
        public uint cur_chip_id = 0xFFFFFFFF; //当前芯片ID

        #endregion

        #region Windows 窗体设计器生成的代码

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Button buttonSend;
        public System.Windows.Forms.ComboBox comboBox_chip_series_sel;
        private System.Windows.Forms.ComboBox comboBox_chip_sel;
        private System.Windows.Forms.Label label_chip_sel;
        private System.Windows.Forms.Label label_check_sel;
        private System.Windows.Forms.Label label_ch;
        private System.Windows.Forms.Label label_chip_series_sel;
        private System.Windows.Forms.ComboBox comboBox_load_bin_file;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_file;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_DownloadSet;
        private System.Windows.Forms.Button button_load_file;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_parameter;
        private System.Windows.Forms.TextBox textBox_InputMessage;
        private System.Windows.Forms.ProgressBar progressBar_course;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBox_BootBin;
        private System.Windows.Forms.Button button_BootFileSet;
        private System.Windows.Forms.Label label_FileVersions;
        private System.Windows.Forms.Button button_Update;
        private System.Windows.Forms.GroupBox groupBox_Message;
        private System.Windows.Forms.Button button_ClearText;
        private System.Windows.Forms.Button button_SaveText;
        private System.Windows.Forms.ComboBox comboBox_OfflineModeSelect;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage_Download;
        private System.Windows.Forms.TabPage tabPage_Update;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label_FirmwareVersions;
        private System.Windows.Forms.Button button_GetVersions;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Help;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label_DownloadCnt;
        /// <summary>
        /// The constructor disables this box, so it only displays what UpdateDeviceCombox lists and
        /// cannot be used to pick a different device.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbDeviceList;
        /// <summary>
        /// Color1 shows the link state. The constructor sets it red, and it turns green only after
        /// a successful Connect, made either in the constructor or in WndProc.
        /// </summary>
        public LED led1;
        private System.Windows.Forms.Label label_chip_core;
        public System.Windows.Forms.ComboBox comboBox_chip_core_sel;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose call (disposing true).
            // The base class cleanup runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places every control and attaches the event handlers used below. Layout is
        /// suspended on each container first and resumed at the end, so the controls are laid out
        /// once. The window title set here is replaced later in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBox_chip_core_sel = new System.Windows.Forms.ComboBox();
            this.label_chip_core = new System.Windows.Forms.Label();
            this.label_DownloadCnt = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBox_OfflineModeSelect = new System.Windows.Forms.ComboBox();
            this.button_load_file = new System.Windows.Forms.Button();
            this.comboBox_load_bin_file = new System.Windows.Forms.ComboBox();
            this.comboBox_chip_sel = new System.Windows.Forms.ComboBox();
            this.comboBox_chip_series_sel = new System.Windows.Forms.ComboBox();
            this.buttonSend = new System.Windows.Forms.Button();
            this.label_ch = new System.Windows.Forms.Label();
            this.label_chip_series_sel = new System.Windows.Forms.Label();
            this.label_chip_sel = new System.Windows.Forms.Label();
            this.label_check_sel = new System.Windows.Forms.Label();
            this.progressBar_course = new System.Windows.Forms.ProgressBar();
            this.textBox_InputMessage = new System.Windows.Forms.TextBox();
            this.button_Update = new System.Windows.Forms.Button();
            this.label_FileVersions = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox_BootBin = new System.Windows.Forms.ComboBox();
            this.button_BootFileSet = new System.Windows.Forms.Button();
            this.label26 = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.ToolStripMenuItem_file = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_DownloadSet = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_parameter = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Help = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox_Message = new System.Windows.Forms.GroupBox();
            this.button_ClearText = new System.Windows.Forms.Button();
            this.button_SaveText = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage_Download = new System.Windows.Forms.TabPage();
            this.tabPage_Update = new System.Windows.Forms.TabPage();
            this.button_GetVersions = new System.Windows.Forms.Button();
            this.label_FirmwareVersions = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbDeviceList = new System.Windows.Forms.ComboBox();
            this.led1 = new LED();
            this.groupBox1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.groupBox_Message.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage_Download.SuspendLayout();
            this.tabPage_Update.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.comboBox_chip_core_sel);
            this.groupBox1.Controls.Add(this.label_chip_core);
            this.groupBox1.Controls.Add(this.label_DownloadCnt);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.comboBox_OfflineModeSelect);
            this.groupBox1.Controls.Add(this.button_load_file);
            this.groupBox1.Controls.Add(this.comboBox_load_bin_file);
            this.groupBox1.Controls.Add(this.comboBox_chip_sel);
            this.groupBox1.Controls.Add(this.comboBox_chip_series_sel);
            this.groupBox1.Controls.Add(this.buttonSend);
            this.groupBox1.Controls.Add(this.label_ch);
            this.groupBox1.Controls.Add(this.label_chip_series_sel);
            this.groupBox1.Controls.Add(this.label_chip_sel);
            this.groupBox1.Controls.Add(this.label_check_sel);
            this.groupBox1.Location = new System.Drawing.Point(3, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(546, 161);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Enter += new System.EventHandler(this.GroupBox1_Enter);
            // 
            // comboBox_chip_core_sel
            // 
            this.comboBox_chip_core_sel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.comboBox_chip_core_sel.FormattingEnabled = true;
            this.comboBox_chip_core_sel.Location = new System.Drawing.Point(266, 20);
            this.comboBox_chip_core_sel.Name = "comboBox_chip_core_sel";
            this.comboBox_chip_core_sel.Size = new System.Drawing.Size(120, 20);
            this.comboBox_chip_core_sel.TabIndex = 36;
            this.comboBox_chip_core_sel.SelectedIndexChanged += new System.EventHandler(this.ComboBox_chip_core_sel_SelectedIndexChanged);
            // 
            // label_chip_core
            // 
            this.label_chip_core.AutoSize = true;
            this.label_chip_core.Location = new System.Drawing.Point(219, 24);
            this.label_chip_core.Name = "label_chip_core";
            this.label_chip_core.Size = new System.Drawing.Size(41, 12);
            this.label_chip_core.TabIndex = 35;
            this.label_chip_core.Text = "内核：";
            this.label_chip_core.Click += new System.EventHandler(this.Label5_Click);
            // 
            // label_DownloadCnt
            // 
            this.label_DownloadCnt.AutoSize = true;
            this.label_DownloadCnt.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_DownloadCnt.Location = new System.Drawing.Point(464, 51);
            this.label_DownloadCnt.Name = "label_DownloadCnt";
            this.label_DownloadCnt.Size = new System.Drawing.Size(63, 14);
            this.label_DownloadCnt.TabIndex = 34;
            this.label_DownloadCnt.Text = "XXXXXXXX";
            this.label_DownloadCnt.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(393, 53);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 34;
            this.label2.Text = "烧录次数：";
            // 
            // comboBox_OfflineModeSelect
            // 
            this.comboBox_OfflineModeSelect.FormattingEnabled = true;
            this.comboBox_OfflineModeSelect.Location = new System.Drawing.Point(77, 112);
            this.comboBox_OfflineModeSelect.Name = "comboBox_OfflineModeSelect";
            this.comboBox_OfflineModeSelect.Size = new System.Drawing.Size(120, 20);
            this.comboBox_OfflineModeSelect.TabIndex = 33;
            this.comboBox_OfflineModeSelect.SelectedIndexChanged += new System.EventHandler(this.comboBox_OfflineModeSelect_SelectedIndexChanged);
            this.comboBox_OfflineModeSelect.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
            this.comboBox_OfflineModeSelect.MouseDown += new System.Windows.Forms.MouseEventHandler(this.comboBox_MouseDown);
            // 
            // button_load_file
            // 
            this.button_load_file.Location = new System.Drawing.Point(1, 78);
            this.button_load_file.Name = "button_load_file";
            this.button_load_file.Size = new System.Drawing.Size(60, 20);
            this.button_load_file.TabIndex = 32;
            this.button_load_file.Text = "浏览";
            this.button_load_file.UseVisualStyleBackColor = true;
            this.button_load_file.Click += new System.EventHandler(this.button_load_file_Click);
            // 
            // comboBox_load_bin_file
            // 
            this.comboBox_load_bin_file.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.comboBox_load_bin_file.FormattingEnabled = true;
            this.comboBox_load_bin_file.Location = new System.Drawing.Point(81, 78);
            this.comboBox_load_bin_file.Name = "comboBox_load_bin_file";
            this.comboBox_load_bin_file.Size = new System.Drawing.Size(386, 20);
            this.comboBox_load_bin_file.TabIndex = 31;
            this.comboBox_load_bin_file.SelectedIndexChanged += new System.EventHandler(this.comboBox_load_bin_file_SelectedIndexChanged);
            this.comboBox_load_bin_file.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
            // 
            // comboBox_chip_sel
            // 
            this.comboBox_chip_sel.FormattingEnabled = true;
            this.comboBox_chip_sel.Location = new System.Drawing.Point(77, 50);
            this.comboBox_chip_sel.Name = "comboBox_chip_sel";
            this.comboBox_chip_sel.Size = new System.Drawing.Size(120, 20);
            this.comboBox_chip_sel.TabIndex = 15;
            this.comboBox_chip_sel.SelectedIndexChanged += new System.EventHandler(this.comboBox_chip_sel_SelectedIndexChanged);
            this.comboBox_chip_sel.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
            this.comboBox_chip_sel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.comboBox_MouseDown);
            // 
            // comboBox_chip_series_sel
            // 
            this.comboBox_chip_series_sel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.comboBox_chip_series_sel.FormattingEnabled = true;
            this.comboBox_chip_series_sel.Location = new System.Drawing.Point(77, 20);
            this.comboBox_chip_series_sel.Name = "comboBox_chip_series_sel";
            this.comboBox_chip_series_sel.Size = new System.Drawing.Size(120, 20);
            this.comboBox_chip_series_sel.TabIndex = 15;
            this.comboBox_chip_series_sel.SelectedIndexChanged += new System.EventHandler(this.comboBox_chip_series_sel_SelectedIndexChanged);
            this.comboBox_chip_series_sel.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
            this.comboBox_chip_series_sel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.comboBox_MouseDown);
            // 
            // buttonSend
            // 
            this.buttonSend.Location = new System.Drawing.Point(1, 112);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(60, 20);
            this.buttonSend.TabIndex = 28;
            this.buttonSend.Text = "下载";
            this.buttonSend.UseVisualStyleBackColor = true;
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // label_ch
            // 
            this.label_ch.AutoSize = true;
            this.label_ch.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_ch.Location = new System.Drawing.Point(392, 23);
            this.label_ch.Name = "label_ch";
            this.label_ch.Size = new System.Drawing.Size(67, 14);
            this.label_ch.TabIndex = 0;
            this.label_ch.Text = "校验码：";
            // 
            // label_chip_series_sel
            // 
            this.label_chip_series_sel.AutoSize = true;
            this.label_chip_series_sel.Location = new System.Drawing.Point(6, 24);
            this.label_chip_series_sel.Name = "label_chip_series_sel";
            this.label_chip_series_sel.Size = new System.Drawing.Size(65, 12);
            this.label_chip_series_sel.TabIndex = 0;
            this.label_chip_series_sel.Text = "芯片系列：";
            this.label_chip_series_sel.Click += new System.EventHandler(this.Label_chip_series_sel_Click);
            // 
            // label_chip_sel
            // 
            this.label_chip_sel.AutoSize = true;
            this.label_chip_sel.Location = new System.Drawing.Point(6, 54);
            this.label_chip_sel.Name = "label_chip_sel";
            this.label_chip_sel.Size = new System.Drawing.Size(65, 12);
            this.label_chip_sel.TabIndex = 0;
            this.label_chip_sel.Text = "芯片选择：";
            // 
            // label_check_sel
            // 
            this.label_check_sel.AutoSize = true;
            this.label_check_sel.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_check_sel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label_check_sel.Location = new System.Drawing.Point(464, 23);
            this.label_check_sel.Name = "label_check_sel";
            this.label_check_sel.Size = new System.Drawing.Size(71, 14);
            this.label_check_sel.TabIndex = 0;
            this.label_check_sel.Text = "XXXXXXXX";
            // 
            // progressBar_course
            // 
            this.progressBar_course.Location = new System.Drawing.Point(12, 260);
            this.progressBar_course.Name = "progressBar_course";
            this.progressBar_course.Size = new System.Drawing.Size(560, 20);
            this.progressBar_course.TabIndex = 33;
            this.progressBar_course.Click += new System.EventHandler(this.progressBar_course_Click);
            // 
            // textBox_InputMessage
            // 
            this.textBox_InputMessage.Location = new System.Drawing.Point(4, 20);
            this.textBox_InputMessage.Multiline = true;
            this.textBox_InputMessage.Name = "textBox_InputMessage";
            this.textBox_InputMessage.ReadOnly = true;
            this.textBox_InputMessage.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox_InputMessage.Size = new System.Drawing.Size(470, 156);
            this.textBox_InputMessage.TabIndex = 28;
            // 
            // button_Update
            // 
            this.button_Update.Location = new System.Drawing.Point(451, 123);
            this.button_Update.Name = "button_Update";
            this.button_Update.Size = new System.Drawing.Size(60, 20);
            this.button_Update.TabIndex = 26;
            this.button_Update.Text = "升级";
            this.button_Update.UseVisualStyleBackColor = true;
            this.button_Update.Click += new System.EventHandler(this.button_Update_Click);
            // 
            // label_FileVersions
            // 
            this.label_FileVersions.AutoSize = true;
            this.label_FileVersions.Location = new System.Drawing.Point(81, 60);
            this.label_FileVersions.Name = "label_FileVersions";
            this.label_FileVersions.Size = new System.Drawing.Size(29, 12);
            this.label_FileVersions.TabIndex = 25;
            this.label_FileVersions.Text = "XXXX";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 60);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 24;
            this.label1.Text = "文件版本：";
            // 
            // comboBox_BootBin
            // 
            this.comboBox_BootBin.FormattingEnabled = true;
            this.comboBox_BootBin.Location = new System.Drawing.Point(81, 17);
            this.comboBox_BootBin.Name = "comboBox_BootBin";
            this.comboBox_BootBin.Size = new System.Drawing.Size(387, 20);
            this.comboBox_BootBin.TabIndex = 23;
            this.comboBox_BootBin.SelectedIndexChanged += new System.EventHandler(this.comboBox_BootBin_SelectedIndexChanged);
            this.comboBox_BootBin.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
            // 
            // button_BootFileSet
            // 
            this.button_BootFileSet.Location = new System.Drawing.Point(474, 17);
            this.button_BootFileSet.Name = "button_BootFileSet";
            this.button_BootFileSet.Size = new System.Drawing.Size(60, 20);
            this.button_BootFileSet.TabIndex = 22;
            this.button_BootFileSet.Text = "...";
            this.button_BootFileSet.UseVisualStyleBackColor = true;
            this.button_BootFileSet.Click += new System.EventHandler(this.button_BootFileSet_Click);
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(275, 40);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(65, 12);
            this.label26.TabIndex = 13;
            this.label26.Text = "设备状态：";
            this.label26.Click += new System.EventHandler(this.label26_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_file,
            this.ToolStripMenuItem_DownloadSet,
            this.ToolStripMenuItem_parameter,
            this.ToolStripMenuItem_Help});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(584, 25);
            this.menuStrip1.TabIndex = 20;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // ToolStripMenuItem_file
            // 
            this.ToolStripMenuItem_file.Name = "ToolStripMenuItem_file";
            this.ToolStripMenuItem_file.Size = new System.Drawing.Size(44, 21);
            this.ToolStripMenuItem_file.Text = "文件";
            // 
            // ToolStripMenuItem_DownloadSet
            // 
            this.ToolStripMenuItem_DownloadSet.Name = "ToolStripMenuItem_DownloadSet";
            this.ToolStripMenuItem_DownloadSet.Size = new System.Drawing.Size(68, 21);
            this.ToolStripMenuItem_DownloadSet.Text = "烧录配置";
            this.ToolStripMenuItem_DownloadSet.Click += new System.EventHandler(this.ToolStripMenuItem_DownloadSet_Click);
            // 
            // ToolStripMenuItem_parameter
            // 
            this.ToolStripMenuItem_parameter.Name = "ToolStripMenuItem_parameter";
            this.ToolStripMenuItem_parameter.Size = new System.Drawing.Size(68, 21);
            this.ToolStripMenuItem_parameter.Text = "芯片配置";
            this.ToolStripMenuItem_parameter.Click += new System.EventHandler(this.ToolStripMenuItem_parameter_Click);
            // 
            // ToolStripMenuItem_Help
            // 
            this.ToolStripMenuItem_Help.Name = "ToolStripMenuItem_Help";
            this.ToolStripMenuItem_Help.Size = new System.Drawing.Size(44, 21);
            this.ToolStripMenuItem_Help.Text = "帮助";
            this.ToolStripMenuItem_Help.Click += new System.EventHandler(this.ToolStripMenuItem_help_Click);
            // 
            // groupBox_Message
            // 
            this.groupBox_Message.Controls.Add(this.button_ClearText);
            this.groupBox_Message.Controls.Add(this.button_SaveText);
            this.groupBox_Message.Controls.Add(this.textBox_InputMessage);
            this.groupBox_Message.Location = new System.Drawing.Point(12, 286);
            this.groupBox_Message.Name = "groupBox_Message";
            this.groupBox_Message.Size = new System.Drawing.Size(560, 182);
            this.groupBox_Message.TabIndex = 34;
            this.groupBox_Message.TabStop = false;
            this.groupBox_Message.Text = "下载信息";
            // 
            // button_ClearText
            // 
            this.button_ClearText.Location = new System.Drawing.Point(494, 146);
            this.button_ClearText.Name = "button_ClearText";
            this.button_ClearText.Size = new System.Drawing.Size(60, 20);
            this.button_ClearText.TabIndex = 29;
            this.button_ClearText.Text = "清空";
            this.button_ClearText.UseVisualStyleBackColor = true;
            this.button_ClearText.Click += new System.EventHandler(this.button_ClearText_Click);
            // 
            // button_SaveText
            // 
            this.button_SaveText.Location = new System.Drawing.Point(494, 110);
            this.button_SaveText.Name = "button_SaveText";
            this.button_SaveText.Size = new System.Drawing.Size(60, 20);
            this.button_SaveText.TabIndex = 29;
            this.button_SaveText.Text = "保存";
            this.button_SaveText.UseVisualStyleBackColor = true;
            this.button_SaveText.Click += new System.EventHandler(this.button_SaveText_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage_Download);
            this.tabControl1.Controls.Add(this.tabPage_Update);
            this.tabControl1.Location = new System.Drawing.Point(12, 55);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(560, 199);
            this.tabControl1.TabIndex = 34;
            // 
            // tabPage_Download
            // 
            this.tabPage_Download.Controls.Add(this.groupBox1);
            this.tabPage_Download.Location = new System.Drawing.Point(4, 22);
            this.tabPage_Download.Name = "tabPage_Download";
            this.tabPage_Download.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_Download.Size = new System.Drawing.Size(552, 173);
            this.tabPage_Download.TabIndex = 0;
            this.tabPage_Download.Text = "程序下载";
            this.tabPage_Download.UseVisualStyleBackColor = true;
            // 
            // tabPage_Update
            // 
            this.tabPage_Update.Controls.Add(this.button_GetVersions);
            this.tabPage_Update.Controls.Add(this.label_FirmwareVersions);
            this.tabPage_Update.Controls.Add(this.label4);
            this.tabPage_Update.Controls.Add(this.label3);
            this.tabPage_Update.Controls.Add(this.button_Update);
            this.tabPage_Update.Controls.Add(this.label_FileVersions);
            this.tabPage_Update.Controls.Add(this.comboBox_BootBin);
            this.tabPage_Update.Controls.Add(this.label1);
            this.tabPage_Update.Controls.Add(this.button_BootFileSet);
            this.tabPage_Update.Location = new System.Drawing.Point(4, 22);
            this.tabPage_Update.Name = "tabPage_Update";
            this.tabPage_Update.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_Update.Size = new System.Drawing.Size(552, 173);
            this.tabPage_Update.TabIndex = 1;
            this.tabPage_Update.Text = "固件升级";
            this.tabPage_Update.UseVisualStyleBackColor = true;
            // 
            // button_GetVersions
            // 
            this.button_GetVersions.Location = new System.Drawing.Point(79, 125);
            this.button_GetVersions.Name = "button_GetVersions";
            this.button_GetVersions.Size = new System.Drawing.Size(60, 20);
            this.button_GetVersions.TabIndex = 31;
            this.button_GetVersions.Text = "获取";
            this.button_GetVersions.UseVisualStyleBackColor = true;
            this.button_GetVersions.Click += new System.EventHandler(this.button_GetVersions_Click);
            // 
            // label_FirmwareVersions
            // 
            this.label_FirmwareVersions.AutoSize = true;
            this.label_FirmwareVersions.Location = new System.Drawing.Point(81, 100);
            this.label_FirmwareVersions.Name = "label_FirmwareVersions";
            this.label_FirmwareVersions.Size = new System.Drawing.Size(29, 12);
            this.label_FirmwareVersions.TabIndex = 30;
            this.label_FirmwareVersions.Text = "XXXX";
            this.label_FirmwareVersions.Click += new System.EventHandler(this.Label_FirmwareVersions_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 20);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 29;
            this.label4.Text = "固件更新：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 100);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 28;
            this.label3.Text = "固件版本：";
            // 
            // cmbDeviceList
            // 
            this.cmbDeviceList.FormattingEnabled = true;
            this.cmbDeviceList.Location = new System.Drawing.Point(346, 36);
            this.cmbDeviceList.Name = "cmbDeviceList";
            this.cmbDeviceList.Size = new System.Drawing.Size(177, 20);
            this.cmbDeviceList.TabIndex = 35;
            // 
            // led1
            // 
            this.led1.Color1 = System.Drawing.Color.Gray;
            this.led1.Color2 = System.Drawing.Color.LimeGreen;
            this.led1.Color3 = System.Drawing.Color.Red;
            this.led1.Color4 = System.Drawing.Color.DarkGoldenrod;
            this.led1.Color5 = System.Drawing.Color.Blue;
            this.led1.CurrentValue = 0;
            this.led1.InGap = 4F;
            this.led1.Location = new System.Drawing.Point(529, 36);
            this.led1.Name = "led1";
            this.led1.OutGap = 3F;
            this.led1.OutWidth = 4F;
            this.led1.Size = new System.Drawing.Size(18, 18);
            this.led1.TabIndex = 36;
            // 
            // label_chip_core
            // 
            this.label_chip_core.AutoSize = true;
            this.label_chip_core.Location = new System.Drawing.Point(219, 24);
            this.label_chip_core.Name = "label_chip_core";
            this.label_chip_core.Size = new System.Drawing.Size(41, 12);
            this.label_chip_core.TabIndex = 35;
            this.label_chip_core.Text = "内核：";
            this.label_chip_core.Click += new System.EventHandler(this.Label5_Click);
            // 
            // comboBox_chip_core_sel
            // 
            this.comboBox_chip_core_sel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.comboBox_chip_core_sel.FormattingEnabled = true;
            this.comboBox_chip_core_sel.Location = new System.Drawing.Point(266, 20);
            this.comboBox_chip_core_sel.Name = "comboBox_chip_core_sel";
            this.comboBox_chip_core_sel.Size = new System.Drawing.Size(120, 20);
            this.comboBox_chip_core_sel.TabIndex = 36;
            this.comboBox_chip_core_sel.SelectedIndexChanged += new System.EventHandler(this.ComboBox_chip_core_sel_SelectedIndexChanged);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 481);
            this.Controls.Add(this.led1);
            this.Controls.Add(this.cmbDeviceList);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.groupBox_Message);
            this.Controls.Add(this.progressBar_course);
            this.Controls.Add(this.label26);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "烧录工具 V2.1.1-20220908";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.groupBox_Message.ResumeLayout(false);
            this.groupBox_Message.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage_Download.ResumeLayout(false);
            this.tabPage_Update.ResumeLayout(false);
            this.tabPage_Update.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region 成员变量

        /// <summary>
        /// Created in the constructor and kept for the window's lifetime. Every image gathered by
        /// the Get methods is handed to it through GetFile, and its Download method is what each
        /// worker thread runs.
        /// </summary>
        private BurnInterface ProcessDownload;          //烧录操作接口
        /// <summary>
        /// A new thread is created for each download, boot upgrade or version read. The field only
        /// keeps the most recent one, and nothing here joins it.
        /// </summary>
        private Thread DownloadThread;                  //下载线程
        /// <summary>
        /// Holds the current device, its list position and whether it is connected; the constructor
        /// and WndProc keep these three in step.
        /// </summary>
        private SelectBurn selectBurn;                  //当前烧录设备
        /// <summary>
        /// Filled by SetWorkModeTable from the download mode and the chip. GetCmd writes its length
        /// and entries into the command block, so it has to be set before that block is built.
        /// </summary>
        private TYPE_ENUM_PROGRAMMER_WORK_STATUS[] WorkModeTable; //工作状态表
        /// <summary>
        /// Read by the constructor for the title, by config_ini for the mode list, and by
        /// buttonSend_Click and start_dawnload to choose the DAP path. It must therefore be set
        /// before MainForm is created.
        /// </summary>
        public static bool Versions;                    //开发版/量产版
        /// <summary>
        /// The core name read from the core cfg. It forms part of the Driver folder path in
        /// GetDriver and GetShort, and is copied into bytes 32 to 51 of the command block.
        /// </summary>
        public string config_chip_core;                 //芯片内核名称
        /// <summary>
        /// Chooses the outer branch in SetWorkModeTable and is written as four bytes, low byte
        /// first, at offset 28 of the command block.
        /// </summary>
        public TYPE_ENUM_CHIP_CORE chip_core_type;      //芯片内核类型
        /// <summary>
        /// Set by BinFileCheck from header bytes 14 and 15. GetNvr and GetCode split the bin file
        /// with it, so the current file must have passed BinFileCheck before either of them runs.
        /// </summary>
        private ushort bin_file_nvr_len;                //Nvr段长度
        public FileOperation config_ini_file;           //配置文件操作
        /// <summary>
        /// Zero is shown as unlimited. GetCmd refreshes it from fm before writing it into bytes 24
        /// to 27.
        /// </summary>
        private uint ProduceCount;                      //烧录次数
        /// <summary>
        /// Replaced each time the download settings dialog opens. Its num field is the source of
        /// ProduceCount.
        /// </summary>
        private SettingFrom fm;                         //烧录配置窗口
        /// <summary>
        /// True while no download is running. buttonSend_Click reads it to decide between starting
        /// and cancelling, and ButtonDownload sets it from worker callbacks.
        /// </summary>
        private bool dowload_idle_status;               //下载空闲状态
        /// <summary>
        /// Set only by button_Update_Click. start_dawnload reads and clears it on its next call to
        /// choose the boot image, and while it is set ControlDisable also disables the download
        /// button.
        /// </summary>
        private bool BootUpgradeStatu;                  //固件升级状态

        #endregion


        #region 成员函数
        
        /// <summary>
        /// Called from the series and core handlers with the id read from the core cfg. That id
        /// then steers BinFileCheck, GetCode and SetWorkModeTable.
        /// </summary>
        public void SetCurChipId(uint chip_id)
        {
            cur_chip_id = chip_id;
        }

        /// <summary>
        /// 获取当前芯片ID
        /// </summary>
        /// <returns></returns>
        public uint GetCurChipID()
        {
            return cur_chip_id;
        }

        /// <summary>
        /// Stores only the core name and leaves chip_core_type alone. The core handler assigns both
        /// fields directly instead of going through these setters.
        /// </summary>
        public void SetCurChipCoreStr(string chip_core_str)
        {
            config_chip_core = chip_core_str;
        }

        /// <summary>
        /// 返回当前芯片内核名称
        /// </summary>
        /// <returns></returns>
        public string GetCurChipCoreStr()
        {
            return config_chip_core;
        }

        /// <summary>
        /// Sets only the enum, which SetWorkModeTable reads through GetCurChipCore.
        /// </summary>
        public void SetCurChipCore(TYPE_ENUM_CHIP_CORE chip_core)
        {
            chip_core_type = chip_core;
        }

        /// <summary>
        /// 返回当前芯片核心类型
        /// </summary>
        /// <returns></returns>
        public TYPE_ENUM_CHIP_CORE GetCurChipCore()
        {
            return chip_core_type;
        }

        #endregion

        /// <summary>
        /// 主窗口初始化
        /// </summary>
        public MainForm()
        {
            //程序组件初始化
            InitializeComponent();    //窗口组件显示
            // Published right after the controls exist, so code reading emain, such as
            // ToolStripMenuItem_parameter_Click, sees a fully built form.
            emain = this;  //静态指针= 当前指针

            //程序初始化
            this.StartPosition = FormStartPosition.CenterScreen;               //界面显示位置：居中显示
            // The form starts as not connected with no list entry chosen. Only a successful
            // Connect, below or in WndProc, sets IsOpen.
            selectBurn.IsOpen = false;                                         //USB设备状态：未连接
            selectBurn.selectItemIndex = -1;
            // The handlers bound to these events can be called from the download thread, which is
            // why each of them checks InvokeRequired.
            ProcessDownload = new BurnInterface();                             //烧录操作接口初始化
            ProcessDownload.UITextPrint += TextPrint;                          //烧录状态信息显示接口
            ProcessDownload.UICoursePrint += CoursePrint;                      //烧录时间进度条显示接口
            ProcessDownload.UIButtonDownload += ButtonDownload;                //烧录状态显示 开始or取消
            ProcessDownload.UIVersionPrint += VersionPrint;                    //固件版本显示接口
            // Stays red until a connection is made.
            led1.Color1 = Color.Red;                                           //USB烧录设备连接状态显示

            //软件标题显示
            if (Versions)
            {
                // The title depends on Versions, so that flag has to be set before this
                // constructor runs.
                this.Text = "开发烧录工具 V1.1.0-20230220"; 
            }
            else
            {
                this.Text = "量产烧录工具 V1.1.0-20230220";
            }

            //下拉控件初始化状态
            cmbDeviceList.Enabled = false;

            //读入配置文件中的烧录信息
            config_ini(); 
            //烧录次数显示读取
            ProduceCount_Init();

            //插入式调试接口检测 
            try
            {
                // Any exception from scanning or connecting is discarded by the empty catch below,
                // which leaves the form in the not-connected state.
                gDeviceList = ProcessDownload.Scan();    //扫描USB设备
                // Besides filling the list, this sets selectBurn.burnInfo to the first scanned
                // device, and that is the device path Connect uses next.
                UpdateDeviceCombox();                    //更新设备列表
                if (gDeviceList.Count > 0)               //检测到至少有一个通讯设备接入
                {
                    // Only the first device is tried. If Connect fails, IsOpen stays false and the
                    // LED stays red until the next device-change message.
                    if (ProcessDownload.Connect(selectBurn.burnInfo.devicePath))  //已连接
                    {
                        led1.Color1 = Color.Green;    //设置USB烧录设备连接状态显示指示灯
                        selectBurn.IsOpen = true;
                    }
                }
                else //无USB烧录设备连接
                {
                    // No device present: the selection is cleared explicitly.
                    selectBurn.selectItemIndex = -1;
                    selectBurn.IsOpen = false;
                }
            }
            catch { }; //忽略异常
        }
        
        /// <summary>
        /// USB通讯设备列表更新
        /// </summary>
        private void UpdateDeviceCombox()
        {
            // Rebuilds the list from gDeviceList and, when anything is listed, makes the first
            // device the current selection. Exceptions are dropped by the empty catch.
            try
            {
                cmbDeviceList.Text = "";                 //清空通讯设备显示
                cmbDeviceList.Items.Clear();             //清空烧录设备下拉列表
                if (gDeviceList != null)                 //检测有没有通讯设备插入
                {
                    if (gDeviceList.Count > 0)           //有插入通讯设备
                    {
                        for (int i = 0; i < gDeviceList.Count; i++)
                        {
                            //在下拉列表中显示该设备信息：产品名 + (序列号)
                            string item = gDeviceList[i].product + "(" + gDeviceList[i].serialNumber + ")";
                            // Devices with the same product and serial text appear only once, so
                            // list positions can differ from gDeviceList positions. Only index 0
                            // is used below, and that index matches in both.
                            if (!cmbDeviceList.Items.Contains(item))
                            {
                                cmbDeviceList.Items.Add(item);
                            }
                        }
                    }
                    else
                    {
                        // An empty scan leaves no items, so the selection step below is skipped
                        // and selectBurn keeps its previous burnInfo.
                        cmbDeviceList.Text = "未检测到设备";
                    }
                    if (cmbDeviceList.Items.Count > 0)
                    {
                        // The selection always becomes gDeviceList[0], even if a different device
                        // was connected before.
                        cmbDeviceList.SelectedIndex = 0;
                        selectBurn.burnInfo = gDeviceList[0];
                        selectBurn.selectItemIndex = 0;
                    }
                }
                else
                {
                    cmbDeviceList.Text = "未检测到设备";
                }
            }
            catch 
            { 
            }; //忽略异常
        }

        /// <summary>
        /// 烧录按钮设置接口函数
        /// </summary>
        /// <param name="IsDownload"></param>
        private void ButtonDownload(bool IsDownload)
        {
            // Worker threads reach this method through BurnInterface.UIButtonDownload. The call is
            // re-posted to the UI thread with buttonSend.BeginInvoke, and the empty catch swallows
            // anything thrown by the EndInvoke call.
            if (buttonSend.InvokeRequired || button_Update.InvokeRequired)
            {
                CallButtonText mi = ButtonDownload;
                var ar = buttonSend.BeginInvoke(mi, IsDownload);
                try { mi.EndInvoke(ar); } catch { };
            }
            else
            {
                // True means a download has started: the button turns into the cancel button and
                // the other controls are locked. False restores the idle state.
                if (IsDownload)
                {
                    dowload_idle_status = false;
                    buttonSend.Text = "取消";
                    ControlDisable();
                }
                else
                {
                    dowload_idle_status = true;
                    buttonSend.Text = "下载";
                    ControlEnable();
                }
            }
        }

        /// <summary>
        /// 烧录文字状态信息输出
        /// </summary>
        /// <param name="str"></param>
        private void TextPrint(string str)
        {
            // Uses the same posting pattern as ButtonDownload, here through the text box.
            if (textBox_InputMessage.InvokeRequired)
            {
                CallTextPrint mi = TextPrint;
                var ar = textBox_InputMessage.BeginInvoke(mi, str);
                try { mi.EndInvoke(ar); } catch { };
            }
            else
            {
                // Each message gets a time prefix. Callers end their own text with \r\n, so lines
                // break only where the caller supplies that.
                textBox_InputMessage.AppendText(DateTime.Now.ToLongTimeString() + " : ");
                textBox_InputMessage.AppendText(str);
            }
        }

        /// <summary>
        /// 烧录进度
        /// </summary>
        /// <param name="value"></param>
        private void CoursePrint(int value)
        {
            // Same posting pattern, here through the progress bar.
            if (progressBar_course.InvokeRequired)
            {
                CallCoursePrint mi = CoursePrint;
                var ar = progressBar_course.BeginInvoke(mi, value);
                try { mi.EndInvoke(ar); } catch { };
            }
            else
            {
                // The value must lie within the bar's Minimum and Maximum, which the designer
                // leaves at 0 and 100. A value outside that range makes the ProgressBar setter
                // throw ArgumentOutOfRangeException.
                progressBar_course.Value = value;
            }
        }

        /// <summary>
        /// 固件版本显示
        /// </summary>
        /// <param name="str"></param>
        private void VersionPrint(string str)
        {
            // Same posting pattern, through the firmware version label; BurnInterface raises it
            // after a version read.
            if (label_FirmwareVersions.InvokeRequired)
            {
                CallVersionPrint mi = VersionPrint;
                var ar = label_FirmwareVersions.BeginInvoke(mi, str);
                try { mi.EndInvoke(ar); } catch { };
            }
            else
            {
                label_FirmwareVersions.Text = str;
            }
        }

        /// <summary>
        /// 烧录次数
        /// </summary>
        /// <param name="str"></param>
        private void ContPrint(string str)
        {
            // Raised by the SettingFrom dialog through UILabelText, with the same posting pattern
            // as the other UI callbacks.
            if (label_DownloadCnt.InvokeRequired)
            {
                CallContPrint mi = ContPrint;
                var ar = label_DownloadCnt.BeginInvoke(mi, str);
                try { mi.EndInvoke(ar); } catch { };
            }
            else
            {
                // The text must be a whole number, or Convert.ToInt32 throws FormatException. "0"
                // is shown as unlimited, and any other number is shown as given, so "500" stays
                // 500.
                int num = Convert.ToInt32(str);
                if (num == 0)
                {
                    label_DownloadCnt.Text = "无限次";
                }
                else
                {
                    label_DownloadCnt.Text = str;
                }
            }
        }


        /// <summary>
        /// 开始烧录
        /// </summary>
        public bool start_dawnload()
        {
            // Gathers the images for the chosen job and, if that succeeds, starts
            // BurnInterface.Download on a new thread. It returns false without starting a thread
            // when an image is missing or an exception is thrown, and the catch reports every such
            // exception as a failure to open the bin file.
            try
            {
                if (BootUpgradeStatu)
                {
                    // Cleared before gathering, so a failed boot upgrade does not send the next
                    // download down the boot path.
                    BootUpgradeStatu = false;
                    if (!GetDownloadFile(TYPE_DOWNLOADE.BOOT))
                    {
                        return false;
                    }
                }
                else if (comboBox_OfflineModeSelect.SelectedIndex == 0 && Versions)
                {
                    // Mode 0 in the development build gathers the DAP images. Every other case,
                    // including the production build's single mode, takes the Custom path.
                    if (!GetDownloadFile(TYPE_DOWNLOADE.DAP))
                    {
                        return false;
                    }
                }
                else
                {
                    if (!GetDownloadFile(TYPE_DOWNLOADE.Custom))
                    {
                        return false;
                    }
                }

                // The thread runs until Download returns. Results come back only through the
                // BurnInterface events.
                DownloadThread = new Thread(ProcessDownload.Download);  //开启线程下载
                DownloadThread.Start();
            }
            catch 
            {
                TextPrint("打开bin文件失败！\r\n");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 取消/下载烧录操作
        /// </summary>
        public void cancel_dawnload()
        {
            // Sets the time-out status on the checker before switching the work status off.
            // buttonSend_Click restores the form's own controls before it calls this.
            ProcessDownload.threadStatusChecker.SetToutStatus();
            ProcessDownload.SwitchWorkStatus(false);
        }

        /// <summary>
        /// 控制使能
        /// </summary>
        private void ControlEnable()
        {
            // The reverse of ControlDisable. It also re-enables the download button that a boot
            // upgrade had disabled.
            comboBox_chip_sel.Enabled = true;
            comboBox_chip_series_sel.Enabled = true;
            comboBox_chip_sel.Enabled = true;
            comboBox_load_bin_file.Enabled = true;
            comboBox_OfflineModeSelect.Enabled = true;
            comboBox_BootBin.Enabled = true;
            button_load_file.Enabled = true;
            buttonSend.Enabled = true;
            button_BootFileSet.Enabled = true;
            button_Update.Enabled = true;
            button_SaveText.Enabled = true;
            button_ClearText.Enabled = true;
            button_GetVersions.Enabled = true;
            ToolStripMenuItem_DownloadSet.Enabled = true;
            ToolStripMenuItem_parameter.Enabled = true;
            comboBox_chip_core_sel.Enabled = true;
        }

        /// <summary>
        /// 控制失能
        /// </summary>
        private void ControlDisable() 
        {
            // Locks every input that could change the file, chip or mode while a job is running.
            comboBox_chip_sel.Enabled = false;
            comboBox_chip_series_sel.Enabled = false;
            comboBox_chip_sel.Enabled = false;
            comboBox_load_bin_file.Enabled = false;
            comboBox_OfflineModeSelect.Enabled = false;
            comboBox_BootBin.Enabled = false;
            button_load_file.Enabled = false;
            button_BootFileSet.Enabled = false;
            button_SaveText.Enabled = false;
            button_ClearText.Enabled = false;

            // During a normal download the download button stays enabled because it now acts as
            // the cancel button. A boot upgrade offers no cancel, so the button is disabled as
            // well.
            if (BootUpgradeStatu)
            {
                buttonSend.Enabled = false;
            }
            button_GetVersions.Enabled = false;
            button_Update.Enabled = false;
            ToolStripMenuItem_DownloadSet.Enabled = false;
            ToolStripMenuItem_parameter.Enabled = false;
            comboBox_chip_core_sel.Enabled = false;
        }

        /// <summary>
        /// 下载文件检测
        /// </summary>
        public bool BinFileCheck(string path)
        {
            //路径下bin文件格式判断
            config_ini_file.File_ReadString(IniCommon.config_node[4], IniCommon.ui_config_table[0], config_path);
            // Checks a bin file whose first 16 bytes are a header and whose remaining bytes are
            // data, then shows a checksum. A missing path is refused before any other work.
            if (!File.Exists(path))
            {
                return false;
            }

            byte[] buf = File.ReadAllBytes(path);
            // Files of 32 bytes or fewer are refused, so the 16-byte header and at least 17 data
            // bytes exist.
            if (buf.Length <= 32)
            {
                return false;
            }
            byte[] file_header_arr = new byte[16];
            byte[] file_data_arr;
            // Header and data are split here. The data part includes the NVR block, which GetNvr
            // later reads from the same offset 16.
            Array.Copy(buf, 0, file_header_arr, 0, file_header_arr.Length);
            file_data_arr = new byte[buf.Length - 16];
            Array.Copy(buf, 16, file_data_arr, 0, file_data_arr.Length);

            string chip_name = null;
            string str2 = null;

            for (int i = 0; i < file_header_arr.Length; i++)
            {
                // Every header byte is XORed with 0x9a before any field is read. The data part is
                // used as stored.
                file_header_arr[i] ^= 0x9a;
            }

            // Bytes 14 and 15 form the NVR length, high byte first: 0x06 followed by 0x00 gives
            // 0x0600, which is 1536.
            bin_file_nvr_len = (ushort)((file_header_arr[14] << 8) | file_header_arr[15]);

            if(bin_file_nvr_len == 0xFFFF)
            {
                // A header with both length bytes at 0xFF falls back to 1536 bytes.
                bin_file_nvr_len = 1536;
            }

            // The name ends at the first 0xFF byte. Without one, all 16 bytes count.
            int chip_name_length = 16;
            for(int i = 0; i < 16; i++)
            {
                if(file_header_arr[i] == 0xFF)
                {
                    chip_name_length = i;
                    break;
                }
            }

            if(chip_name_length > 0)
            {
                // The byte just before the 0xFF belongs to a number shown as digits below, not to
                // the name. For example, eight name characters, then 23, then 0xFF give a search
                // result of 9, a name of 8 characters and the digits "23".
                chip_name_length--;
            }
            for (int i = 0; i < chip_name_length; i++)
            {
                // Each byte becomes one char, so names are read as single-byte characters.
                chip_name = chip_name + Convert.ToChar(file_header_arr[i]);
            }
            // Produces the tens and ones of that byte, so 23 gives "2" then "3". Because the tens
            // part is not reduced, a value of 123 yields "12" then "3".
            byte data = (byte)((file_header_arr[chip_name_length]) / 10);
            str2 += Convert.ToString(data);
            data = (byte)((file_header_arr[chip_name_length]) % 10);
            str2 += Convert.ToString(data);

            // The header chip id is compared only for chips other than CHIP_ID_TS32FX (which
            // shares its value with CHIP_ID_JSH300X) and CHIP_ID_JS32L010. Those two go straight
            // to the name check.
            if(GetCurChipID() != (uint)TYPE_ENUM_CHIP_ID.CHIP_ID_TS32FX && GetCurChipID() != (uint)TYPE_ENUM_CHIP_ID.CHIP_ID_JS32L010)
            {
                // Bytes 12 and 13 hold the chip id, high byte first, so 0x20 followed by 0x00
                // gives 0x2000.
                uint chip_id = ((uint)file_header_arr[12] << 8) | file_header_arr[13];
                if(chip_id != GetCurChipID())
                {
                    // A mismatch resets the checksum label to its grey placeholder, so the
                    // checksum of an earlier file does not stay on screen.
                    label_check_sel.Text = "XXXXXXXX";
                    label_check_sel.ForeColor = Color.FromArgb(204, 204, 204);
                    return false;
                }
            }
            // The two model names tested here accept a file whose header names either of them.
            if ((0 == String.Compare(comboBox_chip_sel.Text, "TS32F020A", false)) ||
                (0 == String.Compare(comboBox_chip_sel.Text, "TS32F020B", false)))
            {
                if ((String.Compare(chip_name, "TS32F020A", false) != 0) &&
                    (String.Compare(chip_name, "TS32F020B", false) != 0))
                {
                    label_check_sel.Text = "XXXXXXXX";
                    label_check_sel.ForeColor = Color.FromArgb(204, 204, 204);
                    return false;
                }
            }
            else
            {
                // Any other model passes when its full text contains the header name, for example
                // a model name made of the header name followed by a suffix.
                if (!comboBox_chip_sel.Text.Contains(chip_name)) 
                {
                    label_check_sel.Text = "XXXXXXXX";
                    label_check_sel.ForeColor = Color.FromArgb(204, 204, 204);
                    return false;
                }
            }
            // The checksum covers all data after the header. For CHIP_ID_TS32FX the last 32 bytes
            // are left out: a 10016-byte file has 10000 data bytes, and only the first 9968 are
            // checked.
            uint app_check = 0;
            if (GetCurChipID() == (uint)TYPE_ENUM_CHIP_ID.CHIP_ID_TS32FX)
            {
                app_check = CRC32(file_data_arr, 0, (uint)(file_data_arr.Length - 32));
            }
            else
            {
                app_check = CRC32(file_data_arr, 0, (uint)file_data_arr.Length);
            }

            // Shown as eight hex digits in red. GetCode later recomputes and shows the same range.
            label_check_sel.Text = app_check.ToString("X8");
            label_check_sel.ForeColor = Color.FromArgb(227, 23, 13);

            return true;
        }

        /// <summary>
        /// 底板固件文件格式判断
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool BootFileCheck(string path)
        {
            //路径下bin文件格式判断
            if (!File.Exists(path))
            {
                // A missing file is refused before any read. The check reads 32 bytes at offset
                // 8192 and looks for a fixed marker string in them.
                return false;
            }

            //获取文件缓存
            string str = null;
            FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
            stream.Seek(8192, SeekOrigin.Begin);
            byte[] TempBuf = new byte[32];
            // A file shorter than 8224 bytes returns fewer bytes from Read, and the rest of
            // TempBuf stays zero.
            stream.Read(TempBuf, 0, TempBuf.Length);
            for (int i = 0; i < TempBuf.Length; i++)
            {
                // Each byte becomes one char, so the text is compared as single-byte characters.
                str = str + Convert.ToChar(TempBuf[i]);
            }

            //判断文件是否为固件文件
            if (!str.Contains("JS32-JSLINK"))
            {
                stream.Close();
                // A refused file resets the version label to its placeholder.
                label_FileVersions.Text = "XXXX";
                return false;
            }

            //固件版本显示
            string[] getstr = str.Split(' ');
            // The fourth space-separated field of those 32 bytes is shown as the file version, so
            // the text must contain at least four fields.
            label_FileVersions.Text = getstr[3];
            stream.Close();

            return true;
        }

        /// <summary>
        /// 识别到USB插拔
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // 0x0219 is the Windows WM_DEVICECHANGE message. Any device arrival or removal
            // triggers a fresh scan, not only changes to the programmer.
            if (m.Msg == WM_DEVICE_CHANGE)
            {
                // The old list is cleared and then replaced by the new scan.
                gDeviceList.Clear();
                gDeviceList = ProcessDownload.Scan();

                if (gDeviceList.Count == 0)
                {
                    // With no devices left, the connection state is reset once. If it was already
                    // closed, nothing changes.
                    if(selectBurn.IsOpen)
                    {
                        selectBurn.IsOpen = false;
                        selectBurn.selectItemIndex = -1;
                        led1.Color1 = Color.Red;
                    }
                }
                else if(!gDeviceList.Contains(selectBurn.burnInfo))
                {
                    selectBurn.IsOpen = false;
                    selectBurn.selectItemIndex = -1;
                    led1.Color1 = Color.Red;
                }
                else if(!selectBurn.IsOpen)
                {
                    // A known device is present but not connected. The code connects to the first
                    // scanned device and rolls the state back to red if Connect fails.
                    selectBurn.IsOpen = true;
                    selectBurn.selectItemIndex = 0;
                    selectBurn.burnInfo = gDeviceList[0];
                    if (ProcessDownload.Connect(selectBurn.burnInfo.devicePath))
                    {
                        led1.Color1 = Color.Green;
                    }
                    else
                    {
                        selectBurn.IsOpen = false;
                        selectBurn.selectItemIndex = -1;
                        led1.Color1 = Color.Red;
                    }
                }
                // The list is always refreshed, which also rewrites selectBurn.burnInfo to
                // gDeviceList[0] whenever any device is present.
                UpdateDeviceCombox();
            }
            // The message is still passed on so default window processing runs.
            base.WndProc(ref m);
        }

        /// <summary>
        /// 芯片核心初始化
        /// </summary>
        public void init_combobox_chip_core()
        {
            // Lists the only core offered and selects the one saved in config.cfg. The first
            // assignment of SelectedIndex raises ComboBox_chip_core_sel_SelectedIndexChanged,
            // which loads the series and model lists.
            comboBox_chip_core_sel.Items.Clear();

            comboBox_chip_core_sel.Items.Add("CORTEX-M0");

            string str = config_ini_file.File_ReadString(IniCommon.config_node[4], IniCommon.ui_config_table[9], config_path);
            // An empty saved value selects the first item.
            if ("" == str)
            {
                comboBox_chip_core_sel.SelectedIndex = 0;
            }
            else
            {
                // FindString matches by prefix and ignores case, so a saved name only has to start
                // like a listed core. -1 means no match and falls back to the first item.
                int i = comboBox_chip_core_sel.FindString(str);
                if ((i < 0) || (i >= comboBox_chip_core_sel.Items.Count))
                {
                    comboBox_chip_core_sel.SelectedIndex = 0;
                }
                else
                {
                    comboBox_chip_core_sel.SelectedIndex = i;
                }
            }

            // The selection above has set chip_core_config_path from the selected core, though the
            // saved name may be empty or match the listed core by prefix only.
            if ("" != comboBox_chip_series_sel.Text)
            {
                // IndexOf gives the series position, and the +1 makes it 1-based for the chip flag
                // key table, whose entry for the first series is at index 1. A text missing from
                // the list gives -1, and so index 0.
                int index = comboBox_chip_series_sel.Items.IndexOf(comboBox_chip_series_sel.Text);
                index++;
                // Reads the chip id as hex from the core cfg and stores it for the checks that
                // follow.
                uint chip_id = (uint)config_ini_file.File_ReadHex(IniCommon.config_node[10], IniCommon.ui_config_chip_flag_table[index], chip_core_config_path);
                SetCurChipId(chip_id);
            }
        }
        /// <summary>
        /// Loads the saved UI state at start-up.
        /// </summary>
        public void config_ini()
        {
            // The FileOperation must exist before the core list is filled, because selecting a
            // core runs handlers that read and write config.cfg through it.
            config_ini_file = new FileOperation();
            // Must run before the bin check below, since it sets the chip id and the model list
            // that BinFileCheck compares against.
            init_combobox_chip_core();
            // The saved bin path becomes the only entry in the list.
            string StartUpbin = config_ini_file.File_ReadString(IniCommon.config_node[4], IniCommon.ui_config_table[4], config_path);
            comboBox_load_bin_file.Items.Add(StartUpbin);
            // Selecting it raises comboBox_load_bin_file_SelectedIndexChanged, which writes the
            // path back and checks the file once. The check below runs again and reports only a
            // failure.
            comboBox_load_bin_file.SelectedIndex = 0;
            if (!BinFileCheck(comboBox_load_bin_file.Text))
            {
                TextPrint("默认Bin文件路径不存在或Bin文件格式错误！\r\n");
            }

            // The development build offers four modes and restores the saved index. In
            // GetDownloadFile, index 2 gathers only the command block and index 3 gathers
            // everything except it, while indices 0 and 1 differ in whether the DAP path is taken.
            if (Versions)
            {
                comboBox_OfflineModeSelect.Items.Add("在线下载");
                comboBox_OfflineModeSelect.Items.Add("离线下载");
                comboBox_OfflineModeSelect.Items.Add("下载参数");
                comboBox_OfflineModeSelect.Items.Add("下载Code");
                // The saved integer must be between 0 and 3. Any other value makes the
                // SelectedIndex setter throw ArgumentOutOfRangeException.
                comboBox_OfflineModeSelect.SelectedIndex = config_ini_file.File_ReadInteger(IniCommon.config_node[4], IniCommon.ui_config_table[8], config_path);
            }
            else
            {
                // The production build offers one mode and always saves index 0.
                comboBox_OfflineModeSelect.Items.Add("离线下载");
                comboBox_OfflineModeSelect.SelectedIndex = 0;
                config_ini_file.File_WriteString(IniCommon.config_node[4], IniCommon.ui_config_table[8], comboBox_OfflineModeSelect.SelectedIndex.ToString(), config_path);
            }
            // The form starts idle, with the download button in its start state.
            dowload_idle_status = true;
            buttonSend.Text = "下载";
        }

        /// <summary>
        /// 返回CRC32校验值
        /// </summary>
        /// <param name="databuf"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public uint CRC32(byte[] databuf, uint offset, uint length)
        {
            // Bitwise CRC over databuf[offset] through databuf[offset + length - 1]. The register
            // starts at all ones, and each byte is XORed into the low bits. Each of eight right
            // shifts XORs in 0x1EDC6F41 when the bit shifted out is 1, and the result is
            // complemented. The caller must keep offset + length inside the array.
            uint i, j;
            uint reg_crc_data = 0xFFFFFFFF;

            for (i = 0; i < length; i++)
            {
                reg_crc_data ^= databuf[i + offset];
                for (j = 0; j < 8; j++)
                {
                    if ((reg_crc_data & 0x01) != 0)
                    {
                        reg_crc_data = (reg_crc_data >> 1) ^ 0x1EDC6F41;
                    }
                    else
                    {
                        reg_crc_data = reg_crc_data >> 1;
                    }
                }
            }
            // With zero bytes processed, 0xFFFFFFFF complements to 0.
            return ~reg_crc_data;
        }

        /// <summary>
        /// Same loop as CRC32 but with 0xEDB88320, the reflected polynomial of the common CRC-32
        /// used by zlib and Ethernet. With the all-ones start and final complement it yields that
        /// CRC, for example 0xCBF43926 for the ASCII text 123456789. CRC32 uses a different
        /// constant, so the two methods give different values for the same bytes.
        /// </summary>
        public uint CRC32_HD(byte[] databuf, uint offset, uint length)
        {
            uint i, j;
            uint reg_crc_data = 0xFFFFFFFF;

            for (i = 0; i < length; i++)
            {
                reg_crc_data ^= databuf[i + offset];
                for (j = 0; j < 8; j++)
                {
                    if ((reg_crc_data & 0x01) != 0)
                    {
                        reg_crc_data = (reg_crc_data >> 1) ^ 0xEDB88320;
                    }
                    else
                    {
                        reg_crc_data = reg_crc_data >> 1;
                    }
                }
            }
            return ~reg_crc_data;
        }

        /// <summary>
        /// 添加文件头
        /// </summary>
        /// <param name="Len"></param>
        /// <param name="DataBuf"></param>
        /// <returns></returns>
        public bool AddFileHeader(int Len, ref byte[] DataBuf)
        {
            // Fills the first eight bytes of DataBuf from the Len payload bytes that follow them.
            // The CRC32 of bytes 8 to Len + 7 goes into bytes 0 to 3, low byte first. DataBuf must
            // hold at least Len + 8 bytes, or Array.Copy throws, and the method itself only ever
            // returns true.
            uint CrcResult;
            byte[] TempBuff = new byte[Len];

            Array.Copy(DataBuf, 8, TempBuff, 0, Len);
            CrcResult = CRC32(TempBuff, 0, (uint)Len);
            DataBuf[0] = (byte)((CrcResult >> 0) & 0xff);
            DataBuf[1] = (byte)((CrcResult >> 8) & 0xff);
            DataBuf[2] = (byte)((CrcResult >> 16) & 0xff);
            DataBuf[3] = (byte)((CrcResult >> 24) & 0xff);

            // Len goes into bytes 4 to 7, low byte first, so 0x1234 is stored as 0x34, 0x12, 0x00,
            // 0x00.
            DataBuf[4] = (byte)((Len >> 0) & 0xFF);
            DataBuf[5] = (byte)((Len >> 8) & 0xFF);
            DataBuf[6] = (byte)((Len >> 16) & 0xFF);
            DataBuf[7] = (byte)((Len >> 24) & 0xFF);
            return true;
        }

        /// <summary>
        /// 准备烧录命令集合
        /// </summary>
        /// <returns></returns>
        public bool GetCmd()
        {
            // Builds the command block: 256 fixed bytes of settings, names and ids, then one count
            // byte and the work-state codes. The state sequence is chosen first because its length
            // sets the block size.
            SetWorkModeTable(config_ini_file.File_ReadInteger(IniCommon.config_node[8], IniCommon.ui_setting_config_download_mode_table[6], config_path));

            // For example, a 13-state sequence gives 256 + 13 + 1 = 270 bytes.
            uint Len = (uint)(256 + WorkModeTable.Length + 1);
            byte[] TempArr = new byte[Len];
            int i;

            // Every byte starts at 0xFF, so bytes not written below stay 0xFF. These include byte
            // 5, bytes 21 to 23, the bytes after each name's terminator and bytes 93 to 255.
            for (i = 0; i < Len; i++)
            {
                TempArr[i] = 0xFF;
            }
            // Bytes 0 to 4 take the low byte of five machine settings; the inline comments name
            // each one.
            TempArr[0] = (byte)(config_ini_file.File_ReadInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[0], config_path) & 0xFF);   //ErasePageNumOneTime 一次擦除页数
            TempArr[1] = (byte)(config_ini_file.File_ReadInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[2], config_path) & 0xFF);   //WritePageNumOneTime 一次写入页数
            TempArr[2] = (byte)(config_ini_file.File_ReadInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[3], config_path) & 0xFF);    //ChkInitVal    芯片Flash验证空的初始值
            TempArr[3] = (byte)(config_ini_file.File_ReadInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[1], config_path) & 0xFF);    //ClkFreqLevel 时钟频率等级
            TempArr[4] = (byte)(config_ini_file.File_ReadInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[4], config_path) & 0xFF);    //SupportUsartDownload 支持串口下载功能

            // Byte 6 is the 1-based position of the selected series, the same numbering used to
            // pick chip flag keys. A series text not in the list gives 0.
            TempArr[6] = (byte)(comboBox_chip_series_sel.Items.IndexOf(comboBox_chip_series_sel.Text) + 1); //chip_type;
            TempArr[7] = (byte)(((comboBox_chip_series_sel.Items.IndexOf(comboBox_chip_series_sel.Text) + 1) & 0xFF) >> 8);//chip_type; 
            // Bytes 8 to 19 hold six 16-bit settings, each low byte first. Each setting is read
            // from the file once for every byte written.
            TempArr[8] = (byte)(config_ini_file.File_ReadInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[5], config_path) & 0xFF);    //WriteNvrPageWaitTime
            TempArr[9] = (byte)((config_ini_file.File_ReadInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[5], config_path) >> 8) & 0xFF);    //WriteNvrPageWaitTime
            TempArr[10] = (byte)(config_ini_file.File_ReadInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[10], config_path) & 0xFF);   //WriteFlashPageWaitTime
            TempArr[11] = (byte)((config_ini_file.File_ReadInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[10], config_path) >> 8) & 0xFF);   //WriteFlashPageWaitTime
            TempArr[12] = (byte)(config_ini_file.File_ReadInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[6], config_path) & 0xFF);
            TempArr[13] = (byte)((config_ini_file.File_ReadInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[6], config_path) >> 8) & 0xFF);
            TempArr[14] = (byte)(config_ini_file.File_ReadInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[7], config_path) & 0xFF);
            TempArr[15] = (byte)((config_ini_file.File_ReadInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[7], config_path) >> 8) & 0xFF);

            TempArr[16] = (byte)(config_ini_file.File_ReadInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[8], config_path) & 0xFF);
            TempArr[17] = (byte)((config_ini_file.File_ReadInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[8], config_path) >> 8) & 0xFF);
            TempArr[18] = (byte)(config_ini_file.File_ReadInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[9], config_path) & 0xFF);
            TempArr[19] = (byte)((config_ini_file.File_ReadInteger(IniCommon.config_node[7], IniCommon.ui_setting_config_machine_table[9], config_path) >> 8) & 0xFF);


            // Byte 20 is the index of the first of six download-mode flags that equals 1. If none
            // does, it stays 0xFF.
            for (int ii = 0; ii < 6; ii++)
            {
                if (config_ini_file.File_ReadInteger(IniCommon.config_node[8], IniCommon.ui_setting_config_download_mode_table[ii], config_path) == 1)
                {
                    TempArr[20] = (byte)(ii);
                    break;
                }
            }
            // The dialog's current count takes precedence over the stored one, so a change made in
            // the settings dialog is what gets sent.
            if(fm != null)
            {
                ProduceCount = fm.num;
            }

            // The count goes in low byte first. 0 is the value the form shows as unlimited.
            TempArr[24] = (byte)(ProduceCount & 0xFF); // 烧录次数0
            TempArr[25] = (byte)((ProduceCount >> 8) & 0xFF); // 烧录次数1
            TempArr[26] = (byte)((ProduceCount >> 16) & 0xFF); // 烧录次数2
            TempArr[27] = (byte)((ProduceCount >> 24) & 0xFF); //烧录次数3
            // Core names longer than 19 characters are cut, so the name and its terminator end by
            // byte 51, before the flash id at byte 52.
            int temp_length = config_chip_core.Length;
            if (temp_length > 19)
            {
                temp_length = 19;
            }

            // The core enum goes into bytes 28 to 31, low byte first.
            uint temp = (uint)chip_core_type;
            TempArr[28] = (byte)(temp & 0xFF);
            TempArr[29] = (byte)((temp >> 8) & 0xFF);
            TempArr[30] = (byte)((temp >> 16) & 0xFF);
            TempArr[31] = (byte)((temp >> 24) & 0xFF);

            // Only the low 8 bits of each character are kept.
            char[] s = config_chip_core.ToCharArray();
            for (i = 0; i < temp_length; i++)
            {
                TempArr[32 + i] = Convert.ToByte(s[i] & 0xFF);
            }
            TempArr[32 + temp_length] = Convert.ToByte('\0');

            // The key index is rebuilt from bytes 6 and 7, giving the same 1-based series
            // position. The flash id, read as hex from the core cfg, is stored in bytes 52 to 55,
            // low byte first.
            TempArr[52] = (byte)(config_ini_file.File_ReadHex(IniCommon.config_node[10], IniCommon.ui_config_chip_flag_table[TempArr[6] | (TempArr[7] << 8) & 0xff00], chip_core_config_path) & 0xFF);                   //flash id 1  
            TempArr[53] = (byte)((config_ini_file.File_ReadHex(IniCommon.config_node[10], IniCommon.ui_config_chip_flag_table[TempArr[6] | (TempArr[7] << 8) & 0xff00], chip_core_config_path) >> 8) & 0xFF);    //flash id 2  
            TempArr[54] = (byte)((config_ini_file.File_ReadHex(IniCommon.config_node[10], IniCommon.ui_config_chip_flag_table[TempArr[6] | (TempArr[7] << 8) & 0xff00], chip_core_config_path) >> 16) & 0xFF);   //flash id 3   
            TempArr[55] = (byte)((config_ini_file.File_ReadHex(IniCommon.config_node[10], IniCommon.ui_config_chip_flag_table[TempArr[6] | (TempArr[7] << 8) & 0xff00], chip_core_config_path) >> 24) & 0xFF);   //flash id 4  


            // The series name is limited to 23 characters, so it and its terminator end by byte
            // 83, before the customer id at byte 84.
            temp_length = comboBox_chip_series_sel.Text.Length;
            if (temp_length > 23)
            {
                temp_length = 23;
            }
            // Bytes 56 to 59 are cleared. Byte 56 is set to 1 below when the series name starts
            // with "TS".
            TempArr[56] = 0;
            TempArr[57] = 0;
            TempArr[58] = 0;
            TempArr[59] = 0;

            char[] t = comboBox_chip_series_sel.Text.ToCharArray();
            // Reads the first two characters directly, so the series text must have at least two.
            if ('T' == t[0] && 'S' == t[1])
            {
                TempArr[56] = 1;
            }
            for (i = 0; i < temp_length; i++)
            {
                TempArr[60 + i] = Convert.ToByte(t[i] & 0xFF);
            }
            TempArr[60 + temp_length] = Convert.ToByte('\0');

            // The customer id, from its own node of the core cfg, goes into bytes 84 to 87, low
            // byte first.
            TempArr[84] = (byte)(config_ini_file.File_ReadHex(IniCommon.config_node[12], IniCommon.ui_config_customer_id_table[TempArr[6] | (TempArr[7] << 8) & 0xff00], chip_core_config_path) & 0xFF);                   //customer id 1   
            TempArr[85] = (byte)((config_ini_file.File_ReadHex(IniCommon.config_node[12], IniCommon.ui_config_customer_id_table[TempArr[6] | (TempArr[7] << 8) & 0xff00], chip_core_config_path) >> 8) & 0xFF);    //customer id 2   
            TempArr[86] = (byte)((config_ini_file.File_ReadHex(IniCommon.config_node[12], IniCommon.ui_config_customer_id_table[TempArr[6] | (TempArr[7] << 8) & 0xff00], chip_core_config_path) >> 16) & 0xFF);   //customer id 3  
            TempArr[87] = (byte)((config_ini_file.File_ReadHex(IniCommon.config_node[12], IniCommon.ui_config_customer_id_table[TempArr[6] | (TempArr[7] << 8) & 0xff00], chip_core_config_path) >> 24) & 0xFF);   //customer id 4  

            // The customer id address goes into bytes 88 to 91, low byte first.
            TempArr[88] = (byte)(config_ini_file.File_ReadHex(IniCommon.config_node[13], IniCommon.ui_config_addr_customer_id_table[TempArr[6] | (TempArr[7] << 8) & 0xff00], chip_core_config_path) & 0xFF);                   //customer addr id 1 
            TempArr[89] = (byte)((config_ini_file.File_ReadHex(IniCommon.config_node[13], IniCommon.ui_config_addr_customer_id_table[TempArr[6] | (TempArr[7] << 8) & 0xff00], chip_core_config_path) >> 8) & 0xFF);    //customer addr id 2 
            TempArr[90] = (byte)((config_ini_file.File_ReadHex(IniCommon.config_node[13], IniCommon.ui_config_addr_customer_id_table[TempArr[6] | (TempArr[7] << 8) & 0xff00], chip_core_config_path) >> 16) & 0xFF);   //customer addr id 3 
            TempArr[91] = (byte)((config_ini_file.File_ReadHex(IniCommon.config_node[13], IniCommon.ui_config_addr_customer_id_table[TempArr[6] | (TempArr[7] << 8) & 0xff00], chip_core_config_path) >> 24) & 0xFF);   //customer addr id 4 

            // Byte 92 keeps only bit 0 of a system setting in config.cfg.
            TempArr[92] = (byte)(config_ini_file.File_ReadHex(IniCommon.config_node[5], IniCommon.ui_setting_config_system_table[5], config_path) & 0x01);                           //fpe flag

            // Byte 256 holds the low byte of the state count, and bytes from 257 onward hold the
            // state codes in run order.
            TempArr[256] = (byte)(WorkModeTable.Length & 0xFF);
            for (i = 0; i < WorkModeTable.Length; i++)
            {
                TempArr[256 + 1 + i] = (byte)WorkModeTable[i];
            }

            //计算CRC
            uint temp_crc = CRC32(TempArr, 0, Len);

            //写入参数
            if (!ProcessDownload.GetFile(TYPE_DOWNLOADE_FILE_INDEX.FLASH_FILE_CMD, temp_crc, TempArr))
            {
                // The CRC covers the whole block, count and states included. False here means
                // BurnInterface refused the block.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 设置表中各个Flash文件的加载地址
        /// </summary>
        /// <param name="Index">Flash文件索引</param>
        /// <param name="filelen"></param>
        /// <returns></returns>
        public bool StructureTable(TYPE_DOWNLOADE_FILE_INDEX Index, int filelen)
        {
            //Index not in Nvr or Driver or Short or Code
            if (Index < TYPE_DOWNLOADE_FILE_INDEX.FLASH_FILE_NVR || Index >= TYPE_DOWNLOADE_FILE_INDEX.FLASH_FILE_TABLE)
            {
                // Records where the next flash image starts. table holds four 32-bit little-endian
                // start offsets, one for each image kind from FLASH_FILE_NVR up to but not
                // including FLASH_FILE_TABLE, and placing an image writes the start of the one
                // after it. Kinds outside that range are refused.
                return false;
            }

            // Converts the kind to its slot, with 0 for FLASH_FILE_NVR.
            int table_index = (int)Index - (int)(TYPE_DOWNLOADE_FILE_INDEX.FLASH_FILE_NVR);
            // BitConverter follows the machine byte order, which is little-endian on Windows x86
            // and x64 and matches how the next offset is written below.
            int offset = BitConverter.ToInt32(table, table_index * 4);
            // An entry made of four 0xFF bytes reads as -1, meaning the previous image has not
            // been placed. Images must therefore be placed in slot order, and GetDownloadFile
            // calls them in the order NVR, driver, short, code.
            if (offset == -1)
            {
                return false;
            }

            // A zero length resets this image's own start to 0. The next start is still computed
            // from the offset read above, so it equals that old start.
            if (filelen == 0)
            {
                table[table_index * 4 + 0] = 0x00;
                table[table_index * 4 + 1] = 0x00;
                table[table_index * 4 + 2] = 0x00;
                table[table_index * 4 + 3] = 0x00;
            }

            // Rounds the length up to whole 4096-byte blocks. A start of 8192 with 5000 bytes
            // takes two blocks, so the next image starts at 16384.
            offset += (filelen + 4095) / 4096 * 4096;
            // Starts at or beyond 4 MiB (256 × 16 × 1024 = 4194304 bytes) are refused, and the
            // next entry is left unchanged.
            if ((uint)offset >= (256 * 16 * 1024)) //超出范围
            {
                return false;
            }

            // Placing FLASH_FILE_CODE writes no next offset. Its computed end is only checked
            // against the range limit.
            if (Index != TYPE_DOWNLOADE_FILE_INDEX.FLASH_FILE_CODE)
            {
                table[(table_index + 1) * 4 + 0] = (byte)(offset & 0xFF);
                table[(table_index + 1) * 4 + 1] = (byte)((offset >> 8) & 0xFF);
                table[(table_index + 1) * 4 + 2] = (byte)((offset >> 16) & 0xFF);
                table[(table_index + 1) * 4 + 3] = (byte)((offset >> 24) & 0xFF);
            }
            return true;
        }

        /// <summary>
        /// 准备烧录nvr数据集合
        /// </summary>
        /// <returns></returns>
        public bool GetNvr()
        {
            // The NVR image is the bin_file_nvr_len bytes that follow the 16-byte header, so
            // BinFileCheck must have set that length for this same file.
            string bin_file_path = comboBox_load_bin_file.Text;
            if (!File.Exists(bin_file_path))
            {
                return false;
            }

            byte[] NvrBuf = new byte[bin_file_nvr_len];
            byte[] BinBuf = File.ReadAllBytes(bin_file_path);
            // A file shorter than 16 + bin_file_nvr_len makes Array.Copy throw, which
            // start_dawnload catches and reports.
            Array.Copy(BinBuf, 16, NvrBuf, 0, NvrBuf.Length);

            //计算CRC
            uint temp_crc = CRC32(NvrBuf, 0, (uint)NvrBuf.Length);
            //写入Nvr
            if (!ProcessDownload.GetFile(TYPE_DOWNLOADE_FILE_INDEX.FLASH_FILE_NVR, temp_crc, NvrBuf))
            {
                return false;
            }
            // The table reserves a fixed 8 KiB for the NVR image whatever its real size, so 1536
            // bytes still move the next start by 8192.
            if (!StructureTable(TYPE_DOWNLOADE_FILE_INDEX.FLASH_FILE_NVR, 8 * 1024))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 准备烧录driver数据集合
        /// </summary>
        /// <param name="Type"></param>
        /// <returns></returns>
        public bool GetDriver(TYPE_DOWNLOADE Type)
        {
            config_ini_file.File_ReadString(IniCommon.config_node[4], IniCommon.ui_config_table[0], config_path);
            // The path is Driver\<core>\<series>\<series>_driver.bin under the program folder. A
            // missing file is reported here and returns false.
            string path = Application.StartupPath + @"\Driver\" + config_chip_core + @"\" + comboBox_chip_series_sel.Text + @"\" + comboBox_chip_series_sel.Text + @"_driver.bin";
            if (!File.Exists(path))
            {
                TextPrint("找不到Driver\r\n");
                return false;
            }

            byte[] buff = File.ReadAllBytes(path);
            int Len = buff.Length;

            //计算CRC
            uint temp_crc = CRC32(buff, 0, (uint)Len);
            // On the DAP path the driver goes to a RAM slot and gets no flash table entry.
            // Otherwise it is handed over as a flash image and placed in the table by its real
            // length.
            if (Type == TYPE_DOWNLOADE.DAP)
            {
                //写入Driver 到DAP -RAM地址
                if (!ProcessDownload.GetFile(TYPE_DOWNLOADE_FILE_INDEX.DAP_FILE_DRIVER, temp_crc, buff))
                {
                    return false;
                }
            }
            else
            {
                //写入Driver 到DVP--Flash地址
                if (!ProcessDownload.GetFile(TYPE_DOWNLOADE_FILE_INDEX.FLASH_FILE_DRIVER, temp_crc, buff))
                {
                    return false;
                }
                if (!StructureTable(TYPE_DOWNLOADE_FILE_INDEX.FLASH_FILE_DRIVER, Len))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 准备烧录code 数据集合
        /// </summary>
        /// <param name="Type"></param>
        /// <returns></returns>
        public bool GetCode(TYPE_DOWNLOADE Type)
        {
            config_ini_file.File_ReadString(IniCommon.config_node[4], IniCommon.ui_config_table[0], config_path);
            // Code is everything after the header and the NVR block. A 20000-byte file with a
            // 1536-byte NVR block gives 20000 − 1552 = 18448 code bytes, starting at offset 1552.
            string bin_file_path = comboBox_load_bin_file.Text;
            if (!File.Exists(bin_file_path))
            {
                return false;
            }

            byte[] CodeBuf;
            byte[] BinBuf = File.ReadAllBytes(bin_file_path);
            // If the file is shorter than header plus NVR, Len is negative and the array
            // allocation throws, which start_dawnload reports.
            int Len = (BinBuf.Length - (bin_file_nvr_len + 16));
            CodeBuf = new byte[Len];
            Array.Copy(BinBuf, (bin_file_nvr_len + 16), CodeBuf, 0, Len);

            //计算CRC
            uint temp_crc = CRC32(CodeBuf, 0, (uint)Len);

            //计算Flash中app的CRC
            uint check_crc = 0;
            // The displayed checksum covers NVR and code together, the same range BinFileCheck
            // shows. temp_crc above covers the code alone and is handed over with the image.
            if (GetCurChipID() == (uint)TYPE_ENUM_CHIP_ID.CHIP_ID_TS32FX)
            {
                check_crc = CRC32(BinBuf, 16, (uint)(BinBuf.Length - 16 - 32));
            }
            else
            {
                check_crc = CRC32(BinBuf, 16, (uint)(BinBuf.Length - 16));
            }

            label_check_sel.Text = check_crc.ToString("X8");
            label_check_sel.ForeColor = Color.FromArgb(227, 23, 13);

            //写入Code到DAP -RAM地址
            if (Type == TYPE_DOWNLOADE.DAP)
            {
                // DAP path: the code goes to a RAM slot and gets no table entry.
                if (!ProcessDownload.GetFile(TYPE_DOWNLOADE_FILE_INDEX.DAP_FILE_CODE, temp_crc, CodeBuf))
                {
                    return false;
                }
            }
            else
            {
                //写入Code到DVP--Flash地址
                if (!ProcessDownload.GetFile(TYPE_DOWNLOADE_FILE_INDEX.FLASH_FILE_CODE, temp_crc, CodeBuf))
                {
                    return false;
                }
                // On the flash path the code's real length is checked against the range limit in
                // the table.
                if (!StructureTable(TYPE_DOWNLOADE_FILE_INDEX.FLASH_FILE_CODE, Len))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 准备烧录short 数据集合
        /// </summary>
        /// <returns></returns>
        public bool GetShort()
        {
            config_ini_file.File_ReadString(IniCommon.config_node[4], IniCommon.ui_config_table[1], config_path);
            // Unlike the driver, the short image is named after the selected model rather than the
            // series, so each model needs its own file. A missing file returns false without its
            // own message, and GetDownloadFile prints one.
            string path = Application.StartupPath + @"\Driver\" + config_chip_core + @"\" + comboBox_chip_series_sel.Text + @"\" + comboBox_chip_sel.Text + @"_short.bin";
            if (!File.Exists(path))
            {
                return false;
            }

            byte[] buff = File.ReadAllBytes(path);
            int Len = buff.Length;

            //计算SHORT CRC
            uint temp_crc = CRC32(buff, 0, (uint)Len);
            //写入SHORT
            if (!ProcessDownload.GetFile(TYPE_DOWNLOADE_FILE_INDEX.FLASH_FILE_SHORT, temp_crc, buff))
            {
                return false;
            }
            // The short image is placed by its real length, rounded up to 4096-byte blocks.
            if (!StructureTable(TYPE_DOWNLOADE_FILE_INDEX.FLASH_FILE_SHORT, Len))
            {
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// 准备烧录Table表集合
        /// </summary>
        /// <returns></returns>
        public bool GetTable()
        {
            //判断头文件中是否有缺失的文件
            for (int i = 0; i < 4; i++)
            {
                // All four start offsets must be set. An entry still reading -1 means an image was
                // not placed, and the table is not sent. The table is a field and is never reset,
                // so each run recomputes the following entries over the values left by earlier
                // runs.
                int offset = BitConverter.ToInt32(table, i * 4);
                if (offset == -1)
                {
                    return false;
                }
            }

            //计算table CRC
            uint temp_crc = CRC32(table, 0, 4 * 4);
            //写入table
            if (!ProcessDownload.GetFile(TYPE_DOWNLOADE_FILE_INDEX.FLASH_FILE_TABLE, temp_crc, table))
            {
                // The table travels with a CRC over its 16 bytes.
                return false;
            }

            return true;
        }

        /// <summary>
        /// 准备烧录APP bin
        /// </summary>
        /// <returns></returns>
        public bool GetApp()
        {
            // The boot upgrade image is the whole selected file, with no header split, and is
            // checksummed as a unit.
            string path = comboBox_BootBin.Text;
            if (!File.Exists(path))
            {
                TextPrint("打开升级文件失败\r\n");
                return false;
            }
            byte[] buff = File.ReadAllBytes(path);
            int Len = buff.Length;
            //计算CRC
            uint temp_crc = CRC32(buff, 0, (uint)Len);
            //写入升级文件
            if (!ProcessDownload.GetFile(TYPE_DOWNLOADE_FILE_INDEX.BOOT_FILE_DRIVER, temp_crc, buff))
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// 获取一个工作状态的文件集合
        /// </summary>
        /// <param name="Type"></param>
        /// <returns></returns>
        public bool GetDownloadFile(TYPE_DOWNLOADE Type)
        {
            // DAP gathers only the driver and code, into RAM slots. Custom gathers the command
            // block and the flash images in table order. BOOT gathers the upgrade image. Each
            // failing step prints which part failed and stops the sequence.
            if (Type == TYPE_DOWNLOADE.DAP)
            {
                if (!GetDriver(Type))
                {
                    TextPrint("DAP Get Driver error！\r\n");
                    return false;
                }
                if (!GetCode(Type))
                {
                    TextPrint("DAP Get Code error！\r\n");
                    return false;
                }
            }
            if (Type == TYPE_DOWNLOADE.Custom)
            {
                // Mode 3 skips the command block.
                if (comboBox_OfflineModeSelect.SelectedIndex!= 3)
                {
                    if (!GetCmd())
                    {
                        TextPrint("Custom Get Cmd error！\r\n");
                        return false;
                    }
                }

                // Mode 2 sends only the command block. Every other mode adds NVR, driver, short
                // and code, then the table, whose offsets those four have just filled.
                if (comboBox_OfflineModeSelect.SelectedIndex != 2)
                {
                    if (!GetNvr())
                    {
                        TextPrint("Custom Get Nvr error！\r\n");
                        return false;
                    }
                    if (!GetDriver(Type))
                    {
                        TextPrint("Custom Get Driver error！\r\n");
                        return false;
                    }
                    if (!GetShort())
                    {
                        TextPrint("Custom Get Short error！\r\n");
                        return false;
                    }
                    if (!GetCode(Type))
                    {
                        TextPrint("Custom Get Code error！\r\n");
                        return false;
                    }
                    if (!GetTable())
                    {
                        TextPrint("Custom Get Table error！\r\n");
                        return false;
                    }
                }
            }
            if (Type == TYPE_DOWNLOADE.BOOT)
            {
                if (!GetApp())
                {
                    TextPrint("Boot Get App error！\r\n");
                    return false;
                }
            }
            // Any other type, such as a version read, gathers nothing and succeeds.
            return true;
        }

        /// <summary>
        /// 设置工作状态
        /// </summary>
        /// <param name="cnt"></param>
        public void SetWorkModeTable(int cnt)
        {
            // Chooses the state sequence by core, then by chip id, then by cnt, the download mode
            // setting read in GetCmd. A cnt outside 0 to 5 leaves WorkModeTable as it was. If it
            // was never set, GetCmd's use of it throws, and start_dawnload reports that.
            config_ini_file.File_ReadString(IniCommon.config_node[4], IniCommon.ui_config_table[0], config_path);

            // Cortex-M0 chips are split into CHIP_ID_TS32FX, CHIP_ID_JS32L011, a group of five
            // ids, and all the rest.
            if (TYPE_ENUM_CHIP_CORE.CHIP_CORE_CORTEX_M0 == GetCurChipCore())
            {
                // Also matches CHIP_ID_JSH300X, which has the same value.
                if ((uint)TYPE_ENUM_CHIP_ID.CHIP_ID_TS32FX == GetCurChipID())
                {
                    switch (cnt)
                    {
                        // Full job: check the chip, erase NVR by command, reset, load the short
                        // and driver images, then erase, program and verify flash, and finally
                        // erase, program and verify NVR.
                        case 0:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CMD_NVR_CHIP_SEASE ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_RESET ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_SHORT ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_DRIVER ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_SEASE ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_PROGRAM ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_VERIFY ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_CHIP_SEASE,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_PROGRAM ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_VERIFY ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS ,
                            };
                            break;
                        // Same as case 0 without the short download.
                        case 1:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CMD_NVR_CHIP_SEASE ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_RESET ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_DRIVER ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_SEASE ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_PROGRAM ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_VERIFY ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_CHIP_SEASE ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_PROGRAM ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_VERIFY ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS
                            };
                            break;
                        // Single-line serial upgrade only.
                        case 2:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SINGLE_LINE_UPGRADE ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SINGLE_LINE_SUCCESS ,
                            };
                            break;
                        // A flash empty check after the driver is loaded.
                        case 3:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_DRIVER ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_EMPTY_CHECK ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS
                            };
                            break;
                        // NVR erase by command only.
                        case 4:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CMD_NVR_CHIP_SEASE ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS
                            };
                            break;
                        // Reads the CRC16 that the chip computes over its flash.
                        case 5:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_READ_CHIP_CRC16 ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS
                            };
                            break;
                    }
                }
                else if ((uint)TYPE_ENUM_CHIP_ID.CHIP_ID_JS32L011 == GetCurChipID())
                {
                    // For CHIP_ID_JS32L011, NVR is programmed right after flash verify without a
                    // separate NVR erase, and the chip is reset and the driver loaded again before
                    // NVR verify.
                    switch (cnt)
                    {
                        case 0:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CMD_NVR_CHIP_SEASE,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_RESET,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_SHORT,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_DRIVER,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_SEASE,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_PROGRAM,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_VERIFY,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_PROGRAM,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_RESET,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_DRIVER,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_VERIFY,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS
                            };
                            break;
                        // Same as case 0 without the short download.
                        case 1:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CMD_NVR_CHIP_SEASE,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_RESET,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_DRIVER,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_SEASE,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_PROGRAM,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_VERIFY,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_PROGRAM,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_RESET,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_DRIVER,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_VERIFY,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS
                            };
                            break;
                        case 2:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SINGLE_LINE_UPGRADE,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SINGLE_LINE_SUCCESS,
                            };
                            break;
                        // An empty check followed by an NVR verify.
                        case 3:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_DRIVER,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_EMPTY_CHECK,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_VERIFY,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS
                            };
                            break;
                        // Erases flash and programs NVR without programming flash, then resets and
                        // reloads the driver before verifying NVR.
                        case 4:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CMD_NVR_CHIP_SEASE,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_RESET,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_DRIVER,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_SEASE,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_PROGRAM,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_RESET,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_DRIVER,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_VERIFY,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS,
                            };
                            break;
                        case 5:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_READ_CHIP_CRC16 ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS
                            };
                            break;
                    }
                }
                else if (((uint)TYPE_ENUM_CHIP_ID.CHIP_ID_JS32L010 == GetCurChipID()) || ((uint)TYPE_ENUM_CHIP_ID.CHIP_ID_JS32T030 == GetCurChipID()) ||
                         ((uint)TYPE_ENUM_CHIP_ID.CHIP_ID_JS32T031 == GetCurChipID()) || ((uint)TYPE_ENUM_CHIP_ID.CHIP_ID_JS32T030_1 == GetCurChipID()) ||
                         ((uint)TYPE_ENUM_CHIP_ID.CHIP_ID_JS32T0C0 == GetCurChipID()))
                {
                    // For this group of ids, NVR is erased, programmed and verified before flash
                    // is programmed.
                    switch (cnt)
                    {
                        case 0:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CMD_NVR_CHIP_SEASE  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_RESET  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_SHORT  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_DRIVER  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_SEASE  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_CHIP_SEASE  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_PROGRAM  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_VERIFY  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_PROGRAM  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_VERIFY  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS  ,
                            };
                            break;
                        case 1:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CMD_NVR_CHIP_SEASE  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_RESET  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_DRIVER  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_SEASE  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_CHIP_SEASE  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_PROGRAM  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_VERIFY  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_PROGRAM  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_VERIFY  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS  ,
                            };
                            break;
                        // Ends with WORK_STATUS_SUCCESS rather than the single-line success state
                        // used in the two branches above.
                        case 2:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SINGLE_LINE_UPGRADE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS,
                            };
                            break;
                        case 3:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE ,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID  ,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_DRIVER  ,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_EMPTY_CHECK  ,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS ,
                            };
                            break;
                        case 4:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CMD_NVR_CHIP_SEASE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS,
                            };
                            break;
                        case 5:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_READ_CHIP_CRC16,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS,
                            };
                            break;
                    }
                }
                else
                {
                    // The remaining Cortex-M0 ids use the same sequences as the group above.
                    switch (cnt)
                    {
                        case 0:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CMD_NVR_CHIP_SEASE  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_RESET  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_SHORT  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_DRIVER  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_SEASE  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_CHIP_SEASE  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_PROGRAM  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_VERIFY  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_PROGRAM  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_VERIFY  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS  ,
                            };
                            break;
                        case 1:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CMD_NVR_CHIP_SEASE  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_RESET  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_DRIVER  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_SEASE  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_CHIP_SEASE  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_PROGRAM  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_VERIFY  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_PROGRAM  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_VERIFY  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS  ,
                            };
                            break;
                        case 2:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SINGLE_LINE_UPGRADE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS,
                            };
                            break;
                        case 3:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE ,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID  ,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_DRIVER  ,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_EMPTY_CHECK  ,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS ,
                            };
                            break;
                        case 4:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CMD_NVR_CHIP_SEASE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS,
                            };
                            break;
                        case 5:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_READ_CHIP_CRC16,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS,
                            };
                            break;
                    }
                }
            }
            else if(TYPE_ENUM_CHIP_CORE.CHIP_CORE_C51 == GetCurChipCore())
            {
                // The CHIP_ID_JS8L810 sequences load no short or driver image.
                if ((uint)TYPE_ENUM_CHIP_ID.CHIP_ID_JS8L810 == GetCurChipID())
                {
                    switch (cnt)
                    {
                        case 0:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CMD_NVR_CHIP_SEASE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_RESET,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_SEASE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_PROGRAM,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_VERIFY,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_PROGRAM,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_VERIFY,

                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS
                            };
                            break;
                        case 1:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CMD_NVR_CHIP_SEASE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_RESET,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_SEASE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_PROGRAM,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_VERIFY,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_PROGRAM,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_VERIFY,

                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS
                            };
                            break;
                        case 2:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SINGLE_LINE_UPGRADE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS,
                            };
                            break;
                        // Empty check without a driver load.
                        case 3:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_EMPTY_CHECK,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS
                            };
                            break;
                        case 4:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CMD_NVR_CHIP_SEASE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS,
                            };
                            break;
                        case 5:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_READ_CHIP_CRC16,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS,
                            };
                            break;
                    }
                }
                else
                {
                    // Other C51 chips use the same sequences as the generic Cortex-M0 branch.
                    switch (cnt)
                    {
                        case 0:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CMD_NVR_CHIP_SEASE ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_RESET ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_SHORT ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_DRIVER ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_SEASE ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_CHIP_SEASE  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_PROGRAM  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_VERIFY  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_PROGRAM  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_VERIFY  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS  ,
                            };
                            break;
                        case 1:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CMD_NVR_CHIP_SEASE  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_RESET  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_DRIVER  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_SEASE  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_CHIP_SEASE  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_PROGRAM  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_VERIFY  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_PROGRAM  ,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_VERIFY  ,
                             
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS  ,
                            };
                            break;
                        case 2:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SINGLE_LINE_UPGRADE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS,
                            };
                            break;
                        case 3:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE ,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID  ,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_DRIVER  ,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_EMPTY_CHECK  ,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS ,
                            };
                            break;
                        case 4:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CMD_NVR_CHIP_SEASE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS,
                            };
                            break;
                        case 5:
                            WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_READ_CHIP_CRC16,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS,
                            };
                            break;
                    }
                }
 
            }
            else
            {
                // Cores other than Cortex-M0 and C51, including a chip_core_type of -1 from an
                // unknown core name, use the generic sequences.
                switch (cnt)
                {
                    case 0:
                        WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CMD_NVR_CHIP_SEASE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_RESET,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_SHORT,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_DRIVER,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_SEASE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_CHIP_SEASE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_PROGRAM,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_VERIFY,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_PROGRAM,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_VERIFY,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS
                            };
                    break;
                    case 1:
                        WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CMD_NVR_CHIP_SEASE,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_RESET,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_DRIVER,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_SEASE,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_CHIP_SEASE,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_PROGRAM,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_NVR_VERIFY,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_PROGRAM,
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_VERIFY,
                                
                                TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS
                            };

                    break;
                    case 2:
                    WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                        {
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SINGLE_LINE_UPGRADE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS,
                        };
                        break;
                    case 3:
                        WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_DOWNLOAD_DRIVER,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHIP_EMPTY_CHECK,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS
                            };
                        break;
                    case 4:
                        WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CMD_NVR_CHIP_SEASE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS,
                            };
                        break;
                    case 5:
                        WorkModeTable = new TYPE_ENUM_PROGRAMMER_WORK_STATUS[]
                            {
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ONLINE,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_CHECK_CHIP_ID,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_READ_CHIP_CRC16,
                                 TYPE_ENUM_PROGRAMMER_WORK_STATUS.WORK_STATUS_SUCCESS,
                            };
                        break;
                }
            }
        }

        /// <summary>
        /// 量产次数初始化
        /// </summary>
        public void ProduceCount_Init()
        {
            // A SettingFrom is created with 0 only to read its num, which becomes the count shown
            // and sent. The instance is kept in fm for GetCmd and for the next dialog.
            fm = new SettingFrom(0);
            ProduceCount = fm.num;
            // 0 means no limit and is shown as unlimited.
            if (ProduceCount == 0)
            {
                label_DownloadCnt.Text = "无限次";
            }
            else
            {
                label_DownloadCnt.Text = ProduceCount.ToString();
            }
        }

        /// <summary>
        /// 烧录开始
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSend_Click(object sender, EventArgs e)
        {
            // The work type is handed to BurnInterface first, even when the checks below then stop
            // the click.
            if (comboBox_OfflineModeSelect.SelectedIndex == 0 && Versions)
            {
                ProcessDownload.GetDownloadeWorkStatus(TYPE_DOWNLOADE.DAP);
            }
            else
            {
                ProcessDownload.GetDownloadeWorkStatus(TYPE_DOWNLOADE.Custom);
            }

            //烧录设备状态查询
            if (!selectBurn.IsOpen)
            {
                // Without a connected device nothing is checked or started.
                TextPrint("设备未链接，无法下载！请检查设备是否正常链接！\r\n");
                return;
            }
            // A click here always means a normal download, so any leftover boot flag is cleared.
            BootUpgradeStatu = false;

            //Bin文件查询
            if (!BinFileCheck(comboBox_load_bin_file.Text))
            {
                // The file is checked again on every click, so its header and checksum are
                // compared with the current chip selection.
                TextPrint("选择的bin文件格式错误！\r\n");
                MessageBox.Show("选择的bin文件格式错误！", "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                return;
            }

            //开始OR取消设置
            if (dowload_idle_status)
            {
                // From idle: lock the UI, reset progress and switch to the cancel state before
                // starting. If start_dawnload fails, nothing was started and the idle state is
                // restored.
                ControlDisable();          //失能烧录状态选择
                progressBar_course.Value = 0; //烧录进度条清空
                dowload_idle_status = false;       //烧录状态
                buttonSend.Text = "取消";
                if (!start_dawnload())//启动烧录
                {
                    ControlEnable();
                    dowload_idle_status = true;
                    buttonSend.Text = "下载";
                }
            }
            else
            {
                // While running: the UI is restored first, and the running job is then cancelled
                // through BurnInterface.
                ControlEnable();        //使能烧录状态选择
                progressBar_course.Value = 0; //烧录进度条
                dowload_idle_status = true;      //烧录
                buttonSend.Text = "下载";  //烧录
                cancel_dawnload();
            }
        }

        /// <summary>
        /// 加载Bin文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_load_file_Click(object sender, EventArgs e)  //选择下载文件操作
        {
            OpenFileDialog open = new OpenFileDialog();   //打开文件对话框
            open.Filter = "BIN文件|*.bin";                //文件按过滤器键入：bin文件

            //打开*.bin文件，并进行检测
            if (open.ShowDialog() == DialogResult.OK)
            {
                // The chosen path is shown even when the check fails, but it is saved to
                // config.cfg and added to the list only when the check passes.
                comboBox_load_bin_file.Text = open.FileName;         //显示文件名
                if (!BinFileCheck(open.FileName))   //文件检测函数
                {
                    TextPrint("选择的bin文件格式错误！\r\n");
                    return;
                }
                TextPrint("选择bin文件成功！\r\n");
                //写入配置文件
                config_ini_file.File_WriteString(IniCommon.config_node[4], IniCommon.ui_config_table[4], open.FileName, config_path);

                //检查当前Bin文件是否已加入文件下拉列表
                if (!comboBox_load_bin_file.Items.Contains(comboBox_load_bin_file.Text))
                    comboBox_load_bin_file.Items.Add(comboBox_load_bin_file.Text);

            }
            else
            {
                TextPrint("选择bin文件失败！\r\n");
            }
        }

        /// <summary>
        /// 操作手册说明文档
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolStripMenuItem_help_Click(object sender, EventArgs e)
        {
            // The help document is looked for in the Help folder under the program folder.
            string help_path = dir + @"\Help\LORRAVIO-Link帮助文档.pdf";
            if (File.Exists(help_path))
            {
                {
                    try
                    {
                        // Process.Start with a document path relies on the shell to open it. Any
                        // exception is shown in a message box.
                        Process.Start(help_path);
                        TextPrint("打开help文件......\r\n");
                    }
                    catch (System.Exception error)
                    {
                        MessageBox.Show(error.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            else
            {
                MessageBox.Show("找不到help文件", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                TextPrint("打开help文件失败！\r\n");
            }
        }

        /// <summary>
        /// 芯片系列选择功能函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_chip_series_sel_SelectedIndexChanged(object sender, EventArgs e)
        {
            //写入存储芯片系列选择－配置文件中备份
            config_ini_file.File_WriteString(IniCommon.config_node[4], IniCommon.ui_config_table[0], comboBox_chip_series_sel.SelectedItem.ToString(), config_path);

            // Saves the chosen series, then rebuilds the model list from the core cfg and selects
            // the saved model, falling back to the first. It ends by storing the chip id for the
            // series, which BinFileCheck and SetWorkModeTable depend on.
            int Machine_sel_index = -1;                                                       //声明匹配变量
            //从配置文件中读入芯片类型节点
            string machine_index = IniCommon.config_node[1] + config_ini_file.File_ReadString(IniCommon.config_node[4], IniCommon.ui_config_table[0], config_path) + IniCommon.config_node[2];

            //读入 (从配置文件中按机型节点读取对应的芯片字符值)
            string first_chip_type = config_ini_file.File_ReadString(machine_index, IniCommon.ui_config_chip_sel_table[1], chip_core_config_path);

            // Models are listed from the series node of the core cfg: key 0 holds the count and
            // keys 1 onward hold the model names.
            comboBox_chip_sel.Items.Clear();//清空芯片选择下拉菜单
            string ChipType = config_ini_file.File_ReadString(IniCommon.config_node[4], IniCommon.ui_config_table[1], config_path);//从配置文件中读取芯片类型字符串
            //读取芯片列表ini文件
            string iniPath = IniCommon.config_node[1] + config_ini_file.File_ReadString(IniCommon.config_node[4], IniCommon.ui_config_table[0], config_path) + IniCommon.config_node[2];

            //读入配置文件中一个机型的芯片个数和对应的芯片型号
            int Chipcount = config_ini_file.File_ReadInteger(iniPath, IniCommon.ui_config_chip_sel_table[0], chip_core_config_path);
            string[] strArr = new string[Chipcount];
            for (int i = 0; i < Chipcount; i++)
            {
                strArr[i] = config_ini_file.File_ReadString(iniPath, IniCommon.ui_config_chip_sel_table[i + 1], chip_core_config_path);
            }

            //读入每个芯片型号同ChipType匹配的芯片型号填入对应的芯片型号选择下拉菜单
            if (strArr.Length != 0)
            {
                for (int i = 0; i < strArr.Length; i++)
                {
                    comboBox_chip_sel.Items.Add(strArr[i]);
                    // The saved model must match exactly, including case.
                    if (0 == String.Compare(ChipType, strArr[i], false))
                    {
                        Machine_sel_index = i;
                    }
                }
            }

            //当芯片型号下拉菜单中芯片系列不能和配置对应，则用第一个芯片型号去改写配置文件当中对应的芯片型号
            if (-1 == Machine_sel_index)
            {
                // With no match, the first model is selected and the name under key 1, the same
                // entry shown first, is saved.
                Machine_sel_index = 0;
                config_ini_file.File_WriteString(IniCommon.config_node[4], IniCommon.ui_config_table[1], first_chip_type, config_path);
            }
            // Setting SelectedIndex raises comboBox_chip_sel_SelectedIndexChanged, which saves the
            // model once more.
            comboBox_chip_sel.SelectedIndex = Machine_sel_index;

            // Uses the same 1-based series lookup as init_combobox_chip_core.
            int index = comboBox_chip_series_sel.Items.IndexOf(comboBox_chip_series_sel.Text);
            index++;
            uint chip_id = (uint)config_ini_file.File_ReadHex(IniCommon.config_node[10], IniCommon.ui_config_chip_flag_table[index], chip_core_config_path);
            SetCurChipId(chip_id);
        }

        /// <summary>
        /// 芯片型号选择功能函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_chip_sel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Saves the chosen model so that the series handler can select it again.
            config_ini_file.File_WriteString(IniCommon.config_node[4], IniCommon.ui_config_table[1], comboBox_chip_sel.SelectedItem.ToString(), config_path);
        }

        /// <summary>
        /// 烧录协议选择功能函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_protocol_sel_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 固件文件选择界面交互函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_load_bin_file_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The path is saved before it is checked, so an invalid file is still remembered and
            // reloaded by config_ini.
            config_ini_file.File_WriteString(IniCommon.config_node[4], IniCommon.ui_config_table[4], comboBox_load_bin_file.Text, config_path);
            if (!BinFileCheck(comboBox_load_bin_file.Text))
            {
                TextPrint("选择的bin文件格式错误！\r\n");
                return;
            }
            TextPrint("选择bin文件成功！\r\n");
        }

        /// <summary>
        /// 芯片配置 弹窗
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolStripMenuItem_parameter_Click(object sender, EventArgs e)
        {
            // Both option dialogs need a file that passes BinFileCheck for the current chip.
            if (!BinFileCheck(comboBox_load_bin_file.Text))
            {
                TextPrint("所选的Bin文件不存在或Bin文件格式与所选的芯片型号不符！\r\n");
                return;
            }
            // JS32L011 has its own option dialog.
            if ((uint)TYPE_ENUM_CHIP_ID.CHIP_ID_JS32L011 == emain.GetCurChipID())
            {
                OptionForm myForm = new OptionForm(comboBox_load_bin_file.Text, Versions);
                myForm.StartPosition = FormStartPosition.CenterScreen;
                myForm.ShowDialog();
            }
            else
            {
                ParameterForm myForm = new ParameterForm(comboBox_load_bin_file.Text, Versions);
                myForm.StartPosition = FormStartPosition.CenterScreen;
                myForm.ShowDialog();
            }
        }

        /// <summary>
        /// 量产 功能设置弹窗
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolStripMenuItem_DownloadSet_Click(object sender, EventArgs e)
        {
            // The previous dialog's count is carried into a new dialog, whose UILabelText updates
            // the count label through ContPrint. ShowDialog blocks until the dialog closes.
            if (fm != null)
            {
                ProduceCount = fm.num;
            }
            fm = new SettingFrom(ProduceCount);
            fm.UILabelText += ContPrint;                             //烧录次数显示输出
            fm.StartPosition = FormStartPosition.CenterScreen; 
            fm.ShowDialog();
        }

        /// <summary>
        /// 开启固件文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_BootFileSet_Click(object sender, EventArgs e)
        {
            OpenFileDialog open = new OpenFileDialog();
            open.Filter = "BIN文件|*.bin";
            if (open.ShowDialog() == DialogResult.OK)
            {
                comboBox_BootBin.Text = open.FileName;
                if (!BootFileCheck(open.FileName))
                {
                    TextPrint("选择的底板更新文件格式错误！\r\n");
                }
                else
                {
                    TextPrint("选择底板程序文件成功！\r\n");
                }

                // Unlike the bin file, the boot file path is added to the list even when
                // BootFileCheck fails. button_Update_Click checks it again before any upgrade.
                if (!comboBox_BootBin.Items.Contains(comboBox_BootBin.Text))
                    comboBox_BootBin.Items.Add(comboBox_BootBin.Text);
            }
            else
            {
                TextPrint("选择bin文件失败！\r\n");
            }
        }

        /// <summary>
        /// 开始固件升级
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Update_Click(object sender, EventArgs e)
        {
            // The file is checked before the work type is set or the device is tested.
            if (!BootFileCheck(comboBox_BootBin.Text))
            {
                MessageBox.Show("选择固件升级Bin文件格式错误！\r\n请重新选择！","提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                return;
            }
            // Sets the work type for the upgrade; a missing device below still stops the click
            // after this call.
            ProcessDownload.GetDownloadeWorkStatus(TYPE_DOWNLOADE.BOOT); //设置工作状态为固件升级状态

            //烧录设备状态查询
            if (!selectBurn.IsOpen)
            {
                TextPrint("设备未链接，无法下载！请检查设备是否正常链接！\r\n");
                return;
            }

            //烧录下载控制操作
            progressBar_course.Value = 0;                //烧录进度条初始化
            // The flag must be set before ControlDisable, which reads it to disable the download
            // button, and before start_dawnload, which reads it to gather the boot image.
            BootUpgradeStatu = true;
            ControlDisable();             //烧录使能控制
            if (!start_dawnload())
            {
                // If no thread was started, the controls are enabled again.
                ControlEnable();
            }
        }

        /// <summary>
        /// 清空消息框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_ClearText_Click(object sender, EventArgs e)
        {
            // Clears the whole log; save is refused afterwards until new text arrives.
            textBox_InputMessage.Text = null;               //清空当前所有文字显示
        }

        /// <summary>
        /// 保存信息框中内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_SaveText_Click(object sender, EventArgs e)
        {
            // An empty log shows a notice, and nothing is written.
            if (textBox_InputMessage.Text == string.Empty)                              //判断有无烧录文本输出
            {
                MessageBox.Show("信息框无信息！", "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);   //保存操作提示
                return;
            }
            SaveFileDialog save = new SaveFileDialog();                                 //保存文件对话框
            save.RestoreDirectory = true;                                               //保存最近使用的文件的目录
            save.Filter = "TEXT文件|*.txt";                         //保存文件类型：*.txt
            if (save.ShowDialog() == DialogResult.OK && save.FileName.Length > 0)       //确定现实保存文件对话框
            {
                string fileName = save.FileName;         //获取文件文件名面
                // StreamWriter given only a path writes UTF-8 and replaces an existing file.
                StreamWriter sw = new StreamWriter(fileName);       //文件输出流绑定：文件流
                sw.Write(textBox_InputMessage.Text);                //文件输出流写入：文本信息
                sw.Close();
                TextPrint("数据保存成功！\r\n");
            }
        }

        /// <summary>
        /// 固件文件下拉菜单交互函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_BootBin_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only reports a bad file; the list and config.cfg are left as they are.
            if (!BootFileCheck(comboBox_BootBin.Text))
            {
                TextPrint("选择的底板升级文件格式错误！\r\n");
            }
        }

        /// <summary>
        /// 下载方式选择下拉菜单交互函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_OfflineModeSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The saved index is the one config_ini selects at the next start of the development
            // build.
            config_ini_file.File_WriteString(IniCommon.config_node[4], IniCommon.ui_config_table[8], comboBox_OfflineModeSelect.SelectedIndex.ToString(), config_path);
        }

        /// <summary>
        /// 获取固件版本函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_GetVersions_Click(object sender, EventArgs e)
        {
            // The version read does not check for a device here and leaves the controls enabled.
            // The result arrives through VersionPrint.
            ProcessDownload.GetDownloadeWorkStatus(TYPE_DOWNLOADE.Version);
            DownloadThread = new Thread(ProcessDownload.Download);  //开启线程下载
            DownloadThread.Start();
        }

        /// <summary>
        /// 文本框选择无反应的接口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Marking every key as handled keeps typed text out of these boxes, so their values
            // come only from their lists.
            e.Handled = true;
        }

        /// <summary>
        /// 鼠标选择下拉列表功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_MouseDown(object sender, MouseEventArgs e)
        {
            // Opens the list on a click for the three boxes named below. The sender must be a
            // ComboBox, or the cast throws.
            ComboBox comType = (ComboBox)sender;
            switch (comType.Name)
            {
                case "comboBox_chip_series_sel":
                    comboBox_chip_series_sel.DroppedDown = true;
                    break;
                case "comboBox_chip_sel":
                    comboBox_chip_sel.DroppedDown = true;
                    break;
                case "comboBox_OfflineModeSelect":
                    comboBox_OfflineModeSelect.DroppedDown = true;
                    break;
            }

        }

        private void comboBox_MouseUp(object sender, MouseEventArgs e)
        {
            comboBox_chip_series_sel.Tag = false;
        }

        private void comboBox_GotFocus(object sender, EventArgs e)
        {
            comboBox_chip_series_sel.Tag = false;
        }

        private void comboBox_DropDowm(object sender, EventArgs e)
        {
            comboBox_chip_series_sel.Tag = false;
        }

        private void label26_Click(object sender, EventArgs e)
        {

        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // White form and menu backgrounds are set once the window loads.
            this.BackColor = Color.White;
            menuStrip1.BackColor = Color.White;
        }
        private void Label_FirmwareVersions_Click(object sender, EventArgs e)
        {

        }

        private void Label5_Click(object sender, EventArgs e)
        {

        }

        private void Label_chip_series_sel_Click(object sender, EventArgs e)
        {

        }

        private void GroupBox1_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Saves the core, points chip_core_config_path at
        /// Driver\&lt;core&gt;\&lt;core&gt;_config.cfg, rebuilds the series and model lists from
        /// that file and stores the chip id. Everything after the path assignment reads that file,
        /// so the path is set first.
        /// </summary>
        private void ComboBox_chip_core_sel_SelectedIndexChanged(object sender, EventArgs e)
        {
            config_ini_file.File_WriteString(IniCommon.config_node[4], IniCommon.ui_config_table[9], comboBox_chip_core_sel.Text, config_path);

            string core_str = comboBox_chip_core_sel.Text;
            chip_core_config_path = dir + @"\Driver\" + core_str + @"\" + core_str + @"_config.cfg";

            int Machine_series_index = -1;
            int Machine_sel_index = -1;

            //从驱动文件中读取芯片系列
            string[] strArr = config_ini_file.Get_ChipSeriesName(chip_core_config_path);

            //从驱动文件中读取芯片内核名称
            config_chip_core = config_ini_file.Get_ChipCore(chip_core_config_path);
            // The core name read from the file is converted by its position in chip_core_tab. A
            // name not in the table gives -1, which falls to the last branch of SetWorkModeTable.
            chip_core_type = (TYPE_ENUM_CHIP_CORE)chip_core_tab.ToList().IndexOf(config_chip_core);
            //从驱动文件中读取芯片系列节点
            string seriesNode = config_ini_file.File_ReadString(IniCommon.config_node[0], IniCommon.ui_config_chip_series_sel_table[1], chip_core_config_path);

            comboBox_chip_series_sel.Items.Clear();
            //从配置文件中读取芯片系列节点
            string series_machine_index = config_ini_file.File_ReadString(IniCommon.config_node[4], IniCommon.ui_config_table[0], config_path);

            // The saved series must match a listed name exactly for it to be selected.
            if (strArr.Length != 0)
            {
                for (int i = 0; i < strArr.Length; i++)
                {
                    comboBox_chip_series_sel.Items.Add(strArr[i]);
                    if (0 == String.Compare(series_machine_index, strArr[i], false))
                    {
                        Machine_series_index = i;
                    }
                }
            }

            // With no match, the first series is selected and the name under key 1 of the series
            // table is saved.
            if (-1 == Machine_series_index)
            {
                Machine_series_index = 0;
                config_ini_file.File_WriteString(IniCommon.config_node[4], IniCommon.ui_config_table[0], seriesNode, config_path);
            }

            // Assigning SelectedIndex raises comboBox_chip_series_sel_SelectedIndexChanged when
            // the index changes, and that handler already rebuilds the model list and the chip id.
            // The code below then does the same work again.
            comboBox_chip_series_sel.SelectedIndex = Machine_series_index;

            //读取芯片列表ini文件
            string iniPath = IniCommon.config_node[1] + config_ini_file.File_ReadString(IniCommon.config_node[4], IniCommon.ui_config_table[0], config_path) + IniCommon.config_node[2];

            string first_chip_type = config_ini_file.File_ReadString(iniPath, IniCommon.ui_config_chip_sel_table[1], chip_core_config_path);


            comboBox_chip_sel.Items.Clear();
            string ChipType = config_ini_file.File_ReadString(IniCommon.config_node[4], IniCommon.ui_config_table[1], config_path);
            //读取芯片列表ini文件
            string iniPath2 = IniCommon.config_node[1] + config_ini_file.File_ReadString(IniCommon.config_node[4], IniCommon.ui_config_table[0], config_path) + IniCommon.config_node[2];

            //读入芯片个数和芯片型号
            int Chipcount = config_ini_file.File_ReadInteger(iniPath2, IniCommon.ui_config_chip_sel_table[0], chip_core_config_path);
            string[] strArr2 = new string[Chipcount];
            for (int i = 0; i < Chipcount; i++)
            {
                strArr2[i] = config_ini_file.File_ReadString(iniPath2, IniCommon.ui_config_chip_sel_table[i + 1], chip_core_config_path);
            }

            if (strArr2.Length != 0)
            {
                for (int i = 0; i < strArr2.Length; i++)
                {
                    comboBox_chip_sel.Items.Add(strArr2[i]);
                    // Here the match is against the model box's current text, not the saved model
                    // name that the series handler uses.
                    if (0 == String.Compare(comboBox_chip_sel.Text, strArr2[i], false))
                    {
                        Machine_sel_index = i;
                    }
                }
            }
            if (-1 == Machine_sel_index)
            {
                Machine_sel_index = 0;
                config_ini_file.File_WriteString(IniCommon.config_node[4], IniCommon.ui_config_table[1], first_chip_type, config_path);
            }
            comboBox_chip_sel.SelectedIndex = Machine_sel_index;
            // The chip id is read again only when a series is shown.
            if ("" != comboBox_chip_series_sel.Text)
            {
                int index = comboBox_chip_series_sel.Items.IndexOf(comboBox_chip_series_sel.Text);
                index++;
                uint chip_id = (uint)config_ini_file.File_ReadHex(IniCommon.config_node[10], IniCommon.ui_config_chip_flag_table[index], chip_core_config_path);
                SetCurChipId(chip_id);
            }
        }

        private void progressBar_course_Click(object sender, EventArgs e)
        {

        }
    }
}
