/*
 * A small raised box that the user drags to ask for a split of the viewer. A left-button press
 * captures the mouse and draws an inverted 3-pixel line across the host's on-screen area. Mouse
 * moves redraw the line, clamped to that area, and release erases it and raises Split with the
 * cursor's distance below the host's top edge. The host forwards that distance to its parent, and
 * a press with any other button during a drag cancels it without raising Split.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace DataDynamics.ActiveReports.Viewer
{
	internal class SplitterBar : Control
	{
		private PageViewerHost reportView;

		/// <summary>
		/// Screen-space rectangle of the inverted drag line; minY and maxY hold the host's top and
		/// bottom on screen.
		/// </summary>
		private Rectangle trackRect;
		private int minY;
		private int maxY;

		private SplitEventHandler splitHandler;

		[Category("Events"), Description("Raised when a return Key is entered")]
		public event SplitEventHandler Split
		{
			add { splitHandler +=value; }
			remove { splitHandler -= value; }
		}

		private bool dragging = false;

		public SplitterBar(PageViewerHost theReportView)
		{
			reportView = theReportView;
		}

		internal void RaiseSplit(int dist)
		{
            if (splitHandler != null)
                splitHandler(this, new SplitEventArgs(dist));
		}

		protected override Size DefaultSize
		{
			get 
			{
				Size size = Size.Empty;
				size.Width = SystemInformation.VerticalScrollBarWidth;
				size.Height = 6;
				return size;
			}
		}

		public Size SplitterSize
		{
			get 
			{
				Size size = Size.Empty;
				size.Width = SystemInformation.VerticalScrollBarWidth;
				size.Height = 6;
				return size;
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter (e);
			Cursor.Current = Cursors.HSplit;
		}

		protected override void OnMouseHover(EventArgs e)
		{
			base.OnMouseHover (e);
			Cursor.Current = Cursors.HSplit;
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Each move inverts the line at its old place to erase it, then inverts it again at the
		/// clamped cursor height.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
			Cursor.Current = Cursors.HSplit;
			if(dragging)
			{
				ControlPaint.FillReversibleRectangle(trackRect, SystemColors.AppWorkspace);
				Point mp = Cursor.Position;
				if(mp.Y < minY)
					mp.Y = minY;
				else if (mp.Y > maxY)
					mp.Y = maxY;
				trackRect.Y = mp.Y;
				ControlPaint.FillReversibleRectangle(trackRect, SystemColors.AppWorkspace);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			Cursor.Current = Cursors.HSplit;
			// Inverting the line one more time erases it before the split distance is reported.
			if(dragging || Capture)
			{
				Capture = false;
				dragging = false;
				ControlPaint.FillReversibleRectangle(trackRect, SystemColors.AppWorkspace);
				RaiseSplit(Cursor.Position.Y - minY);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			MouseButtons b = e.Button;
            if (b == MouseButtons.Left)
			{
				Cursor.Current = Cursors.HSplit;
				Capture = true;
				dragging = true;
				
				Point mp = Cursor.Position;
				// trackRect is built from the host's Size at its client origin and then converted with the
				// host's own RectangleToScreen. minY and maxY bound the drag to the resulting
				// screen band.
				trackRect.Location = Point.Empty;
				trackRect.Size = reportView.Size;
				trackRect = reportView.RectangleToScreen(trackRect);
				minY = trackRect.Top;
				maxY = trackRect.Bottom;
				// Only the top 3 pixels of the host-sized band form the visible drag line.
				trackRect.Height = 3;
				ControlPaint.FillReversibleRectangle(trackRect, SystemColors.AppWorkspace);
			}
			else
			{
				Cursor.Current = Cursors.HSplit;
				// A press with any other button during a drag cancels it: capture is released and
				// the line erased, and no Split is raised.
				if(dragging || Capture)
				{
					Capture = false;
					dragging = false;
					ControlPaint.FillReversibleRectangle(trackRect, SystemColors.AppWorkspace);
				}
			}
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint (pe);
			// The box is painted as a raised 3D button face.
			pe.Graphics.FillRectangle(SystemBrushes.Control, ClientRectangle);
			ControlPaint.DrawBorder3D(pe.Graphics, ClientRectangle, Border3DStyle.Raised);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				reportView = null;
			}
			base.Dispose (disposing);
		}
	}
}
