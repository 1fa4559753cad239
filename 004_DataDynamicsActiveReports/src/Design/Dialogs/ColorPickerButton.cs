#region Using directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using Size = System.Drawing.Size;
using Rectangle = System.Drawing.Rectangle;

#endregion

namespace DataDynamics.ActiveReports.Design.Dialogs
{
	/// <summary>
	/// ColorPickerButton
	/// </summary>
	internal partial class ColorPickerButton : Control
	{
		#region Members
		/// <summary>
		/// required designer variable.
		/// </summary>
		private System.ComponentModel.Container _components = null;
		//plopup color picker
		private ColorPopup _popup = null;
		//current color
		private Color _color = Color.Black;

		const int swatchSize = 18;
		const int spacing = 3;
		//Height of the drop down button (and width)
		private const int _dropDnHeight = 19;
		private const int _dropDnWidth = 19;
		private Rectangle _rcColor;
		private Rectangle _rcDropDown;
		//pressed
		private bool _bButtonDown = false;
		private Point _ptMouseDown = Point.Empty;

		#region Events
		//colorpicked
		public event ColorChangedHandler ColorPicked;
		#endregion
		#endregion
		
		#region Initialization/Disposal
		
		/// <summary>
		/// The popup is created once here and reused for every drop-down click. Its colorValues
		/// must be filled before it is first shown, because ResizeToFit reads their count.
		/// </summary>
		public ColorPickerButton()
		{
			//This call is required by the Windows.Forms Designer.
            this.SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer |
                System.Windows.Forms.ControlStyles.UserPaint |
                System.Windows.Forms.ControlStyles.AllPaintingInWmPaint |
                System.Windows.Forms.ControlStyles.ResizeRedraw,
                true);

			InitializeComponent();
			CreateColorPopup();
			UpdateLayout();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( _components != null )
				{
					_components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "ColorPickerButton";
			this.Size = new System.Drawing.Size(32, 24);
		}
		#endregion
		#endregion
		
		#region Overrides

		protected override void OnResize(System.EventArgs args)
		{
			base.OnResize (args);
			// The layout rectangles depend on the size, so they are worked out again on every
			// resize before the next paint.
			UpdateLayout();
		}
		#endregion

		/// <summary>
		/// Splits the button into the colour well on the left and the drop-down part, _dropDnWidth
		/// wide, on the right.
		/// </summary>
		private void UpdateLayout()
		{
			_rcDropDown = new Rectangle(Math.Max(0, Width - _dropDnWidth), 0, Math.Min(Width, _dropDnWidth), Height);
			_rcColor = new Rectangle(0, 0, _rcDropDown.X, Height);
			Invalidate();
		}

		#region Painting/Drawing
		/// <summary>
		/// Paint color picker button...
		/// </summary>
		/// <param name="args">Paint event args</param>
		/// <date>12/7/2002</date>
		protected override void OnPaint(PaintEventArgs args)
		{
			Graphics g = args.Graphics;
			
			Rectangle client = new Rectangle(0,0,Width, Height);

			//Draw appropriate border style
			if(client.Contains(PointToClient(Control.MousePosition)))
			{
				// On hover both parts are drawn raised. A pressed part is then drawn again sunken
				// on top, so this order matters.
				ControlPaint.DrawBorder3D(g,_rcColor,Border3DStyle.RaisedInner, Border3DSide.All);
				ControlPaint.DrawBorder3D(g,_rcDropDown, Border3DStyle.RaisedInner, Border3DSide.All);
			}
			if(_bButtonDown)
			{
				if(_rcColor.Contains(_ptMouseDown))
				{
					ControlPaint.DrawBorder3D(g,_rcColor, Border3DStyle.SunkenInner, Border3DSide.All);
				}
				else if(_rcDropDown.Contains(_ptMouseDown))
				{
					ControlPaint.DrawBorder3D(g,_rcDropDown, Border3DStyle.SunkenInner, Border3DSide.All);
				}
			}

			// Draw the current/selected color in the color well. 
			Region ClipRegion = g.Clip;
			// The clip keeps the 18-pixel swatch from spilling onto the drop-down part when the
			// colour area is smaller. The old clip is restored afterwards.
			g.IntersectClip(_rcColor);
			// This centres the swatch: an area 24 pixels wide gives (24 - 18) / 2 = 3.
			Rectangle rcRealColor = 
				new Rectangle((_rcColor.Width - swatchSize)/2,
				(_rcColor.Height - swatchSize)/2,	swatchSize, swatchSize);
			DrawColor(g,_color, rcRealColor.X, rcRealColor.Y);
			g.Clip = ClipRegion;

			//draw the dropdown button...
			int dropDnWidth = 5;
			int dropDnHeight = 3;
			int XPos = (_rcDropDown.Width - dropDnWidth)/2 + _rcDropDown.X;
			int YPos = (_rcDropDown.Height -  dropDnHeight)/2 + _rcDropDown.Top;
			Pen pen = new Pen(Color.Black);
			
			// Three rows, each two pixels shorter and one pixel lower and further right, form a
			// small down-pointing arrow. dropDnWidth and dropDnHeight are used only to centre it.
			g.DrawLine(pen, XPos, YPos, XPos+5, YPos);++XPos;++YPos;
			g.DrawLine(pen,	XPos, YPos, XPos+3, YPos);++XPos;++YPos;
 			g.DrawLine(pen,	XPos, YPos, XPos+1, YPos);
			pen.Dispose();
		}

