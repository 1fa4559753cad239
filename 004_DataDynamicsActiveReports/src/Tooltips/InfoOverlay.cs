/*
 * Shows a message panel that fills a parent control, with an icon at the top left and the message
 * text below it in the system tooltip colours. ShowNear attaches the overlay to a control, stores
 * the text and repaints it, and Hide makes it invisible again. The file also declares a class of
 * named integer constants.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Tooltips
{
	internal class NativeConstants
	{
		public const int SmallCodeSeven = 7;
		public const int CodeThirtyOne = 31;
		public const int NcHitTestCode = 132;
		public const int NcPaintCode = 133;
		public const int NcMouseMoveCode = 160;
		public const int NcLeftButtonDownCode = 161;
		public const int NcLeftButtonUpCode = 162;
		public const int NcLeftButtonDoubleClickCode = 163;
		public const int MouseMoveCode = 512;
		public const int LeftButtonUpCode = 514;
		public const int LeftButtonDoubleClickCode = 515;
		public const int CaptureChangedCode = 533;
		public const int MovingCode = 534;
		public const int NoFlags = 0;
		public const int FlagHalfMegabyte = 262144;
		public const int FlagHalfMegabyteHigh = 524288;
		public const int FlagFourMegabytes = 4194304;
		public const int FlagEightMegabytes = 8388608;
		public const int FlagTwelveMegabytes = 12582912;
		public const int FlagThirtyTwoMegabytes = 33554432;
		public const int FlagSixtyFourMegabytes = 67108864;
		public const int FlagTwoHundredFiftySixMegabytes = 268435456;
		public const long FlagSignBit = 2147483648L;
		public const int FlagGigabyte = 1073741824;
		public const int FlagOneTwentyEight = 128;
		public const int FlagTwoFiftySix = 256;
		public const int FlagHalfMegabyteAlias = 262144;
		public const int FlagThirtyTwo = 32;
		public const int FlagEight = 8;
		public const int FlagTwo = 2;
		public const int FlagTwoThousandFortyEight = 2048;
		public const int FlagOne = 1;
		public const int FlagTwoAlias = 2;
		public const int CodeTen = 10;
		public const int CodeEleven = 11;
		public const int CodeTwelve = 12;
		public const int CodeThirteen = 13;
		public const int CodeFourteen = 14;
		public const int CodeFifteen = 15;
		public const int CodeSixteen = 16;
		public const int CodeSeventeen = 17;
		public const int CodeEighteen = 18;
		public const int CodeTwenty = 20;
	}

	internal class InfoOverlay : Control
	{
		private string message = "";

		public InfoOverlay()
		{
			BackColor = SystemColors.Info;
		}

		protected override void OnPaint(PaintEventArgs pevent)
		{
			Graphics graphics = pevent.Graphics;
			// The icon is read from an embedded resource on every paint and disposed after drawing.
			// Text layout below relies on its height.
			Bitmap image = new Bitmap(typeof (DataDynamics.ActiveReports.Design.Designer), "ErrorProvider1.png");
			graphics.DrawImage(image, 0, 0);
			Font font = new Font("Arial", 8f);
			Brush brush = new SolidBrush(SystemColors.InfoText);
			// The text area starts 4 pixels below the icon, is inset 4 pixels on each side and
			// reaches the bottom edge; DrawString wraps the message inside it.
			graphics.DrawString(message, font, brush, new Rectangle(4, image.Height + 4, Width - 8, Height - image.Height - 4));
			// Font and brush are created on every paint and disposed here, which releases their
			// GDI+ resources.
			font.Dispose();
			brush.Dispose();
			image.Dispose();
		}

		/// <summary>
		/// Declared with new, so it replaces Control.Hide only for calls made through an
		/// InfoOverlay reference.
		/// </summary>
		public new void Hide()
		{
			Visible = false;
		}

		public void ShowNear(Control control, string str, Point Location)
		{
			// Setting Parent adds the overlay to the given control's children; Dock Fill makes it
			// cover that control's client area, and BringToFront puts it above the other children.
			Parent = control;
			message = str;
			base.Location = new Point(0, 0);
			Dock = DockStyle.Fill;
			BringToFront();
			Visible = true;
			// Invalidate forces a repaint so the new message appears even when the overlay is
			// already visible.
			Invalidate();
			Show();
		}
	}
}
