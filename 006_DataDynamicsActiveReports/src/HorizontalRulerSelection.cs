/*
 * Tracks a mouse drag along a horizontal ruler and draws the selected span straight onto the
 * screen. The constructor records where the drag began, builds a zero-size transparent control and
 * takes mouse capture, so OnMouseMove gets every move until the button is released or Escape is
 * pressed. Each move clamps the pointer to the ruler, erases the previous band with a reversible
 * fill and draws the new one. It then reports both rectangles through the ruler's SelectionChanged
 * delegate. OnMouseUp and OnKeyDown release capture, dispose the control, erase the last band and
 * report it with an empty new rectangle.
 */
using System;

namespace DataDynamics.ActiveReports
{
	internal class HorizontalRulerSelection : System.Windows.Forms.Control
	{
		private const int THICKNESS=16;

		private HorizontalRuler		m_ruler;
		/// <summary>
		/// Drag start in ruler client coordinates plus ScrollOffset, that is, in scrolled content
		/// coordinates. All selection rectangles use this same space.
		/// </summary>
		private System.Drawing.Point	m_startClientPoint = new System.Drawing.Point(0,0);
		/// <summary>
		/// Content-space limits the band may not cross, in addition to the ruler's visible edges.
		/// </summary>
		private float		m_start, m_end;
		/// <summary>
		/// The band drawn last, in content coordinates. Its Y and Height come from the ruler client
		/// area, inset 5 pixels at the top and 4 at the bottom.
		/// </summary>
		private System.Drawing.RectangleF	m_lastSelection = System.Drawing.RectangleF.Empty;
		private System.Drawing.RectangleF	_rectClient = System.Drawing.RectangleF.Empty;

		/// <summary>
		/// Set once a band has been drawn, so the end handlers know something may need erasing.
		/// </summary>
		private bool		m_showed = false;

		public HorizontalRulerSelection(HorizontalRuler theRuler, float start, float end)
		{
			m_start = start;
			m_end = end;

			m_ruler = theRuler;
			// convert the current mouse coordinate to client coordinates
			m_startClientPoint = System.Windows.Forms.Cursor.Position;
			m_startClientPoint = m_ruler.PointToClient(m_startClientPoint);
			m_startClientPoint.X += (int) theRuler.ScrollOffset;

			_rectClient = (System.Drawing.RectangleF)m_ruler.ClientRectangle;
			m_lastSelection = _rectClient;
			m_lastSelection.X = m_startClientPoint.X;
			m_lastSelection.Width = 0;
			m_lastSelection.Y += 5;
			m_lastSelection.Height -= 9;

			// Shifting X without changing Width also moves Right by Margin, which is why the move
			// handler subtracts Margin from Right.
			_rectClient.X += m_ruler.Margin;

			SetStyle(System.Windows.Forms.ControlStyles.UserPaint|System.Windows.Forms.ControlStyles.SupportsTransparentBackColor|System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
			this.BackColor = System.Drawing.Color.Transparent;
			this.Size = new System.Drawing.Size(0,0);
			// CreateControl makes the handle so that capture can be taken at once; from then on,
			// mouse input comes to this control.
			CreateControl();
			this.Capture = true;
		}

		protected override void  OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// screen coordinates
			System.Drawing.Point screenLocation = System.Windows.Forms.Cursor.Position;
			// client coors
			screenLocation = m_ruler.PointToClient(screenLocation);
			screenLocation.X += (int) m_ruler.ScrollOffset;
			// Capture can be lost to another window; the drag then ends without erasing or
			// reporting.
			if (this.Capture == false)
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				this.DestroyHandle();
				this.Dispose();
				return;
			}

			System.Drawing.RectangleF newSelection = m_lastSelection;

			// calculate the new size of the control
			if (screenLocation.X < Math.Max(m_start, _rectClient.Left + m_ruler.ScrollOffset))
				screenLocation.X = (int) Math.Max(m_start, _rectClient.Left + m_ruler.ScrollOffset);
			// Together with the check above, this clamps the pointer to max(m_start, Margin +
			// ScrollOffset) through min(m_end, client width + ScrollOffset). Example: Margin 20,
			// ScrollOffset 100, width 500, start 0, end 1000 gives 120 to 600.
			if (screenLocation.X > Math.Min(m_end, _rectClient.Right - m_ruler.Margin + m_ruler.ScrollOffset))
				screenLocation.X = (int)Math.Min(m_end, _rectClient.Right - m_ruler.Margin + m_ruler.ScrollOffset);
			// The band runs from the drag start to the clamped pointer in either direction, so
			// Width is never negative.
			if (screenLocation.X < m_startClientPoint.X)
			{
				newSelection.X = screenLocation.X;
				newSelection.Width = m_startClientPoint.X - screenLocation.X;
			}
			else
			{
				newSelection.X = m_startClientPoint.X;
				newSelection.Width = screenLocation.X - m_startClientPoint.X;
			}