		/// <summary>
		/// Draw a color swatch with its frame at the given position
		/// </summary>
		private void DrawColor(Graphics g, Color color, int x, int y)
		{
			SolidBrush backBrush = new SolidBrush(Color.FromKnownColor(KnownColor.Control));
			SolidBrush colorBrush = new SolidBrush(color);
			Pen shadowPen = new Pen(Color.FromKnownColor(KnownColor.ControlDarkDark));

			Rectangle rcSwatch = new Rectangle(x, y, swatchSize, swatchSize);
			g.FillRectangle(backBrush, rcSwatch);

			// The 18-pixel square is inset by 3 on every side, leaving a 12-pixel colour patch.
			// Dark lines on its left and top edges make the patch look sunken.
			Rectangle rcFill = Rectangle.Inflate(rcSwatch, -spacing, -spacing);
			g.FillRectangle(colorBrush, rcFill);
			g.DrawLine(shadowPen, rcFill.Left, rcFill.Bottom - 1, rcFill.Left, rcFill.Top);
			g.DrawLine(shadowPen, rcFill.Left, rcFill.Top, rcFill.Right - 1, rcFill.Top);

			shadowPen.Dispose();
			backBrush.Dispose();
			colorBrush.Dispose();
		}
		#endregion
		
		#region Event Handlers
		protected override void OnMouseUp(MouseEventArgs args)
		{
			_bButtonDown = false;
			// Capture is released first so later mouse messages go back to whatever window is
			// under the cursor.
			Capture = false;
			Point ptMouseUp = new Point(args.X, args.Y);

			//check if they pressed and released over the same area...
			//then send the appropraite event.
			if(_rcColor.Contains(_ptMouseDown) && _rcColor.Contains(ptMouseUp))
			{
				// Clicking the colour part raises the current colour again without changing it.
				OnColorPicked(_color);
			}
			if(_rcDropDown.Contains(_ptMouseDown) && _rcDropDown.Contains(ptMouseUp))
			{
				OnDropDownClick(EventArgs.Empty);
			}
			// Repaint to remove the sunken border of the released part.
			Invalidate();
		}

		/// <summary>
		/// Raises ColorPicked Event
		/// </summary>
		/// <param name="argColor"></param>
		protected virtual void OnColorPicked(Color argColor)
		{
			if(ColorPicked != null)
			{
				ColorPicked(argColor);
			}
		}

		/// <summary>
		/// called when Dropdown Button is pressed
		/// </summary>
		/// <param name="args"></param>
		protected virtual void OnDropDownClick(System.EventArgs args)
		{
			// The popup opens just under the button's lower-left corner. The point is converted to
			// screen coordinates because the popup is a WS_POPUP window.
			Point loc = PointToScreen(new Point(0, Height));
			_popup.ShowAt(loc ,this);
		}

		/// <summary>
		/// handle ColorPicked event
		/// we set the current selection and 
		/// call ColorPicked event.
		/// </summary>
		/// <date>12/7/2002</date>
		private void OnPopupColorPick(Color theColor)
		{
			// The colour is stored before listeners are told, so the button shows the new colour
			// on its next paint.
			_color = theColor;
			OnColorPicked(_color);
			Invalidate();
		}

