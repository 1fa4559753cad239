/*
 * Tracks a vertical drag on a band ruler and draws the selected height range straight onto the
 * screen. The constructor stores the band number, records the start point in scrolled content
 * coordinates, and takes capture through a zero-size transparent control. Each mouse move clamps Y
 * to the ruler and to the start and end limits, erases the old band by filling it again, draws the
 * new one, and raises SelectionChanged with both rectangles and the band number. Releasing the
 * button or pressing Escape releases capture, disposes the control, erases the last band and
 * reports it once more with an empty new rectangle.
 */
using System;

namespace DataDynamics.ActiveReports
{
	internal class VerticalRulerSelection : System.Windows.Forms.Control
	{
		private const int THICKNESS=16;

		private BandRuler		m_ruler;

		private System.Drawing.Point	m_startClientPoint = new System.Drawing.Point(0,0);
		private float		m_start, m_end;
		/// <summary>
		/// Last drawn band in content coordinates. Its X and Width are the ruler client area inset
		/// 5 pixels on the left and 4 on the right; only Y and Height follow the mouse.
		/// </summary>
		private System.Drawing.RectangleF	m_lastSelection = System.Drawing.RectangleF.Empty;
		private System.Drawing.RectangleF	_rectClient = System.Drawing.RectangleF.Empty;

		private bool		m_showed = false;

		/// <summary>
		/// Band number passed unchanged in every SelectionChanged call so that listeners know which
		/// band the range belongs to.
		/// </summary>
		private int					_band = -1;

		public VerticalRulerSelection(BandRuler theRuler, float start, float end, int band)
		{
			m_ruler = theRuler;
			_band = band;
			// convert the current mouse coordinate to client coordinates
			m_startClientPoint = System.Windows.Forms.Cursor.Position;
			m_startClientPoint = m_ruler.PointToClient(m_startClientPoint);
			// Adding ScrollOffset turns the client point into content coordinates; drawing
			// subtracts it again.
			m_startClientPoint.Y += (int) theRuler.ScrollOffset;

			m_start = start;
			m_end = end;

			_rectClient = (System.Drawing.RectangleF)m_ruler.ClientRectangle;
			m_lastSelection = _rectClient;
			m_lastSelection.Y = m_startClientPoint.Y;
			m_lastSelection.Height = 0;
			m_lastSelection.X += 5;
			m_lastSelection.Width -= 9;

			// Moving Y down by Margin without changing Height also moves Bottom, which the move
			// handler undoes by subtracting Margin.
			_rectClient.Y += m_ruler.Margin;

			SetStyle(System.Windows.Forms.ControlStyles.UserPaint|System.Windows.Forms.ControlStyles.SupportsTransparentBackColor|System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
			this.BackColor = System.Drawing.Color.Transparent;
			this.Size = new System.Drawing.Size(0,0);
			CreateControl();
			// Capture sends every later mouse event here, even when the pointer leaves the ruler.
			this.Capture = true;
		}

		protected override void  OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// screen coordinates
			System.Drawing.Point screenLocation = System.Windows.Forms.Cursor.Position;
			// client coors
			screenLocation = m_ruler.PointToClient(screenLocation);
			screenLocation.Y += (int) m_ruler.ScrollOffset;
			// If capture was taken away, the drag stops silently with no final erase or event.
			if (this.Capture == false)
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				this.DestroyHandle();
				this.Dispose();
				return;
			}

			System.Drawing.RectangleF newSelection = m_lastSelection;

			// calculate the new size of the control
			if (screenLocation.Y < Math.Max(m_start, _rectClient.Top + m_ruler.ScrollOffset))
				screenLocation.Y = (int) Math.Max(m_start, _rectClient.Top + m_ruler.ScrollOffset);
			// With the check above, Y is clamped between max(m_start, Margin + ScrollOffset) and
			// min(m_end, client height + ScrollOffset). Example: Margin 10, ScrollOffset 50,
			// height 300, start 0, end 2000 gives 60 to 350.
			if (screenLocation.Y > Math.Min(m_end, _rectClient.Bottom - m_ruler.Margin + m_ruler.ScrollOffset))
				screenLocation.Y =  (int) Math.Min(m_end, _rectClient.Bottom - m_ruler.Margin + m_ruler.ScrollOffset);
			// The band is normalized so that Y is its top edge and Height is never negative,
			// whichever way the pointer moved from the start.
			if (screenLocation.Y < m_startClientPoint.Y)
			{
				newSelection.Y = screenLocation.Y;
				newSelection.Height = m_startClientPoint.Y - screenLocation.Y;
			}
			else
			{
				newSelection.Y = m_startClientPoint.Y;
				newSelection.Height = screenLocation.Y - m_startClientPoint.Y;
			}

