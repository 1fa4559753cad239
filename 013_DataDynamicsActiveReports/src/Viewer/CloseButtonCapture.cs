/*
 * Runs the press-and-release cycle of a CloseButtonLabel's close button. A transparent helper
 * control takes mouse capture so that moves and the release reach it even outside the label. It
 * converts each pointer position into label coordinates and keeps the label's ButtonState in step.
 * Releasing over the button raises the label's close click. Releasing anywhere, or pressing
 * Escape, ends capture and disposes the helper.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DataDynamics.ActiveReports.Viewer
{
	internal class CloseButtonCapture : Control
	{
		private CloseButtonLabel _label;

		public CloseButtonCapture( CloseButtonLabel label)
		{
			this._label = label;
			SetStyle(ControlStyles.SupportsTransparentBackColor,true);
			this.BackColor = Color.Transparent;
			// Capture needs a window handle, so the control is created before capture is taken.
			this.CreateControl();
			this.Capture = true;
			this._label.ButtonState = CloseButtonLabel.CloseButtonState.Pressed;
			this._label.Invalidate( this._label.CloseButtonBounds );
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			Point pt = new Point(e.X,e.Y);
			// Pointer positions arrive in this control's coordinates and pass through screen space
			// into the label's, where CloseButtonBounds is measured.
			pt = this.PointToScreen( pt );
			pt = this._label.PointToClient( pt );

			if ( this._label.CloseButtonBounds.Contains(pt))
			{
				if ( CloseButtonLabel.CloseButtonState.Pressed != this._label.ButtonState )
				{
					this._label.ButtonState = CloseButtonLabel.CloseButtonState.Pressed;
					this._label.Invalidate( this._label.CloseButtonBounds );
				}
			}
			else  if ( CloseButtonLabel.CloseButtonState.Pressed == this._label.ButtonState )
			{
				// Leaving the button while pressed shows it as hovered, and moving back over it
				// restores the pressed look.
				this._label.ButtonState = CloseButtonLabel.CloseButtonState.Hovered;
				this._label.Invalidate( this._label.CloseButtonBounds );
			}		
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			Point pt = new Point(e.X,e.Y);
			pt = this.PointToScreen( pt );
			pt = this._label.PointToClient( pt );

			if ( this._label.CloseButtonBounds.Contains(pt))
			{
				this._label.RaiseCloseButtonClick();
			}

			// Escape skips this reset and raises no click; only a release clears the state here.
			this._label.ButtonState = CloseButtonLabel.CloseButtonState.Normal;
			this._label.Invalidate( this._label.CloseButtonBounds );
			this.Capture = false;
			this.DestroyHandle();
			this.Dispose();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if ( Keys.Escape == e.KeyData )
			{
				this.Capture = false;
				this.DestroyHandle();
				this.Dispose();
			}
		}
	}
}
