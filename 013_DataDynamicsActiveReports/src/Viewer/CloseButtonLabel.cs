/*
 * Draws a text label with a small X close button near its right edge and turns clicks on that
 * button into the closeButtonClick callback. Resizing places the 7x7 glyph and a larger hot
 * rectangle around it. Mouse moves switch between Normal and Hovered, and a press inside the hot
 * rectangle hands over to a CloseButtonCapture, which shows Pressed and calls
 * RaiseCloseButtonClick. Painting picks the look from the current state, and each layout pass sets
 * the label's height to fit its text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DataDynamics.ActiveReports.Viewer
{
	internal class CloseButtonLabel : System.Windows.Forms.Label
	{
		#region Types
		internal enum ButtonDimension
		{
			/// <summary>
			/// Pixel size of the X glyph; OnResize builds the clickable area around it.
			/// </summary>
			Width = 7,
			Height = 7,
		}
		#endregion


		#region Types (Enums)

		internal enum CloseButtonState
		{
			Normal = 0,
			/// <summary>
			/// None is another name for Normal, not a separate state.
			/// </summary>
			None = Normal,
			Hovered,
			Pressed
		}

		#endregion

		#region Fields (Private)

		private Rectangle _rect = Rectangle.Empty;

		/// <summary>
		/// Clickable and highlighted area: _rect grown by 3 on each side plus one pixel, also
		/// exposed as CloseButtonBounds.
		/// </summary>
		private Rectangle _hotRect;

		private Color _borderColor;

		private Color _backColor;

		private Color _pressedColor;

		private CloseButtonState _state = CloseButtonState.Normal;

		internal CloseButtonClickEventHandler closeButtonClick;
		
		#endregion

		#region Ctor

		public CloseButtonLabel()
		{
			_borderColor = SystemColors.Highlight;
			// The hover fill is the highlight color moved 68 percent toward white and the pressed
			// fill 50 percent, so the pressed fill is darker.
			_backColor   = MixColors(_borderColor,68);
			_pressedColor = MixColors(_borderColor, 50);
		}
		#endregion

		#region Properties

		public CloseButtonState ButtonState 
		{
			get { return this._state; }
			set 
			{ 
				// Setting the state does not repaint; callers invalidate CloseButtonBounds
				// themselves.
				this._state = value; 
			}
		}

		public Rectangle CloseButtonBounds
		{
			get { return this._hotRect; }
		}

		#endregion

		#region Methods (Private)

		/// <summary>
		/// Moves each channel toward 255 by value percent with integer division; values above 100
		/// are capped at 100, which gives white. Example: a channel of 51 with value 68 becomes 51
		/// + 204*68/100 = 51 + 138 = 189.
		/// </summary>
		private static Color MixColors(Color color, int value)
		{
			if (value > 100)value = 100;
			int red = color.R;
			int green = color.G;
			int blue = color.B;
			red += (255-red) * value/100;
			green += (255-green) * value/100;
			blue += (255-blue) * value/100;
			return Color.FromArgb(red,green,blue);
		}

		internal void RaiseCloseButtonClick()
		{
			if ( this.closeButtonClick != null )
				this.closeButtonClick( this, EventArgs.Empty );
		}

		private void DrawX(Graphics g, long x1, long y1, long x2, long y2, Color color)
		{
			Pen pen = new Pen(color,1);
			if ( pen != null )
			{
				g.DrawLine ( pen, (float)x1, (float)y1, (float)x2, (float)y2);       
				g.DrawLine ( pen, (float)x2, (float)y1, (float)x1, (float)y2);       
				// The second pair repeats both diagonals one pixel lower, which makes the X two
				// pixels thick.
				g.DrawLine ( pen, (float)x1, (float)y1 + 1, (float)x2, (float)y2 + 1);       
				g.DrawLine ( pen, (float)x2, (float)y1 + 1, (float)x1, (float)y2 + 1);       
				pen.Dispose();
				pen = null;
			}
		}
		
		#endregion

		#region Methods (Protected)

		protected override void OnFontChanged(System.EventArgs e)
		{
			base.OnFontChanged ( e );

			// Forces a layout pass so that OnLayout recomputes the height for the new font.
			this.PerformLayout();
		}

		protected override void InitLayout()
		{
			CalcTextSize();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			CalcTextSize();
		}

		/// <summary>
		/// Measures Text in Font and sets Height to the text height plus 4. Before the handle
		/// exists, a throwaway Control supplies the Graphics and is disposed afterwards.
		/// </summary>
		private SizeF CalcTextSize()
		{
			Control dummy = null;
			Graphics g;
			if ( this.IsHandleCreated )
				g = this.CreateGraphics();
			else
			{
				dummy = new Control();
				g = dummy.CreateGraphics();
			}

			SizeF sz = SizeF.Empty;
			if ( g != null )
			{
                sz = g.MeasureString(this.Text, this.Font);
                Height = (int)(sz.Height + 4);
				g.Dispose();
				g = null;
			}

			if ( dummy != null ) 
				dummy.Dispose();

			return sz;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove ( e );

			if ( this.DesignMode )
				return;

			if ( this._hotRect.Contains( e.X, e.Y ) )
			{
				// Invalidation happens only when the state changes, so moving within the same
				// region causes no repaint.
				if ( this._state != CloseButtonState.Hovered )
				{
					this._state = CloseButtonState.Hovered;
					this.Invalidate( this._hotRect );
				}
			}
			else
				if ( this._state != CloseButtonState.Normal )
			{
				this._state = CloseButtonState.Normal;
				this.Invalidate( this._hotRect );
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown ( e );

            if (this._hotRect.Contains(e.X, e.Y))
            {
                // The capture control is not kept here; it disposes itself on release or Escape.
                new CloseButtonCapture(this);
            }
        }

        protected override void OnResize(EventArgs e)
		{
			base.OnResize ( e );
            // Example: a 100x20 client area puts _rect at (87,6) sized 7x7. Inflating by 3 gives
            // (84,3) sized 13x13, and the extra pixel makes the hot rectangle 14x14.
            _rect.X = this.ClientRectangle.Right - (int)ButtonDimension.Width - 6;
            _rect.Width = (int)ButtonDimension.Width;
            _rect.Y = this.ClientRectangle.Y + (this.ClientRectangle.Height - (int)ButtonDimension.Height) / 2;
            _rect.Height = (int)ButtonDimension.Height;
			this._hotRect = this._rect;			
			this._hotRect.Inflate( 3,  3);
			this._hotRect.Width += 1; 
			this._hotRect.Height += 1;
        }

        protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave ( e );
			this._state = CloseButtonState.Normal;
			// Refresh repaints at once, so the glyph returns to its plain look as the pointer
			// leaves.
			this.Refresh();
		}

        protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus ( e );
			// No repaint is requested here; the next paint shows the plain glyph.
			this._state = CloseButtonState.Normal;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint ( e );

            #region Close Button
            switch ( this._state )
            {
                case CloseButtonState.Normal:
                    this.DrawX( e.Graphics, this._rect.X, this._rect.Y, this._rect.Right, this._rect.Bottom, Color.Black );
                    break;
                case CloseButtonState.Hovered:
                    {
                        Rectangle r = this._hotRect;
                        Pen pen = new Pen( _borderColor, 1 );
                        if ( pen != null )
                        {
                            // Width-1 and Height-1 keep the outline inside the hot rectangle,
                            // because DrawRectangle covers one pixel more than its size; the fill
                            // then sits just inside the outline.
                            e.Graphics.DrawRectangle( pen, r.X, r.Y, r.Width - 1, r.Height - 1 );
                            pen.Dispose();
                            pen = null;
                        }
                        r.Inflate( -1, -1 );

                        SolidBrush brshBack = new SolidBrush( _backColor );
                        if ( brshBack != null )
                        {
                            e.Graphics.FillRectangle( brshBack, r );
                            brshBack.Dispose();
                            brshBack = null;
                        }

                        this.DrawX( e.Graphics, this._rect.X, this._rect.Y, this._rect.Right, this._rect.Bottom, Color.Black );
                    }
                    break;
                case CloseButtonState.Pressed:
                    {
                        Rectangle r = this._hotRect;
                        Pen pen = new Pen( _borderColor, 1 );
                        if ( pen != null )
                        {
                            e.Graphics.DrawRectangle( pen, r.X, r.Y, r.Width - 1, r.Height - 1 );
                            pen.Dispose();
                            pen = null;
                        }
                        r.Inflate( -1, -1 );

                        SolidBrush brshPressed = new SolidBrush( _pressedColor );
                        if ( brshPressed != null )
                        {
                            e.Graphics.FillRectangle( brshPressed, r );
                            brshPressed.Dispose();
                            brshPressed = null;
                        }

                        // The pressed look draws the X in white over the darker fill.
                        this.DrawX( e.Graphics, this._rect.X, this._rect.Y, this._rect.Right, this._rect.Bottom, Color.White );
                    }
                    break;
            }
            #endregion
        }

        #endregion

    }
}
