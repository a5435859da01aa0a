/*
 * A Control subclass with no behavior of its own: OnPaint only runs the base painting, and Dispose
 * releases the designer's component container before the base control.
 */
using System.Windows.Forms;

namespace JS_Visual_Programmer
{
    public class CustomControl1 : Control
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// components is set by InitializeComponent in the constructor; the null check still skips
        /// disposal if it was never set.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

        public CustomControl1()
        {
            InitializeComponent();
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }
    }
}
