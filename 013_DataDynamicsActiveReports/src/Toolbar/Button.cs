using System;
using System.Drawing;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Toolbar
{
	/// <summary>
	/// Another moderately fancy button.
	/// </summary>
	public class Button:Tool
	{
		/// <summary>
		/// Style indicator.  The default is to include just the text for the button.  Seems
		/// to work that way in other apps.
		/// </summary>
		protected ButtonStyle currentStyle = ButtonStyle.Text;

		#region Properties

		/// <summary>
		/// Accelerator key for the tool is the keyboard's equivalent
		/// of clicking on the tool in the user interface.  The rule for accelerators is
		/// that they are defined by an ampersand in the caption string.  If there is no
		/// ampersand, then the accelerator is defined to be the null character.
		/// </summary>
		[System.ComponentModel.DefaultValue(Keys.None)]
		[System.ComponentModel.Category("Behavior")]
		public override char Accelerator
		{
			get
			{
				// Only the first ampersand counts. If it is the last character, Caption[amp+1] is
				// past the end and the indexer throws.
				int amp=Caption.IndexOf('&');
				if (-1==amp)
					return '\0';
				else
					return Caption[amp+1];
			}
		}

		/// <summary>
		/// Button with text, icon, both, or neither, depending on the style.
		/// </summary>
		[System.ComponentModel.DefaultValue(ButtonStyle.Text)]
		[System.ComponentModel.Category("Appearance")]
		public ButtonStyle ButtonStyle
		{
			get{return currentStyle;}
			set
			{
				currentStyle=value;
				// Style changes what is measured, so the caption metrics are refreshed before the
				// follow-up call.
				MeasureCaption();
				Relayout();
			}
		}

		#endregion

		/// <summary>
		/// Button's size is based either on the text size, the icon size,
		/// or a combination of the two.  (A simple button is assumed to
		/// be text-only.)
		/// </summary>
		/// <returns>Size occupied.</returns>
		public override Size CalcSize()
		{
			// The 20x20 starting size is the floor for every style. An icon-only button keeps it,
			// and text can only widen or heighten it.
			Size szTemp=new Size(20,20);
			switch(currentStyle)
			{
				case ButtonStyle.Text:
					MeasureCaption();
					szTemp.Width=Math.Max(CaptionWidth,szTemp.Width);
					szTemp.Height=Math.Max(CaptionHeight,szTemp.Height);
					break;
				case ButtonStyle.TextAndIcon:
					MeasureCaption();
					// Icon and text sit side by side, so the widths add. A 40-pixel caption gives
					// 60, then 64 after the padding below.
					szTemp.Width+=this.CaptionWidth;
					szTemp.Height=Math.Max(
						CaptionHeight,
						szTemp.Height);
					break;
			}
			// This adds 2 pixels of padding on each side, matching the Inflate(-2,-2) inset used
			// when drawing.
			szTemp.Width+=4;
			szTemp.Height+=4;
			this.Size=szTemp;
			return szTemp;
		}

		/// <summary>
		/// The button's draw method inherits from the base class, but adds a border showing
		/// whether it is selected.
		/// </summary>
		/// <param name="theGraphics">Graphics object used to draw.</param>
		public override void Draw(Graphics theGraphics)
		{
			Rectangle rcBounds=new Rectangle(Location,Size);

			DrawBackground(theGraphics,rcBounds);

			// Text is centred vertically within this inset area, not the full bounds.
			rcBounds.Inflate(-2,-2);

			Point ptDraw=this.Location;
			ptDraw.X+=1;
			ptDraw.Y+=1;
			// A style value of 0 is treated as an icon style here. The icon is drawn only when the
			// owner has an image list and an index is set.
			bool bIcon=(null!=Owner
				&& null!=Owner.Images)
				&& -1!=ImageIndex
				&& ((currentStyle==0)
				|| (currentStyle==ButtonStyle.TextAndIcon));

			// Move the icon text over for default draw operation.
			if (bIcon)
			{
				ptDraw.X+=2;
				ptDraw.Y+=2;
				DrawIcon(theGraphics,ptDraw);
			}

			bool bText= (null!=Caption
				&& ((currentStyle==ButtonStyle.Text)
				|| (currentStyle==ButtonStyle.TextAndIcon)));

			// Text is simple.
			// If there was an icon, need to move the text over.
			// There will also be an accelerator character
			// if there is text.
			if (bText)
			{
				if (bIcon)
					ptDraw.X=ptDraw.X+Owner.Images.ImageSize.Width;
				ptDraw.Y=rcBounds.Top
					+(rcBounds.Height-CaptionHeight)/2;

				Brush brushText=new SolidBrush(this.Enabled? Owner.ForeColor: SystemColors.GrayText);

				// A pressed button shifts its caption one pixel down-right to look pushed in.
				if (Pressed)
				{
					ptDraw.X+=1;
					ptDraw.Y+=1;
				}
				StringFormat sfDraw=new StringFormat();
				// With Show, the '&' in Caption is drawn as an underline under the accelerator,
				// not as a literal character.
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
