using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace DataDynamics.ActiveReports.Design.Toolbox
{
	/// <summary>
	/// Represents a hyperlink button.
	/// </summary>
	public class LinkButton : Button, ISerializable
	{
		/// <summary>
		/// Url is kept in memory only. Neither GetObjectData nor the inherited Save writes it.
		/// </summary>
		string url;

		#region Constructors
		/// <summary>
		/// Initializes a new instance of <see cref="LinkButton"/> class.
		/// </summary>
		public LinkButton()
		{
		}

		#endregion

		#region Internals

		/// <summary>
		/// Runs Button's parameterless constructor first, then reads the same keys Button uses.
		/// Keep both key sets in step.
		/// </summary>
		protected LinkButton(SerializationInfo info, StreamingContext context)
		{			
			Text = info.GetString("text");

			Enabled = info.GetBoolean("enabled");
			Visible = info.GetBoolean("visible");

			int foreArgb = info.GetInt32("forecolor");
			ForeColor = foreArgb == 0 ? Color.Empty : Color.FromArgb(foreArgb);

			HorizontalPadding = info.GetInt32("horizontalPadding");
			VerticalPadding = info.GetInt32("verticalPadding");
			
			SmallImageId = info.GetInt32("toolSmallImageId");
			LargeImageId = info.GetInt32("toolLargeImageId");
		}

		void ISerializable.GetObjectData (SerializationInfo info, StreamingContext context)
		{
			info.AddValue ("text", Text);
			info.AddValue ("enabled", Enabled);
			info.AddValue ("visible", Visible);
			info.AddValue ("forecolor", ForeColor.ToArgb());			
			info.AddValue ("horizontalPadding", HorizontalPadding);
			info.AddValue ("verticalPadding", VerticalPadding);			
			info.AddValue ("toolSmallImageId", SmallImageId);
			info.AddValue ("toolLargeImageId", LargeImageId);
		}

		#endregion

		#region Properties
		
		/// <summary>
		/// Gets or sets Uri string.
		/// </summary>
		public string Url 
		{
			get { return url; }
			set { url = value; }
		}
		
		/// <summary>
		/// Draws the link button to the given graphics; the text is underlined while hovered.
		/// </summary>
		/// <param name="graphics"><see cref="Graphics"/> used for drawing the button.</param>
		/// <param name="location"><see cref="PointF"/> where the button will be drawn.</param>
		public override void Draw (Graphics graphics, PointF location) 
		{			
			RectangleF R = Bounds;
			R.Offset (location);
			
			if (!graphics.IsVisible(R))
			{
				return;
			}

			// Layout comes from the last CalcSize, read through Button's internal accessors.
			RectangleF R1 = ImageBounds;
			RectangleF R2 = ButtonTextBounds;

			R1.Offset (R.Location);
			R2.Offset (R.Location);

			
			// Unlike Button, no frame is drawn for Hover, Pressed or Checked.
			if (Image != null)
			{
				R1.Inflate(-2,-2);
				if (Enabled)
				{
					graphics.DrawImage (Image, R1);
				}
				else
				{
					ControlPaint.DrawImageDisabled (graphics, Image, (int) R1.Left, (int) R1.Top, Color.Transparent);
				}				
			}

			StringFormat format = StringFormat.GenericDefault;
			format.LineAlignment = ButtonTextLineAlignment;
			format.Alignment = ButtonTextAlignment;
			format.FormatFlags = 0;
			Brush br = new SolidBrush (Enabled ? ForeColor : SystemColors.GrayText);

			// Hover underlines the text. The font is created and disposed on each draw.
			if (Hover)
			{
				Font font = new Font (Font, FontStyle.Underline);
				graphics.DrawString(Text, font, br, R2, format);				
				font.Dispose();
			}
			else
			{
				graphics.DrawString(Text, Font, br, R2, format);				
			}

			br.Dispose();
		}
		#endregion
	}
}
