/*
 * Four small WinForms controls used by designer dialogs. DDColorWell paints an 8 by 8 grid of
 * color swatches from a palette shared by all instances. It tracks one selected index through
 * mouse and arrow-key input and raises ColorChanged and ColorClick. BorderPreview copies its
 * CurrentBorder settings into a Border and renders it between corner cross marks around sample
 * text. It also maps left clicks near each edge to a BorderClick event. ImageButton paints a
 * raised or sunken frame, depending on mouse capture, around a centered image, and FramePanel is a
 * container that only paints a raised 3D frame.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Design=System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Drawing.Text;

namespace DataDynamics.ActiveReports.Design.Dialogs
{
	using Image = System.Drawing.Image;
	/// <summary>
	/// DDColorWell class.
	/// </summary>
	internal class DDColorWell : UserControl
	{
		#region Data members

        /// <summary>
        /// Shared by every DDColorWell and filled by the first constructor call; its 64 entries
        /// match Columns times Rows and are laid out row by row.
        /// </summary>
        static Color[] palette;
		/// <summary>
		/// Layout in pixels: swatches are BoxSize square with Spacing between them, so consecutive
		/// boxes start 24 pixels apart.
		/// </summary>
		const int BoxSize=16;
		const int Columns=8;
		const int Rows=8;
		const int Spacing=8;
		const int TopMargin=8;
		/// <summary>
		/// The focus rectangle reaches this many pixels past the swatch on each side, outside the
		/// 2-pixel inset border.
		/// </summary>
		const int FocusInflate=5;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Index into palette, 0 to 63; it starts at 0, so SelectedColor is white until the user
		/// picks another swatch.
		/// </summary>
		int selectedIndex=0;

		#endregion
		#region Constructor
		
		internal DDColorWell()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
            // Only the first instance builds the table; later instances reuse the filled array.
            if(palette==null)
            {
                palette = new Color[64];
                palette[0] = Color.FromArgb(255, 255, 255); // White
                palette[1] = Color.FromArgb(255, 192, 192); // Red
                palette[2] = Color.FromArgb(255, 224, 192); // orange
                palette[3] = Color.FromArgb(255, 255, 192); // yellow
                palette[4] = Color.FromArgb(192, 255, 192); // green
                palette[5] = Color.FromArgb(192, 255, 255); // cyan
                palette[6] = Color.FromArgb(192, 192, 255); // deep blue
                palette[7] = Color.FromArgb(255, 192, 255); // violet

                palette[8] = Color.FromArgb(224, 224, 224); // gray
                palette[9] = Color.FromArgb(255, 128, 128); // red
                palette[10] = Color.FromArgb(255, 192, 128); // orange
                palette[11] = Color.FromArgb(255, 255, 128); // yellow
                palette[12] = Color.FromArgb(128, 255, 128); // green
                palette[13]= Color.FromArgb(128, 255, 255); // cyan
                palette[14] = Color.FromArgb(128, 128, 255); // deep blue
                palette[15] = Color.FromArgb(255, 128, 255); // violet

                palette[16] = Color.FromArgb(192, 192, 192); // gray
                palette[17] = Color.FromArgb(255, 0, 0); //red
                palette[18] = Color.FromArgb(255, 128, 0); // orange
                palette[19] = Color.FromArgb(255, 255, 0); //yellow
                palette[20] = Color.FromArgb(0, 255, 0); //green
                palette[21] = Color.FromArgb(0, 255, 255); //cyan
                palette[22] = Color.FromArgb(0, 0, 255); //blue
                palette[23] = Color.FromArgb(255, 0, 255); //violet

                palette[24] = Color.FromArgb(128, 128, 128); // gray
                palette[25] = Color.FromArgb(192, 0, 0); //red
                palette[26] = Color.FromArgb(192, 64, 0); // orange
                palette[27] = Color.FromArgb(192, 192, 0); //yellow
                palette[28] = Color.FromArgb(0, 192, 0); //green
                palette[29] = Color.FromArgb(0, 192, 192); //cyan
                palette[30] = Color.FromArgb(0, 0, 192); //blue
                palette[31] = Color.FromArgb(192, 0, 192); //violet

                palette[32] = Color.FromArgb(64, 64, 64); // gray
                palette[33] = Color.FromArgb(128, 0, 0); //red
                palette[34] = Color.FromArgb(128, 64, 0); // orange
                palette[35] = Color.FromArgb(128, 128, 0); //yellow
                palette[36] = Color.FromArgb(0, 128, 0); //green
                palette[37] = Color.FromArgb(0, 128, 128); //cyan
                palette[38] = Color.FromArgb(0, 0, 128); //blue
                palette[39] = Color.FromArgb(128, 64, 128); //violet

                palette[40] = Color.FromArgb(0, 0, 0); // black
                palette[41] = Color.FromArgb(64, 0, 0); //red
                palette[42] = Color.FromArgb(128, 64, 64); // brown
                palette[43] = Color.FromArgb(64, 64, 0); //yellow
                palette[44] = Color.FromArgb(0, 64, 0); //green
                palette[45] = Color.FromArgb(0, 64, 64); //cyan
                palette[46] = Color.FromArgb(0, 0, 64); //blue
                palette[47] = Color.FromArgb(64, 0, 64); //violet

                // Indexes 48 to 63 are the last two rows of the grid, and every one of them is
                // white.
                for (int i = 48; i < 64; i++) // white
                    palette[i] = Color.White;
            }
		}

		#endregion

		#region Dispose method

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components!=null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region OnPaint method

		/// <summary>
		/// OnPaint method.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g=e.Graphics;
			int i,j;
			int index=0;

			// The index counter runs 0 to 63 across both loops, so swatches are painted in the
			// same row-major order that GetBoxRect uses.
			for(j=0;j<Columns;j++)
			{
				for(i=0;i<Columns;i++)
				{
					Rectangle r=GetBoxRect(index);
					// The focus rectangle is drawn before the swatch, inflated by FocusInflate, so
					// it encloses the swatch and its inset border instead of being covered by
					// them.
					if(index==this.selectedIndex)
					{
						Rectangle r2=r;
						r2.Inflate(FocusInflate,FocusInflate);
						ControlPaint.DrawFocusRectangle(g,r2);
					}
					Color c=palette[index++];
					// The inset border sits 2 pixels outside the box, and the fill then covers the
					// box itself.
					ControlPaint.DrawBorder(g,Rectangle.Inflate(r,+2,+2),SystemColors.Control,ButtonBorderStyle.Inset);
					g.FillRectangle(new SolidBrush(c),r);
				}
			}
		}

		#endregion

		/// <summary>
		/// Row is index divided by Columns and column is the remainder; the left offset is Columns
		/// (8) pixels and the top offset is TopMargin. Example: index 10 gives row 1 and column 2,
		/// so the box is at (56, 32) with size 16 by 16.
		/// </summary>
		Rectangle GetBoxRect(int index)
		{
			int j=index/Columns;
			int i=index-Columns*j;
			return new Rectangle(Columns+i*(BoxSize+Spacing),TopMargin+j*(BoxSize+Spacing),BoxSize,BoxSize);
		}
	
		/// <summary>
		/// Inverse of GetBoxRect: dividing by the 24-pixel pitch picks a cell, and the Contains
		/// test rejects points in the spacing gaps. Example: (40, 20) gives cell (1, 0) with box
		/// 32..48 by 8..24, so it returns 1. A point at (50, 20) falls in the same cell but outside
		/// the box, so it returns -1. Integer division truncates toward zero, so x=3 also yields
		/// i=0, but Contains then rejects it.
		/// </summary>
		int HitTest(int x,int y)
		{
			int i=(x-Columns)/(BoxSize+Spacing);
			int j=(y-TopMargin)/(BoxSize+Spacing);
			Rectangle r=new Rectangle(Columns+i*(BoxSize+Spacing),TopMargin+j*(BoxSize+Spacing),BoxSize,BoxSize);
			if(i>=0 && i<Columns && j>=0 && j<Rows && r.Contains(new Point(x,y)))
			{
				return j*Columns+i;
			}
			return -1;
		}

		/// <summary>
		/// Reads the control's layout properties from the resources stored for DDColorWell and
		/// attaches the mouse and key handlers, so the well responds to input only after the
		/// constructor has run this.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DDColorWell));
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "DDColorWell";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.TabIndex = ((int)(resources.GetObject("$this.TabIndex")));
			this.Visible = ((bool)(resources.GetObject("$this.Visible")));
			this.MouseUp += new MouseEventHandler(this.OnWellMouseUp);
			this.KeyDown += new KeyEventHandler(this.OnWellKeyDown);
			this.MouseMove += new MouseEventHandler(this.OnWellMouseMove);
			this.MouseDown += new MouseEventHandler(this.OnWellMouseDown);
		}

		/// <summary>
		/// Reads the shared palette at the current index; only mouse and arrow-key selection change
		/// that index.
		/// </summary>
		public Color SelectedColor
		{
			get
			{
				return palette[selectedIndex]; 
			}
		}

		/// <summary>
		/// While the left button is held, dragging across swatches moves the selection
		/// continuously.
		/// </summary>
		private void OnWellMouseMove(object sender, MouseEventArgs e)
		{
			SelectAt(e);
		}

		private void OnWellMouseDown(object sender, MouseEventArgs e)
		{
			SelectAt(e);
		}

		/// <summary>
		/// Raised by SelectAt only when a mouse action moves the selection to a different swatch.
		/// </summary>
		public event EventHandler ColorChanged;
		
		/// <summary>
		/// Raised on every mouse-up after SelectAt, for any button and whether or not the pointer
		/// is over a swatch.
		/// </summary>
		public event EventHandler ColorClick;

		/// <summary>
		/// Only left-button events change the selection; hits on a gap, outside the grid, or on the
		/// already selected swatch do nothing.
		/// </summary>
		void SelectAt(MouseEventArgs e)
		{
			if(e.Button==MouseButtons.Left)
			{
				int index=this.HitTest(e.X,e.Y);
				if(index!=-1 && index!=this.selectedIndex)
				{
					// Only the inflated old and new boxes are invalidated, so both focus
					// rectangles are repainted without redrawing the whole grid.
					Rectangle rOld=this.GetBoxRect(this.selectedIndex);
					Rectangle rNew=this.GetBoxRect(index);
					rOld.Inflate(FocusInflate,FocusInflate);
					rNew.Inflate(FocusInflate,FocusInflate);
					this.selectedIndex=index;
					Invalidate(rOld);
					Invalidate(rNew);
					if (ColorChanged!=null)
						ColorChanged(this,EventArgs.Empty);
				}
			}
		}
		private void OnWellMouseUp(object sender, MouseEventArgs e)
		{
			SelectAt(e);
			if(ColorClick!=null)
			{
				ColorClick(this,EventArgs.Empty);
			}
		}

		/// <summary>
		/// Only the four arrow keys are handled; every other key returns without touching the
		/// selection.
		/// </summary>
		private void OnWellKeyDown(object sender,KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Up:
					MoveSelection(0,-1);
					break; 
				case Keys.Down:
					MoveSelection(0,+1);
					break; 
				case Keys.Left:
					MoveSelection(-1,0);
					break; 
				case Keys.Right:
					MoveSelection(+1,0);
					break; 
				default:
					return;
			}

		}

		/// <summary>
		/// Splits the index into column and row, shifts them, and clamps each to 0..7, so moves
		/// stop at the edges instead of wrapping. Example: from index 7, Right stays at 7 and Down
		/// gives 15. This path repaints the whole control and raises no ColorChanged.
		/// </summary>
		void MoveSelection(int deltax,int deltay)
		{
			int j=this.selectedIndex/Columns;
			int i=this.selectedIndex-Columns*j;
			
			i+=deltax;
			if(i<0)
				i=0;
			if(i>=Columns)
				i=Columns-1;
			
			j+=deltay;
			if(j<0)
				j=0;
			if(j>=Columns)
				j=Columns-1;
			
			this.selectedIndex=j*Columns+i;
			Invalidate();
		}
	}

    #region BorderPreview user control

    /// <summary>
    /// The owner sets CurrentBorder and listens to BorderClick to learn which edge of the previewed
    /// border the user picked.
    /// </summary>
    internal class BorderPreview : UserControl
    {
        public BorderPreview()
        {
            this.BackColor = Color.FromKnownColor(KnownColor.ControlLightLight);
            // ResizeRedraw repaints on every resize, since all layout here is derived from Width
            // and Height.
            SetStyle(ControlStyles.UserPaint|ControlStyles.ResizeRedraw, true);
        }

        #region BorderClick

        internal delegate void BorderClickHandler(FormatBorderDialog.BorderEdge theEdge);

        [Browsable(true)]
        [Category("Action")]
        [Description("Occurs when a border edge of the previewed border is clicked on.")]
        internal event BorderClickHandler BorderClick;

        #endregion

        /// <summary>
        /// Margin is the gap between the control edge and the previewed border rectangle;
        /// HitTolerance is how far from an edge line a click still counts as hitting it.
        /// </summary>
        const int Margin = 10;
        const int HitTolerance = 12;

        /// <summary>
        /// A struct field: changing it does not repaint the control by itself.
        /// </summary>
        internal BorderSettings CurrentBorder=new BorderSettings();

        #region OnPaintBackground

        //Override OnPaintBackground and paint the background here
        protected override void OnPaintBackground(PaintEventArgs args)
		{
			Graphics g = args.Graphics;
			Rectangle rect = new Rectangle(0, 0, Width, Height);

            SolidBrush backBrush = new SolidBrush(this.BackColor);
            SolidBrush foreBrush = new SolidBrush(this.ForeColor);
		
			// Draw the background
            ControlPaint.DrawBorder3D(g, rect, Border3DStyle.Sunken, Border3DSide.All);
				
			// Draw the interior
			Rectangle previewRect = Rectangle.Inflate(rect, -SystemInformation.Border3DSize.Width, -SystemInformation.Border3DSize.Height);
			g.FillRectangle(backBrush, previewRect);

			// Paint the four sets of crossmarks.
            
            Rectangle visibleArea = Rectangle.Inflate(rect, -Margin, -Margin);

            // Cross marks go on the four corners of the rectangle inset by Margin, which is the
            // same rectangle OnPaint draws the border around.
            DrawCrossMark(g, visibleArea.Left, visibleArea.Top);
            DrawCrossMark(g, visibleArea.Left, visibleArea.Bottom);
            DrawCrossMark(g, visibleArea.Right, visibleArea.Top);
            DrawCrossMark(g, visibleArea.Right, visibleArea.Bottom);

			string text="Text";

			// Draw the sample text
			SizeF textSize = new SizeF(visibleArea.Size.Width, visibleArea.Size.Height);
			// Example: a 120 by 80 control has a 100 by 60 visible area; text measuring 30 by 14
			// is placed at (35, 23) and then offset by Margin to (45, 33).
			textSize = g.MeasureString(text, Font, textSize);
			PointF textLocation = PointF.Empty;
			textLocation.X = (visibleArea.Width - textSize.Width) / 2;
			textLocation.Y = (visibleArea.Height - textSize.Height) / 2;

			RectangleF textRect = new RectangleF(textLocation, textSize);
            // The location was computed relative to visibleArea, so the Margin offset converts it
            // to control coordinates.
            textRect.Offset(Margin, Margin);

            g.DrawString(text, Font, foreBrush, textRect);

            // Both brushes are created on each paint, so they are disposed here.
            foreBrush.Dispose();
            backBrush.Dispose();
		}
		#endregion

		#region OnPaint

		//Override OnPaint and paint the border described by the current settings.
        protected override void OnPaint(PaintEventArgs args)
		{
			Graphics g = args.Graphics;

			// Create a border object
			Border border = new Border();

			// Hidden is drawn as no line. Any other EdgeLineStyle is cast directly to
			// BorderLineStyle, so the two enums must keep matching numeric values.
			if (CurrentBorder.LeftStyle == EdgeLineStyle.Hidden) 
                border.LeftStyle = BorderLineStyle.None; 
			else 
			{
				border.LeftStyle = (BorderLineStyle)CurrentBorder.LeftStyle;
				border.LeftColor = CurrentBorder.LeftColor;
			}

			if (CurrentBorder.TopStyle == EdgeLineStyle.Hidden)
                border.TopStyle = BorderLineStyle.None;
			else 
			{
				border.TopStyle = (BorderLineStyle)CurrentBorder.TopStyle;
				border.TopColor = CurrentBorder.TopColor;
			}
			
			if (CurrentBorder.RightStyle == EdgeLineStyle.Hidden) 
                border.RightStyle = BorderLineStyle.None;
			else
			{
				border.RightStyle=(BorderLineStyle)CurrentBorder.RightStyle;
				border.RightColor=CurrentBorder.RightColor;
			}
			
			if (CurrentBorder.BottomStyle == EdgeLineStyle.Hidden) 
                border.BottomStyle = BorderLineStyle.None;
			else
			{	
				border.BottomStyle=(BorderLineStyle)CurrentBorder.BottomStyle;
				border.BottomColor=CurrentBorder.BottomColor;
			}

			// The shadow flag is copied whatever the edge styles are.
			border.Shadow = CurrentBorder.Shadow;
			Rectangle rect = new Rectangle(0, 0, Width, Height);
            rect.Inflate(-Margin, -Margin);
			Border.BorderMargins margins = border.Margins;
			// Each side moves inward by half of that side's value from the border's Margins; for
			// example, a left margin of 4 moves the left edge 2 pixels further in.
			rect = Rectangle.FromLTRB(rect.Left + margins.Left / 2, rect.Top + margins.Top / 2, rect.Right - margins.Right / 2, rect.Bottom - margins.Bottom / 2);
            // Pixel coordinates are divided by the device DPI, so Render receives the rectangle in
            // inches; at 96 DPI an x of 12 becomes 0.125.
            RectangleF rectF = new RectangleF(rect.X / g.DpiX, rect.Y / g.DpiY, rect.Width / g.DpiX, rect.Height / g.DpiY);
            border.Render(g, rectF);
		}
		#endregion

		#region helper function to draw the cross marks.
		
		/// <summary>
		/// Draw the 'plus marks' at certain points.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>

		private void DrawCrossMark(Graphics g, int x, int y)
		{
			// Create the pen
            Pen dashPen = new Pen(Color.FromKnownColor(KnownColor.ControlDark), 1);

            //Create the plus mark
			g.DrawLine(dashPen, new Point(x - 3, y), new Point(x + 3, y));
			g.DrawLine(dashPen, new Point(x, y - 3), new Point(x, y + 3));

			dashPen.Dispose();
		}
		#endregion

		#region OnMouseDown override

        /// <summary>
        /// The area is the control inset by Margin, and bands around its top, left, right and
        /// bottom edges are tested in that order, so a click near a corner reports the first band
        /// that matches. A hit raises BorderClick and then Click. A left click missing every band
        /// raises neither, while non-left buttons raise only Click.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs args)
		{
			//Trap only on the left button down.
            if (args.Button != MouseButtons.Left)
            {
                OnClick(args);
                return;
            }

			// Get the click location
            Point clickpoint = new Point(args.X,args.Y);

			Rectangle test;
			Rectangle area=new Rectangle(0,0,Width,Height);
            area.Inflate(-Margin, -Margin);
		    // Initialize the regions
            
            // Test the top border
			test=area;
			// The top band spans the area's width, from 12 pixels above the top edge to 12 pixels
			// below it.
			test.Y-=HitTolerance;
			test.Height=2*HitTolerance;
			if(test.Contains(clickpoint))
			{
                OnBorderClick(FormatBorderDialog.BorderEdge.Top);
				OnClick(args);
				return;
			}
			
			// Test the left border    
			test=area;
            // The left band covers 12 pixels on either side of the left edge, over the area's
            // height.
            test.X -= HitTolerance;
			test.Width=2*HitTolerance;
			if(test.Contains(clickpoint))
			{
                OnBorderClick(FormatBorderDialog.BorderEdge.Left);
				OnClick(args);
				return;
			}
			
			// Test the right border
			test=area;
			// X is set after Width grows, so the band starts 12 pixels left of the right edge.
			test.Width+=HitTolerance;
			test.X=test.Right - 2*HitTolerance;
			if(test.Contains(clickpoint))
			{
                OnBorderClick(FormatBorderDialog.BorderEdge.Right);
				OnClick(args);
				return;
			}

			// Test the bottom border
			test=area;
			// Y is set after Height grows, so the band starts 12 pixels above the bottom edge.
			test.Height+=HitTolerance;
			test.Y=test.Bottom - 2*HitTolerance;
			if(test.Contains(clickpoint))
			{
                OnBorderClick(FormatBorderDialog.BorderEdge.Bottom);
				OnClick(args);
				return;
			}
		}
		#endregion

		#region OnBorderClick method

		/// <summary>
		/// Virtual, so derived controls can intercept edge clicks; BorderClick is raised only when
		/// handlers are attached.
		/// </summary>
		internal virtual void OnBorderClick(FormatBorderDialog.BorderEdge theEdge)
		{
			if(BorderClick!=null)
				BorderClick(theEdge);
		}

		#endregion

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
		#endregion

        #region BorderSettings struct

        /// <summary>
        /// One style and color per edge plus a shadow flag, which OnPaint copies into a Border; an
        /// edge with a Hidden style has its color ignored.
        /// </summary>
        internal struct BorderSettings
        {
            public EdgeLineStyle LeftStyle;
            public Color LeftColor;
            public EdgeLineStyle TopStyle;
            public Color TopColor;
            public EdgeLineStyle RightStyle;
            public Color RightColor;
            public EdgeLineStyle BottomStyle;
            public Color BottomColor;
            public bool Shadow;
        }

        #endregion
	}

    #endregion

    #region ImageButton class

    /// <summary>
	/// A push button that draws an image.
	/// </summary>
    internal class ImageButton : UserControl
	{
		/// <summary>
		/// Set through Picture and drawn unscaled in the center of the button.
		/// </summary>
		private Image image=null;
		private System.ComponentModel.Container components=null;

		#region Constructor

		public ImageButton() : base()
		{
            InitializeComponent();
			// DoubleBuffer, together with AllPaintingInWmPaint and UserPaint, paints in a single
			// offscreen pass.
			SetStyle(ControlStyles.DoubleBuffer, true);
            // Prevent flickering
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
		}
		#endregion

		#region Dispose method

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components!=null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code

		private void InitializeComponent()
        {
			components = new System.ComponentModel.Container();
		}
		#endregion

		#region Event handlers

		/// <summary>
		/// OnPaint reads Capture to choose the pressed (sunken) look, so capturing on a left press
		/// and then invalidating shows the pressed state.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs args)
		{
			if(args.Button==MouseButtons.Left)
			{
				Capture=true;
			}
			base.OnMouseDown(args);
			Invalidate();

		}

		/// <summary>
		/// Releasing capture on a left release makes the next paint draw the raised look again.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs args)
		{
			if(args.Button==MouseButtons.Left)
			{
				Capture=false;
			}
			base.OnMouseUp(args);
			Invalidate();
		}
		
		/// <summary>
		/// The focus rectangle depends on Focused, so gaining or losing focus forces a repaint.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			Invalidate();
		}

		
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			Invalidate();
		}


		protected override void OnPaint(PaintEventArgs args)
		{
			try
			{
				Graphics g=args.Graphics;
				Rectangle rect=Rectangle.Empty;
				rect.Width =Width;
				rect.Height=Height;
				Rectangle rect2=Rectangle.Inflate(rect,-SystemInformation.Border3DSize.Width, 
					-SystemInformation.Border3DSize.Height);
				
				// Sunken while the mouse is captured, raised otherwise.
				if(Capture)
				{
					ControlPaint.DrawBorder3D(g, rect, Border3DStyle.SunkenInner, Border3DSide.All);
				}
				else
				{
					ControlPaint.DrawBorder3D(g, rect, Border3DStyle.RaisedOuter, Border3DSide.All);
				}
			

				if(Picture!=null)
				{
					// Centers the image; for example, a 16 by 16 image in a 32 by 24 button lands
					// at (8, 4).
					Rectangle rectBitmap=new Rectangle((rect.Width-image.Width)/2,
						(rect.Height-image.Height)/2,
						image.Width,
						image.Height);
					g.DrawImageUnscaled(image,rectBitmap);
				}
				
				if (Focused)
				{
					ControlPaint.DrawFocusRectangle(g, Rectangle.Inflate(rect, -2, -2));
				}
			}
			catch(Exception)
			{
			}
		}

		public Image Picture
		{
			get
			{
				return image;
			}
			set
			{
				// The setter does not invalidate, so a new image appears only on the next paint.
				image=value;
			}
		}
		#endregion
	}
    #endregion

    #region FramePanel class

	/// <summary>
	/// A container whose only custom drawing is a raised 3D frame over the full client area;
	/// ResizeRedraw keeps the frame matched to the size.
	/// </summary>
	internal class FramePanel : System.Windows.Forms.ContainerControl
	{
		private System.ComponentModel.Container components=null;
		
		public FramePanel() : base()
		{
			InitializeComponent();

			// Set styles
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint,true);
			SetStyle(ControlStyles.UserPaint,true);
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		#region overidden OnPaint method
		protected override void OnPaint(PaintEventArgs args)
		{
			Graphics g=args.Graphics;

			Rectangle rc=new Rectangle(0,0,this.Width,this.Height);
			ControlPaint.DrawBorder3D(g,rc,Border3DStyle.RaisedOuter,
				Border3DSide.Top|Border3DSide.Left|Border3DSide.Bottom|Border3DSide.Right|Border3DSide.Middle);
		}

		#endregion

		#region Dispose 
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components!=null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
	#endregion

}
