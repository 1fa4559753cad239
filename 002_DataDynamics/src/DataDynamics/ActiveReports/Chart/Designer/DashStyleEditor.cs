/*
 * Lets the user pick a line width from 1 to MaxLineWidth, previewed in the current dash style,
 * through a toolbar drop-down list. The list holds the integers 1 to 7, so row i stands for width
 * i + 1. Picked writes through LineWidth, which clamps the value and, once the list exists, moves
 * the list selection to match. Draw paints the button face as a centered horizontal line of the
 * chosen width. LineDashStyle applies to both the face and every row.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using DataDynamics.ActiveReports.Chart.Globalization;

namespace DataDynamics.ActiveReports.Chart.Designer
{
    using Graphics = System.Drawing.Graphics;

    internal sealed class DashStyleEditor : HostedToolBarButton, IItemPainter, IListItemPainter
    {
        #region Fields & Constructor

        /// <summary>
        /// Max line width
        /// </summary>
        public const int MaxLineWidth = 7;

        /// <summary>
        /// Only written by the LineWidth setter, which keeps it within 1 to MaxLineWidth.
        /// </summary>
        private int _Width = 1;
        private DashStyle _Dash = DashStyle.Solid;

        #endregion

        #region Implementation

        protected override Control createHostedControl()
        {
            // Create list control
            OwnerDrawListBox lb = new OwnerDrawListBox(this);
            lb.Visible = false;
            lb.IntegralHeight = false;
            lb.DrawMode = DrawMode.OwnerDrawFixed;
            // At least 9 px plus 1, e.g. a 15 px menu font gives 16 px rows.
            lb.ItemHeight = Math.Max(9,SystemInformation.MenuFont.Height) + 1;
            // Populate list
            lb.Entries.Clear();
            // Seven rows, so with 16 px rows the list is 7 * 16 + 4 = 116 px tall.
            for (int i = 1; i <= MaxLineWidth; i++)
                lb.Entries.Add(i);
            // Size
            lb.Size = new Size(10/*hack autosize*/, lb.Entries.Count * lb.ItemHeight + 4);
            // Done...
            return lb;
        }

        /// <summary>
        /// Render dropdown thumb
        /// </summary>
        void IItemPainter.Draw(System.Drawing.Graphics g, Rectangle bounds, bool enabled, bool pressed, bool hot)
        {
            if (null == Parent)
                return;

            if (_Width > 0)
            {
                // Half the height puts the line on the vertical center; it is inset 3 px at each
                // end.
                int lw = bounds.Height / 2;
                using (Pen pen = new Pen(SystemBrushes.ControlText, _Width))
                {
                    pen.DashStyle = _Dash;
                    g.DrawLine(pen, bounds.Left + 3, bounds.Top + lw, bounds.Right - 3, bounds.Top + lw);
                }
                if (!enabled)
                    FillHatchedBackground(g, bounds);
            }
            else
            {
                // The text is left-aligned and vertically centered in the button.
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Center;

                string s = ResourceLoader.GetString("DropDownList_NoneBtnText");
                if (enabled)
                    g.DrawString(s, Parent.Font, SystemBrushes.ControlText, bounds, sf);
                else
                    ControlPaint.DrawStringDisabled(g, s, Parent.Font, SystemColors.GrayText, bounds, sf);
            }
        }

        /// <summary>
        /// Draw list item
        /// </summary>
        void IListItemPainter.DrawItem(System.Drawing.Graphics g, Rectangle bounds, int index, bool selected)
        {
            if (-1 == index)
                return;

            OwnerDrawListBox lb = hostedControl as OwnerDrawListBox;
            if (null == lb)
                return;

            using (Brush bkgnd = new SolidBrush(selected ? SystemColors.Highlight : lb.BackColor))
                g.FillRectangle(bkgnd, bounds.Left, bounds.Top, bounds.Width, bounds.Height);

            if (index >= 0)
            {
                // Measures the widest label so the line in each row stops before a shared text
                // column.
                SizeF sz = g.MeasureString((MaxLineWidth).ToString() + " px  -", SystemInformation.MenuFont);
                int iTextX = (int)sz.Width;

                // Entries start at 1, so row 0 is width 1 and row 6 is width 7.
                int width = index + 1;
                int lw = bounds.Height / 2;
                using (Pen pen = new Pen(SystemBrushes.ControlText, width))
                {
                    pen.DashStyle = _Dash;
                    // The line is inset by half the row height on the left and ends lw before the
                    // text column.
                    g.DrawLine(pen, bounds.Left + lw, bounds.Top + lw, bounds.Right - lw - iTextX, bounds.Top + lw);
                }

                g.DrawString(width.ToString() + " px", SystemInformation.MenuFont, SystemBrushes.ControlText, new Point(bounds.Right - iTextX + 4, bounds.Top));
            }
            else
            {
                string s = ResourceLoader.GetString("DropDownList_NoneListItem");
                g.DrawString(s, SystemInformation.MenuFont, SystemBrushes.ControlText,
                    new Point(bounds.Left + 2, bounds.Top));
            }
        }

        void IListItemPainter.Picked()
        {
            OwnerDrawListBox lb = hostedControl as OwnerDrawListBox;
            // A selection of -1 gives Max(0, 0) = 0, which the setter then raises to 1.
            if (null != lb)
                LineWidth = Math.Max(0, lb.SelectedIndex + 1);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Line width
        /// </summary>
        public int LineWidth
        {
            get { return _Width; }
            set
            {
                // Clamps to 1 to 7: 0 becomes 1 and 9 becomes 7.
                _Width = Math.Min(Math.Max(value, 1), MaxLineWidth);
                // The list selection is synced only when HasHostedControl is true. The row is
                // width - 1, e.g. width 3 selects row 2.
                if (HasHostedControl)
                {
                    OwnerDrawListBox lb = HostedControl as OwnerDrawListBox;
                    lb.SelectedIndex = _Width - 1;
                }
            }
        }

        /// <summary>
        /// Line dash
        /// </summary>
        public DashStyle LineDashStyle
        {
            get { return _Dash; }
            // Read by both painters, so a new value shows on the next repaint.
            set { _Dash = value; }
        }

        #endregion
    }
}
