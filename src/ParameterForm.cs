/*
 * Builds one check box for each *_enable key it is given, plus a text box for the check length.
 * When it opens, it reads each value from section config_node[9] of config.cfg; 保存 writes each one
 * back as 0 or 1, with the length as text, then closes. The layout is computed from the number of
 * keys, so subclasses can drop keys and the form shrinks to fit.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using JS_Visual_Programmer.Common;

namespace JS_Visual_Programmer
{
    /// <summary>
    /// Chip parameter dialog (芯片配置). It shows a check box for each *_enable key of the parameter
    /// section of config.cfg and a text box for the main code check length, loaded when it opens
    /// and written back by 保存.
    /// </summary>
    public class ParameterForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox_parameter;
        private System.Windows.Forms.CheckBox[] checkBox_enable;
        private System.Windows.Forms.Label label_check_length;
        private System.Windows.Forms.TextBox textBox_check_length;
        private System.Windows.Forms.Button button_save;
        private System.Windows.Forms.Button button_closs;

        static readonly string dir = Application.StartupPath;
        public static readonly string config_path = dir + @"\dll\config.cfg";
        public FileOperation update_cfg = new FileOperation();

        /// <summary>
        /// Labels for the keys of ui_setting_config_parameter_table, in the same order.
        /// </summary>
        private static readonly string[] parameter_text = { "代码保护", "BootLoader使能", "写主代码区", "主代码校验", "主代码校验长度：", "写NVR 0/1区", "复位引脚使能", "SWD_CLK上拉", "MAP使能", "超级模式" };
        private readonly string[] enable_keys;

        public ParameterForm(string bin_path, bool versions)
            : this(bin_path, versions, IniCommon.ui_setting_config_parameter_table)
        {
        }

        /// <summary>
        /// Shows the *_enable keys among parameter_keys, so a chip without some option leaves it out.
        /// </summary>
        protected ParameterForm(string bin_path, bool versions, string[] parameter_keys)
        {
            // Computed before InitializeComponent, which sizes the check box array and the layout
            // from it.
            enable_keys = parameter_keys.Where(key => key.EndsWith("_enable")).ToArray();
            InitializeComponent();
            this.Text = "芯片配置 - " + bin_path;
            /*参数读取*/
            for (int i = 0; i < enable_keys.Length; i++)
            {
                // The stored integer sets the check state, with a nonzero value giving a checked
                // box.
                checkBox_enable[i].Checked = Convert.ToBoolean(update_cfg.File_ReadInteger(IniCommon.config_node[9], enable_keys[i], config_path));
            }
            // The length key, table entry 4, is read whatever keys were passed, since it is not an
            // *_enable key.
            textBox_check_length.Text = update_cfg.File_ReadString(IniCommon.config_node[9], IniCommon.ui_setting_config_parameter_table[4], config_path);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //保存时
        private void button_save_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < enable_keys.Length; i++)
            {
                // A checked box is written as 1 and an unchecked one as 0.
                update_cfg.File_WriteInteger(IniCommon.config_node[9], enable_keys[i], (uint)Convert.ToInt32(checkBox_enable[i].Checked), config_path);
            }
            update_cfg.File_WriteString(IniCommon.config_node[9], IniCommon.ui_setting_config_parameter_table[4], textBox_check_length.Text, config_path);
            // The form closes whichever button the message box returns.
            MessageBox.Show("保存成功", "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
            this.Close();
        }

        //关闭时
        private void button_closs_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Boxes fill two columns 150 px apart and rows 26 px apart, labelled by their position in
        /// the full key table. With 9 keys, there are 5 rows and bottom is 154, which puts the
        /// buttons at 214 and the client height at 249.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox_parameter = new System.Windows.Forms.GroupBox();
            this.checkBox_enable = new System.Windows.Forms.CheckBox[enable_keys.Length];
            this.label_check_length = new System.Windows.Forms.Label();
            this.textBox_check_length = new System.Windows.Forms.TextBox();
            this.button_save = new System.Windows.Forms.Button();
            this.button_closs = new System.Windows.Forms.Button();
            this.groupBox_parameter.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBox_enable: two columns, one per *_enable key
            // 
            for (int i = 0; i < enable_keys.Length; i++)
            {
                this.checkBox_enable[i] = new System.Windows.Forms.CheckBox();
                this.checkBox_enable[i].AutoSize = true;
                this.checkBox_enable[i].Location = new System.Drawing.Point(16 + (i % 2) * 150, 24 + (i / 2) * 26);
                this.checkBox_enable[i].Name = "checkBox_" + enable_keys[i];
                this.checkBox_enable[i].TabIndex = i;
                this.checkBox_enable[i].Text = parameter_text[Array.IndexOf(IniCommon.ui_setting_config_parameter_table, enable_keys[i])];
                this.checkBox_enable[i].UseVisualStyleBackColor = true;
                this.groupBox_parameter.Controls.Add(this.checkBox_enable[i]);
            }
            int bottom = 24 + ((enable_keys.Length + 1) / 2) * 26;
            // 
            // label_check_length
            // 
            this.label_check_length.AutoSize = true;
            this.label_check_length.Location = new System.Drawing.Point(16, bottom + 4);
            this.label_check_length.Name = "label_check_length";
            this.label_check_length.Text = parameter_text[4];
            // 
            // textBox_check_length
            // 
            this.textBox_check_length.Location = new System.Drawing.Point(166, bottom);
            this.textBox_check_length.Name = "textBox_check_length";
            this.textBox_check_length.Size = new System.Drawing.Size(100, 21);
            this.textBox_check_length.TabIndex = enable_keys.Length;
            this.groupBox_parameter.Controls.Add(this.label_check_length);
            this.groupBox_parameter.Controls.Add(this.textBox_check_length);
            // 
            // groupBox_parameter
            // 
            this.groupBox_parameter.Location = new System.Drawing.Point(12, 12);
            this.groupBox_parameter.Name = "groupBox_parameter";
            this.groupBox_parameter.Size = new System.Drawing.Size(310, bottom + 36);
            this.groupBox_parameter.TabStop = false;
            this.groupBox_parameter.Text = "芯片参数";
            // 
            // button_save
            // 
            this.button_save.Location = new System.Drawing.Point(166, bottom + 60);
            this.button_save.Name = "button_save";
            this.button_save.Size = new System.Drawing.Size(75, 23);
            this.button_save.Text = "保存";
            this.button_save.UseVisualStyleBackColor = true;
            this.button_save.Click += new System.EventHandler(this.button_save_Click);
            // 
            // button_closs
            // 
            this.button_closs.Location = new System.Drawing.Point(247, bottom + 60);
            this.button_closs.Name = "button_closs";
            this.button_closs.Size = new System.Drawing.Size(75, 23);
            this.button_closs.Text = "关闭";
            this.button_closs.UseVisualStyleBackColor = true;
            this.button_closs.Click += new System.EventHandler(this.button_closs_Click);
            // 
            // ParameterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(334, bottom + 95);
            this.Controls.Add(this.groupBox_parameter);
            this.Controls.Add(this.button_save);
            this.Controls.Add(this.button_closs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ParameterForm";
            this.groupBox_parameter.ResumeLayout(false);
            this.groupBox_parameter.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
