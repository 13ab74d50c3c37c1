namespace SYDERA
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    /// <summary>
    /// A bar drawn as a gradient from StartColor to EndColor, with a highlight on its upper half and a glow line at
    /// its top edge (the licence page's days bar).
    /// </summary>
    public class CustomProgressBar : Control
    {
        public CustomProgressBar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                     | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
        }

        public Color StartColor { get; set; } = Color.Green;
        public Color EndColor { get; set; } = Color.Red;
        public Color HighlightColor { get; set; } = Color.White;
        public Color GlowColor { get; set; } = Color.White;

        /// <summary>The full scale and the part filled (the licence page: days of the trial, the day it is on); with
        /// no scale the bar is drawn full.</summary>
        public int MaxValue { get { return maxValue; } set { maxValue = value; Invalidate(); } }
        public int Value { get { return barValue; } set { barValue = value; Invalidate(); } }
        private int maxValue;
        private int barValue;

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle r = new Rectangle(0, 0, Width - 1, Height - 1);
            if (r.Width <= 0 || r.Height <= 0) return;
            Rectangle filled = maxValue > 0 ? new Rectangle(r.X, r.Y, r.Width * System.Math.Max(0, System.Math.Min(barValue, maxValue)) / maxValue, r.Height) : r;
            using (LinearGradientBrush bar = new LinearGradientBrush(r, StartColor, EndColor, LinearGradientMode.Horizontal))
                if (filled.Width > 0) e.Graphics.FillRectangle(bar, filled);
            Rectangle upper = new Rectangle(r.X, r.Y, r.Width, r.Height / 2 + 1);
            using (LinearGradientBrush shine = new LinearGradientBrush(upper, Color.FromArgb(120, HighlightColor), Color.FromArgb(0, HighlightColor), LinearGradientMode.Vertical))
                e.Graphics.FillRectangle(shine, upper);
            using (Pen glow = new Pen(Color.FromArgb(160, GlowColor)))
                e.Graphics.DrawLine(glow, r.Left + 1, r.Top + 1, r.Right - 1, r.Top + 1);
            using (Pen border = new Pen(Color.FromArgb(90, Color.Black)))
                e.Graphics.DrawRectangle(border, r);
        }
    }
}
