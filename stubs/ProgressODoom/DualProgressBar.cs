// Stand-in for the ProgressODoom progress-bar library: DualProgressBar and the painters that the
// shell's ProgressUtil sets, with the members it uses. The painters draw for real: a plain
// background, a gradient gloss over the top part, the progress box with its leading edge, and a
// plain (optionally rounded) border; the bar shows its percentage.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ProgressODoom
{
    public enum ProgressType
    {
        Normal,
    }

    public enum GlossStyle
    {
        Horizontal,
    }

    public interface IGlossPainter
    {
        void PaintGloss(Rectangle box, Graphics g);
    }

    public interface IBackgroundPainter
    {
        void PaintBackground(Rectangle box, Graphics g);
    }

    public interface IBorderPainter
    {
        void PaintBorder(Rectangle box, Graphics g);
    }

    public interface IProgressPainter
    {
        void PaintProgress(Rectangle box, Graphics g);
    }

    /// <summary>Light laid over the top PercentageCovered % of a box, fading from AlphaHigh to AlphaLow.</summary>
    public class GradientGlossPainter : IGlossPainter
    {
        public byte AlphaHigh { get; set; }
        public byte AlphaLow { get; set; }
        public float Angle { get; set; }
        public Color Color { get; set; }
        public byte PercentageCovered { get; set; }
        public GlossStyle Style { get; set; }
        public IGlossPainter Successor { get; set; }

        public void PaintGloss(Rectangle box, Graphics g)
        {
            Rectangle gloss = new Rectangle(box.X, box.Y, box.Width, Math.Max(1, box.Height * PercentageCovered / 100));
            if (gloss.Width > 0)
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(gloss,
                    Color.FromArgb(AlphaHigh, Color), Color.FromArgb(AlphaLow, Color), Angle))
                {
                    g.FillRectangle(brush, gloss);
                }
            }
            if (Successor != null) Successor.PaintGloss(box, g);
        }
    }

    public class PlainBackgroundPainter : IBackgroundPainter
    {
        public Color Color { get; set; }
        public IGlossPainter GlossPainter { get; set; }

        public void PaintBackground(Rectangle box, Graphics g)
        {
            using (Brush brush = new SolidBrush(Color)) g.FillRectangle(brush, box);
            if (GlossPainter != null) GlossPainter.PaintGloss(box, g);
        }
    }

    public class PlainBorderPainter : IBorderPainter
    {
        public enum PlainBorderStyle
        {
            Simple,
        }

        public Color Color { get; set; }
        public bool RoundedCorners { get; set; }
        public PlainBorderStyle Style { get; set; }

        public void PaintBorder(Rectangle box, Graphics g)
        {
            Rectangle edge = new Rectangle(box.X, box.Y, box.Width - 1, box.Height - 1);
            using (Pen pen = new Pen(Color))
            {
                if (!RoundedCorners || edge.Width < 4 || edge.Height < 4)
                {
                    g.DrawRectangle(pen, edge);
                    return;
                }
                using (GraphicsPath path = new GraphicsPath())
                {
                    path.AddArc(edge.X, edge.Y, 4, 4, 180, 90);
                    path.AddArc(edge.Right - 4, edge.Y, 4, 4, 270, 90);
                    path.AddArc(edge.Right - 4, edge.Bottom - 4, 4, 4, 0, 90);
                    path.AddArc(edge.X, edge.Bottom - 4, 4, 4, 90, 90);
                    path.CloseFigure();
                    g.DrawPath(pen, path);
                }
            }
        }
    }

    public class PlainProgressPainter : IProgressPainter
    {
        public Color Color { get; set; }
        public IGlossPainter GlossPainter { get; set; }
        public Color LeadingEdge { get; set; }
        public IBorderPainter ProgressBorderPainter { get; set; }

        public void PaintProgress(Rectangle box, Graphics g)
        {
            if (box.Width <= 0) return;
            using (Brush brush = new SolidBrush(Color)) g.FillRectangle(brush, box);
            using (Pen pen = new Pen(LeadingEdge)) g.DrawLine(pen, box.Right - 1, box.Top, box.Right - 1, box.Bottom - 1);
            if (GlossPainter != null) GlossPainter.PaintGloss(box, g);
            if (ProgressBorderPainter != null) ProgressBorderPainter.PaintBorder(box, g);
        }
    }

    /// <summary>A progress bar drawn by its painters; Value between Minimum and Maximum fills the inside.</summary>
    public class DualProgressBar : Control
    {
        private int _value, _minimum, _maximum = 100;

        public DualProgressBar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        public IBackgroundPainter BackgroundPainter { get; set; }
        public IBorderPainter BorderPainter { get; set; }
        public IProgressPainter ProgressPainter { get; set; }
        public int MarqueePercentage { get; set; }
        public int MarqueeSpeed { get; set; }
        public int ProgressPadding { get; set; }
        public ProgressType ProgressType { get; set; }
        public bool ShowPercentage { get; set; }
        public int Minimum { get { return _minimum; } set { _minimum = value; Invalidate(); } }
        public int Maximum { get { return _maximum; } set { _maximum = value; Invalidate(); } }

        public int Value
        {
            get { return _value; }
            set { _value = Math.Max(_minimum, Math.Min(_maximum, value)); Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle box = ClientRectangle;
            if (BackgroundPainter != null) BackgroundPainter.PaintBackground(box, e.Graphics);
            Rectangle inside = Rectangle.Inflate(box, -ProgressPadding - 1, -ProgressPadding - 1);
            int range = Math.Max(1, _maximum - _minimum);
            Rectangle progress = new Rectangle(inside.X, inside.Y, inside.Width * (_value - _minimum) / range, inside.Height);
            if (ProgressPainter != null) ProgressPainter.PaintProgress(progress, e.Graphics);
            if (ShowPercentage)
            {
                TextRenderer.DrawText(e.Graphics, (100 * (_value - _minimum) / range) + "%", Font, box, ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
            if (BorderPainter != null) BorderPainter.PaintBorder(box, e.Graphics);
        }
    }
}
