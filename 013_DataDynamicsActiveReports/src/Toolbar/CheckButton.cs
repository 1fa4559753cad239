using System.Drawing;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Toolbar
{
	/// <summary>
	/// Tools here build on a standard tool, to form a button.  The
	/// CheckButton adds a check state to the tool, and draws
	/// differently as a result.
	/// </summary>
	public class CheckButton:Button
	{
		/// <summary>
		/// Checkstate derives from colors in the parent tool
		/// bar, and from whether the tool is pressed or selected.
		/// </summary>
		private System.Windows.Forms.CheckState cstCheckState
			= System.Windows.Forms.CheckState.Unchecked;

		#region Properties

		/// <summary>
		/// Checkstate controls the colors used to draw the check button.
		/// </summary>
		[System.ComponentModel.DefaultValue(CheckState.Unchecked)]
		public CheckState CheckState
		{
			get{return cstCheckState;}
			set
			{
				cstCheckState=value;
				Invalidate();
			}
		}

		#endregion

		/// <summary>
		/// Draw method colors the background. Then uses the base class
		/// draw operation added the text or icon.  Finally, it colors
		/// the border if the tool is about to be activated.
		/// </summary>
		/// <param name="theGraphics">Graphics object used to draw.</param>
		public override void Draw(Graphics theGraphics)
		{
			Rectangle rcBounds = new Rectangle(Location, Size);
			// Color the background.

			switch (cstCheckState)
			{
				// A checked button always gets a flat frame. The fill is painted only when it is
				// the active tool or the system theme is in use.
				case CheckState.Checked:
					ControlPaint.DrawButton(theGraphics, rcBounds, ButtonState.Flat);
					// The inset keeps the fill from covering the frame just drawn.
					rcBounds.Inflate(-1,-1);
					if (null!=Owner.ActiveTool&&this==Owner.ActiveTool)
					{
						Brush b = new SolidBrush(Owner.Pressed);
						theGraphics.FillRectangle(b,rcBounds);
						b.Dispose();
					}
					else if (Owner.ColorTheme == ColorTheme.SystemTheme)
					{
						Brush b = new SolidBrush(Owner.Pressed);
						theGraphics.FillRectangle(b,rcBounds);
						b.Dispose();
					}
					break;

				// An unchecked button is painted only while it is the active tool. Otherwise the
				// background is left as the toolbar drew it.
				case CheckState.Unchecked:
					if (null!=Owner.ActiveTool&& this==Owner.ActiveTool)
					{
						ControlPaint.DrawButton (theGraphics,rcBounds,ButtonState.Flat);
						rcBounds.Inflate(-1,-1);
						Brush b = new SolidBrush(Owner.Selected);
						theGraphics.FillRectangle(b,rcBounds);
						b.Dispose();
					}
					break;
			}

			// These conditions are the same tests Button.Draw uses, so both classes agree on what
			// is shown.
			bool bIcon=(null!=Owner
				&& null!=Owner.Images)
				&& -1!=ImageIndex
				&& ((currentStyle==0)
				|| (currentStyle==ButtonStyle.TextAndIcon));

			bool bText=(null!=Caption
				&& ((currentStyle==ButtonStyle.Text)
				|| (currentStyle==ButtonStyle.TextAndIcon)));

			// Move the icon text over for default draw operation.
			Point ptDraw=Location;
			if (bIcon)
			{
				ptDraw.X+=2;
				ptDraw.Y+=2;
				switch (cstCheckState)
				{
					case CheckState.Checked:
						// A checked icon is drawn straight from the image list, bypassing ahx.
						Owner.Images.Draw(theGraphics,ptDraw,ImageIndex);
						break;
					case CheckState.Unchecked:
						DrawIcon(theGraphics,ptDraw);
						break;
				}
			}

			// Text is simple.
			// If there was an icon, need to move the text over.
			// There will also be an accelerator character
			// if there is text.
			if (bText)
			{
				if (bIcon)
					ptDraw.X=ptDraw.X+Owner.Images.ImageSize.Width;
				// Centring uses the bounds after any inset from the background step, which is 1
				// pixel when a frame was drawn and 0 otherwise.
				ptDraw.Y=rcBounds.Top
					+(rcBounds.Height-CaptionHeight)/2;

				Brush brushText=new SolidBrush(this.Enabled? Owner.ForeColor: SystemColors.GrayText);

				if (Pressed)
				{
					ptDraw.X+=1;
					ptDraw.Y+=1;
				}
				StringFormat sfDraw=new StringFormat();
				sfDraw.HotkeyPrefix=System.Drawing.Text.HotkeyPrefix.Show;
				theGraphics.DrawString(Caption,
					Owner.Font,
					brushText,
					ptDraw,
					sfDraw);
				brushText.Dispose();
			}
		}
	}
}
