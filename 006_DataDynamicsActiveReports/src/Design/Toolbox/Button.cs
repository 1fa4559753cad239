/*
 * A toolbox tool that shows an optional image to the left, right, top or bottom of its caption,
 * measures itself, records the area that reacts to the mouse, and paints itself by checked,
 * pressed or hover state. CalcSize has to run before Draw. It picks the image, fills imageBounds
 * and buttonTextBounds relative to the button's own top-left corner, sets PointHitTest and
 * SizeHitTest, and stores Size. Draw then shifts those cached rectangles to the drawing location.
 * Binary Save/Load carries the three alignment values after the base data. The ISerializable path
 * carries text, state, color, padding and image ids, but no alignment or checked state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace DataDynamics.ActiveReports.Design.Toolbox
{
	#region Button

	/// <summary>
	/// Represents simple button.
	/// </summary>
	[Serializable]
	public class Button : Tool, System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// Image picked by the last CalcSize call; null when the group's image list is missing or
		/// the id is out of range. Draw and LinkButton read it through the Image property.
		/// </summary>
		private System.Drawing.Image image;

		private ImageAlignment align = ImageAlignment.Left;
		private StringAlignment btnAlignment = StringAlignment.Near;
		private StringAlignment btnLineAlignment = StringAlignment.Center;

		/// <summary>
		/// Both rectangles are relative to the button's origin and are rebuilt from scratch on
		/// every CalcSize.
		/// </summary>
		private RectangleF imageBounds = RectangleF.Empty;
		private RectangleF buttonTextBounds = RectangleF.Empty;

		private ButtonStyle toggle = ButtonStyle.Normal;

		private bool isChecked = false;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of <see cref="Button"/> class.
		/// </summary>
		public Button()
		{
		}

		#endregion

		#region hidden .ctr

		/// <summary>
		/// Initializes a new instance of <see cref="Button"/> class.
		/// </summary>
		/// <param name="info"><see cref="SerializationInfo"/>.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
		protected Button (SerializationInfo info, StreamingContext context)
		{			
			// Reads the same keys that GetObjectData writes; a missing key makes SerializationInfo
			// throw.
			Text = info.GetString("text");

			Enabled = info.GetBoolean("enabled");
			Visible = info.GetBoolean("visible");

			// The color travels as an ARGB integer. Color.Empty.ToArgb() is 0, so 0 is read back
			// as Color.Empty rather than as a color with ARGB 0.
			int foreArgb = info.GetInt32("forecolor");
			ForeColor = foreArgb == 0 ? Color.Empty : Color.FromArgb(foreArgb);

			HorizontalPadding = info.GetInt32("horizontalPadding");
			VerticalPadding = info.GetInt32("verticalPadding");
			
			SmallImageId = info.GetInt32("toolSmallImageId");
			LargeImageId = info.GetInt32("toolLargeImageId");
		}

		/// <summary>
		/// Keys written here must match the deserialization constructor exactly, including case.
		/// </summary>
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

		#region Property Internals

		internal System.Drawing.Image Image
		{
			get
			{
				return image;
			}
		}

		internal RectangleF ImageBounds
		{
			get
			{
				return imageBounds;
			}
		}

		internal RectangleF ButtonTextBounds
		{
			get
			{
				return buttonTextBounds;
			}
		}

		internal StringAlignment ButtonTextAlignment
		{
			get
			{
				return btnAlignment;
			}
		}

		internal StringAlignment ButtonTextLineAlignment
		{
			get
			{
				return btnLineAlignment;
			}
		}

		/// <summary>
		/// Copies the struct, so offsetting it by Location leaves the cached relative field
		/// untouched.
		/// </summary>
		internal override RectangleF TextBounds
		{
			get
			{
				RectangleF r = buttonTextBounds;
				r.Offset(Location);
				return r;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Saves button data to binary stream.
		/// </summary>
		/// <param name="writer"><see cref="BinaryWriter"/> used for serializing.</param>
		internal override void Save(BinaryWriter writer)
		{
			// The base data is written first, then three Int32 values; Load must read them in this
			// same order.
			base.Save (writer);
			writer.Write((Int32)align);
			writer.Write((Int32)btnAlignment);
			writer.Write((Int32)btnLineAlignment);
		}

		/// <summary>
		/// Loads button data from binary stream.
		/// </summary>
		/// <param name="reader"><see cref="BinaryReader"/> used for deserializing.</param>
		internal override void Load(BinaryReader reader)
		{
			// The reading order mirrors Save; a stream written with a different layout would shift
			// every later value.
			base.Load (reader);
			align = (ImageAlignment) reader.ReadInt32();
			btnAlignment = (StringAlignment) reader.ReadInt32();
			btnLineAlignment = (StringAlignment) reader.ReadInt32();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets image alignment.
		/// </summary>
		[DefaultValue(typeof(ImageAlignment), "Left")]		
		[Category("Behavior")]
		public ImageAlignment ImageAlignment
		{
			get
			{
				return align;
			}
			set
			{
				// Nothing happens when the value is unchanged, which avoids a needless layout pass
				// and repaint.
				if (align != value)
				{
					align = value;

					// Without a parent the value is only stored; the next CalcSize picks it up.
					if (ParentControl != null)
					{
						ParentControl.PerformLayout();
						ParentControl.Invalidate();
					}
				}
			}
		}

		/// <summary>
		/// Get or sets horizontal text alignment.
		/// </summary>
		[DefaultValue(typeof(StringAlignment), "Near")]	
		[Category("Behavior")]
		public StringAlignment TextAlignment
		{
			get
			{
				return btnAlignment;
			}

			set
			{
				if (btnAlignment != value)
				{
					btnAlignment = value;

					if (ParentControl != null)
					{
						ParentControl.PerformLayout();
						ParentControl.Invalidate();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets vertical text alignment.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(typeof(StringAlignment), "Center")]
		public StringAlignment TextLineAlignment
		{
			get
			{
				return btnLineAlignment;
			}

			set
			{
				if (btnLineAlignment != value)
				{
					btnLineAlignment = value;

					if (ParentControl != null)
					{
						ParentControl.PerformLayout();
						ParentControl.Invalidate();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets button toggle type.
		/// </summary>
		[DefaultValue(typeof(ButtonStyle), "Normal")]
		[Category("Behavior")]
		public ButtonStyle ButtonStyle
		{
			get
			{
				return toggle;
			}

			set
			{
				if (toggle != value)
				{
					toggle = value;
					// A style change goes through InvalidateBounds instead of the parent's layout
					// and repaint.
					this.InvalidateBounds();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the button is in the pressed state.
		/// </summary>
		[DefaultValue(false)]
		[Category("Behavior")]
		public bool Checked
		{
			get
			{
				return isChecked;
			}

			set
			{
				// When setting true, a non-null Group clears its checks and registers this button
				// before the local flag changes. Setting false leaves the group untouched.
				if (value && Group != null)
				{
					Group.ClearChecks ();
					Group.Check (this);
				}

				// The group calls above run on every true assignment, even when already checked;
				// the flag and the repaint change only on a real change.
				if (isChecked != value)
				{
					isChecked = value;

					if (ParentControl != null)
					{
						ParentControl.Invalidate();
					}
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Creates a copy of the button.
		/// </summary>
		/// <returns>The new <see cref="Button"/>.</returns>
		public override Tool Clone()
		{
			// ButtonStyle and Checked are not copied, so the clone starts as Normal and unchecked.
			Button tTool = new Button();

			tTool.Font = Font;
			tTool.Enabled = Enabled;
			tTool.Visible = Visible;
			tTool.ForeColor = ForeColor;
			tTool.PressedColor = PressedColor;
			tTool.HighLightColor = HighLightColor;
			tTool.HorizontalPadding = HorizontalPadding;
			tTool.VerticalPadding = VerticalPadding;
			tTool.ImageAlignment = ImageAlignment;
			tTool.LargeImageId = LargeImageId;
			tTool.SmallImageId = SmallImageId;
			tTool.Text = Text;
			// The alignment fields are assigned directly, bypassing the setters and their layout
			// calls.
			tTool.btnAlignment = btnAlignment;
			tTool.btnLineAlignment = btnLineAlignment;
			tTool.FlatLook = FlatLook;
			
			return tTool;
		}

		/// <summary>
		/// Calculates button size.
		/// </summary>
		/// <param name="graphics"><see cref="Graphics"/>used for calculating .</param>
		/// <param name="bounds"><see cref="RectangleF"/> that represents outher rectangle.</param>
		/// <returns>Height and width of the button.</returns>
		public override SizeF CalcSize (Graphics graphics, RectangleF bounds)
		{			
			SizeF button = SizeF.Empty;
			
			// The cached results are cleared first so that a lost image or a changed text leaves
			// no stale rectangle behind.
			imageBounds = RectangleF.Empty;
			buttonTextBounds = RectangleF.Empty;
			image = null;

			// Group.SmallImages picks the small list; otherwise the large list is used.
			// ParentControl is dereferenced here, so it must be set before measuring.
			if (Group != null && Group.SmallImages)
			{
				if (ParentControl.SmallImages != null && SmallImageId >=0 && SmallImageId < ParentControl.SmallImages.Images.Count)
				{
					image = ParentControl.SmallImages.Images[SmallImageId];						
				}
			}
			else if (ParentControl.LargeImages != null && LargeImageId >=0 && LargeImageId < ParentControl.LargeImages.Images.Count)
			{
				image = ParentControl.LargeImages.Images[LargeImageId];						
			}

			if (image != null)
			{
				// A 16x16 image gives the rectangle (-2,-2,20,20) after Inflate, leaving a 2-pixel
				// margin that Draw removes again.
				imageBounds.Size = image.Size;
				imageBounds.Inflate(2,2);
			}

			StringFormat format = StringFormat.GenericDefault;
			format.LineAlignment = btnLineAlignment;
			format.Alignment = btnAlignment;
			format.FormatFlags = 0;

			SizeF textLayoutSize = SizeF.Empty;

			//if layout rectangle is not empty, than there is a text wrapping
			if (RectangleF.Empty == bounds)
			{
				// With empty bounds the text is measured unconstrained, without wrapping;
				// otherwise it wraps to the bounds width.
				textLayoutSize = graphics.MeasureString(Text, Font);
			}
			else
			{
				textLayoutSize = graphics.MeasureString(Text, Font, (int) bounds.Width, format);
			}
			buttonTextBounds.Size = textLayoutSize;

			float x = 0f;
			float y = 0f;
			float w = 0f;
			float h = 0f;
			float imageX = 0;

			switch (align)
			{
				#region Left
				
				// Example with a 16x16 image, 50x13 text, VerticalPadding 3, HorizontalPadding 4
				// and empty bounds: width 16+3+50+6=75, height max(13,16)+8=24, image at
				// (2,1,20,20), text at (24,3).
				case ImageAlignment.Left:
				{
					button.Width = ((image != null) ? image.Width + VerticalPadding : 0) + buttonTextBounds.Width + 2 * VerticalPadding;
					button.Width = Math.Max(button.Width, bounds.Width);					
					button.Height = Math.Max(buttonTextBounds.Height, (float)((image != null) ? image.Height : 0)) + 2 * HorizontalPadding;
					
					imageBounds.Offset(HorizontalPadding, VerticalPadding);
					buttonTextBounds.Offset(imageBounds.Width + HorizontalPadding, VerticalPadding);

					if (!bounds.IsEmpty)
					{
						// When a layout width is given, the text box is stretched to fill what
						// remains after the image and three paddings, so that Center and Far
						// alignment have room to act.
						buttonTextBounds.Width = bounds.Width - (imageBounds.Width + 3 * HorizontalPadding);
					}
					buttonTextBounds.Height = Math.Max(buttonTextBounds.Height, imageBounds.Height);
					
					this.PointHitTest = imageBounds.Location;

					// The hit-area width follows the text alignment. Near covers the image, a gap
					// and the measured text; Center reaches the right edge of the centred text;
					// Far takes the whole button size.
					switch(btnAlignment)
					{
						case StringAlignment.Near:
						{
							this.SizeHitTest = new SizeF(textLayoutSize.Width + imageBounds.Width + HorizontalPadding, buttonTextBounds.Height);
						}
							break;

						case StringAlignment.Center:
						{							
							// This is the right edge of the centred text inside the text box: a
							// box of 100 with text of 50 gives 25+50=75.
							imageX = (buttonTextBounds.Width - textLayoutSize.Width) / 2 + textLayoutSize.Width;
							this.SizeHitTest = new SizeF(imageX + imageBounds.Width + HorizontalPadding, buttonTextBounds.Height);							
						}
							break;

						case StringAlignment.Far:
						{
							this.SizeHitTest = button;
						}
							break;
					}
					break;
				}
				#endregion

				#region Top

				// The width is the larger of image and text, the image is centred horizontally,
				// and the text sits below it.
				case ImageAlignment.Top:
				{
					//if text is longer then image
					button.Width = Math.Max((image != null) ? image.Width + VerticalPadding : 0, buttonTextBounds.Width + 2 * VerticalPadding);
					button.Width = Math.Max(button.Width, bounds.Width);
					button.Height = buttonTextBounds.Height + ((image != null) ? image.Height : 0) + 3 * HorizontalPadding;			
					imageBounds.X = (button.Width - imageBounds.Width) / 2;
					imageBounds.Y = VerticalPadding;
					buttonTextBounds.Width = button.Width;					
					// The text rectangle's Y is still 0 at this point, so it becomes the image
					// height plus two vertical paddings.
					buttonTextBounds.Y += imageBounds.Height + 2 * VerticalPadding;

					x = imageBounds.X;		//button and it's image have the same X coordinates
					y = VerticalPadding;		//button and it's image have the same Y coordinates
					w = imageBounds.Width;		//width is at least image width
					h = button.Height;

					// The hit rectangle starts at the image and widens to cover the text. Center
					// example: button 80, text 60 gives a text start of 10, left of the image at
					// (80-20)/2=30, so x=10 and w=60.
					switch(btnAlignment)
					{
						case StringAlignment.Near:
						{
							x = HorizontalPadding;
							if (x + textLayoutSize.Width > imageBounds.Right)
							{
								w = textLayoutSize.Width;
							}
							else
							{
								w = imageBounds.Right - x;
							}
							break;
						}
						case StringAlignment.Center:
						{							
							imageX = (button.Width - textLayoutSize.Width) / 2;
							if (imageX < x)
							{
								x = imageX;
								w = textLayoutSize.Width;
							}
							break;
						}
						case StringAlignment.Far:
						{
							// This is the left edge of right-aligned text; the hit area always
							// extends to the button's right edge.
							imageX = button.Width - HorizontalPadding - textLayoutSize.Width;
							if (imageX < x)
							{
								x = imageX;
							}
							w = button.Width - x;
							break;
						}
					}

					this.SizeHitTest = new SizeF(w, h);
					this.PointHitTest = new PointF(x, y);
				}

					break;
				#endregion

				#region Right

				// The image is anchored to the right edge of the layout bounds, and the text fills
				// the space to its left.
				case ImageAlignment.Right:
				{
					button.Width = ((image != null) ? image.Width + VerticalPadding : 0) + buttonTextBounds.Width + 2 * VerticalPadding;
					button.Width = Math.Max(button.Width, bounds.Width);					
					button.Height = Math.Max(buttonTextBounds.Height, (float)((image != null) ? image.Height : 0)) + 2 * HorizontalPadding;
								
					imageBounds.X = bounds.Right;
					// Example: bounds from 0 to 120, image box 20 wide, HorizontalPadding 4: X =
					// 120-(4+20+1) = 95.
					imageBounds.Offset(-(HorizontalPadding + imageBounds.Width + 1f), VerticalPadding);
					
					buttonTextBounds.X = HorizontalPadding;
					buttonTextBounds.Y = VerticalPadding;
					buttonTextBounds.Width = bounds.Width - (imageBounds.Width + 3 * HorizontalPadding);

					buttonTextBounds.Height = Math.Max(buttonTextBounds.Height, imageBounds.Height);

					switch(btnAlignment)
					{
						case StringAlignment.Near:
						{
							this.SizeHitTest = button;
							this.PointHitTest = new PointF(HorizontalPadding, VerticalPadding);
						}
							break;

						case StringAlignment.Center:
						{
							// The width is the centred text's right edge within the text box, plus
							// the image and one padding. The hit area is anchored to the button's
							// right side.
							w = (buttonTextBounds.Width - textLayoutSize.Width) / 2 + textLayoutSize.Width + imageBounds.Width + HorizontalPadding;
							h = buttonTextBounds.Height;
							this.SizeHitTest = new SizeF(w, h);
							this.PointHitTest = new PointF(button.Width - w, VerticalPadding);
						}
							break;

						case StringAlignment.Far:
						{
							w = textLayoutSize.Width + imageBounds.Width + HorizontalPadding;
							this.SizeHitTest = new SizeF(w, buttonTextBounds.Height);
							this.PointHitTest = new PointF(button.Width - w, VerticalPadding);
						}
							break;
					}
					break;
				}
				#endregion

				#region Bottom

				// This mirrors Top: the text sits at the top at VerticalPadding, and the image is
				// placed below it.
				case ImageAlignment.Bottom:
				{
					button.Width = Math.Max((image != null) ? image.Width + VerticalPadding : 0, buttonTextBounds.Width + 2 * VerticalPadding);		//if text is longer then image
					button.Width = Math.Max(button.Width, bounds.Width);
					button.Height = buttonTextBounds.Height + ((image != null) ? image.Height : 0) + 3 * HorizontalPadding;			
					imageBounds.X = (button.Width - imageBounds.Width) / 2;
					imageBounds.Y = buttonTextBounds.Height + 2 * VerticalPadding;
					buttonTextBounds.Width = button.Width;
					buttonTextBounds.Y = VerticalPadding;

					x = imageBounds.X;					//button and it's image have the same X coordinates
					y = VerticalPadding;				//button and it's image have the same Y coordinates
					w = imageBounds.Width;				//width is at least image width
					h = button.Height;					//button height is image height + text height

					switch(btnAlignment)
					{
						case StringAlignment.Near:
						{
							x = HorizontalPadding;
							if (x + textLayoutSize.Width > imageBounds.Right)
							{
								w = textLayoutSize.Width;
							}
							else
							{
								w = imageBounds.Right - x;
							}
							break;
						}
						case StringAlignment.Center:
						{							
							// t is the left edge of the centred text; it replaces x only when it
							// lies left of the image.
							float t = (button.Width - textLayoutSize.Width) / 2;
							if (t < x)
							{
								x = t;
								w = textLayoutSize.Width;
							}
							break;
						}
						case StringAlignment.Far:
						{							
							imageX = button.Width - HorizontalPadding - textLayoutSize.Width;
							if (imageX < x)
							{
								x = imageX;
							}
							w = button.Width - x;
							break;
						}
					}

					this.SizeHitTest = new SizeF(w, h);
					this.PointHitTest = new PointF(x, y);
					break;
				}
				#endregion
			}

			// The stored width is 2 smaller than the computed one, so callers see the reduced
			// value through Size.
			button.Width -= 2;	//for border sizes - remove
			
			Size = button;

			return Size;
		}
		
		/// <summary>
		/// Draws button to the given graphics.
		/// </summary>
		/// <param name="graphics"><see cref="Graphics"/> used for drawing button.</param>
		/// <param name="location"><see cref="PointF"/> that represents point where button will be drawn.</param>
		public override void Draw (Graphics graphics, PointF location) 
		{			
			// Returns at once when the button lies fully outside the visible clip region.
			RectangleF r = Bounds;
			r.Offset(location);
			
			if (!graphics.IsVisible(r))
			{
				return;
			}

			// The cached rectangles are relative, so both are moved to the button's drawn origin.
			RectangleF R1 = imageBounds;
			RectangleF R2 = buttonTextBounds;

			R1.Offset(r.Location);
			R2.Offset(r.Location);

			// Checked takes precedence and always draws a checked frame. Otherwise pressed draws
			// pushed, hover draws a normal frame, and an idle button gets no frame.
			if (isChecked)
			{				
				ControlPaint.DrawButton(graphics, Rectangle.Round(r), ButtonState.Checked);
			}
			else
			{
				if (Hover || Pressed)
				{
					if (Pressed)
					{
						ControlPaint.DrawButton(graphics, Rectangle.Round(r), ButtonState.Pushed);
					}
					else if (Hover)
					{
						ControlPaint.DrawButton(graphics, Rectangle.Round(r), ButtonState.Normal);
					}
				}
			}
			
			if (image != null)
			{
				// This undoes the 2-pixel inflate from CalcSize so the image is drawn at its own
				// size.
				R1.Inflate(-2,-2);
				if (Enabled)
				{
					graphics.DrawImage(image, R1);
				}
				else
				{
					// A disabled image is drawn greyed at the rectangle's top-left corner without
					// scaling.
					ControlPaint.DrawImageDisabled(graphics, image, (int) R1.Left, (int) R1.Top, Color.Transparent);
				}				
			}

			StringFormat format = StringFormat.GenericDefault;
			format.LineAlignment = btnLineAlignment;
			format.Alignment = btnAlignment;
			format.FormatFlags = 0;
			// Disabled text uses the system GrayText color; the brush is disposed once the string
			// is drawn.
			Brush br = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText);
			graphics.DrawString(Text, Font, br, R2, format);

			br.Dispose();
		}
		#endregion
	}

	#endregion
}