		protected override void OnMouseEnter(EventArgs args)
		{
			// Repaint so the raised hover border appears. OnMouseLeave does the same to remove it.
			Invalidate();
		}

		protected override void OnMouseLeave(EventArgs args)
		{
			Invalidate();
		}
		#endregion

		#region Private Api
		/// <summary>
		/// Setup context menu
		/// </summary>
		private void CreateColorPopup()
		{			
			_popup = new ColorPopup();
			// Picks from the popup go through OnPopupColorPick, which updates this button before
			// passing the colour on.
			_popup.ColorPicked += new ColorChangedHandler(this.OnPopupColorPick);
			_popup.Parent = this;
		}
		#endregion

		#region ColorPopup
		/// <summary>
		/// Borderless popup grid of 20-pixel swatches, six to a row. colorValues hold Win32 colour
		/// values read with ColorTranslator.FromWin32.
		/// </summary>
		internal class ColorPopup : System.Windows.Forms.Control 
		{
			private const int spacing = 3;
			private const int swatchSize = 20;
			
			private Color _hilite = Color.Empty;
			internal int [] colorValues;
			
			/// <summary>
			/// occurs when a color is picked
			/// </summary>
			public event ColorChangedHandler ColorPicked;
			
			/// <summary>
			/// Open color popup at point dispalying chosen color
			/// </summary>
			/// <param name="location">point</param>
			/// <param name="theParent">the parent which chose the color</param>
			/// <dt>12/8/2002</dt>
			public void ShowAt(Point location, Control theParent)
			{				
				Parent = theParent;
				
				ResizeToFit();
				Location = location;
				
				// Capturing the mouse sends a click outside the popup to OnMouseDown too, which
				// then closes it.
				Capture = true;
				
				// With WS_VISIBLE in the style, creating the handle shows the window the first
				// time. After that, Show is needed.
				if(!IsHandleCreated)
					CreateControl();
				else
					Show();
				
				BringToFront();
			}
			
			protected override void OnLostFocus(EventArgs args)
			{
				// Losing focus or leaving closes the popup without raising ColorPicked.
				HidePopup();
			}
			
			protected override void OnLeave(EventArgs args)
			{
				HidePopup();
			}
			
			public void HidePopup()
			{
				base.Hide();
			}
			
			protected override CreateParams CreateParams
			{
				get
				{
					CreateParams createFlags = base.CreateParams;
					createFlags.ClassStyle |= 0x800;	// CS_SAVEBITS
					createFlags.Style = unchecked((int)0x90000000);	// WS_POPUP | WS_VISIBLE
					return createFlags;
				}
			}

			/// <summary>
			/// Set the current color popup size
			/// </summary>
			/// <dt>4/8/2002</dt>
			internal void ResizeToFit()
			{
				//calculate out the size by rows columns
				int total = colorValues.Length;
				// Six 20-pixel columns give 120. Rows use integer division, so 36 colours give 6
				// rows and 120 pixels, and a partial last row adds no height.
				int columns = 120;
				int rows = total/6 * 20;

				// This leaves room for the 3D border on both sides.
				columns += SystemInformation.Border3DSize.Width*2;
				rows += SystemInformation.Border3DSize.Height*2;

				Size = new Size(columns,rows);
			}

			/// <summary>
			/// Handle mouseback on color
			/// </summary>
			/// <param name="args">Mouse Event Args</param>
			/// <dt>12/8/2002</dt>
			protected override void OnMouseDown(MouseEventArgs args)
			{
				//if we dont have mouse then we should probably not esp. if 
				//they clicked out side the popup
				if(Capture)
				{
					// A click outside every swatch gives Color.Empty, so the popup just closes
					// without a pick.
					Color color = ColorAtPoint(new Point(args.X, args.Y));
					if(color != Color.Empty)
					{
						RaiseColorPicked(color);
					}
					Capture = false;	//remove capture
					HidePopup();
				}
			}

			/// <summary>
			/// called when a color's been selected
			/// </summary>
			/// <param name="theColor"></param>
			/// <dt>2/16/2003</dt>
			protected void RaiseColorPicked(Color theColor)
			{
				if(ColorPicked != null)
				{
					ColorPicked(theColor);
				}
			}

