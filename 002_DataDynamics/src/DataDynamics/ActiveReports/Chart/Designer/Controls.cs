using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	/// <summary>
	/// Win32 message ids and user32 calls used by the hover controls to paint over the window's
	/// non-client area.
	/// </summary>
	internal class NativeMethods
	{
		public const int WmEraseBkgnd = 0x14;
		public const int WmPaint = 0x0F;
		public const int WmNcPaint = 0x85;
		public const int WmPrintClient = 0x0318;
		public const int WmMouseMove = 0x0200;
		public const int WmMouseLeave = 0x02A3;

		[DllImport("User32.dll")]
		public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", EntryPoint = "GetWindowDC")]
		public static extern IntPtr GetWindowDC(IntPtr hWnd);

		[DllImport("user32.dll", EntryPoint = "ReleaseDC")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		private NativeMethods()
		{
		}
	}

	#region Combo Box
	/// <summary>
	/// Flat combo box that paints its own border and drop-down button over the system drawing,
	/// using the hover and focus colours.
	/// </summary>
	[System.Drawing.ToolboxBitmapAttribute( typeof( System.Windows.Forms.ComboBox ) )]
	internal class HoverComboBox : System.Windows.Forms.ComboBox
	{
		private bool Hot = false;

		public HoverComboBox()
		{
			// buffer the displayed image to avoid flicker
			SetStyle( ControlStyles.DoubleBuffer, true );
		}

		/// <summary></summary>
		protected override void OnSelectedValueChanged( EventArgs e )
		{
			base.OnSelectedValueChanged( e );

			// force repaint when selected index changes 
			Invalidate();
		}

		/// <summary></summary>
		protected override void WndProc( ref Message m )
		{
			// only deal with non-Simple comboboxes here
			if( DropDownStyle == ComboBoxStyle.Simple )
			{
				base.WndProc( ref m );
				return;
			}

			// the control's own drawing surface (managed: user32's GetWindowDC is not there under Mono)
			System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd( this.Handle );

			switch( m.Msg )
			{
				case NativeMethods.WmPaint:
					{
						// The system paints first; the border and button are then drawn on top so
						// they are not overwritten.
						base.WndProc( ref m );

						Pen border = new Pen( Enabled ? BackColor : SystemColors.Control, 2 );
						try
						{
							// A 2-pixel pen in the back colour covers the system's 3D edge before
							// the flat border is drawn.
							g.DrawRectangle( border, 2, 2, Width - 3, Height - 3 );
						}
						finally
						{
							if( border != null )
							{
								border.Dispose();
							}
						}

						DrawDropDownButton( this, g, Hot );
						PaintBorder( this, g );
					}
					break;
				case NativeMethods.WmNcPaint:
					// paint the non-client area
					{
						// Send fake 'erase background' message to avoid control flicker
						// (sent to this window's own WndProc; user32's SendMessage is not there under Mono)
						IntPtr wDC = g.GetHdc();
						Message erase = Message.Create( base.Handle, NativeMethods.WmEraseBkgnd, wDC, IntPtr.Zero );
						base.WndProc( ref erase );
						g.ReleaseHdc( wDC );
						PaintBorder( this, g );
						m.Result = ( IntPtr )1;
					}
					break;
				default:
					base.WndProc( ref m );
					break;
			}
			// clean up
			g.Dispose();
		}

		private void PaintBorder( Control ctrl, System.Drawing.Graphics g )
		{
			Rectangle rect = new Rectangle( 0, 0, ctrl.Width, ctrl.Height );
			if( !ctrl.Focused || !ctrl.Enabled )
			{
				// paint a line around the control
				ControlPaint.DrawBorder( g, rect, ChartColors.ColorDefault, ButtonBorderStyle.Solid );
			}
			else
			{
				// paint a line around the control
				ControlPaint.DrawBorder( g, rect, ChartColors.BorderColorHot, ButtonBorderStyle.Solid );
			}
		}

		/// <summary></summary>
		public static void DrawDropDownButton( Control ctrl, System.Drawing.Graphics g, bool isHot )
		{
			// The button width is computed once per process from the first DC's DPI and then
			// shared. For example, at 96 DPI it is 1 + 18 = 19 px, and at 144 DPI it is 1 + 27 =
			// 28 px.
			if( s_dfWidth < 0 )
			{
				// define width of the combobox dropdown button
				s_dfWidth = ( int )( 1 + g.DpiX / 96 * 18 );
			}
			// start by figuring out the button's location
			Rectangle buttonRect = new Rectangle( ctrl.Width - s_dfWidth, 0, s_dfWidth, ctrl.Height );
			// use disabled colors when the control is disabled, otherwise enabled colors
			PaintRect( g, ctrl.Enabled ? isHot ? new Gradients.ButtonColorSet( ChartColors.ButtonBackColorHot1, ChartColors.ButtonBackColorHot2 ) :
				new Gradients.ButtonColorSet( ChartColors.ColorDefault, ChartColors.ButtonBackColor1 ) : new Gradients.ButtonColorSet( SystemColors.ControlLight ), buttonRect );

			// shrink the button rect by two pixels on the left and right
			Rectangle interiorRect = Rectangle.Inflate( buttonRect, -2, 0 );

			// draw the arrow inside the button's rectangle
			PaintTriangle( g, interiorRect, ctrl.Enabled );
		}

		/// <summary></summary>
		private static void PaintRect( System.Drawing.Graphics g, Gradients.ButtonColorSet colors, Rectangle rect )
		{
			// Skips empty rectangles, because a LinearGradientBrush cannot be built over a
			// zero-sized area.
			if( rect.Width <= 0 || rect.Height <= 0 )
			{
				return;
			}
			// Equal start and end colours use a solid brush in place of a gradient.
			using( Brush brush = ( colors.ColorStart != colors.ColorEnd ) ?
				new System.Drawing.Drawing2D.LinearGradientBrush( rect, colors.ColorStart, colors.ColorEnd, System.Drawing.Drawing2D.LinearGradientMode.Vertical ) as Brush :
				new SolidBrush( colors.ColorStart ) as Brush )
			{
				g.FillRectangle( brush, rect );
			}
		}

		/// <summary></summary>
		private static void PaintTriangle( System.Drawing.Graphics g, Rectangle rect, bool enabled )
		{
			// The arrow size is forced to be odd so the tip falls on a whole pixel. For example, a
			// width of 15 gives 9, whose tip is at (9-1)/2 = 4 px across and (9+1)/2 = 5 px down.
			int size = rect.Width - 6;
			if( size % 2 == 0 )
				size++;

			Point pt = new Point( rect.X + 3, rect.Y + rect.Height / 2 - 2 );
			using( Brush brush = new SolidBrush( enabled ? SystemColors.ControlText : SystemColors.ControlDark ) )
			{
				g.FillPolygon( brush, new Point[]{ 
													 pt, 
													 new Point(pt.X + size, pt.Y), 
													 new Point(pt.X + (size - 1)/2, pt.Y + (size + 1)/2) } );
			}
		}

		/// <summary></summary>
		private bool MouseOver( int x, int y )
		{
			// Reports no hover until the button width has been computed by the first paint. After
			// that, any point inside the control counts as hover, not only the button.
			if ( s_dfWidth < 0)
				return false;
			
			// check that the 'x,y' point is inside the control
			Rectangle buttonRect = new Rectangle( Point.Empty, this.Size );
			return buttonRect.Contains( x, y );
		}

		/// <summary></summary>
		protected override void OnLostFocus( EventArgs e )
		{
			base.OnLostFocus( e );
			Invalidate(); // repaint this control
		}

		/// <summary></summary>
		protected override void OnGotFocus( EventArgs e )
		{
			base.OnGotFocus( e );
			Invalidate(); // repaint this control
		}

		/// <summary></summary>
		protected override void OnMouseMove( MouseEventArgs e )
		{
			base.OnMouseMove( e );

			// check if the control is being hovered over
			bool Hot_new = MouseOver( e.X, e.Y );
			if( Hot != Hot_new )
			{
				Hot = Hot_new;
				Invalidate();
			}
		}

		/// <summary></summary>
		protected override void OnMouseLeave( EventArgs e )
		{
			base.OnMouseLeave( e );
			// turn HoverOn off 
			if( Hot )
			{
				Hot = false;
				Invalidate();
			}
		}

		private static int s_dfWidth = -1;
	}
	#endregion

	#region TextBox
	[System.Drawing.ToolboxBitmapAttribute( typeof( System.Windows.Forms.TextBox ) )]
	internal class HoverTextBox : System.Windows.Forms.TextBox
	{
		public HoverTextBox()
		{
			SetStyle( ControlStyles.DoubleBuffer, true );
			this.LockedBorderStyle = BorderStyle.FixedSingle;
		}

		[Browsable( false )]
		public BorderStyle LockedBorderStyle
		{
			get
			{
				return base.BorderStyle;
			}
			set
			{
				// ignored; the border is painted in WndProc
			}
		}

		/// <summary></summary>
		protected override void WndProc( ref Message m )
		{
			// the control's own drawing surface (managed: user32's GetWindowDC is not there under Mono)
			System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd( this.Handle );

			switch( m.Msg )
			{
				case NativeMethods.WmPaint:
					{
						base.WndProc( ref m );
						Pen border = new Pen( Enabled ? BackColor : SystemColors.Control, 1 );
						try
						{
							// A 1-pixel pen in the back colour hides the system edge just inside
							// the outer border.
							g.DrawRectangle( border, 1, 1, Width - 3, Height - 3 );
						}
						finally
						{
							if( border != null )
							{
								border.Dispose();
							}
						}
						PaintBorder( this, g );
					}
					break;
				case NativeMethods.WmNcPaint:
					// paint the non-client area
					{
						// Unlike the combo box, the default non-client painting runs first, and
						// the flat border is then drawn over it.
						base.WndProc( ref m );
						PaintBorder( this, g );
						m.Result = ( IntPtr )1;
					}
					break;
				default:
					base.WndProc( ref m );
					break;
			}
			// clean up
			g.Dispose();
		}

		private void PaintBorder( Control ctrl, System.Drawing.Graphics g )
		{
			Rectangle rect = new Rectangle( Point.Empty, ctrl.Size );
			ControlPaint.DrawBorder( g, rect, ( ctrl.Focused && ctrl.Enabled ) ? ChartColors.BorderColorHot : ChartColors.ColorDefault, ButtonBorderStyle.Solid );
		}

		/// <summary></summary>
		protected override void OnLostFocus( EventArgs e )
		{
			base.OnLostFocus( e );
			Invalidate(); // repaint this control
		}

		/// <summary></summary>
		protected override void OnGotFocus( EventArgs e )
		{
			base.OnGotFocus( e );
			Invalidate(); // repaint this control
		}

	}
	#endregion

	#region Button
	[System.Drawing.ToolboxBitmapAttribute( typeof( System.Windows.Forms.Button ) )]
	internal class HoverButton : System.Windows.Forms.Button
	{
		public HoverButton()
		{
			SetStyle( ControlStyles.DoubleBuffer, true );
			// UserPaint together with AllPaintingInWmPaint makes OnPaint draw the whole button,
			// with no separate background erase.
			SetStyle( ControlStyles.UserPaint, true );
			SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			SetStyle( ControlStyles.ResizeRedraw, true );
		}

		/// <summary></summary>
		protected override void OnPaint( PaintEventArgs e )
		{
			// start by figuring out the button's location
			Rectangle buttonRect = new Rectangle( Point.Empty, this.Size );
			// use disabled colors when the control is disabled, otherwise enabled colors
			DrawButtonBackground( this, e.Graphics, Hot );
			// The outer border always uses the hot colour; hover changes only the background
			// gradient.
			ControlPaint.DrawBorder( e.Graphics, buttonRect, ChartColors.BorderColorHot, ButtonBorderStyle.Solid );

			using( Brush brush = new SolidBrush( Color.FromKnownColor( this.Enabled ? KnownColor.ControlText : KnownColor.ControlDarkDark ) ) )
			{
				StringFormat strFormat = new StringFormat();
				strFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
				strFormat.Alignment = StringAlignment.Center;
				strFormat.LineAlignment = StringAlignment.Center;
				strFormat.Trimming = StringTrimming.EllipsisWord;
				e.Graphics.DrawString( this.Text, this.Font, brush, buttonRect, strFormat );
			}
			if( this.Focused )
			{
				// if focused, draw a dotted border inside the button
				buttonRect.Inflate( -2, -2 );
				ControlPaint.DrawBorder( e.Graphics, buttonRect, ChartColors.BorderColorHot, ButtonBorderStyle.Dotted );
			}
		}

		/// <summary></summary>
		public static void DrawButtonBackground( Control ctrl, System.Drawing.Graphics g, bool isHot )
		{
			Rectangle rect = new Rectangle( Point.Empty, ctrl.Size );
			PaintRect( g, ctrl.Enabled ? isHot ? new Gradients.ButtonColorSet( ChartColors.ButtonBackColorHot1, ChartColors.ButtonBackColorHot2 ) :
				new Gradients.ButtonColorSet( ChartColors.ColorDefault, ChartColors.ButtonBackColor1 ) : new Gradients.ButtonColorSet( ChartColors.ColorDefault ), rect );
		}

		/// <summary></summary>
		private static void PaintRect( System.Drawing.Graphics g, Gradients.ButtonColorSet colors, Rectangle rect )
		{
			if( rect.Width <= 0 || rect.Height <= 0 )
			{
				return;
			}
			using( Brush brush = ( colors.ColorStart != colors.ColorEnd ) ?
				new System.Drawing.Drawing2D.LinearGradientBrush( rect, colors.ColorStart, colors.ColorEnd, System.Drawing.Drawing2D.LinearGradientMode.Vertical ) as Brush :
				new SolidBrush( colors.ColorStart ) as Brush )
			{
				g.FillRectangle( brush, rect );
			}
		}

		/// <summary></summary>
		protected override void OnLostFocus( EventArgs e )
		{
			base.OnLostFocus( e );
			Invalidate(); // repaint this control
		}

		/// <summary></summary>
		protected override void OnGotFocus( EventArgs e )
		{
			base.OnGotFocus( e );
			Invalidate(); // repaint this control
		}

		/// <summary></summary>
		protected override void OnMouseMove( MouseEventArgs e )
		{
			base.OnMouseMove( e );
			// Hover is set on any mouse move and cleared only on leave, so it repaints once per
			// entry.
			if( !Hot )
			{
				Hot = true;
				Invalidate();
			}
		}

		/// <summary></summary>
		protected override void OnMouseLeave( EventArgs e )
		{
			base.OnMouseLeave( e );
			if( Hot )
			{
				Hot = false;
				Invalidate();
			}
		}

		private bool Hot = false;
	}
	#endregion

	#region NumericUpDown
	[System.Drawing.ToolboxBitmapAttribute( typeof( System.Windows.Forms.NumericUpDown ) )]
	internal class HoverNumericUpDown : System.Windows.Forms.NumericUpDown
	{
		#region Constructor
		public HoverNumericUpDown()
		{
			SetStyle( ControlStyles.DoubleBuffer, true );
		}
		#endregion

		#region Event handlers
		// Attach a handler window to the up/down buttons.
		protected override void OnControlAdded( ControlEventArgs e )
		{
			base.OnControlAdded( e );

			// The spin-button child is found by a substring of its type name, since that type is
			// not public in Windows Forms.
			if( e.Control.GetType().Name.IndexOf( "UpDownButtons" ) >= 0 )
			{
				upDownButtons = new UpDownButtonsWindow( e.Control, this );
			}
		}
		#endregion

		#region Event processing
		private void PaintBorder( Control ctrl, System.Drawing.Graphics g )
		{
			Rectangle rect = new Rectangle( 0, 0, ctrl.Width, ctrl.Height );
			ControlPaint.DrawBorder( g, rect, ( ctrl.Focused && ctrl.Enabled ) ? ChartColors.BorderColorHot : ChartColors.ColorDefault, ButtonBorderStyle.Solid );
		}

		protected override void WndProc( ref Message m )
		{
			// only deal with Fixed3D bordered controls here
			if( BorderStyle != BorderStyle.Fixed3D )
			{
				base.WndProc( ref m );
				return;
			}

			// the control's own drawing surface (managed: user32's GetWindowDC is not there under Mono)
			System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd( this.Handle );

			switch( m.Msg )
			{
				// Both non-client and client paints draw the same cover line and border, so the
				// flat frame survives either repaint order.
				case NativeMethods.WmNcPaint:
					// paint the non-client area
					{
						base.WndProc( ref m );
						Pen border = new Pen( Enabled ? BackColor : SystemColors.Control, 1 );
						try
						{
							g.DrawRectangle( border, 1, 1, Width - 2, Height - 3 );
						}
						finally
						{
							if( border != null )
							{
								border.Dispose();
							}
						}
						PaintBorder( this, g );
						m.Result = ( IntPtr )1;
					}
					break;
				case NativeMethods.WmPaint:
					{
						base.WndProc( ref m );
						Pen border = new Pen( Enabled ? BackColor : SystemColors.Control, 1 );
						try
						{
							g.DrawRectangle( border, 1, 1, Width - 2, Height - 3 );
						}
						finally
						{
							if( border != null )
							{
								border.Dispose();
							}
						}
						PaintBorder( this, g );
					}
					break;
				default:
					base.WndProc( ref m );
					break;
			}
			// clean up
			g.Dispose();
		}

		/// <summary></summary>
		protected override void OnLostFocus( EventArgs e )
		{
			base.OnLostFocus( e );
			Invalidate(); // repaint this control
		}

		/// <summary></summary>
		protected override void OnGotFocus( EventArgs e )
		{
			base.OnGotFocus( e );
			Invalidate(); // repaint this control
		}
		#endregion

		private UpDownButtonsWindow upDownButtons = null;
	}
	#endregion
}
