/*
 * Scrollable surface that hands painting, mouse and keyboard work to the ReportDesignSurface that
 * owns it. Mouse points are converted to screen coordinates before forwarding; only right-button
 * releases are forwarded on mouse up. After the base class handles a scroll or mouse-wheel
 * message, the owner is told to resync, with true for vertical. Background erasing is skipped, so
 * the owner's PaintSections draws everything.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace DataDynamics.ActiveReports.Design
{
	#region Scrolling design canvas
	[ToolboxItem(false)]
	internal class DesignCanvas : ScrollableControl
	{
		#region Constants
		private const int WM_VSCROLL = 0x0115;
		private const int WM_HSCROLL = 0x0114;
		
		const int WM_MOUSEWHEEL = 0x020A;	
		
		#endregion Constants

		private ReportDesignSurface m_Control;	// The designer that owns us
		
		public DesignCanvas(ReportDesignSurface desWin)
		{
			// Double buffering is turned off; the owner paints the surface itself.
			SetStyle(ControlStyles.DoubleBuffer,false);

			m_Control = desWin;
			BackColor = SystemColors.AppWorkspace;
			AutoScroll = true;
		}

		public void ClearControls()
		{
			Controls.Clear();
		}

		//
		// Called any time a new set of forms is set in the design bar.
		//
		internal void SetScrollSize(Size s)
		{
			// 8 pixels of slack beyond the content on each axis.
			s.Width += 8;
			s.Height += 8;

			AutoScrollMinSize = s;
		}



  		protected override void WndProc(ref System.Windows.Forms.Message m)
  		{
  			// Base runs first so the scroll position has already changed when the owner reads it.
  			base.WndProc (ref m);
  			
  			// Keep the designer in step with the scroll position.
  			//
  			if(WM_VSCROLL == m.Msg || WM_MOUSEWHEEL == m.Msg )
  			{
  				// The mouse wheel scrolls vertically, so it syncs like WM_VSCROLL.
  				m_Control.SyncScrollPosition(true);
  			}
  			
  			if(WM_HSCROLL == m.Msg)
  			{
  				m_Control.SyncScrollPosition(false);
  			}
  		}

		protected override void OnPaint(PaintEventArgs pevent)
		{
			m_Control.PaintSections(pevent);
		}


		protected override void OnPaintBackground( PaintEventArgs pevent)
		{
			// do nothing - avoid flicker in the override void OnPaint function.
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Point ptScreen = PointToScreen(new Point(e.X, e.Y));
			m_Control.ProcessMouseEvent(ptScreen, e, true);
			base.OnMouseDown(e);
		}
		
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Only right-button releases are forwarded.
			if(e.Button == MouseButtons.Right)
			{
				Point ptScreen = PointToScreen(new Point(e.X, e.Y));
				m_Control.ProcessMouseEvent(ptScreen, e, false);
			}
			base.OnMouseUp (e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			Point ptScreen = PointToScreen(new Point(e.X, e.Y));
			m_Control.UpdateCursor(ptScreen);
			base.OnMouseMove (e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			m_Control.ProcessDesignKey(e.KeyData);
			base.OnKeyDown (e);
		}
	}
	
	#endregion Scrolling design canvas
}