			/// <summary>
			/// handle paint
			/// </summary>
			/// <param name="args"></param>
			/// <dt>12/8/2002</dt>
			protected override void OnPaint(PaintEventArgs args)
			{
				Graphics g = args.Graphics;

				//edge of color table:
				Rectangle rcOuterEdge = new Rectangle(0,0,Width,Height);
                rcOuterEdge = Rectangle.Inflate(rcOuterEdge, -1, -1);					
                ControlPaint.DrawBorder3D(g, rcOuterEdge, Border3DStyle.Raised, Border3DSide.All);
                Rectangle rcInnerEdge = Rectangle.Inflate(rcOuterEdge, -SystemInformation.Border3DSize.Width, -SystemInformation.Border3DSize.Height);
                Color color = Color.Empty;
				// Color starting coords
				int XPos = rcInnerEdge.Left;
				int YPos = rcInnerEdge.Top;

				//go through all the colors we have defined
				for(int x = 0; x < colorValues.Length; ++x)
				{
					//get right color
					color = ColorTranslator.FromWin32(colorValues[x]);										
					//draw color
					DrawColor(g,color,XPos,YPos);					
					
					// A new row starts after every sixth swatch: index 5 ends the row, and index 6
					// is drawn at the left edge of the next one.
					if((x+1)%6 == 0)					
					{
						XPos = rcInnerEdge.Left;
						YPos += swatchSize;
					}
					else
					{
						XPos += swatchSize;
					}
				}
			}

			/// <summary>
			/// Draw a color swatch, raised when the mouse is over it
			/// </summary>
			private void DrawColor(Graphics g, Color color, int x, int y)
			{
				SolidBrush backBrush = new SolidBrush(Color.FromKnownColor(KnownColor.Control));
				SolidBrush colorBrush = new SolidBrush(color);
				Pen shadowPen = new Pen(Color.FromKnownColor(KnownColor.ControlDarkDark));
				// The hover raise is decided from the cursor at paint time, so OnMouseMove must
				// invalidate for it to follow the mouse.
				Point ptMouse = PointToClient(Cursor.Position);

				Rectangle rcSwatch = new Rectangle(x, y, swatchSize, swatchSize);
				g.FillRectangle(backBrush, rcSwatch);
				if(rcSwatch.Contains(ptMouse))
				{
					ControlPaint.DrawBorder3D(g, rcSwatch, Border3DStyle.RaisedInner);
				}

				Rectangle rcFill = Rectangle.Inflate(rcSwatch, -spacing, -spacing);
				g.FillRectangle(colorBrush, rcFill);
				g.DrawLine(shadowPen, rcFill.Left, rcFill.Bottom - 1, rcFill.Left, rcFill.Top);
				g.DrawLine(shadowPen, rcFill.Left, rcFill.Top, rcFill.Right - 1, rcFill.Top);

				shadowPen.Dispose();
				backBrush.Dispose();
				colorBrush.Dispose();
			}

			/// <summary>
			/// mouse move 
			/// we update the selection
			/// </summary>
			/// <param name="args">mouse move</param>
			/// <dt>12/8/2002</dt>
			protected override void OnMouseMove(MouseEventArgs args)
			{
				Point ptMouse = new Point(args.X, args.Y);
				if(_hilite != ColorAtPoint(ptMouse))
					Invalidate();

			}

			/// <summary>
			/// get color at point
			/// </summary>
			/// <param name="pt">mouse position</param>
			/// <returns></returns>
			/// <dt>12/8/2002</dt>
			private Color ColorAtPoint(Point pt)
			{
				int total = colorValues.Length;
				
				// Points outside the control give Color.Empty, which callers treat as no pick.
				if(pt.Y < 0 || pt.Y > Height)
					return Color.Empty;
				if(pt.X < 0 || pt.X > Width)
					return Color.Empty;

				//calculate the row..
				int yPos = (pt.Y - SystemInformation.Border3DSize.Height)/swatchSize;
				int xPos = (pt.X - SystemInformation.Border3DSize.Width)/swatchSize;
				
				// The index runs row by row with six to a row: row 2, column 3 gives 15. Indices
				// past the last colour give Color.Empty.
				int index = 6 * yPos;
				index +=  xPos;

				if(index > total - 1)
					return Color.Empty;
				if(index < 0)
					return Color.Empty;

				return ColorTranslator.FromWin32(colorValues[index]);
			}
		}
		#endregion
	}
}
