/*
 * Takes over the native window of an up-down control's button area and repaints its two spin
 * buttons with gradient backgrounds and arrows. The constructor attaches to the handle and splits
 * the client area into upper and lower parts. WndProc lets default handling run first and then
 * paints over it on WM_PAINT. It also tracks which part the mouse is over as the mouse moves and
 * leaves, and invalidates the button control when that changes, which leads back to painting. The
 * colours depend on whether the owner is enabled, which part is hovered and whether the button
 * control holds mouse capture.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	internal class UpDownButtonsWindow : NativeWindow
	{
		private SpinButtonPart m_curPart = SpinButtonPart.None;
		private bool m_captured = false;
		/// <summary>
		/// Index 0 is the upper (up) part and index 1 the lower (down) part.
		/// </summary>
		private Rectangle[] m_parts = new Rectangle[2];
		private IntPtr m_HWndButtons = IntPtr.Zero;
		private UpDownBase m_updown = null;
		private Control m_ctrButtons = null;

		#region enums

		private enum SpinButtonPart
		{
			None = 0,
			Up,
			Down
		}

		#endregion

		#region Constructor

		public UpDownButtonsWindow(Control upDownButtons, UpDownBase owner)
		{
			m_updown = owner;
			m_ctrButtons = upDownButtons;
			m_HWndButtons = upDownButtons.Handle;
			AssignHandle(m_HWndButtons);

			Rectangle rect = new Rectangle(Point.Empty, upDownButtons.ClientSize);

			// 4 px are taken off before halving; e.g. height 20 gives two 8 px parts, at y 0 and y
			// 8.
			rect.Height = (rect.Height - 4)/2;
			m_parts[0] = rect;

			rect.Offset(0, rect.Height);
			m_parts[1] = rect;
		}
		#endregion

		#region WndProc
		protected override void WndProc(ref Message m)
		{
			// Default processing runs first, so the custom drawing lands on top of the standard
			// buttons.
			base.WndProc (ref m);

			switch (m.Msg)
			{
				case 0xf: //WM_PAINT
					onPaint(System.Drawing.Graphics.FromHwnd(m.HWnd));
					break;

				case 512: //WM_MOUSEMOVE
					// The x position comes from the low 16 bits of LParam and y from the bits
					// above them.
					onMouseMove(m.LParam.ToInt32() & 0xffff, m.LParam.ToInt32() >> 16); 
					break;

				case 675: //WM_MOUSELEAVE
					OnMouseLeave();
					break;
			}
		}
		#endregion

		#region Event Handlers

		protected virtual void onMouseMove(int x, int y) 
		{
			SpinButtonPart prevHot = SpinButtonPart.None;

			if (m_parts[0].Contains(x, y))
			{
				prevHot = SpinButtonPart.Up;
			}
			else if (m_parts[1].Contains(x, y))
			{
				prevHot = SpinButtonPart.Down;
			}

			// Invalidates only when the hovered part changes, not on every mouse move.
			if (m_curPart != prevHot)
			{
				m_curPart = prevHot;
				m_ctrButtons.Invalidate();
			}
		}

		private void OnMouseLeave()
		{
			m_curPart = SpinButtonPart.None;
			m_ctrButtons.Invalidate();
		}

		protected virtual void onPaint(System.Drawing.Graphics g)
		{
			// Capture serves as the pressed state; GetColors shows pressed colours only for the
			// hovered part, so the other part stays normal.
			m_captured = m_ctrButtons.Capture;

			Gradients.ButtonColorSet colors = GetColors(
				m_updown.Enabled,
				m_curPart == SpinButtonPart.Up,
				m_captured);
			DrawButtonBg(g, colors, m_parts[0]);

			colors = GetColors(
				m_updown.Enabled,
				m_curPart == SpinButtonPart.Down,
				m_captured);
			DrawButtonBg(g, colors, m_parts[1]);

			DrawArrow(g, m_parts[0], m_updown.Enabled, false);
			DrawArrow(g, m_parts[1], m_updown.Enabled, true);
		}
		#endregion

		#region Private Helpers

		private Gradients.ButtonColorSet GetColors(bool enabled, bool hot, bool pressed)
		{
			// Checks run in order: disabled first, then pressed and hot, then hot alone, then
			// normal.
			if (!enabled)
			{
				return new Gradients.ButtonColorSet(SystemColors.ControlLight);
			}
			if (pressed && hot)
			{
				return new Gradients.ButtonColorSet(
					ChartColors.ScrollbarPressed1,
					ChartColors.ScrollbarPressed2);
			}
			if (hot)
			{
				return new Gradients.ButtonColorSet(
					ChartColors.ScrollbarHot1,
					ChartColors.ScrollbarHot2);
			}
			return new Gradients.ButtonColorSet(
				ChartColors.ScrollbarNormal1,
				ChartColors.ScrollbarNormal2);
		}

		private static void DrawButtonBg(System.Drawing.Graphics g, Gradients.ButtonColorSet colors, Rectangle rect)
		{
			// An empty rectangle is skipped, which also keeps LinearGradientBrush from receiving a
			// zero-size rectangle.
			if (rect.Width <= 0 || rect.Height <= 0)
				return;

			Brush brush;
			// A colour set with two equal colours, such as the disabled one, gets a solid brush
			// instead of a gradient.
			if (colors.Color1 == colors.Color2)
			{
				brush = new SolidBrush(colors.Color1);
			}
			else
			{
				brush = new LinearGradientBrush(
					rect,
					colors.Color1,
					colors.Color2,
					LinearGradientMode.Vertical);
			}
			using (brush)
				g.FillRectangle(brush, rect);
		}

		private static void DrawArrow(
			System.Drawing.Graphics g,
			Rectangle rect,
			bool enabled,
			bool down)
		{
			int width = rect.Width - 8;
			// Forced to an odd width so the tip sits on a whole pixel. E.g. part width 15 gives
			// width 7 and height 4.
			if (width % 2 == 0) width++;
			Point pt = new Point(rect.X + 4, rect.Y + (rect.Height / 2) - 2);
			int height = (width + 1) / 2;
				
			using (Brush brush = new SolidBrush(enabled ?
				SystemColors.ControlText : SystemColors.ControlDark))
			{
				if (down)
				{
					// The down arrow is drawn 2 px narrower and 1 px shorter. With width 7 it
					// becomes 5 wide and 3 high, with its tip at pt.X+2, pt.Y+3.
					width -= 2;
					height -= 1;
					pt.X += 1;
					g.FillPolygon(brush, new Point[]{
														pt, 
														new Point(pt.X + width, pt.Y), 
														new Point(pt.X + ((width-1) / 2), pt.Y + height)
													});
				}
				else
				{
					// The up arrow's base moves down by height-1 px so the tip points upward from
					// it; e.g. height 4 puts the base 3 px lower.
					pt.Y += height - 1;
					g.FillPolygon(brush, new Point[]{
														pt, 
														new Point(pt.X + (width-1) / 2, pt.Y - height), 
														new Point(pt.X + width, pt.Y)
													});
				}
			}
		}
		#endregion
	}
}
