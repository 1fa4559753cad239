/*
 * Custom-paints a Windows Forms tool bar so that OnPaint replaces the stock look. Each paint
 * refreshes shared colour sets from ChartColors and fills a layered gradient background. It then
 * walks the visible buttons, drawing separators as lines and every other button through
 * DrawButton. DrawButton picks colours from hover, mouse-press and toggle state, lays out image
 * and text by TextAlign, draws drop-down arrows, and hands content either to an IItemPainter
 * button or to DrawImage and DrawText. Clicks, mouse-up and right-to-left changes invalidate the
 * control so these states are repainted.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	using Image = System.Drawing.Image;
	/// <summary>
	/// A flat tool bar that paints its own gradient buttons, drop down arrows and separators.
	/// </summary>
	internal partial class ChartToolBar : ToolBar
	{
		/// <summary>
		/// BackgroundHeight is the painted strip height, ButtonHeight the fixed height every
		/// non-separator button is drawn with, and ArrowWidth the width of the drop-down region at
		/// a button's right edge.
		/// </summary>
		const int BackgroundHeight = 26;
		const int ButtonHeight = 22;
		const int ArrowWidth = 12;

		/// <summary>
		/// These colour sets are static, so all instances share them; UpdateColors overwrites them
		/// in the constructor and again on every paint.
		/// </summary>
		static Color backColor;
		static Color borderColor;
		static Color disabledArrowColor;
		static Gradients.ButtonColorSet normalColors;
		static Gradients.ButtonColorSet disabledColors;
		static Gradients.ButtonColorSet pressedColors;
		static Gradients.ButtonColorSet hotColors;

		private System.ComponentModel.Container components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Cached result of IsRightToLeft, read by DrawText to set the string direction; refreshed
		/// in the constructor and whenever RightToLeft changes.
		/// </summary>
		private bool rightToLeft = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartToolBar"/> class.
		/// </summary>
		public ChartToolBar()
		{
			InitializeComponent();

			rightToLeft = IsRightToLeft();

			// Together these styles route all drawing through OnPaint into an off-screen buffer,
			// with no separate background erase.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			this.Appearance = ToolBarAppearance.Flat;
			this.BorderStyle = BorderStyle.None;
			this.Divider = false;

			// Fills the static colour sets before the first paint can use them.
			UpdateColors(this);
		}

		/// <summary>Takes the tool bar colours from the designer's colour scheme.</summary>
		private static void UpdateColors(ChartToolBar bar)
		{
			backColor = bar.BackColor;
			borderColor = ChartColors.BorderColorHot;
			disabledArrowColor = SystemColors.GrayText;
			normalColors = new Gradients.ButtonColorSet(ChartColors.ColorDefault, ChartColors.ButtonBackColor1);
			disabledColors = new Gradients.ButtonColorSet(ChartColors.ColorDefault);
			pressedColors = new Gradients.ButtonColorSet(ChartColors.ScrollbarPressed1, ChartColors.ScrollbarPressed2);
			hotColors = new Gradients.ButtonColorSet(ChartColors.ButtonBackColorHot1, ChartColors.ButtonBackColorHot2);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		protected override void OnButtonClick(ToolBarButtonClickEventArgs e)
		{
			base.OnButtonClick(e);
			// Forces a repaint so button states derived from the mouse and from Pushed are redrawn
			// after a click.
			this.Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			this.Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Re-reading colours on each paint lets changes to ChartColors or BackColor appear
			// without recreating the bar.
			UpdateColors(this);

			try
			{
				// Two layers: first a flat fill of the end colour over the whole 26 px strip.
				// Then, if there is a second button, the rectangle shrinks to that button's height
				// before the gradient is drawn. With 22 px buttons, the bottom 4 px stay flat.
				// With zero or one button, the gradient covers all 26 px.
				Rectangle rect = new Rectangle(0, 0, Bounds.Width, BackgroundHeight);

				Gradients.ButtonColorSet colors = this.Enabled ? normalColors : disabledColors;
				FillBackground(e.Graphics, new Gradients.ButtonColorSet(colors.ColorEnd), false, rect);

				if (Buttons.Count > 1)
				{
					rect.Height = Buttons[1].Rectangle.Height;
				}

				FillBackground(e.Graphics, colors, false, rect);

				// The constructor sets BorderStyle to None, so this border is drawn only if a
				// caller changes it later.
				if (BorderStyle != BorderStyle.None)
				{
					using (Pen pen = new Pen(ChartColors.BorderColor))
					{
						Rectangle rectangle = ClientRectangle;
						rectangle.Inflate(1, 1);
						e.Graphics.DrawRectangle(pen, rectangle);
					}
				}
			}
			catch
			{
			}

			// Each block swallows any exception, so a failed background fill still lets the
			// buttons paint, and a failing button ends only the button loop.
			try
			{
				// The mouse position is read once per paint; a button is hot when its rectangle
				// contains it.
				Point point = PointToClient(Control.MousePosition);

				foreach (ToolBarButton button in Buttons)
				{
					if (button.Visible)
					{
						Rectangle buttonRect = button.Rectangle;

						bool hot = buttonRect.Contains(point);

						if (button.Style == ToolBarButtonStyle.Separator)
						{
							DrawSeparator(e.Graphics, button);
						}
						else
						{
							DrawButton(e.Graphics, hot, new Rectangle(buttonRect.X, buttonRect.Y, buttonRect.Width, ButtonHeight), button);
						}
					}
				}
			}
			catch
			{
			}
		}

		protected override void OnRightToLeftChanged(EventArgs e)
		{
			base.OnRightToLeftChanged(e);
			rightToLeft = IsRightToLeft();
			this.Invalidate();
		}

		/// <summary>
		/// Draw one button
		/// </summary>
		/// <param name="g"></param>
		/// <param name="hot"></param>
		/// <param name="buttonRect"></param>
		/// <param name="btn"></param>
		private void DrawButton(System.Drawing.Graphics g, bool hot, Rectangle buttonRect, ToolBarButton btn)
		{
			// DrawRectangle covers width+1 by height+1 pixels, so shrinking by one keeps the
			// border inside the button's area.
			buttonRect.Width -= 1;
			buttonRect.Height -= 1;

			Point point = PointToClient(Control.MousePosition);
			bool flag = false;

			// Pressed tests the button's full rectangle; flag below tests only the arrow part of a
			// drop-down button.
			bool pressed = Control.MouseButtons == MouseButtons.Left && btn.Rectangle.Contains(point);
			Rectangle arrowButtonRect;

			if (btn.Style == ToolBarButtonStyle.DropDownButton)
			{
				// 12 = dropdown arrow rectangle size
				arrowButtonRect = new Rectangle(buttonRect.Right - ArrowWidth, buttonRect.Y, ArrowWidth, buttonRect.Height);
				flag = arrowButtonRect.Contains(point);
			}

			if (hot && btn.Enabled)
			{
				Gradients.ButtonColorSet colors = hotColors;

				if (pressed)
				{
					// A press over the arrow part draws the body in normal colours and, via the
					// condition below, hides the divider line, so only a press on the main part
					// looks pushed.
					colors = flag ? normalColors : pressedColors;
				}

				FillBackground(g, colors, true, buttonRect);

				// Paints separator
				if (btn.Style == ToolBarButtonStyle.DropDownButton && (!flag || !pressed))
				{
					g.DrawLine(new Pen(borderColor), buttonRect.Right - ArrowWidth - 1, buttonRect.Top, buttonRect.Right - ArrowWidth - 1, buttonRect.Bottom);
				}
			}
			else
			{
				// Non-hot buttons follow the bar's Enabled state, not the button's own.
				Gradients.ButtonColorSet colors = this.Enabled ? normalColors : disabledColors;
				FillBackground(g, colors, false, buttonRect);

				if (btn.Style == ToolBarButtonStyle.ToggleButton)
				{
					// PartialPush is tested first, so it wins over Pushed.
					if (btn.PartialPush)
					{
						FillBackground(g, pressedColors, true, buttonRect);
					}
					else if (btn.Pushed)
					{
						FillBackground(g, hotColors, true, buttonRect);
					}
				}
			}

			Rectangle imageRect;
			Rectangle innerRect;

			if (this.TextAlign == ToolBarTextAlign.Right)
			{
				// Text at the right: the image sits 3 px in and is centred vertically, and text
				// starts 6 px past the image. For a 39x21 button with a 16x16 image, the image is
				// at (3,2) and the text rectangle is x=22, width 17.
				imageRect = new Rectangle(buttonRect.X + 3, buttonRect.Y + (buttonRect.Height - ImageSize.Height) / 2,
					ImageSize.Width, ImageSize.Height);

				innerRect = new Rectangle(buttonRect.X + ImageSize.Width + 6, buttonRect.Y,
					buttonRect.Width - ImageSize.Width - 6, buttonRect.Height);
			}
			else
			{
				// Text underneath: the image is centred horizontally 3 px from the top, and text
				// fills the space 6 px below it.
				imageRect = new Rectangle(buttonRect.X + (buttonRect.Width - ImageSize.Width) / 2,
					buttonRect.Y + 3, ImageSize.Width, ImageSize.Height);

				innerRect = new Rectangle(buttonRect.X, buttonRect.Y + ImageSize.Height + 6,
					buttonRect.Width, buttonRect.Height - ImageSize.Height - 6);
			}

			if (btn.Style == ToolBarButtonStyle.DropDownButton)
			{
				if (this.TextAlign == ToolBarTextAlign.Right)
				{
					// 12 = dropdown arrow rectangle size
					innerRect.Width -= ArrowWidth;
				}
				else
				{
					// Shifting 6 px, half of ArrowWidth, centres the image and text in the part
					// left of the arrow.
					imageRect.X -= 6;
					innerRect.X -= 6;
				}

				arrowButtonRect = new Rectangle(buttonRect.Right - ArrowWidth, buttonRect.Y, ArrowWidth, buttonRect.Height);
				DrawArrow(g, btn, arrowButtonRect);
			}

			// if the tool button is custom made, then custom draw is called,
			// otherwise build-in draw method
			if (btn is IItemPainter)
			{
				// The painter receives the union of the image and text rectangles, clipped to the
				// button.
				Rectangle imgRect = new Rectangle(Math.Min(innerRect.Left, imageRect.Left), Math.Min(innerRect.Top, imageRect.Top), 0, 0);
				imgRect.Width = Math.Max(innerRect.Right, imageRect.Right) - imgRect.Left;
				imgRect.Height = Math.Max(innerRect.Bottom, imageRect.Bottom) - imgRect.Top;
				imgRect.Intersect(buttonRect);

				IItemPainter painter = btn as IItemPainter;
				painter.Draw(g, imgRect, btn.Enabled, pressed, hot);
			}
			else
			{
				// The image counts as pressed while the mouse holds it or a toggle is pushed, and
				// as enabled only when both the bar and the button are.
				DrawImage(g, btn.ImageIndex, hot, pressed || btn.Pushed, Enabled && btn.Enabled, imageRect);
				// Draws text
				if (btn.Text.Length > 0)
				{
					DrawText(g, btn.Text, pressed, btn.Enabled, innerRect);
				}
			}
		}

		private void FillBackground(System.Drawing.Graphics g, Gradients.ButtonColorSet colors, bool border, Rectangle rect)
		{
			if (rect.Width <= 0 || rect.Height <= 0)
			{
				return;
			}

			if (colors.ColorStart != colors.ColorEnd)
			{
				using (Brush backBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect,
					colors.ColorStart, colors.ColorEnd, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
				{
					g.FillRectangle(backBrush, rect);
				}
			}
			else
			{
				using (Brush backBrush = new SolidBrush(colors.ColorStart))
				{
					g.FillRectangle(backBrush, rect);
				}
			}

			if (border)
			{
				using (Pen pen = new Pen(borderColor))
				{
					g.DrawRectangle(pen, rect);
				}
			}
		}

		private void DrawImage(System.Drawing.Graphics g, int index, bool hot, bool pressed, bool enabled, Rectangle rect)
		{
			if (index > -1 && ImageList != null && ImageList.Images.Count > index)
			{
				Image img = ImageList.Images[index];

				if (enabled)
				{
					if (!pressed && hot)
					{
						// For a hot, unpressed image, a greyed copy is drawn at the original
						// position plus one pixel. The image itself is drawn one pixel up and
						// left, giving a raised look.
						rect.Offset(-1, -1);
						ControlPaint.DrawImageDisabled(g, img, rect.X + 2, rect.Y + 2, Color.Transparent);
					}

					g.DrawImageUnscaled(img, rect);
				}
				else
				{
					ControlPaint.DrawImageDisabled(g, img, rect.X, rect.Y, Color.Transparent);
				}
			}
		}

		private void DrawText(System.Drawing.Graphics g, string text, bool pressed, bool enabled, Rectangle rect)
		{
			if (pressed)
			{
				// Pressed text shifts one pixel right and down to match the pushed look.
				rect = new Rectangle(rect.X + 1, rect.Y + 1, rect.Width, rect.Height);
			}

			StringFormat fmt = new StringFormat();

			if (TextAlign == ToolBarTextAlign.Right)
			{
				fmt.Alignment = StringAlignment.Near;
				fmt.LineAlignment = StringAlignment.Center;
			}
			else
			{
				fmt.Alignment = StringAlignment.Center;
				fmt.LineAlignment = StringAlignment.Far;
			}

			if (rightToLeft)
			{
				fmt.FormatFlags = StringFormatFlags.DirectionRightToLeft;
			}

			if (enabled)
			{
				g.DrawString(text, this.Font, SystemBrushes.ControlText, rect, fmt);
			}
			else
			{
				ControlPaint.DrawStringDisabled(g, text, this.Font, SystemColors.GrayText, rect, fmt);
			}
		}

		private void DrawArrow(System.Drawing.Graphics g, ToolBarButton btn, Rectangle rect)
		{
			int length = rect.Width - 6;
			// The length is forced odd so the apex falls on a whole pixel. With ArrowWidth 12:
			// 12-6=6 becomes 7, and the triangle spans x+3 to x+10, with its apex at x+6 and 4 px
			// down.
			if (length % 2 == 0)
			{
				length++;
			}

			using (Brush brush = new SolidBrush(btn.Enabled ? SystemColors.ControlText : disabledArrowColor))
			{
				// The arrow's top edge sits 2 px above the vertical middle of the arrow region.
				Point location = new Point(rect.X + 3, rect.Y + rect.Height / 2 - 2);

				g.FillPolygon(brush, new Point[3]
					{location, new Point(location.X + length, location.Y), new Point(location.X + (length - 1) / 2, location.Y + (length + 1) / 2)});
			}
		}

		/// <summary>
		/// Paints separator
		/// </summary>
		/// <param name="g"></param>
		/// <param name="btn"></param>
		private void DrawSeparator(System.Drawing.Graphics g, ToolBarButton btn)
		{
			using (Pen pen = new Pen(SystemColors.ControlDarkDark))
			{
				// A one-pixel line, 1 px in from the separator's left edge, running from 2 px
				// below its top to 4 px above its bottom.
				g.DrawLine(pen, btn.Rectangle.X + 1, btn.Rectangle.Y + 2, btn.Rectangle.X + 1, btn.Rectangle.Bottom - 4);
			}
		}

		private bool IsRightToLeft()
		{
			// The system RightAlignedMenus setting is used when RightToLeft is Inherit; an
			// explicit Yes or No overrides it.
			bool flag = SystemInformation.RightAlignedMenus;

			if (RightToLeft == RightToLeft.Yes)
			{
				flag = true;
			}
			else if (RightToLeft == RightToLeft.No)
			{
				flag = false;
			}

			return flag;
		}
	}
}