			// if the selection is any different, fire an event
			if (m_lastSelection != newSelection)
			{
				// The old band goes back to client coordinates by subtracting ScrollOffset and is
				// clipped at the left edge before it is mapped to screen coordinates.
				System.Drawing.Rectangle hideRectangle =
					new System.Drawing.Rectangle(
					(int)m_lastSelection.X, (int)m_lastSelection.Y, 
					(int)m_lastSelection.Width, (int)m_lastSelection.Height);
				hideRectangle.Offset((int)-m_ruler.ScrollOffset, 0);
				if (hideRectangle.X < 0)
					hideRectangle.X = 0;
				hideRectangle = m_ruler.RectangleToScreen(hideRectangle);

				// FillReversibleRectangle inverts screen pixels, so filling the same rectangle
				// again restores them. A zero-width band was never drawn, so it is skipped.
				if (0 != m_lastSelection.Width)
				{
					System.Windows.Forms.ControlPaint.FillReversibleRectangle(hideRectangle, System.Drawing.SystemColors.ControlDark);
				}
				// fill in the new rect

				System.Drawing.Rectangle showRectangle =
					new System.Drawing.Rectangle(
					(int)newSelection.X, (int)newSelection.Y, 
					(int)newSelection.Width, (int)newSelection.Height);
				showRectangle = m_ruler.RectangleToScreen( showRectangle );
				showRectangle.Offset((int)-m_ruler.ScrollOffset, 0);
				if (showRectangle.X < 0)
					showRectangle.X = 0;

				if (0 != newSelection.Width)
				{
					System.Windows.Forms.ControlPaint.FillReversibleRectangle(showRectangle, System.Drawing.SystemColors.ControlDark);
				}
				m_showed = true;
			
				// Listeners get the erased and the drawn rectangle in screen coordinates. The
				// third argument is -1 here, whereas the vertical ruler passes its band.
				if (m_ruler.SelectionChanged != null)
				{
					m_ruler.SelectionChanged(this, new RulerSelectionEventArgs(hideRectangle, showRectangle, -1));
				}
				// Remembered so that the next move, or the end of the drag, erases exactly this
				// rectangle.
				m_lastSelection = newSelection;
			}
		}

		protected override void  OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			System.Drawing.Point screenLocation = System.Windows.Forms.Cursor.Position;
			// Releasing capture and disposing ends the drag; what follows only erases the band and
			// reports it.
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
				finalRectangle.Offset((int) -m_ruler.ScrollOffset, 0);
				if (finalRectangle.X < 0)
					finalRectangle.X = 0;
				// Filling the last band once more erases it. Listeners then get it as the old
				// rectangle, paired with an empty new one.
				if (finalRectangle.Width != 0)
				{
					System.Windows.Forms.ControlPaint.FillReversibleRectangle(finalRectangle, System.Drawing.SystemColors.ControlDark);
					if (m_ruler.SelectionChanged != null)
					{
						m_ruler.SelectionChanged(this, new RulerSelectionEventArgs(finalRectangle, System.Drawing.Rectangle.Empty, -1));
					}
				}
			}
		}

		protected override void  OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			// Escape ends the drag the same way as releasing the button; other keys are ignored.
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
					finalRectangle.Offset((int) -m_ruler.ScrollOffset, 0);
					if (finalRectangle.X < 0)
						finalRectangle.X = 0;
					if (finalRectangle.Width != 0)
					{
						System.Windows.Forms.ControlPaint.FillReversibleRectangle(finalRectangle, System.Drawing.SystemColors.ControlDark);

						if (m_ruler.SelectionChanged != null)
						{
							m_ruler.SelectionChanged(this, new RulerSelectionEventArgs(finalRectangle, System.Drawing.Rectangle.Empty, -1));
						}
					}
				}
			}
		}
	}
}
