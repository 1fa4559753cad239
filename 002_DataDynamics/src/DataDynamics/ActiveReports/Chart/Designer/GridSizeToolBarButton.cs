/*
 * Shows a toolbar button whose face draws a grid of cells, filling the top-left block given by
 * GridSize and painting the rest light gray, and opens a drop-down grid for picking a new size.
 * ShowDropDown toggles that drop-down: it opens it at the button's screen rectangle, resets
 * GridSize to 1x1 and subscribes to its events. While it is open, size changes and the OK choice
 * update GridSize, which clamps the size, refreshes the tooltip and repaints, and are then raised
 * again from this button; cancel is only forwarded. Closing the drop-down copies its selected size
 * and clears the reference.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Globalization = DataDynamics.ActiveReports.Chart.Globalization;

namespace DataDynamics.ActiveReports.Chart.Designer
{
    ///	<summary>
    ///	The chart element control GridSizeControl
    /// Similiar to MS Word's table layout selector
    ///	</summary>
    internal class GridSizeToolBarButton : System.Windows.Forms.ToolBarButton, IItemPainter
    {
        /// <summary>
        /// Largest grid size the button keeps.
        /// </summary>
        private const int MaxDisplaySize	= 10;
        /// <summary>
        /// Non-null only while a drop-down is open; ShowDropDown uses it to choose between closing
        /// and opening, and OnDropDownListClosed clears it.
        /// </summary>
        private GridSizeDropDown mdDropDownList;
        /// <summary>
        /// Cells across and down drawn on the button face; Draw divides the bounds by it to size
        /// each cell.
        /// </summary>
        private Size mdMaximumGridSize;
        /// <summary>
        /// Backing value of GridSize, kept from 1 to MaxDisplaySize on each side; cells inside it
        /// get the fill color.
        /// </summary>
        private Size mdDisplaySize;
        /// <summary>
        /// Passed to the drop-down as its cell border width, while mnDrawSize becomes its cell
        /// size.
        /// </summary>
        private int mnDrawPadding;
        private int mnDrawSize;
        private Size mdMaximumDrawSize;
        private Size mdMinimumDrawSize;
        /// <summary>
        /// Passed to the drop-down as TextColor; the button face paints unselected cells with
        /// ChartColors.LightGray instead.
        /// </summary>
        private Color mdCellUnselectedColor;
        private Color mdCellFillColor;
        private Color mdCellOutlineColor;

        public Size GridSize
        {
            get { return mdDisplaySize; }
            set 
            { 
                mdDisplaySize				= value;

                // keep grid size an acceptable range...
                mdDisplaySize.Width			= Math.Min(Math.Max(mdDisplaySize.Width, 1), MaxDisplaySize);
                mdDisplaySize.Height		= Math.Min(Math.Max(mdDisplaySize.Height, 1), MaxDisplaySize);

                // update our tooltip hover text
                UpdateToolTip();

                // erase
                if(Parent != null)
                    Parent.Invalidate(Rectangle);
            }
        }

        /// <summary>
        /// Paint the control
        /// </summary>
        /// <param name="g"></param>
        /// <param name="bounds"></param>
        /// <param name="enabled"></param>
        /// <param name="pressed"></param>
        /// <param name="hot"></param>
        void IItemPainter.Draw(System.Drawing.Graphics g, Rectangle bounds, bool enabled, bool pressed, bool hot)
        {
            // need to be on a toolbar...
            if(Parent == null)
                return;

            // figure size of rectangles...
            int drawSize				= Math.Min(bounds.Width / mdMaximumGridSize.Width, bounds.Height / mdMaximumGridSize.Height) - 1;
            // The grid is centered in the leftover space: with bounds 50x40 and a 5x4 grid,
            // drawSize is min(10, 10) - 1 = 9, so offsetX is X + (50 - 45) / 2 = X + 2 and offsetY
            // is Y + (40 - 36) / 2 = Y + 2.
            int offsetX					= bounds.X + ((bounds.Width - drawSize * mdMaximumGridSize.Width) / 2);
            int offsetY					= bounds.Y + ((bounds.Height - drawSize * mdMaximumGridSize.Height) / 2);

            // in case window is small...
            if(drawSize <= 0)
                return;

            // draw the grid...
            using(Brush fillBrush		= new SolidBrush(mdCellFillColor))
							using(Brush unselectedBrush = new SolidBrush(ChartColors.LightGray))
                                using(Pen framePen		= new Pen(mdCellOutlineColor, 1))
                                {
                                    for(int x = 0; x < mdMaximumGridSize.Width; x++)
                                        for(int y = 0; y < mdMaximumGridSize.Height; y++)
                                        {
                                            // Each cell starts drawSize pixels after the previous
                                            // one, and a 1-pixel outline spans one pixel past the
                                            // width, so neighbouring cells share their outline.
                                            Rectangle r	= new Rectangle(x * drawSize, y * drawSize, drawSize, drawSize);
                                            r.Offset(offsetX, offsetY);

                                            // A cell is filled only when both its column and its
                                            // row lie inside GridSize, so a 2x3 size fills a block
                                            // 2 wide and 3 tall at the top-left.
                                            g.FillRectangle(x < mdDisplaySize.Width && y < mdDisplaySize.Height ? fillBrush : unselectedBrush, r);
                                            g.DrawRectangle(framePen, r);
                                        }
                                }


                            // show disabled...
                            if(!enabled)
                                using (Brush disabledBrush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Percent50, System.Drawing.SystemColors.ControlLight, System.Drawing.Color.Transparent))
                                    g.FillRectangle(disabledBrush, Rectangle.Inflate(bounds, -1, -1));

        }


        /// <summary>
        /// Shows the drop-down grid, or closes it when it is already open.
        /// </summary>
        public void  ShowDropDown()
        {
            // A call while the drop-down is open disposes it instead of opening another, so the
            // button acts as a toggle.
            if(mdDropDownList != null)
            {
                mdDropDownList.Dispose();
                mdDropDownList			= null;
            }
            else
            {
                // Parent is cast to Control to turn the button's toolbar-relative Rectangle into
                // screen coordinates for the drop-down.
                Rectangle r				= ((Control)Parent).RectangleToScreen(this.Rectangle);
                mdDropDownList			= new GridSizeDropDown(r);
                mdDropDownList.Closed	+= new EventHandler(OnDropDownListClosed);
                mdDropDownList.GridSizeChanged += new ItemEditHandler(OnDropDownListResized);
                mdDropDownList.GridSizeSelectedOK += new ItemEventHandler(OnDropDownListGridSizeSelectedOK);
                mdDropDownList.GridSizeSelectedCancel += new NotifyHandler(OnDropDownListGridSizeSelectedCancel);
                // The setter clamps this to 1x1, so the face shows a single filled cell as picking
                // starts.
                GridSize				= new Size(0, 0);
                mdDropDownList.CellSize = mnDrawSize;
                mdDropDownList.CellBorderWidth = mnDrawPadding;
                mdDropDownList.VisibleGridSize = mdMinimumDrawSize;
                // The button's maximum draw size becomes the drop-down's maximum grid size; when
                // it is empty the drop-down has no limit.
                mdDropDownList.MaximumGridSize = mdMaximumDrawSize;
                // Fill color marks selected cells, the unselected color becomes the text color and
                // the outline color becomes the border.
                mdDropDownList.SelectedCellColor = mdCellFillColor;
                mdDropDownList.TextColor = mdCellUnselectedColor;
                mdDropDownList.BorderColor = mdCellOutlineColor;
                mdDropDownList.Show();
            }
        }

        private void UpdateToolTip()
        {
            // The resource string is formatted with width first and height second, so a 3x2 grid
            // passes 3 and 2.
            string msg = Globalization.ResourceLoader.GetFormattedString("Control_GridLayout_Tooltip", new object[] { mdDisplaySize.Width, mdDisplaySize.Height });
            ToolTipText	= msg;
        }

		// well-known events
        public event ItemEditHandler GridSizeChanged;
        public event ItemEventHandler GridSizeSelectedOK;
        public event NotifyHandler GridSizeSelectedCancel;

        /// <summary>
        /// Each of the three raise methods is virtual and calls its event only when it has
        /// subscribers, passing this button as the sender.
        /// </summary>
        protected virtual void OnGridSizeChanged(GridSizeEventArgs e)
        {
            // forward the event...
            if (GridSizeChanged != null)
                GridSizeChanged(this, e);
        }

        protected virtual void OnGridSizeSelectedOK(GridSizeEventArgs e)
        {
            // forward the event...
            if (GridSizeSelectedOK != null)
                GridSizeSelectedOK(this, e);
        }

        protected virtual void OnGridSizeSelectedCancel(System.EventArgs e)
        {
            // forward the event...
            if (GridSizeSelectedCancel != null)
                GridSizeSelectedCancel(this, e);
        }

        /// <summary>
        /// Copies the drop-down's final selection into GridSize before dropping the reference, so
        /// the next ShowDropDown opens a new drop-down.
        /// </summary>
        private void OnDropDownListClosed(object sender, System.EventArgs e)
        {
            if(mdDropDownList != null)
            {
                GridSize		= mdDropDownList.SelectedGridSize;
                mdDropDownList	= null;
            }
        }

        /// <summary>
        /// GridSize is updated first, so the face and tooltip already match when GridSizeChanged
        /// subscribers run with the same arguments.
        /// </summary>
        private void OnDropDownListResized(object sender, GridSizeEventArgs e)
        {
            GridSize		= e.GridSize;
            OnGridSizeChanged(e);
        }

        private void OnDropDownListGridSizeSelectedOK(object sender, GridSizeEventArgs e)
        {
            GridSize		= e.GridSize;
            OnGridSizeSelectedOK(e);
        }

        /// <summary>
        /// Cancel is only forwarded; GridSize keeps whatever the last resize set.
        /// </summary>
        private void OnDropDownListGridSizeSelectedCancel(object sender, System.EventArgs e)
        {
            OnGridSizeSelectedCancel(e);
        }
    }
}
