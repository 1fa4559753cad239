using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace DataDynamics.ActiveReports.Chart.Designer
{
	/// <summary>
	/// Summary description for GridSizeDropDown.
	/// </summary>
	internal class GridSizeDropDown : System.Windows.Forms.Form
	{
		GridSizeChanged gridSizeChanged;
		GridSizeSelectedOK gridSizeSelectedOK;
		GridSizeSelectedCancel gridSizeSelectedCancel;
		/// <summary>
		/// AdjustTopLeft clears these when the drop-down would run off screen; the grid then grows
		/// leftward or upward, anchored at the opposite corner.
		/// </summary>
		bool growRight;
		bool growDown;
		bool keyboardNavigating;
		/// <summary>
		/// Set in UpdateSystemMetrics to one line of text plus padding above and below.
		/// </summary>
		int cancelAreaHeight;
		Point displayLocation;
		Size maxDisplaySize;
		Rectangle ownerBounds;
		int gridPadding;
		int cellSize;
		Size currentDisplaySize;
		Size currentGridSize;
		Size maxGridSize;
		Color gridColor;
		Color gridSelColor;
		Color gridLineColor;
		System.ComponentModel.Container components;

        // Add event handlers
		public event GridSizeChanged GridSizeChanged {
            add {
                gridSizeChanged += value;
            }
            remove {
                gridSizeChanged -= value;
            }
        }
        public event GridSizeSelectedOK GridSizeSelectedOK
        {
            add
            {
                gridSizeSelectedOK += value;
            }
            remove
            {
                gridSizeSelectedOK -= value;
            }
        }
        public event GridSizeSelectedCancel GridSizeSelectedCancel
        {
            add {
                gridSizeSelectedCancel += value;        
            }
            remove {
                gridSizeSelectedCancel -= value;
            }
        }

		// OnGridSizeChanged fires the GridSizeChanged event
		protected virtual void OnGridSizeChanged() {
			gridSizeChanged?.Invoke(this, new GridSizeChangedEventArgs(currentGridSize));
		}

		// OnGridSizeSelectedOK fires the GridSizeSelectedOK event
		protected virtual void OnGridSizeSelectedOK() {
			if (gridSizeSelectedOK != null)
				gridSizeSelectedOK(this, new GridSizeChangedEventArgs(currentGridSize));
		}

		// OnGridSizeSelectedCancel fires the GridSizeSelectedCancel event
		protected virtual void OnGridSizeSelectedCancel() {
			if (gridSizeSelectedCancel != null)
				gridSizeSelectedCancel(this, new EventArgs());
		}

		// Set up the appearance of the form
		private void InitializeComponent() {

			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScale = false;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(50, 47);
			this.ForeColor = System.Drawing.SystemColors.Control;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GridSizeDropDown";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		}
		
		// A standard overridden Dispose function
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		// Release the mouse capture when we close
		protected override void OnClosed(EventArgs e) {
			base.OnClosed (e);
			this.Capture = false;
		}
		
		// Call UpdateSystemMetrics when we open
		protected override void OnActivated(EventArgs e) {
			// UpdateSystemMetrics must run before capturing, because the drop-down is placed and
			// its growth limit is measured here. Capture then keeps mouse moves flowing to this
			// form while a drag leaves its bounds.
			UpdateSystemMetrics();
			base.OnActivated (e);
			this.Capture = true;
		}

		// Report the selected size when we deactivate, and then close ourselves
		protected override void OnDeactivate(System.EventArgs e) {
			// DialogResult is set by mouse-up or Enter/Escape before closing. If focus was simply
			// lost it is still None and becomes Cancel, so listeners always get either the OK or
			// the cancel event.
			Close();
			if ( DialogResult == DialogResult.OK )
				OnGridSizeSelectedOK();
			else 		
			{
				if (DialogResult == DialogResult.None)
					DialogResult = DialogResult.Cancel;

				OnGridSizeSelectedCancel();
			}
			
			base.OnDeactivate(e);			
		}

		// When the mouse leaves, clear the selected grid size
		protected override void OnMouseLeave(EventArgs e) {
			// A keyboard selection survives the pointer leaving. Clearing to 0 x 0 makes Enter
			// cancel.
			if ( !keyboardNavigating ) SetSelectedGridSize( new Size( 0, 0 ) );
		}
		
		// When we move the mouse, adjust the grid size and/or the display size
		protected override void OnMouseMove(MouseEventArgs e) {
			// keyboardNavigating is never reset in this class, so after the first arrow key the
			// mouse no longer changes the selection.
			if ( keyboardNavigating ) return;
			Size proposedDisplaySize = currentDisplaySize;
			if ((e.Button == MouseButtons.Left) || 
				(e.Button == MouseButtons.Right)) 
			{
				if( growRight ) 
				{
					// Dragging with a button held past the outer edge proposes one more column or
					// row. UpdateSize accepts it only within maxDisplaySize. Example: cellSize 18,
					// gridPadding 2 gives a pitch of 20, so 5 columns grow once e.X reaches 100.
					if( e.X >= currentDisplaySize.Width * (cellSize+gridPadding) )
						proposedDisplaySize.Width += 1;
				}
				else
				{
					if( e.X <= gridPadding )
						proposedDisplaySize.Width += 1;
				}
				if( growDown )
				{
					if( e.Y >= currentDisplaySize.Height * (cellSize+gridPadding) )
						proposedDisplaySize.Height += 1;
				}
				else
				{
					if( !InSelArea( e.Y ) && e.Y <= cancelAreaHeight+gridPadding )
						proposedDisplaySize.Height += 1;
				}
			}
			
			Size mouseGridSize = new Size( 0, 0 );
			// In the selection area the size stays 0 x 0, but UpdateSize raises each zero to 1.
			if ( !InSelArea( e.Y ) ) 
			{
				// A cell counts only once the pointer is past its leading padding. Example: pitch
				// 20, padding 2: e.X 45 gives 2 + (5-2>0) = 3 columns, and e.X 41 gives 2 +
				// (1-2>0) = 2.
				if( growRight )
					mouseGridSize.Width	 = e.X / (gridPadding+cellSize) + ( (e.X % (gridPadding+cellSize) - gridPadding)  > 0 ? 1 : 0 );
				else
					mouseGridSize.Width = ( ( ClientRectangle.Width - e.X ) / (gridPadding+cellSize) )  + ( ((ClientRectangle.Width - e.X) % (gridPadding+cellSize) - gridPadding) > 0 ? 1 : 0 );
				if( growDown )
					mouseGridSize.Height = e.Y / (gridPadding+cellSize) + ( (e.Y % (gridPadding+cellSize) - gridPadding)  > 0 ? 1 : 0 );
				else
				{
					// Counting upward, any partial remainder counts as a row, with no padding
					// subtracted.
					var wholeBoxes = ((ClientRectangle.Bottom - e.Y) / (gridPadding+cellSize));
					var rem = ((ClientRectangle.Bottom - e.Y) % (gridPadding+cellSize) > 0 ? 1 : 0);
					mouseGridSize.Height = wholeBoxes + rem;
				}
			}					
			UpdateSize( proposedDisplaySize, mouseGridSize );
		}
		
		// Handle mouseUp. In the selection area we accept a non-empty size or cancel;
		// elsewhere any button except the right one accepts the grid
		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp (e);
			if ( InSelArea( e.Y ) )
			{
				DialogResult = (currentGridSize.Height!=0 && currentGridSize.Width!=0)?DialogResult.OK:DialogResult.Cancel;
				Close();
				return;
			}
			else
				if( e.Button != MouseButtons.Right ) 
				{
					DialogResult = DialogResult.OK;
					Close();
				}
		}

		// Draw the control
		protected override void OnPaint(PaintEventArgs e) {
			// Nothing is drawn while either display dimension is zero. The grid is built in an
			// off-screen bitmap and copied in one step.
			if ( currentDisplaySize.Width > 0 && currentDisplaySize.Height > 0 ) 
			{
				Pen pen = new Pen( gridLineColor );
				SolidBrush fill = new SolidBrush( gridColor );
				SolidBrush txtColor = new SolidBrush( gridSelColor );
				
				System.Drawing.Graphics dest = e.Graphics;
				Bitmap buffer = new Bitmap( ClientRectangle.Width, ClientRectangle.Height );
				System.Drawing.Graphics g = System.Drawing.Graphics.FromImage( buffer );

				g.Clear( BackColor );
				Rectangle Loc = new Rectangle( ClientRectangle.X, ClientRectangle.Y, 
					ClientRectangle.Width - 1, ClientRectangle.Height - 1 );
				g.DrawRectangle( pen, Loc );
				Loc.X = 0 ; Loc.Y = 0;
				Loc.Height = Loc.Width = cellSize;
				RectangleToClient( Loc );

				// When growing left or up, the selection fills from the far edge. Example: 6
				// displayed columns with 2 selected fill columns 4 and 5.
				int startSelection = growRight ? 0 : currentDisplaySize.Width - currentGridSize.Width;
				int endSelection = growRight ? currentGridSize.Width : currentDisplaySize.Width;
				int rowStart = growDown ? 0 : currentDisplaySize.Height - currentGridSize.Height;
				int rowEnd = growDown ? currentGridSize.Height : currentDisplaySize.Height;

				// When growing up, the selection area sits on top, so cells start below it.
				Loc.X = gridPadding; Loc.Y = gridPadding + (growDown ? 0 : cancelAreaHeight);

				for ( int y = 0; y < currentDisplaySize.Height; y++ ) 
				{
					for (int x = 0; x < currentDisplaySize.Width; x++) 
					{
						if( ( y >= rowStart && y < rowEnd ) 
							&& ( x >= startSelection && x < endSelection ) )
							g.FillRectangle( fill, Loc );
						g.DrawRectangle( pen, Loc );
						Loc.Offset( cellSize + gridPadding, 0 );
					}
					Loc.X = gridPadding;
					Loc.Y += gridPadding + cellSize;
				}

				Loc.X = 0;
				Loc.Width = ClientRectangle.Width;
				if( growDown ) 
				{
					Loc.Y = (gridPadding + cellSize) * currentDisplaySize.Height + gridPadding;
					Loc.Height = cancelAreaHeight;
					g.DrawLine( pen, 0, Loc.Top, Loc.Width, Loc.Top );
					// Text starts one pixel below the divider line.
					Loc.Y += 1;
				}
				else 
				{
					Loc.Y = 0;
					Loc.Height = cancelAreaHeight;
					g.DrawLine( pen, 0, cancelAreaHeight, ClientRectangle.Width, cancelAreaHeight );
				}


				StringFormat format = new StringFormat();
				format.LineAlignment = StringAlignment.Center;
				format.Alignment = StringAlignment.Center;
				// Despite the method name, the text shows the selection as rows x columns.
				g.DrawString( GetCancelText(),
					Font, txtColor, Loc, format );
				
				// render the bitmap
				dest.DrawImage( buffer, 0, 0); 
				g.Dispose();
				pen.Dispose();
				fill.Dispose();
				txtColor.Dispose();
				buffer.Dispose();
			}
		}

		// Handle command keys. This allows us to cancel with the escape key,
		// or accept the selection with the Enter key. Also handles key
		// navigation through the grid
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) { 
			Size selectedGridSize = currentGridSize;
			Size displaySize = currentDisplaySize;
			switch ( keyData ) 
			{
				case Keys.Up:
				case Keys.Down:
					// The key grows the selection when it moves away from the anchored corner.
					// Otherwise it shrinks it.
					bool antidir = ((keyData == Keys.Down && growDown) || 
						(keyData == Keys.Up && !growDown));
					if ( antidir ) 
					{
						// When the selection already fills every displayed row, a row is added to
						// the display. It stays only if it fits on screen.
						if( selectedGridSize.Height == displaySize.Height ) 
						{
							displaySize.Height = displaySize.Height + 1;
							selectedGridSize.Height = selectedGridSize.Height +1;
							// A selection that starts from nothing gets one column, so it is never
							// zero wide.
							if( selectedGridSize.Width == 0 )
								selectedGridSize.Width = 1;
							UpdateSize( displaySize, selectedGridSize );
						}
						else 
						{
							selectedGridSize.Height = selectedGridSize.Height +1;
							if( selectedGridSize.Width == 0 )
								selectedGridSize.Width = 1;
							SetSelectedGridSize( selectedGridSize );
						}
					}
					else 
					{
						if( selectedGridSize.Height > 0 ) 
						{
							selectedGridSize.Height = selectedGridSize.Height - 1;
							// Dropping to zero rows clears the width too, so Enter then cancels.
							if( selectedGridSize.Height == 0 )
								selectedGridSize.Width = 0;
							SetSelectedGridSize( selectedGridSize );
						}
					}
					keyboardNavigating = true;
					
					break;
				case Keys.Right:
				case Keys.Left:
					bool correctDir = ((keyData == Keys.Right && growRight) || 
						(keyData == Keys.Left && !growRight));
					if ( correctDir )  
					{
						if( selectedGridSize.Width == displaySize.Width )
						{
							displaySize.Width = displaySize.Width + 1;
						}
						selectedGridSize.Width = selectedGridSize.Width +1;
						if( selectedGridSize.Height == 0 )
							selectedGridSize.Height = 1;
						UpdateSize( displaySize, selectedGridSize );
					}
					else 
					{
						if( selectedGridSize.Width > 0 ) 
						{
							selectedGridSize.Width = selectedGridSize.Width - 1;
							if( selectedGridSize.Width == 0 )
								selectedGridSize.Height = 0;
							SetSelectedGridSize( selectedGridSize ); 
						}
					}
					keyboardNavigating = true;
					
					break;
				case Keys.Enter:
					DialogResult = (currentGridSize.Height!=0 && currentGridSize.Width!=0)?DialogResult.OK:DialogResult.Cancel;
					Close();
					break;
				case Keys.Escape:
					DialogResult = DialogResult.Cancel;
					Close();
					break;
			}
			return base.ProcessCmdKey (ref msg, keyData);
		}

		// We override this method so we can manipulate the Width and Height 
		// of the control.
		protected override void SetBoundsCore( int x, int y, int w, int h, BoundsSpecified bs) {
			// Any requested width and height are ignored. The size always follows the cell counts.
			base.SetBoundsCore( x, y, CalculateWidth(), CalculateHeight(), bs );
		}

		public int GridPadding {
			get {return gridPadding;}
			set {gridPadding = value;}
		}
		
		public int CellSize {
			get {return cellSize;}
			set {cellSize = value;}
		}
		
		/// <summary>
		/// Gets or sets the number of cells currently displayed. The growth limit comes from
		/// MaxGridSize and screen space.
		/// </summary>
		public Size MaxCellCount{
			get {return currentDisplaySize;}
			set {currentDisplaySize = value;}
		}
		
		public Size SelectedGridSize {
			get {return currentGridSize;}
		}
		
		/// <summary>
		/// An empty size means only screen space limits growth.
		/// </summary>
		public Size MaxGridSize {
			get {return maxGridSize;}
			set {maxGridSize = value;}
		}
		
		public Color GridColor {
			get {return gridColor;}
			set {gridColor = value;}
		}
		
		public Color GridSelColor {
			get {return gridSelColor;}
			set {gridSelColor = value;}
		}
		
		public Color GridLineColor {
			get {return gridLineColor;}
			set {gridLineColor = value;}
		}

		// Set the maximum size of the control. This is calculated based on the 
		// screen size and the location of the grid size control
		private void CalculateDisplayTopLeft() {
			Screen screen = Screen.FromPoint(new Point(ownerBounds.Left, ownerBounds.Bottom));
			Rectangle rect = RectangleToScreen(ClientRectangle);
			int spaceAvailWidth = growRight ? Math.Abs(screen.WorkingArea.Right - rect.Left) :
				Math.Abs(rect.Left + rect.Width - screen.WorkingArea.X);
			// Example: 200 pixels free, padding 2, pitch 20 gives (200-2)/20 = 9 columns.
			maxDisplaySize.Width = (spaceAvailWidth - gridPadding)/(gridPadding + cellSize);
			int spaceAvailHeight = growDown ? Math.Abs(screen.WorkingArea.Bottom - rect.Top) : 
				Math.Abs(rect.Bottom - screen.WorkingArea.Y);
			maxDisplaySize.Height = (spaceAvailHeight - cancelAreaHeight)/(gridPadding + cellSize);
			if ( !maxGridSize.IsEmpty ) 
			{
				if (maxDisplaySize.Width > maxGridSize.Width) maxDisplaySize.Width = maxGridSize.Width;
				if (maxDisplaySize.Height > maxGridSize.Height) maxDisplaySize.Height = maxGridSize.Height;
			}
		}

		// Check that we're drawing a grid in the screen, and return true or false
		private bool CheckDimensions(Size sizeToCheck) { 
			// Zero or negative sizes are rejected, so the display never collapses.
			return ( sizeToCheck.Width <= maxDisplaySize.Width 
				&& sizeToCheck.Height <= maxDisplaySize.Height
				&& sizeToCheck.Height > 0 && sizeToCheck.Width > 0);
		}

		private int CalculateHeight() {
			return (gridPadding+cellSize) * currentDisplaySize.Height + gridPadding + cancelAreaHeight;
		}

		// Given a location and size, find the top left corner of the display
		private void AdjustTopLeft() {
			
			// Get the screen area containing the lowest grid size cell corner
			Screen screen = Screen.FromPoint(new Point(ownerBounds.Left, ownerBounds.Bottom));
			int screenLeft = screen.Bounds.X;
			int screenTop = screen.Bounds.Y;
			int screenRight = screen.Bounds.X + screen.Bounds.Width;
			int screenBottom = screen.Bounds.Y + screen.Bounds.Height;
			int cntlWidth = CalculateWidth();
			int cntlHeight = CalculateHeight();
			// See if growing the control to the right will be off screen. If it will be,
			// grow the control to the left. Otherwise, grow the control to the right
			if ( ownerBounds.Left + cntlWidth <= screenRight ) 
			{
				if ( ownerBounds.Left < screenLeft )
					displayLocation.X = screenLeft;
				else
					displayLocation.X = ownerBounds.Left;
			}
			else 
			{				
				growRight = false;
				// Need the if here to check if coming from the context menu or from
				// the tool strip
				if( Screen.FromPoint(new Point(ownerBounds.Left + ownerBounds.Width, 0)) == screen )
					displayLocation.X = ownerBounds.Right - cntlWidth;
				else 
					displayLocation.X = screenRight - cntlWidth;
			}
			
			// See if growing the control down will be off screen. If it will be,
			// grow the control up.  Otherwise, grow the control down this position is
			// good
			if (ownerBounds.Bottom + cntlHeight <= screenBottom) 
				displayLocation.Y = ownerBounds.Bottom;
			else 
			{				
				growDown = false;					
				// Growing upward, the drop-down's bottom meets the owner's top.
				displayLocation.Y = ownerBounds.Y - cntlHeight;
			}
			Location = displayLocation;
		}

		// Get the (current) width of the control
		private int CalculateWidth() {
			// The extra pixel holds the right border, drawn at Width-1. Example: pitch 20, padding
			// 2, 5 columns gives 20*5+3 = 103.
			return (gridPadding+cellSize) * currentDisplaySize.Width + (gridPadding + 1);
		}

		// Return the text of the selection area, which shows the selected grid size
		private string GetCancelText() {
			string text = "Cancel";
			Point tmpPoint = Cursor.Position;
			tmpPoint = PointToClient(tmpPoint);
			text = String.Format("{0:d} x {1:d}", currentGridSize.Height, currentGridSize.Width);
			return text;
		}
		
		// Determines if the mouse position is in the dropdown list for selection
		private bool InSelArea(int MousePosY) 
		{
			if( !growDown )
				return MousePosY <= cancelAreaHeight;
			// Growing down, the selection area starts one pixel below the divider drawn at
			// rows*pitch+padding.
			return MousePosY >= (gridPadding+cellSize)*currentDisplaySize.Height+gridPadding+1 ;
		}  

		// Update the display size and/or the selected grid size to new values.
		// The display size is only changed when the new size fits on the screen;
		// the control is then resized and repositioned. The grid size is clamped
		// to at least one cell in each direction
		private void UpdateSize( Size newDisplaySize, Size newGridSize ) 
		{
			// UpdateSize never selects an empty size. Only SetSelectedGridSize can clear it.
			newGridSize.Width = Math.Max( 1, newGridSize.Width );
			newGridSize.Height = Math.Max( 1, newGridSize.Height );

			bool refresh = false;
			if ( CheckDimensions( newDisplaySize ) ) 
			{
				refresh = true;
				currentDisplaySize = newDisplaySize;
				Size = new Size( CalculateWidth(), CalculateHeight() );
				// When growing left or up, the anchored edge must stay put as the size changes, so
				// the location is recomputed.
				if( !growRight || !growDown )
					AdjustTopLeft();
			}		
			// The display is grown first, so a grid size reaching the new row or column passes
			// this check.
			if ( newGridSize != currentGridSize && newGridSize.Width <= currentDisplaySize.Width
				&& newGridSize.Height <= currentDisplaySize.Height ) 
			{ 
				refresh = true;
				currentGridSize = newGridSize;
				OnGridSizeChanged();
			}

			if ( refresh )
				Invalidate();
		}
		
		// Update all the system metrics when we open
		private void UpdateSystemMetrics() {
			// CalculateHeight, used by AdjustTopLeft, needs cancelAreaHeight.
			// CalculateDisplayTopLeft needs the final location, so the order matters.
			cancelAreaHeight = (int)Font.GetHeight() + gridPadding * 2;
			AdjustTopLeft();
			CalculateDisplayTopLeft();
		}

		// Force a change in the selected grid size when we navigate 
		// the grid by keyboard
		private void SetSelectedGridSize( Size newGridSize ) {
			// Unlike UpdateSize there is no clamping, so 0 x 0 is accepted here.
			if ( newGridSize != currentGridSize && newGridSize.Width <= currentDisplaySize.Width
				&& newGridSize.Height <= currentDisplaySize.Height ) 
			{
				currentGridSize = newGridSize;
				OnGridSizeChanged();
				Invalidate();
			}
		}
	}
}
