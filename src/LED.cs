/*
 * Paints a round status light whose colour is picked by CurrentValue from five settable colours,
 * all grey by default. Every property setter invalidates the control so it repaints at once.
 * OnPaint strokes a ring inset by OutGap, then fills a core inset by a further InGap when room is
 * left.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace JS_Visual_Programmer
{
    /// <summary>
    /// 圆形状态指示灯：CurrentValue 选择显示的颜色（0 为 Color1），外圈与灯芯之间留有间隙
    /// </summary>
    public class LED : Control
    {
        private readonly Color[] colors = { Color.Gray, Color.Gray, Color.Gray, Color.Gray, Color.Gray };
        private int currentValue;
        private float inGap, outGap, outWidth;

        public LED()
        {
            // Double buffering with painting only in WM_PAINT avoids flicker, and ResizeRedraw
            // repaints the whole circle after a resize.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public Color Color1 { get { return colors[0]; } set { colors[0] = value; Invalidate(); } }
        public Color Color2 { get { return colors[1]; } set { colors[1] = value; Invalidate(); } }
        public Color Color3 { get { return colors[2]; } set { colors[2] = value; Invalidate(); } }
        public Color Color4 { get { return colors[3]; } set { colors[3] = value; Invalidate(); } }
        public Color Color5 { get { return colors[4]; } set { colors[4] = value; Invalidate(); } }
        public int CurrentValue { get { return currentValue; } set { currentValue = value; Invalidate(); } }
        /// <summary>外圈与灯芯之间的间隙</summary>
        public float InGap { get { return inGap; } set { inGap = value; Invalidate(); } }
        /// <summary>外圈与控件边缘之间的间隙</summary>
        public float OutGap { get { return outGap; } set { outGap = value; Invalidate(); } }
        /// <summary>外圈宽度</summary>
        public float OutWidth { get { return outWidth; } set { outWidth = value; Invalidate(); } }

        /// <summary>
        /// 当前显示的颜色；CurrentValue 超出 0 到 4 时按 Color1 显示
        /// </summary>
        private Color CurrentColor
        {
            get { return (currentValue >= 0 && currentValue < colors.Length) ? colors[currentValue] : colors[0]; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // The smaller side sets the diameter so the circle stays round; a 31x25 control gives
            // size 24.
            float size = System.Math.Min(Width, Height) - 1;
            // The pen is centred on the outline, so the rectangle moves in by half the pen width.
            // With OutGap 2 and OutWidth 4, the rectangle starts at 4 with diameter 16, and the
            // ring spans 2 to 22.
            RectangleF ring = new RectangleF(outGap + outWidth / 2, outGap + outWidth / 2, size - 2 * outGap - outWidth, size - 2 * outGap - outWidth);
            using (Pen pen = new Pen(CurrentColor, outWidth))
            {
                e.Graphics.DrawEllipse(pen, ring);
            }
            // On a small light the gaps leave no room for the core, and the ring alone shows.
            float inset = outGap + outWidth + inGap;
            // With size 24 and InGap 3, inset is 9 and 24 > 18, so the core gets diameter 6.
            if (size > 2 * inset)
            {
                using (Brush brush = new SolidBrush(CurrentColor))
                {
                    e.Graphics.FillEllipse(brush, inset, inset, size - 2 * inset, size - 2 * inset);
                }
            }
        }
    }
}