			// if the selection is any different, fire an event
			if (m_lastSelection != newSelection)
			{
				System.Drawing.Rectangle hideRectangle =
					new System.Drawing.Rectangle(
					(int)m_lastSelection.X, (int)m_lastSelection.Y, 
					(int)m_lastSelection.Width, (int)m_lastSelection.Height);
				// Subtracting ScrollOffset maps the old band back to the visible client area, and
				// a negative top is clipped to 0 before the band is mapped to the screen.
				hideRectangle.Offset(0, (int)-m_ruler.ScrollOffset);
				if (hideRectangle.Y < 0)
					hideRectangle.Y = 0;
				hideRectangle = m_ruler.RectangleToScreen(hideRectangle);

				// A reversible fill inverts pixels, so repeating it on the same rectangle restores
				// the screen. A band of zero height was never drawn and is not filled.
				if (0 != m_lastSelection.Height)
				{
					System.Windows.Forms.ControlPaint.FillReversibleRectangle(hideRectangle, System.Drawing.SystemColors.ControlDark);
				}
				// fill in the new rect
				System.Drawing.Rectangle showRectangle =
					new System.Drawing.Rectangle((int)newSelection.X, (int)newSelection.Y, (int)newSelection.Width, (int)newSelection.Height);
				showRectangle = m_ruler.RectangleToScreen( showRectangle );
				showRectangle.Offset(0, (int)-m_ruler.ScrollOffset);
				if (showRectangle.Y < 0)
					showRectangle.Y = 0;
				if (0 != newSelection.Height)
				{
					System.Windows.Forms.ControlPaint.FillReversibleRectangle(showRectangle, System.Drawing.SystemColors.ControlDark);
				}
				// Marks that something may now be on screen for the mouse-up or Escape path to
				// erase.
				m_showed = true;

				if (m_ruler.SelectionChanged != null)
				{
					// The event carries the erased rectangle, the newly drawn one (both in screen
					// coordinates) and the band number.
					m_ruler.SelectionChanged(this, new RulerSelectionEventArgs(hideRectangle, showRectangle, _band));
				}
				// Kept as the rectangle to erase on the next move or when the drag ends.
				m_lastSelection = newSelection;
			}
		}

		protected override void  OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			System.Drawing.Point screenLocation = System.Windows.Forms.Cursor.Position;
			this.Capture = false;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			this.DestroyHandle();
			this.Dispose();
			// Only if a band was drawn is it filled once more to erase it and reported as the old
			// rectangle with an empty new one.
			if (m_showed)
			{
				System.Drawing.Rectangle finalRectangle =
					new System.Drawing.Rectangle(
					(int)m_lastSelection.Left, (int)m_lastSelection.Top, 
					(int)m_lastSelection.Width, (int)m_lastSelection.Height);
				finalRectangle = m_ruler.RectangleToScreen(finalRectangle);
				finalRectangle.Offset(0, (int)-m_ruler.ScrollOffset);
				if (finalRectangle.Y < 0)
					finalRectangle.Y = 0;
				if (finalRectangle.Width != 0)
				{
					System.Windows.Forms.ControlPaint.FillReversibleRectangle(finalRectangle, System.Drawing.SystemColors.ControlDark);
					if (m_ruler.SelectionChanged != null)
					{
						m_ruler.SelectionChanged(this, new RulerSelectionEventArgs(finalRectangle, System.Drawing.Rectangle.Empty, _band));
					}
					finalRectangle = System.Drawing.Rectangle.Empty;
				}
			}
		}

		protected override void  OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			// Escape cancels the drag with the same cleanup and final report as a mouse-up; other
			// keys do nothing.
			if (System.Windows.Forms.Keys.Escape == e.KeyData)
			{
				this.Capture = false;
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				this.DestroyHandle();
				this.Dispose();
				if (m_showed)
				{
					System.Drawing.Rectangle finalRectangle =
						new System.Drawing.Rectangle(
						(int)m_lastSelection.Left, (int)m_lastSelection.Top, 
						(int)m_lastSelection.Width, (int)m_lastSelection.Height);
					finalRectangle = m_ruler.RectangleToScreen(finalRectangle);
					finalRectangle.Offset(0, (int)-m_ruler.ScrollOffset);
					if (finalRectangle.Y < 0)
						finalRectangle.Y = 0;
					if (finalRectangle.Width != 0)
					{
						System.Windows.Forms.ControlPaint.FillReversibleRectangle(finalRectangle, System.Drawing.SystemColors.ControlDark);
						if (m_ruler.SelectionChanged != null)
						{
							m_ruler.SelectionChanged(this, new RulerSelectionEventArgs(finalRectangle, System.Drawing.Rectangle.Empty, _band));
						}
					}
				}
			}
		}
	}
}
