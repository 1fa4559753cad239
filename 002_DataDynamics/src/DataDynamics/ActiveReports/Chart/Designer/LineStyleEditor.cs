/*
 * Lets the user pick a line style through a toolbar drop-down list. A static table maps each
 * LineStyle to the GDI+ DashStyle used for drawing. The list holds None followed by five styles in
 * a fixed order. Row 0 shows localized "none" text and every other row shows a line drawn with the
 * current pen width. Picked maps the selected row through LineAtItemIndex into _Style, which Draw
 * uses for the button face; PenWidth keeps the width between 1 and 7.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using DataDynamics.ActiveReports.Chart.Globalization;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	using LineStyle = DataDynamics.ActiveReports.Chart.Graphics.LineStyle;
    using Graphics = System.Drawing.Graphics;

    internal class LineStyleEditor : HostedToolBarButton, IItemPainter, IListItemPainter
    {
        #region Fields & Constructor

        /// <summary>
        /// Runs once before the type is first used, filling the table shared by all instances.
        /// </summary>
        static LineStyleEditor()
        {
            _lineDashTable = new Hashtable();
            // None needs an entry too, because CurrentDashStyle unboxes the lookup and a missing
            // key's null would throw.
            _lineDashTable[LineStyle.None] = DashStyle.Solid;
            _lineDashTable[LineStyle.Solid] = DashStyle.Solid;
            _lineDashTable[LineStyle.Dot] = DashStyle.Dot;
            _lineDashTable[LineStyle.Dash] = DashStyle.Dash;
            _lineDashTable[LineStyle.DashDot] = DashStyle.DashDot;
            _lineDashTable[LineStyle.DashDotDot] = DashStyle.DashDotDot;
        }

        #endregion

        #region Implementations

        protected override Control createHostedControl()
        {
            // Create list control
            OwnerDrawListBox lb = new OwnerDrawListBox(this);
            lb.Visible = false;
            lb.IntegralHeight = false;
            lb.DrawMode = DrawMode.OwnerDrawFixed;
            // At least 4 px plus 1 per row.
            lb.ItemHeight = Math.Max(4,SystemInformation.MenuFont.Height)+1;
            // Populate list
            lb.Entries.Clear();
            // Row order used by LineAtItemIndex, so None must stay at row 0.
            LineStyle[] values = new LineStyle[] {
                LineStyle.None,
                LineStyle.Solid,
                LineStyle.Dash,
                LineStyle.DashDot,
                LineStyle.DashDotDot,
                LineStyle.Dot };
            foreach( LineStyle i in values )
                lb.Entries.Add(i);
            // Size
            lb.Size = new Size(10/*hack autosize*/, lb.Entries.Count * lb.ItemHeight + 4);
            // Done...
            return lb;
        }

        void IItemPainter.Draw(System.Drawing.Graphics g, Rectangle bounds, bool enabled, bool pressed, bool hot)
        {
            if (null == Parent)
                return;

            // None shows text instead of a line; when disabled, that text is drawn with
            // DrawStringDisabled instead of the hatch.
            if (_Style != LineStyle.None)
            {
                int lw = bounds.Height / 2;
                using (Pen pen = new Pen(SystemBrushes.ControlText,_Width))
                {
                    pen.DashStyle = CurrentDashStyle;
                    g.DrawLine(pen, bounds.Left + 3, bounds.Top + lw, bounds.Right - 3, bounds.Top + lw);
                }
                if (!enabled)
                    FillHatchedBackground(g, bounds);
            }
            else
            {
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Center;
                // Keeps the text on one line and trims it with an ellipsis to fit the button.
                sf.FormatFlags |= StringFormatFlags.NoWrap;
                sf.Trimming = StringTrimming.EllipsisCharacter;


                String s = ResourceLoader.GetString("DropDownList_NoneBtnText");
                if (enabled)
                    g.DrawString(s, Parent.Font, SystemBrushes.ControlText, bounds, sf);
                else
                    ControlPaint.DrawStringDisabled(g, s, Parent.Font, SystemColors.GrayText, bounds, sf);
            }
        }


        void IListItemPainter.DrawItem(System.Drawing.Graphics g, Rectangle bounds, int index, bool selected)
        {
            if (-1 == index)
                return;

            OwnerDrawListBox lb = hostedControl as OwnerDrawListBox;
            if (null == lb)
                return;

            using (Brush bkgnd = new SolidBrush(selected ? SystemColors.Highlight : lb.BackColor))
                g.FillRectangle(bkgnd, bounds.Left, bounds.Top, bounds.Width, bounds.Height);

            // Row 0 is None and gets text rather than a sample line.
            if (index > 0)
            {
                int lw = bounds.Height / 2;
                using( Pen pen = new Pen( SystemBrushes.ControlText, _Width) )
                {
                    // Each row's dash comes from its own style, while the width follows _Width, so
                    // the rows match the face's thickness.
                    pen.DashStyle = (DashStyle)_lineDashTable[LineAtItemIndex(index)];
                    g.DrawLine(pen, bounds.Left + lw, bounds.Top + lw, bounds.Right - lw, bounds.Top + lw);
                }
            }
            else
            {
                String s = ResourceLoader.GetString("DropDownList_NoneListItem");
                g.DrawString(s, SystemInformation.MenuFont, SystemBrushes.ControlText,
                    new Point(bounds.Left + 2, bounds.Top));
            }
        }

        void IListItemPainter.Picked()
        {
            OwnerDrawListBox lb = HostedControl as OwnerDrawListBox;
            if (null != lb)
                _Style = LineAtItemIndex(lb.SelectedIndex);
        }

        private LineStyle LineAtItemIndex(int index)
        {
            OwnerDrawListBox lb = HostedControl as OwnerDrawListBox;
            // Row 0 and no selection (-1) both map to None.
            if (null == lb || index <= 0 || index > lb.Entries.Count)
                return LineStyle.None;	// none

            return (LineStyle)lb.Entries[index];
        }

        #endregion

        #region Properties

        public LineStyle LineStyle
        {
            get { return _Style; }
            set { _Style = value; }
        }

        public int PenWidth
        {
            // Clamped to 1 to 7: 0 becomes 1 and 10 becomes 7.
            set { _Width = Math.Min(7, Math.Max(1, value)); }
        }

        public DashStyle CurrentDashStyle
        {
            // Always finds a value because the static table covers every style stored in the list.
            get { return (DashStyle)_lineDashTable[_Style]; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Pen width used until PenWidth is set.
        /// </summary>
        private const int DefaultWidth = 2;
        private LineStyle _Style = LineStyle.None;
        private int _Width = DefaultWidth;
        private static Hashtable _lineDashTable;

        #endregion
    }
}
