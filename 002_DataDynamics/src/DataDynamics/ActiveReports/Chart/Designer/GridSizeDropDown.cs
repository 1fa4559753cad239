using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Globalization = DataDynamics.ActiveReports.Chart.Globalization;


namespace DataDynamics.ActiveReports.Chart.Designer
{
	/// <summary>
	///  The GridSizeDropDown class provides a dropdown-style selector for grid layouts.
	/// </summary>
	internal class GridSizeDropDown : System.Windows.Forms.Form
	{
		// well-known events
		public event ItemEditHandler GridSizeChanged;
		public event ItemEventHandler GridSizeSelectedOK;
		public event NotifyHandler GridSizeSelectedCancel;

		/// <summary>
		///  Raises the GridSizeChanged event
		/// </summary>
		protected virtual void OnGridSizeChanged()
		{
            //raise event...
            if (GridSizeChanged != null)
                GridSizeChanged(this, new GridSizeEventArgs(mdGridSize));
		}

        protected virtual void OnGridSizeSelectedOK()
        {
            //raise event...
            if (GridSizeSelectedOK != null)
                GridSizeSelectedOK(this, new GridSizeEventArgs(mdGridSize));
        }

        protected virtual void OnGridSizeSelectedCancel()
        {
            //raise event...
            if (GridSizeSelectedCancel != null)
                GridSizeSelectedCancel(this, new System.EventArgs());
        }

		/// <summary>
		///  Creates the drop-down for a button at the given screen rectangle; the grid opens
		///  below and to the right of it unless ComputeOrigin finds no room there.
		/// </summary>
		public GridSizeDropDown(Rectangle initialPosition)
		{
			InitializeComponent();
			mrInitalPosition = initialPosition;
			mdScrollRight = true;
			mdScrollDown = true;
		}

		/// <summary>
		///  Inititializes the component
		/// </summary>
		private void InitializeComponent()
		{			
			this.AutoScale				= false;
			this.AutoScaleBaseSize		= new System.Drawing.Size(5, 13);
			this.BackColor				= System.Drawing.SystemColors.Window;
            this.ClientSize             = new Size(50, 47);
			this.ForeColor				= System.Drawing.SystemColors.Control;
			this.Name					= "GridSizeDropDown";			
			this.FormBorderStyle		= System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox			= false;
			this.MinimizeBox			= false;
			this.ShowInTaskbar			= false;
			this.SizeGripStyle			= System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition			= System.Windows.Forms.FormStartPosition.Manual;
		}


