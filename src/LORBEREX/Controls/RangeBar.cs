/*
 * Draws a bar with two draggable markers above a tick scale and keeps the markers' values within
 * the total limits. Every property and method that moves a marker or a limit goes through
 * SetRange. SetRange clamps rangeMinimum and rangeMaximum, and it repaints and raises
 * RangeChanging only when a marker actually moved. Painting and mouse handling share ValueToX and
 * XToValue, which map values to pixels across the control's width. A left-button press chooses a
 * marker in dragMark, mouse moves drag it through MoveMark, and releasing the button ends the
 * drag.
 */
namespace LORBEREX.RangeBar
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A horizontal range slider: two markers, dragged with the mouse, pick RangeMinimum and
    /// RangeMaximum between TotalMinimum and TotalMaximum. A scale with DivisionNum divisions is
    /// drawn below the bar.
    /// </summary>
    public class RangeBar : UserControl
    {
        public enum RangeBarOrientation
        {
            horizontal
        }

        public enum TopBottomOrientation
        {
            bottom
        }

        public delegate void RangeChangedEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Raised whenever RangeMinimum or RangeMaximum changes, while dragging or when set in code.
        /// </summary>
        public event RangeChangedEventHandler RangeChanging;

        /// <summary>
        /// Half of this width, plus one, is the margin left of the bar, so a marker at either end
        /// stays inside the control.
        /// </summary>
        private const int MarkWidth = 8;

        private enum DragMark
        {
            None,
            Minimum,
            Maximum,
            Undecided    // both markers on one spot: the first move picks the one to drag
        }

        /// <summary>
        /// The defaults give totals from 0 to 10 with the whole span selected and ten divisions.
        /// </summary>
        private int totalMinimum = 0;
        private int totalMaximum = 10;
        private int rangeMinimum = 0;
        private int rangeMaximum = 10;
        private int divisionNum = 10;
        private int heightOfBar = 8;
        private int heightOfMark = 24;
        private int heightOfTick = 6;
        private Color innerColor = Color.LightGreen;
        private RangeBarOrientation orientation = RangeBarOrientation.horizontal;
        private TopBottomOrientation scaleOrientation = TopBottomOrientation.bottom;

        private DragMark dragMark = DragMark.None;
        /// <summary>
        /// The pointer x at the press. It is used only to decide, on the first move, which of two
        /// stacked markers to drag.
        /// </summary>
        private int dragStartX;

        public RangeBar()
        {
            // ResizeRedraw is needed because the bar length follows Width and the marker height
            // follows Height. Double buffering avoids flicker, since dragging repaints on each
            // move.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        #region Properties

        public int TotalMinimum
        {
            get { return totalMinimum; }
            set
            {
                // Raising the lower limit above the upper one pulls the upper one along, so
                // totalMinimum <= totalMaximum always holds. SetRange then moves any marker
                // outside the new limits. With totals 0 to 10 and range 2 to 8, setting 5 gives
                // range 5 to 8 and raises RangeChanging.
                totalMinimum = value;
                if (totalMaximum < value)
                    totalMaximum = value;
                SetRange(rangeMinimum, rangeMaximum);
                Invalidate();
            }
        }

        public int TotalMaximum
        {
            get { return totalMaximum; }
            set
            {
                // Mirror of TotalMinimum: an upper limit below the lower one pulls the lower limit
                // down with it.
                totalMaximum = value;
                if (totalMinimum > value)
                    totalMinimum = value;
                SetRange(rangeMinimum, rangeMaximum);
                Invalidate();
            }
        }

        /// <summary>
        /// Position of the left marker, kept between TotalMinimum and RangeMaximum.
        /// </summary>
        public int RangeMinimum
        {
            get { return rangeMinimum; }
            // Capping at rangeMaximum first makes a value past the right marker stop on it: with
            // range 2 to 8, setting 12 gives 8 to 8.
            set { SetRange(Math.Min(value, rangeMaximum), rangeMaximum); }
        }

        /// <summary>
        /// Position of the right marker, kept between RangeMinimum and TotalMaximum.
        /// </summary>
        public int RangeMaximum
        {
            get { return rangeMaximum; }
            set { SetRange(rangeMinimum, Math.Max(value, rangeMinimum)); }
        }

        /// <summary>
        /// Number of scale divisions.
        /// </summary>
        public int DivisionNum
        {
            get { return divisionNum; }
            // At least 1, so OnPaint never divides by zero when it spaces the ticks.
            set { divisionNum = Math.Max(1, value); Invalidate(); }
        }

        public int HeightOfBar
        {
            get { return heightOfBar; }
            set { heightOfBar = Math.Max(1, value); Invalidate(); }
        }

        public int HeightOfMark
        {
            get { return heightOfMark; }
            set { heightOfMark = Math.Max(1, value); Invalidate(); }
        }

        public int HeightOfTick
        {
            get { return heightOfTick; }
            set { heightOfTick = Math.Max(0, value); Invalidate(); }
        }

        /// <summary>
        /// Colour of the bar between the two markers.
        /// </summary>
        public Color InnerColor
        {
            get { return innerColor; }
            set { innerColor = value; Invalidate(); }
        }

        public RangeBarOrientation Orientation
        {
            get { return orientation; }
            set { orientation = value; Invalidate(); }
        }

        public TopBottomOrientation ScaleOrientation
        {
            get { return scaleOrientation; }
            set { scaleOrientation = value; Invalidate(); }
        }

        #endregion

        /// <summary>
        /// Sets TotalMinimum and TotalMaximum.
        /// </summary>
        public void SetRangeLimit(int left, int right)
        {
            // The arguments may come in either order: (10, 0) sets totals from 0 to 10.
            totalMinimum = Math.Min(left, right);
            totalMaximum = Math.Max(left, right);
            SetRange(rangeMinimum, rangeMaximum);
            Invalidate();
        }

        /// <summary>
        /// Sets RangeMinimum and RangeMaximum.
        /// </summary>
        public void SelectRange(int left, int right)
        {
            // Either order works: (7, 3) selects 3 to 7. Values outside the totals are clamped by
            // SetRange.
            SetRange(Math.Min(left, right), Math.Max(left, right));
        }

        /// <summary>
        /// Clamps both markers into the total range and raises RangeChanging when one moved.
        /// </summary>
        private void SetRange(int min, int max)
        {
            // min is clamped into [totalMinimum, totalMaximum], then max into [min, totalMaximum],
            // so min <= max afterwards. With totals 0 to 10, (-3, 15) gives 0 to 10 and (7, 4)
            // gives 7 to 7.
            min = Math.Max(totalMinimum, Math.Min(min, totalMaximum));
            max = Math.Max(min, Math.Min(max, totalMaximum));
            // No repaint and no event when both markers stay put, so repeated mouse moves over one
            // value raise nothing.
            if (min == rangeMinimum && max == rangeMaximum)
                return;

            rangeMinimum = min;
            rangeMaximum = max;
            Invalidate();
            if (RangeChanging != null)
                RangeChanging(this, EventArgs.Empty);
        }

        #region Geometry

        private int LeftX
        {
            // 5 pixels: half a marker plus one, so the left marker's rectangle starts at x 1.
            get { return MarkWidth / 2 + 1; }
        }

        private int SpanX
        {
            // The bar runs from LeftX to LeftX + SpanX. With Width 211 that is 5 to 205, and a
            // marker at 205 reaches x 209, still inside the control. The floor of 1 keeps XToValue
            // from dividing by zero on a very narrow control.
            get { return Math.Max(1, Width - MarkWidth - 3); }
        }

        private int ValueToX(int value)
        {
            // Scales linearly and truncates. With totals 0 to 10 and SpanX 200, value 3 gives 5 +
            // 600 / 10 = 65. The product is taken in long so large totals cannot overflow int, and
            // equal totals put every value at LeftX.
            int total = totalMaximum - totalMinimum;
            if (total <= 0)
                return LeftX;
            return LeftX + (int)((long)(value - totalMinimum) * SpanX / total);
        }

        private int XToValue(int x)
        {
            int total = totalMaximum - totalMinimum;
            // The inverse of ValueToX, with rounding: x 68 gives 63 / 200 = 0.315, times 10 is
            // 3.15, so 3. Math.Round sends halves to the even value. The clamp turns a pointer
            // left or right of the bar into the end values.
            double pos = (double)(x - LeftX) / SpanX;
            int value = totalMinimum + (int)Math.Round(pos * total);
            return Math.Max(totalMinimum, Math.Min(value, totalMaximum));
        }

        private int MarkHeight
        {
            // Capped at Height - 1 because DrawRectangle draws the bottom edge one pixel below the
            // given height, and that edge must stay inside the control.
            get { return Math.Max(1, Math.Min(heightOfMark, Height - 1)); }
        }

        private int BarTop
        {
            // Centres the bar on the markers: mark 24 and bar 8 give 8. A bar taller than the
            // markers starts at 0.
            get { return Math.Max(0, (MarkHeight - heightOfBar) / 2); }
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;

            int barTop = BarTop;
            int barLeft = LeftX;
            int barRight = LeftX + SpanX;
            int xMin = ValueToX(rangeMinimum);
            int xMax = ValueToX(rangeMaximum);

            // Bar, and the selected part of it
            using (Brush back = new SolidBrush(SystemColors.Window))
            {
                // Background, outline and ticks cover the whole span. Only the part between the
                // markers gets InnerColor, and it turns grey when the control is disabled.
                g.FillRectangle(back, barLeft, barTop, barRight - barLeft, heightOfBar);
            }
            using (Brush inner = new SolidBrush(Enabled ? innerColor : SystemColors.ControlDark))
            {
                g.FillRectangle(inner, xMin, barTop, xMax - xMin, heightOfBar);
            }
            g.DrawRectangle(SystemPens.ControlDarkDark, barLeft, barTop, barRight - barLeft, heightOfBar);

            // Scale below the bar
            int tickTop = barTop + heightOfBar + 2;
            Pen tickPen = Enabled ? SystemPens.ControlText : SystemPens.GrayText;
            // Draws divisionNum + 1 ticks from barLeft to barRight inclusive: 10 divisions over
            // 200 pixels place one every 20 pixels.
            for (int i = 0; i <= divisionNum; i++)
            {
                int x = barLeft + (int)((long)SpanX * i / divisionNum);
                g.DrawLine(tickPen, x, tickTop, x, tickTop + heightOfTick);
            }

            // Markers
            DrawMark(g, xMin);
            DrawMark(g, xMax);
        }

        private void DrawMark(Graphics g, int x)
        {
            // The marker is centred on x and spans MarkHeight from the top of the control. Its
            // centre line stops 3 pixels short of each end.
            Rectangle rect = new Rectangle(x - MarkWidth / 2, 0, MarkWidth, MarkHeight);
            using (Brush face = new SolidBrush(Enabled ? SystemColors.ControlLight : SystemColors.Control))
            {
                g.FillRectangle(face, rect);
            }
            g.DrawRectangle(Enabled ? SystemPens.ControlDarkDark : SystemPens.ControlDark, rect);
            g.DrawLine(Enabled ? SystemPens.ControlDarkDark : SystemPens.ControlDark,
                x, 3, x, rect.Bottom - 3);
        }

        #endregion

        #region Mouse

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Only the left button starts a drag; other buttons leave dragMark unchanged.
            if (e.Button != MouseButtons.Left)
                return;

            // The nearer marker is taken and jumps to the pointer. When both markers sit on one
            // spot and the pointer is on them, the first move decides which one follows.
            int xMin = ValueToX(rangeMinimum);
            int xMax = ValueToX(rangeMaximum);
            if (xMin == xMax)
            {
                // A press more than half a marker width left of the stacked markers takes the
                // minimum, and one more than half a width right takes the maximum. Otherwise the
                // nearer marker wins, and a tie goes to the minimum.
                if (e.X < xMin - MarkWidth / 2)
                    dragMark = DragMark.Minimum;
                else if (e.X > xMax + MarkWidth / 2)
                    dragMark = DragMark.Maximum;
                else
                    dragMark = DragMark.Undecided;
            }
            else if (Math.Abs(e.X - xMin) <= Math.Abs(e.X - xMax))
                dragMark = DragMark.Minimum;
            else
                dragMark = DragMark.Maximum;

            dragStartX = e.X;
            // The chosen marker jumps to the press point at once. For Undecided nothing moves yet.
            MoveMark(e.X);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Moves also arrive with no button down; then dragMark is None and MoveMark does
            // nothing. An undecided drag is settled by direction: left of the start takes the
            // minimum, right takes the maximum, and a move to the same x leaves it undecided.
            if (dragMark == DragMark.Undecided && e.X != dragStartX)
                dragMark = e.X < dragStartX ? DragMark.Minimum : DragMark.Maximum;
            MoveMark(e.X);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragMark = DragMark.None;
        }

        private void MoveMark(int x)
        {
            int value = XToValue(x);
            // Neither marker can pass the other; it stops on it. With range 3 to 7, dragging the
            // minimum to 9 gives 7 to 7.
            if (dragMark == DragMark.Minimum)
                SetRange(Math.Min(value, rangeMaximum), rangeMaximum);
            else if (dragMark == DragMark.Maximum)
                SetRange(rangeMinimum, Math.Max(value, rangeMinimum));
        }

        #endregion
    }
}