		/// <summary>
		///  override to clean up members
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) { components.Dispose(); }
			}
			base.Dispose(disposing);
		}

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // release capture and return control to its parent...
            Capture = false;
        }

        /// <summary>
        /// The layout is computed on activation because the font height and screen position are
        /// needed for the caption height, the origin and the maximums.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            // recalculate our title bar size and maximum boundry...
            RecalcState();

            base.OnActivated(e);

            // capture mouse so we can get events even if clicking outside of form area...
            Capture = true;
        }


        /// <summary>
        /// Losing activation, including a click outside after Capture, always closes the drop-down.
        /// The result is set before raising either event, so listeners see OK only after an
        /// explicit choice and see Cancel in every other case.
        /// </summary>
        protected override void OnDeactivate(EventArgs e)
        {
            Close();

            if (DialogResult == DialogResult.OK)
                OnGridSizeSelectedOK();
            else
            {
                // An unset result counts as cancel, so the close handler and the listeners read
                // the same outcome.
                if (DialogResult == DialogResult.None)
                    DialogResult = DialogResult.Cancel;

                OnGridSizeSelectedCancel();
            }

            base.OnDeactivate(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Keyboard input freezes mouse tracking, so the pointer resting over the form does not
            // undo arrow-key choices.
            if (!mdFromKeyboard)
                SetSizes(new Size(0, 0));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (mdFromKeyboard)
                return;

            Size newDisplaySize		= mdDisplaySize;

            // determine if we need to scroll...
            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
            {
                if (mdScrollRight)
                {
                    // Dragging past the last displayed column in the growth direction widens the
                    // display by one cell; SetSizes rejects the growth once the best-fit maximums
                    // are reached.
                    if (e.X >= mdDisplaySize.Width * (mnCellSize + mnCellPadding))
                        newDisplaySize.Width += 1;
                }
                else
                {
                    if (e.X <= mnCellPadding)
                        newDisplaySize.Width += 1;
                }
                if (mdScrollDown)
                {
                    if (e.Y >= mdDisplaySize.Height * (mnCellSize + mnCellPadding))
                        newDisplaySize.Height += 1;
                }
                else
                {
                    // When the grid opens upward the caption sits on top, so dragging into the
                    // band just below the caption widens the display by one row.
                    if (!IsEventInHeader(e.Y) && e.Y <= mnMessageSize + mnCellPadding)
                        newDisplaySize.Height += 1;
                }
            }

            // determine where in the chart grid the mouse is...
            Size focus = new Size(0, 0);
            // In the caption area focus stays 0 x 0; SetSizes then raises it to 1 x 1.
            if (!IsEventInHeader(e.Y))
            {
                // between one and the number of cell sizes...
                if (mdScrollRight)
                {
                    // Counts whole cells from the left edge, plus one more once the pointer has
                    // passed the padding into the next cell. Example: cell 10, padding 2, e.X 25
                    // gives 25/12 = 2, remainder 1 minus 2 is not positive, so 2 columns.
                    focus.Width = e.X / (mnCellPadding + mnCellSize) 
                                  + ((e.X % (mnCellPadding + mnCellSize) - mnCellPadding > 0) ? 1 : 0);
                }
                else
                {
                    // Counts from the right edge when the grid opens leftward, so columns grow
                    // toward the left as the pointer moves away from the right side.
                    focus.Width	= (ClientRectangle.Width - e.X) / (mnCellPadding + mnCellSize) 
                                  + (((ClientRectangle.Width - e.X) % (mnCellPadding + mnCellSize) - mnCellPadding > 0) ? 1 : 0);
                }

                if (mdScrollDown)
                {
                    focus.Height = e.Y / (mnCellPadding + mnCellSize) 
                                    + ((e.Y % (mnCellPadding + mnCellSize) - mnCellPadding > 0) ? 1 : 0);
                }
                else
                {
                    // Counts rows upward from the bottom. Any remainder adds a row, without the
                    // padding check used for the other three directions.
                    int q = (ClientRectangle.Bottom - e.Y) / (mnCellPadding + mnCellSize);
                    int r = ((ClientRectangle.Bottom - e.Y) % (mnCellPadding + mnCellSize) > 0) ? 1 : 0;
                    focus.Height = q + r;
                }
            }

            SetSizes(newDisplaySize, focus);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // A release over the caption commits only a non-empty selection. Any other release
            // commits, except with the right button, which only drags.
            if (IsEventInHeader(e.Y))
            {
                DialogResult = (mdGridSize.Height == 0 || mdGridSize.Width == 0)
                            ? DialogResult.Cancel
                            : DialogResult.OK;

                Close();
                return;
            }

            if (e.Button != MouseButtons.Right)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // if we have nothing displayed, don't bother...
            if (mdDisplaySize.Width <= 0 || mdDisplaySize.Height <= 0)
                return;

            System.Drawing.Graphics g = e.Graphics;

            Pen cellOutline			= new Pen(mclCellOutline);
            SolidBrush cellFill		= new SolidBrush(mclCellSelected);
            SolidBrush textBrush		= new SolidBrush(mclText);

            // Drawn to an off-screen bitmap first and then copied in one step, so cells do not
            // flicker while dragging.
            Bitmap bm = new Bitmap(ClientRectangle.Width, ClientRectangle.Height);
            System.Drawing.Graphics memoryGraphic = System.Drawing.Graphics.FromImage(bm);

            memoryGraphic.Clear(BackColor);

            // outline the area...
            Rectangle rr = new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
            memoryGraphic.DrawRectangle(cellOutline, rr);

            // draw the cells...
            Rectangle r = new Rectangle(0, 0, mnCellSize, mnCellSize);
            RectangleToClient(r);

            // In the leftward or upward direction the selection is anchored to the far edge.
            // Example: with 5 columns displayed and 2 selected, columns 3 and 4 are filled.
            int scrollLeft	= mdScrollRight ? 0 : (mdDisplaySize.Width - mdGridSize.Width);
            int scrollRight	= mdScrollRight ? (mdGridSize.Width) : mdDisplaySize.Width;
            int scrollUp	= mdScrollDown ? 0 : (mdDisplaySize.Height - mdGridSize.Height);
            int scrollDown	= mdScrollDown ? (mdGridSize.Height) : mdDisplaySize.Height;

            r.X	= mnCellPadding;
            // When the grid opens upward the caption is drawn above the cells, so the first row is
            // pushed down by its height.
            r.Y	= mnCellPadding + (mdScrollDown ? 0 : mnMessageSize);

            for (int y = 0; y < mdDisplaySize.Height; ++y)
            {
                for (int x = 0; x < mdDisplaySize.Width; ++x)
                {
                    if (y >= scrollUp && y < scrollDown && x >= scrollLeft && x < scrollRight)
                        memoryGraphic.FillRectangle(cellFill, r);

                    memoryGraphic.DrawRectangle(cellOutline, r);
                    r.Offset(mnCellSize + mnCellPadding, 0);
                }

                // next row...
                r.X = mnCellPadding;
                r.Y += mnCellPadding + mnCellSize;
            }

            // draw the message area...
            r.X = 0;
            r.Width = ClientRectangle.Width;

            if (mdScrollDown)
            {
                // The caption sits below the last row; the one-pixel shift keeps the text clear of
                // the divider line.
                r.Y = ((mnCellPadding + mnCellSize) * mdDisplaySize.Height) + mnCellPadding;
                r.Height = mnMessageSize;
                memoryGraphic.DrawLine(cellOutline, 0, r.Top, r.Width, r.Top);
                r.Y += 1;
            }
            else
            {
                r.Y = 0;
                r.Height = mnMessageSize;
                memoryGraphic.DrawLine(cellOutline, 0, mnMessageSize, ClientRectangle.Width, mnMessageSize);
            }

            StringFormat centered = new StringFormat();
            centered.LineAlignment = centered.Alignment = StringAlignment.Center;
            memoryGraphic.DrawString(GetMessage(), Font, textBrush, r, centered);

            g.DrawImage(bm,0,0);

            memoryGraphic.Dispose();
            cellOutline.Dispose();
            cellFill.Dispose();
            textBrush.Dispose();
            bm.Dispose();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            Size newGridSize		= mdGridSize;
            Size newDisplaySize 	= mdDisplaySize;

            switch (keyData)
            {
                case Keys.Up:	// fall thru and handle...
                case Keys.Down:
                {
                    // The arrow that points in the growth direction grows the selection, and the
                    // opposite arrow shrinks it. This keeps the keys matching the screen when the
                    // grid flips.
                    if(keyData == Keys.Down && mdScrollDown || keyData == Keys.Up && !mdScrollDown)
                    {
                        // if the display is too small, increase it...
                        if (newGridSize.Height == newDisplaySize.Height)
                        {
                            // +1 for next empty row
                            newDisplaySize.Height += 1;
                            newGridSize.Height += 1;
                            // Growing from an empty selection also gives the other axis one cell,
                            // so the result is never a zero-width row.
                            newGridSize.Width = (newGridSize.Width == 0 ? 1 : newGridSize.Width);
                            SetSizes(newDisplaySize, newGridSize);
                        }
                        else
                        {
                            // grow size if possible...
                            newGridSize.Height += 1;
                            newGridSize.Width = (newGridSize.Width == 0 ? 1 : newGridSize.Width);
                            SetSizes(newGridSize);
                        }
                    }
                    else
                    {
                        if(newGridSize.Height > 0)
                        {
                            // shrink into the screen...
                            newGridSize.Height -= 1;
                            // Shrinking either axis to zero clears both, so the selection is 0 x 0
                            // or at least 1 x 1.
                            newGridSize.Width = (newGridSize.Height == 0 ? 0 : newGridSize.Width);
                            SetSizes(newGridSize);
                        }
                    }

                    // turn off mouse hit detection...
                    mdFromKeyboard	= true;
                    break;
                }

                case Keys.Left:
                case Keys.Right:
                {
                    if(keyData == Keys.Right && mdScrollRight || keyData == Keys.Left && !mdScrollRight)
                    {
                        // if the display is too small, increase it...
                        if (newGridSize.Width == newDisplaySize.Width)
                            newDisplaySize.Width += 1;
						
                        // grow size if possible...
                        newGridSize.Width	+= 1;
                        newGridSize.Height = (newGridSize.Height == 0 ? 1 : newGridSize.Height);
                        SetSizes(newDisplaySize, newGridSize);
                    }
                    else
                    {
                        if(newGridSize.Width > 0)
                        {
                            // shrink into the screen...
                            newGridSize.Width -= 1;
                            newGridSize.Height = (newGridSize.Width == 0 ? 0 : newGridSize.Height);
                            SetSizes(newGridSize);
                        }
                    }

                    // turn off mouse hit detection...
                    mdFromKeyboard	= true;
                    break;
                }

                case Keys.Enter:
                    {
                        // Enter commits only a non-empty selection; a zero axis turns it into a
                        // cancel.
                        DialogResult = (mdGridSize.Height == 0 || mdGridSize.Width == 0)
                            ? DialogResult.Cancel
                            : DialogResult.OK;

                        Close();

                        break;
                    }

                case Keys.Escape:
                    {
                        DialogResult = DialogResult.Cancel;

                        Close();

                        break;
                    }
            }
            // Keys are always passed on to the base, so arrows and Enter also get the default
            // handling.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Resize to the size the displayed grid needs
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="w"></param>
        /// <param name="h"></param>
        /// <param name="bs"></param>
        protected override void SetBoundsCore(int x, int y, int w, int h, BoundsSpecified bs)
        {
            // Requested width and height are ignored; the form's size always follows the displayed
            // cell count.
            base.SetBoundsCore(x, y, ComputeControlWidth(), ComputeControlHeight(), bs);
        }


		/// <summary>
		///  Padding in pixels between chart grid cells
		/// </summary>
		public int CellBorderWidth
		{
			get { return mnCellPadding; }
			set { mnCellPadding	= value; }
		}
        
		/// <summary>
		///  The pixel size of a chart grid cell
		/// </summary>
		public int CellSize
		{
			get { return mnCellSize; }
			set { mnCellSize	= value; }
		}

		/// <summary>
		///  Size of the area to display. The control will adjust to display other
        ///  cells when the user gets near edges.
		/// </summary>
		public System.Drawing.Size VisibleGridSize
		{
			get { return mdDisplaySize; }
			set { mdDisplaySize				= value; }
		}

		/// <summary>
		///  Current grid size
		/// </summary>
		public System.Drawing.Size SelectedGridSize
		{
			get { return mdGridSize; }
		}

		/// <summary>
		///  Maximum grid size allowed. If empty, unbounded.
		/// </summary>
		public System.Drawing.Size MaximumGridSize
		{
			get { return mdMaximumGridSize; }
			set { mdMaximumGridSize = value; }
		}

		/// <summary>
		///  color of a selected cell
		/// </summary>
		public System.Drawing.Color SelectedCellColor
		{
			get { return mclCellSelected; }
			set { mclCellSelected = value; }
		}

		/// <summary>
		///  color of the message text
		/// </summary>
		public System.Drawing.Color TextColor
		{
			get { return mclText; }
			set { mclText = value; }
		}

		/// <summary>
		///  outline color drawn around cells
		/// </summary>
		public System.Drawing.Color BorderColor
		{
			get { return mclCellOutline; }
			set { mclCellOutline = value; }
		}

        private void RecalcMaximums()
        {
            // figure out the most we can bloom out on this screen...
            Screen screen = Screen.FromPoint(new Point(mrInitalPosition.X, mrInitalPosition.Bottom));
            Rectangle screenClient = RectangleToScreen(ClientRectangle);
            int widthOffset = mdScrollRight
                ? System.Math.Abs(screen.WorkingArea.Right - screenClient.Left)
                : System.Math.Abs(screenClient.Left + screenClient.Width - screen.WorkingArea.X);
            // Number of whole cells that fit between the grid edge and the working-area edge on
            // the growth side. Example: 300 px, padding 2, cell 10 gives (300-2)/12 = 24 columns.
            mdBestFitMaximums.Width = (widthOffset - mnCellPadding) / (mnCellSize + mnCellPadding);

            int heightOffset = mdScrollDown
                                    ? Math.Abs(screen.WorkingArea.Bottom - screenClient.Top)
                                    : Math.Abs(screenClient.Bottom - screen.WorkingArea.Y);
            mdBestFitMaximums.Height = (heightOffset - mnMessageSize) / (mnCellSize + mnCellPadding);

            // An empty maximum means no limit; otherwise the screen fit is clipped to it.
            if (!mdMaximumGridSize.IsEmpty)
            {
                if (mdBestFitMaximums.Width > mdMaximumGridSize.Width)
                {
                    mdBestFitMaximums.Width = mdMaximumGridSize.Width;
                }
                if (mdBestFitMaximums.Height > mdMaximumGridSize.Height)
                {
                    mdBestFitMaximums.Height = mdMaximumGridSize.Height;
                }
            }
        }

        private bool IsWithinLimits(Size sizeToCheck)
        {
            // Display sizes must be at least 1 x 1 and within the screen-fit maximums; anything
            // else leaves the display unchanged.
            return sizeToCheck.Width <= mdBestFitMaximums.Width 
                && sizeToCheck.Height <= mdBestFitMaximums.Height 
                && sizeToCheck.Height > 0 
                && sizeToCheck.Width > 0;
        }

        private int ComputeControlHeight()
        {
            return ((mnCellPadding + mnCellSize) * mdDisplaySize.Height) + mnCellPadding + mnMessageSize;
        }

        private void ComputeOrigin()
        {
            Screen screen = Screen.FromPoint(new Point(mrInitalPosition.X, mrInitalPosition.Bottom));
            int displayAreaLeft = screen.Bounds.X;
            int displayAreaRight = screen.Bounds.X + screen.Bounds.Width;
            int displayAreaBottom = screen.Bounds.Y + screen.Bounds.Height;
            int unscrolledWidth = ComputeControlWidth();
            int unscrolledHeight = ComputeControlHeight();

            // can we fit normally horizontally?
            if ((mrInitalPosition.X + unscrolledWidth) <= displayAreaRight)
            {
                if (mrInitalPosition.X < displayAreaLeft)
                    mptOrigin.X = displayAreaLeft;
                else
                    mptOrigin.X = mrInitalPosition.X;
            }
            else
            {
                mdScrollRight = false;

                // if this part is on the next display...
                if (Screen.FromPoint(new Point(mrInitalPosition.X + mrInitalPosition.Width, 0)) == screen)
                    mptOrigin.X = mrInitalPosition.Right - unscrolledWidth;
                else
                    mptOrigin.X = (displayAreaRight - unscrolledWidth);
            }

            // can we fit normally vertically?
            if ((mrInitalPosition.Bottom + unscrolledHeight) <= displayAreaBottom)
            {
                mptOrigin.Y = mrInitalPosition.Bottom;
            }
            else
            {
                // If the grid doesn't fit below the button, it opens above it and grows upward,
                // which flips hit testing and drawing.
                mdScrollDown = false;
                mptOrigin.Y = (mrInitalPosition.Y - unscrolledHeight);
            }
            this.Location = mptOrigin;
        }

        private int ComputeControlWidth()
        {
            // add 1 more for the next empty cell
            return ((mnCellPadding + mnCellSize) * mdDisplaySize.Width) + mnCellPadding + 1;
        }

        #region Control string message
        private string GetMessage()
        {
            string	retVal			= "Cancel";
            Point	screenLocation = Cursor.Position;
            screenLocation = PointToClient(screenLocation);
            retVal				= Globalization.ResourceLoader.GetFormattedString("Control_GridLayout_Title", new object[] { mdGridSize.Width, mdGridSize.Height });

            return retVal;
        }
        #endregion


        private bool IsEventInHeader(int MousePosY)
        {
            // When growing downward the caption is below the cells; the +1 matches the shift used
            // when painting it.
            return mdScrollDown ? MousePosY >= ((mnCellPadding + mnCellSize) * mdDisplaySize.Height + mnCellPadding + 1) : MousePosY <= mnMessageSize;
        }

        private void SetSizes(Size newDisplaySize, Size newGridSize)
        {
            // a grid is at least one cell in each direction
            newGridSize.Width = Math.Max(1, newGridSize.Width);
            newGridSize.Height = Math.Max(1, newGridSize.Height);

            bool needsDrawing = false;

            if (IsWithinLimits(newDisplaySize))
            {
                needsDrawing = true;
                mdDisplaySize = newDisplaySize;
                this.Size = new Size(ComputeControlWidth(), ComputeControlHeight());

                // if the screen can't grow horzontally or vertically, we need to push the control out of the way...
                if (!mdScrollRight || !mdScrollDown)
                    ComputeOrigin();
            }

            // The selection is accepted only when it fits inside the displayed grid; otherwise it
            // keeps its previous value.
            if (newGridSize != mdGridSize)
                if (newGridSize.Width <= mdDisplaySize.Width
                    && newGridSize.Height <= mdDisplaySize.Height)
                {
                    needsDrawing = true;
                    mdGridSize = newGridSize;
                    OnGridSizeChanged();
                }

            if (needsDrawing)
                Invalidate();
        }


        private void RecalcState()
        {
            // The caption height is the font height with padding above and below.
            mnMessageSize = (int)Font.GetHeight() + (mnCellPadding * 2);
            ComputeOrigin();
            RecalcMaximums();
        }

        /// <summary>
        /// Changes the selected grid size within the displayed grid
        /// </summary>
        /// <param name="newGridSize"></param>
        private void SetSizes(Size newGridSize)
        {
            // don't use this for display resizing...
            if (newGridSize != mdGridSize
                && newGridSize.Width <= mdDisplaySize.Width
                && newGridSize.Height <= mdDisplaySize.Height)
            {
                mdGridSize = newGridSize;
                OnGridSizeChanged();
                Invalidate();
            }
        }
        private int mnCellPadding;							// padding between cells in the chart grid
        private int mnCellSize;							// pixel size of a chart grid cell
        private Size mdGridSize;							// currently selected grid maximums
        private Size mdMaximumGridSize;						// maximum grid maximums allowed
        private int mnMessageSize;							// size of message heading area
        private Size mdDisplaySize;							// current grid maximum size being displayed
        private Size mdBestFitMaximums;						// maximum selection size for this display device
        private Rectangle mrInitalPosition;					// where the mouse was when we did popup
        private bool mdScrollRight;							// determine if we "fit" the control in the screen and look
        private bool mdScrollDown;							// determine if we "fit" the control in the screen and look
        private bool mdFromKeyboard;                        // using the keyboard for input?

        private Color mclCellSelected;
        private Color mclText;
        private Color mclCellOutline;

        private Point mptOrigin;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
    }

	/// <summary>
	///  Resize event data
	/// </summary>
	[ToolboxItem(false)]
	internal class GridSizeEventArgs : EventArgs
	{
		private Size mdNewGridSize;
        public GridSizeEventArgs(Size newGridSize)
		{
            mdNewGridSize		= newGridSize;
		}

        public Size GridSize
        {
            get { return mdNewGridSize; }
        }
	}
}
