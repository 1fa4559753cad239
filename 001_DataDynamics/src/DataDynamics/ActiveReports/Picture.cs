/*
 * Report control that shows one image in a box, with an optional background fill and border. It
 * moves its settings through three paths: the XML layout (WriteXml/ReadXml), a compact binary
 * state (QuickSave/QuickLoad) and data binding (SetDefaultBoundValue). Draw paints it for the
 * designer on a GDI+ Graphics in device pixels. Render emits it to a Page in inches, possibly as
 * one vertical slice between startPos and endPos. Both place the image by SizeMode and
 * PictureAlignment: Clip keeps the image's physical size from its resolution, Zoom keeps its
 * aspect ratio, and Stretch or any other mode fills the box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Xml;
using DataDynamics.ActiveReports.Design;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.InternalC;
using Color = System.Drawing.Color;
using System.Drawing.Design;

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// Picture is used to display image in the report sections.
	/// </summary>
	[DefaultProperty("Image")]
	[DefaultSize(1f, 1f)]
	public sealed partial class Picture : ARControl, IPersistControl, IControlLayout, IDisposable
	{
		#region members
		private Color			backColor;
		private LineStyle		lineStyle		= LineStyle.Transparent;
		private Color			lineColor;
		private float			lineWeight;
		private string			hyperLink; 
		private SizeModes		sizeMode		= SizeModes.Clip;
		private PictureAlignment pictAlignment;
		/// <summary>
		/// Image that QuickSave can send as a flag instead of bytes while imageObject still equals
		/// it. ReadXml sets it when no image existed before the load; the ImageData setter sets it
		/// the first time it replaces an existing image.
		/// </summary>
		private Image			importImage		= null;
		/// <summary>
		/// Current image. It stays null until ImageData is read or a load fills it; Draw and Render
		/// skip the picture while it is null.
		/// </summary>
		internal Image			imageObject		= null;
		/// <summary>
		/// Holds the stream decoded from the XML inner text; ReadXml replaces it each time the text
		/// has at least eight characters.
		/// </summary>
		private Stream			imgStream		= null;
		/// <summary>
		/// True after a non-null value goes through the ImageData setter, and cleared again by
		/// SetDefaultBoundValue; Dispose disposes imageObject only while this is false.
		/// </summary>
		private bool			isValueSet		= false;

		/// <summary>A new picture has the defaults ReadXml gives a layout without the attributes.</summary>
		public Picture()
		{
			backColor = Color.Transparent;
			lineColor = Color.Black;
			lineWeight = 1f;
			pictAlignment = PictureAlignment.Center;
		}
		#endregion

		#region properties
		/// <summary>
		/// Determines the background color of the control.
		/// </summary>
		[Category("Appearance"), DefaultValue(typeof(Color), "Transparent")]
		public Color BackColor
		{
			get { return backColor; }
			set	
			{ 
				backColor = value; 
				RaiseViewChanged();
				MarkDirty(true); 
			}
		}

		/// <summary>
		/// Determines the style of the border.
		/// </summary>
		[Category("Appearance"), DefaultValue(typeof(LineStyle), "Transparent")]
		public LineStyle LineStyle
		{
			get { return lineStyle; }
			set	
			{ 
				lineStyle = value; 
				RaiseViewChanged();
				MarkDirty(true); 
			}
		}

		/// <summary>
		/// Determines the color of the border.
		/// </summary>
		[Category("Appearance"), DefaultValue(typeof(Color), "Transparent")]
		public Color LineColor
		{
			get { return lineColor; }
			set	
			{ 
				lineColor = value;
				RaiseViewChanged();
				MarkDirty(true); 
			}
		}

		/// <summary>
		/// Sets the width of the border.
		/// </summary>
		[Category("Appearance")]
		public float LineWeight
		{
			get { return lineWeight; }
			set	
			{ 
				lineWeight = value; 
				RaiseViewChanged();
				MarkDirty(true); 
			}
		}

		/// <summary>
		/// Determines the hyperlink address of the image.
		/// </summary>
		[Category("Data"), DefaultValue("")]
		public string HyperLink
		{
			get { return hyperLink; }
			set	
			{
			    // Only marks the control dirty: Draw never uses the link, so no view change is
			    // raised, while Render passes a non-empty link to the page.
			    hyperLink = value;
			    MarkDirty(true);
			}
		}

		/// <summary>
		/// Determines the streaching behavior of the image.
		/// </summary>
		[Category("Layout"), DefaultValue(typeof(SizeModes), "Clip")]
		public SizeModes SizeMode
		{
			get { return sizeMode; }
			set	
			{ 
				sizeMode = value; 
				RaiseViewChanged();
				MarkDirty(true); 
			}
		}

		/// <summary>
		/// Determines the alignment of the image when sizemode is Zoom or Clip.
		/// </summary>
		[Category("Appearance"), DefaultValue(typeof(PictureAlignment), "Center")]
		public PictureAlignment PictureAlignment
		{
			get { return pictAlignment; }
			set	
			{ 
				pictAlignment = value; 
				RaiseViewChanged();
				MarkDirty(true); 
			}
		}

		/// <summary>
		/// The image that will be displayed in the image control.
		/// </summary>
		[Category("Data")]
        [System.ComponentModel.Editor(typeof(System.Drawing.Design.ImageEditor), typeof(UITypeEditor))]
		public System.Drawing.Image Image
		{
			// ImageData creates an empty Image on demand, so there is always an object to read
			// Value from, even when no picture was set.
			get { return ImageData.Value; }
			set
			{
			    // Every assignment wraps the bitmap in a new Image and passes through the
			    // ImageData setter, which sets isValueSet, so an image assigned here is not
			    // disposed by Dispose.
			    ImageData = new Image(value);
			}
		}
		/// <summary>
		/// The image that will be displayed in the image control.
		/// </summary>
		internal Image ImageData
		{
			get
			{
				// Lazy creation spares callers such as Image and WriteXml a null check, but it
				// leaves imageObject non-null after any read.
				if(imageObject == null)
				{
					imageObject = new Image();
				}
				return imageObject;
			}
			set
			{
				// importImage is captured once: it takes the first value assigned while an image
				// already exists, and later assignments leave it alone.
				if (imageObject != null && importImage == null)
				{
					importImage = value;
				}
				imageObject = value;
			    // Assigning null leaves isValueSet as it was; the next read then creates a fresh
			    // empty Image.
			    if (value != null)
			    {
			        isValueSet = true;
			    }
				RaiseViewChanged();
				MarkDirty(true);
			}
		}

        /// <summary>
        /// Resets Image control
        /// </summary>
        public void ResetImage()
        {
            // This bypasses the ImageData setter, so importImage and isValueSet keep their values.
            // The next ImageData read creates a new empty Image.
            imageObject = null;
            RaiseViewChanged();
            MarkDirty(true);
        }
		#endregion
		#region IPersistControl Interface
		/// <summary>
		/// Most attributes are written only when they differ from the defaults that ReadXml falls
		/// back to, so a default control produces a short node.
		/// </summary>
		bool IPersistControl.WriteXml(XmlElement controlNode)
		{
			ReportFormatHelper.AppendStringAttribute( controlNode, "Type", "AR.Image" );
			WriteXmlNode(controlNode);

			// size
			ReportFormatHelper.AppendBoundsAttributes( controlNode, controlLocation, controlSize );

			if (backColor != Color.Transparent)
				ReportFormatHelper.AppendIntAttribute( controlNode, "BackColor", ReportFormatHelper.ColorToInt(backColor) );

			// BackStyle 1 goes with every non-transparent BackColor, because ReadXml treats
			// BackStyle 0 as transparent whatever BackColor says.
			if (backColor != Color.Transparent)
				ReportFormatHelper.AppendIntAttribute( controlNode, "BackStyle", 1 );

			if (lineColor != Color.Black)
				ReportFormatHelper.AppendIntAttribute( controlNode, "LineColor", ReportFormatHelper.ColorToInt(lineColor) );

			if (lineStyle != LineStyle.Transparent)
				ReportFormatHelper.AppendIntAttribute( controlNode, "LineStyle", (int)lineStyle );

			if (lineWeight != 1.0f)
				ReportFormatHelper.AppendStringAttribute( controlNode, "LineWeight", lineWeight.ToString() );

			// Only null is skipped, so an empty link is still written as an empty attribute.
			if (hyperLink != null)
				ReportFormatHelper.AppendStringAttribute( controlNode, "HyperLink", hyperLink );

			if (sizeMode != 0)
				ReportFormatHelper.AppendIntAttribute( controlNode, "SizeMode", (int) sizeMode );

			if (pictAlignment != DataDynamics.ActiveReports.PictureAlignment.Center)
				ReportFormatHelper.AppendIntAttribute( controlNode, "PictureAlignment", (int) pictAlignment );
			// Reading ImageData creates an empty Image when none exists, so this test always passes
			// and leaves imageObject set. The Value check is what decides whether bytes are
			// written.
			if(ImageData != null && ImageData.Value != null)
			{
				// Written the way ReadXml reads the current format: the signature "0D0D0004", then
				// the image record without its magic number, as hex.
				MemoryStream memStr = new MemoryStream();
				BinaryWriter writer = new BinaryWriter(memStr);
				imageObject.WriteTo(writer, false);
				writer.Flush();
				// Seeking back to the start lets the encoder read the record that was just
				// written.
				memStr.Seek(0L, SeekOrigin.Begin);
                char[] buffer = ReportFormatHelper.HexDecoder.EncodeToChars(memStr, -1L);
				controlNode.InnerText = "0D0D0004" + new string(buffer);
				memStr.Dispose();
				memStr.Close();
			}
			return true;
		}

		#region Dispose Members
		bool disposed = false;
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases imageObject only on an explicit Dispose and only when isValueSet is false,
		/// which covers images decoded from bound data. Images assigned through Image or ImageData
		/// are left undisposed, and the finalizer passes false, so it never touches the managed
		/// image.
		/// </summary>
		protected override void Dispose(bool bdisposing)
		{
			if (! disposed) 
			{
				if(bdisposing && imageObject != null && !isValueSet) 
				{
					imageObject.Dispose();
				}
				base.Dispose (bdisposing);
			}
			disposed = true;
		}

		//Finalizer Destructor
		~Picture() {Dispose (false);}

		#endregion

		/// <summary>
		/// Each property is reset to its default before its attribute is looked up, so a node that
		/// lacks an attribute restores the default rather than keeping the current value.
		/// </summary>
		bool IPersistControl.ReadXml(XmlNode controlNode)
		{
			if (!ReadXmlNode(controlNode))
				return false;

			int intValue = 0;

			// BackStyle decides visibility: 0 means transparent, and a nonzero value uses
			// BackColor, or white when BackColor is absent. Without BackStyle, BackColor alone
			// applies, and if it is also absent the back colour is transparent.
			if (XmlAttributeReader.ReadIntAttribute( controlNode, "BackStyle", ref intValue))
			{
				if (intValue == 0)
					backColor = Color.Transparent;
				else if (XmlAttributeReader.ReadIntAttribute( controlNode, "BackColor", ref intValue))
					backColor = ReportFormatHelper.IntToColor(intValue);
				else
					backColor = Color.White;
			}
			else
			{
				backColor = Color.Transparent;
				if (XmlAttributeReader.ReadIntAttribute( controlNode, "BackColor", ref intValue))
					backColor = ReportFormatHelper.IntToColor(intValue);
			}

			lineColor = Color.Black;
			if (XmlAttributeReader.ReadIntAttribute( controlNode, "LineColor", ref intValue))
				lineColor = ReportFormatHelper.IntToColor(intValue);

			lineStyle = LineStyle.Transparent;
			if (XmlAttributeReader.ReadIntAttribute( controlNode, "LineStyle", ref intValue))
				lineStyle = (LineStyle) intValue;

			lineWeight = 1.0f;
			if (XmlAttributeReader.ReadIntAttribute( controlNode, "LineWeight", ref intValue))
				lineWeight = (float)Convert.ToSingle(intValue);

			hyperLink = null;
			XmlAttributeReader.ReadStringAttribute( controlNode, "HyperLink", ref hyperLink );
			
			sizeMode = SizeModes.Clip;
			if (XmlAttributeReader.ReadIntAttribute( controlNode, "SizeMode", ref intValue))
				sizeMode = (SizeModes) intValue;

			pictAlignment = DataDynamics.ActiveReports.PictureAlignment.Center;
			if (XmlAttributeReader.ReadIntAttribute( controlNode, "PictureAlignment", ref intValue))
				pictAlignment = (PictureAlignment) intValue;

			// The image is stored as an 8-character signature followed by hex data; shorter text
			// leaves imageObject as it was.
			string strInnerText = null;
            strInnerText = controlNode.InnerText;
			if( strInnerText != null)
			{
				// hex encoded (skip the signature)
				if (strInnerText.Length >= 8)
				{
					// The decoded stream holds only the bytes after the signature; the signature
					// text still selects the format below.
					imgStream = ReportFormatHelper.HexDecoder.DecodeHexToStream(strInnerText.Substring (8));
                    BinaryReader br = new BinaryReader(imgStream);
					// An empty payload leaves the current image untouched.
					if (imgStream.Length > 0)
					{
						//get image's byte format
						int imgByteFormat = strInnerText[1] - '0';
						if (imgByteFormat == 0)		// Byte 2:
						{
							imageObject = null;
						}
						else if (imgByteFormat == 1)		// Byte 2:
						{
							// Get Picture directly from the remaining data
							byte [] imgData = br.ReadBytes((int)(imgStream.Length - imgStream.Position));
							// The whole remainder goes to the picture-stream decoder; any
							// exception from that call is not caught here and leaves ReadXml.
							Image picture = new Image(ImageFromBytes(imgData));

							// Only an image loaded while none existed becomes importImage, the
							// reference that QuickSave can later emit as a flag.
							if (this.imageObject == null)
							{
								this.importImage = picture;
							}
							this.imageObject = picture;
						}

						else if (imgByteFormat == 2)		// Byte 2:
						{
							try
							{
								// DIB format needs a bitmap file header before it can be loaded
								int sz = br.ReadInt32();
								MemoryStream headerStream = new MemoryStream();
								long imgLen = (int)(imgStream.Length - imgStream.Position);
								byte[] imgBytes = new byte[imgLen];
								imgStream.Read(imgBytes,0,(int)imgLen);
                                // The stream is rebuilt as a bitmap file header plus the remaining
                                // bytes so Image can load it. Any failure is swallowed and the
                                // previous image stays.
                                AddBitmapHeader(headerStream, (int)(controlSize.Width * 1440d), (int)(controlSize.Height * 1440d));
								headerStream.Write(imgBytes,0,(int)imgLen);
								headerStream.Seek(0,SeekOrigin.Begin);

								Image dipPic = new Image(headerStream);
								if (this.imageObject == null)
								{
									this.importImage = dipPic;
								}
								this.imageObject = dipPic;
							}
							catch (Exception) 
							{
							}
						}

						else if (imgByteFormat == 3)		// Byte 2:
						{
							// Picture stream needs special handler
							try
							{
								// A failure here keeps the previous image, whereas the
								// current-format branch below clears it.
								Image picture = DataDynamics.ActiveReports.Image.FromStream(imgStream);
								if (this.imageObject == null)
								{
									this.importImage = picture;
								}
								this.imageObject = picture;
							}
							catch (Exception) 
							{
							}
						}
                        else
                        {
                            // An unknown format is accepted only when the text starts with the
                            // full current signature; anything else leaves the image untouched.
                            if (strInnerText.StartsWith("0D0D0004"))
                            {
                                try
                                {
                                    Image background = DataDynamics.ActiveReports.Image.FromStreamChecked(imgStream, false);
                                    if (this.imageObject == null)
                                    {
                                        this.importImage = background;
                                    }
                                    this.imageObject = background;

                                }
                                catch (Exception)
                                {
                                    this.imageObject = null;
                                }

                            }
                        }

					}
				}
			}
			return true;
		}

		/// <summary>
		/// Designer painting in device pixels: the control rectangle is offset and converted with
		/// ToDevice, then filled and bordered, and the image is drawn inside whatever area the
		/// border leaves.
		/// </summary>
		void IControlLayout.Draw(IARControlSite controlSite, GraphicsCache cache, PointF offsetP)
		{
			Graphics g = cache.Graphics;

			RectangleF rectF = new RectangleF(controlLocation, controlSize);
			rectF.Offset(offsetP);
			Rectangle r = controlSite.ToDevice(rectF);

			// background
			if (backColor != Color.Empty && backColor != Color.Transparent)
				g.FillRectangle(new SolidBrush(BackColor), r);

			// border
			int rpls = 0;
			if (lineStyle != LineStyle.Transparent && lineWeight > 0)
			{
				// Line weight is in 1/144 inch, converted to pixels at the vertical DPI and raised
				// to at least 1. At 96 DPI a weight of 36 gives 24 pixels, while a weight of 1
				// gives 0.67, which truncates to 0 and becomes 1.
				rpls = (int)(LineWeight / 144f * g.DpiY);
				if (rpls < 1 && lineWeight != 0)
					rpls = 1;

				System.Drawing.Pen pen = new Pen(LineColor, rpls);
				// The cast assumes each LineStyle value sits one place ahead of the matching
				// DashStyle value.
				pen.DashStyle = (DashStyle)((int)lineStyle - 1);

				// The pen is centred on the edge, so r first shrinks by half the width to keep the
				// stroke inside. The second Inflate shrinks it by the rest, leaving the image a
				// full pen width inside on each side; with 24 pixels, r moves in by 12 and then by
				// 12 more.
				int halfWeight = (rpls)/2;
				r.Inflate(-halfWeight,-halfWeight);

				g.DrawRectangle(pen, r);

				r.Inflate(halfWeight - rpls, halfWeight - rpls);
			}
			// picture
			if( imageObject != null && r.Width > 0 && r.Height > 0 )
			{
				// Ensures that the clip region is
				// clipped within the normal client region of the preview.
				System.Drawing.Region restoreRegion = g.Clip.Clone();
				g.IntersectClip(r);

				switch (sizeMode)
				{
					case SizeModes.Clip:
                        // Clip mode keeps the image's physical size: pixels divided by the image
                        // DPI, times the device DPI. A 300-pixel image at 150 DPI drawn at 96 DPI
                        // is 2 inches, so 192 pixels.
                        int width = (int) (imageObject.Width / imageObject.HorizontalResolution * g.DpiX);
                        int height = (int) (imageObject.Height / imageObject.VerticalResolution * g.DpiY);
						// Alignment only moves r's origin, and an image larger than the box may
						// get a negative offset, because the clip set above still trims to the
						// original r. Alignments without a case fall to the top-left default.
						switch(pictAlignment)
						{
							case(DataDynamics.ActiveReports.PictureAlignment.TopRight):
								r.Y=r.Y; 
								r.X=r.Right - width;
								break;
							case(DataDynamics.ActiveReports.PictureAlignment.Center):
								r.X = r.Left+(r.Width-width)/2;
                                r.Y = r.Top + (r.Height - height) / 2;
								break;
							case(DataDynamics.ActiveReports.PictureAlignment.BottomLeft):
								r.X=r.Left; 
								r.Y=r.Bottom - height;
								break;
							case(DataDynamics.ActiveReports.PictureAlignment.BottomRight):
                                r.X = r.Right - width;
                                r.Y = r.Bottom - height;
								break;
							default:
                                r.X = r.Left;
                                r.Y = r.Top;
								break;
						}
                        if (imageObject.Value != null)
                            g.DrawImage(imageObject.Value, r.X, r.Y, width, height);
						break;
					case SizeModes.Zoom:
						// Zoom compares the width-to-height ratios of box and image: a relatively
						// wider box makes the image fill the height and narrows it, otherwise the
						// image fills the width. A 200x100 box with a 50x50 image gives 4 > 2, so
						// the width becomes 100/50*50 = 100 and Center shifts it right by 50.
						if ((float)r.Width / (float)imageObject.Width > (float)r.Height / (float)imageObject.Height)
						{
							int pictureWidth = (int)(((float)r.Height / (float)imageObject.Height) * imageObject.Width);
							Rectangle newRect = r;
							// Only horizontal placement matters here: Center and the right-hand
							// alignments move the image, and every other value keeps it at the
							// left.
							switch(pictAlignment)
							{
								case (DataDynamics.ActiveReports.PictureAlignment.Center) :
									newRect.X += (newRect.Width - pictureWidth)/2;
									break;
								case (DataDynamics.ActiveReports.PictureAlignment.TopRight):
								case (DataDynamics.ActiveReports.PictureAlignment.BottomRight):
									newRect.X += newRect.Width - pictureWidth;
									break;
							}
							newRect.Width = pictureWidth;
                            if (imageObject.Value != null)
                                g.DrawImage(imageObject.Value, newRect);
						}
						else
						{
							int pictureHeight = (int)(((float)r.Width / (float)imageObject.Width) * imageObject.Height);
							Rectangle newRect = r;
							// Only vertical placement matters here: Center and the bottom
							// alignments move the image down, and the rest keep it at the top.
							switch(pictAlignment)
							{
								case (DataDynamics.ActiveReports.PictureAlignment.Center) :
									newRect.Y += (newRect.Height - pictureHeight)/2;
									break;
								case (DataDynamics.ActiveReports.PictureAlignment.BottomLeft):
								case (DataDynamics.ActiveReports.PictureAlignment.BottomRight):
									newRect.Y += newRect.Height - pictureHeight;
									break;
							}
							newRect.Height = pictureHeight;
                            if (imageObject.Value != null)
                                g.DrawImage(imageObject.Value, newRect);
						}
						break;
					case SizeModes.Stretch:
                        if (imageObject.Value != null)
                            g.DrawImage(imageObject.Value, r);
						break;
					default:
                        if (imageObject.Value != null)
                            g.DrawImage(imageObject.Value, r);
						break;
				}
				// Restoring the saved clip keeps later drawing on this Graphics from being trimmed
				// to this control.
				g.Clip = restoreRegion;
				restoreRegion.Dispose();
			}


		}

		/// <summary>
		/// Emits the control to a Page in inches. startPos and endPos bound the vertical slice of
		/// the control that belongs on this page, measured from the control's top. The image is
		/// still placed against the whole control rectangle and only clipped to the slice.
		/// </summary>
		void IControlLayout.Render(GraphicsCache cache, Page page, PointF pageOffset, float startPos, float endPos)
		{
			// 1. base
			RectangleF rectF = new RectangleF(controlLocation, controlSize);
			rectF.Offset(pageOffset);
            page.ControlInfoBegin(ControlType.Picture, this.Name, rectF);
			RectangleF b = rectF;

			// 1. background background
			if (backColor != Color.Transparent && backColor != Color.Empty)
			{
				page.BackColor = backColor;
				page.FillRect(b.Left, b.Top, b.Width, b.Height);
			}

			// 2. border
			float offsetLine = 0;
			float halfLineWeight = 0;

			// Here the border depends on lineColor and lineWeight, not on lineStyle as in Draw. A
			// weight of 36 shrinks the image area by 36/144 = 0.25 inch on each side.
			if (lineColor != Color.Transparent && lineColor != Color.Empty && lineWeight > 0)
			{
				offsetLine = lineWeight/144;
				halfLineWeight = lineWeight/144/2;
				rectF.Inflate(-offsetLine, -offsetLine);
			}

			// 3. picture
			if(imageObject != null && imageObject.Value != null)
			{
				RectangleF r = rectF;
				r.Offset(0, startPos);
				// The slice height leaves out the border at both ends: endPos minus startPos minus
				// twice the line offset.
				r.Height = endPos - offsetLine - (startPos+offsetLine);
                bool restoreClip = false;
                // A clip to the slice is set when the slice starts below the control's top or ends
                // above its full height; both branches under a positive startPos do the same. A
                // slice that covers the whole control sets no clip here.
                if (startPos > 0f)
                {
                    if (endPos < Size.Height)
                    {
                        page.SaveClip();
                        page.IntersectClip(r.X, r.Y, r.Width, r.Height);
                        restoreClip = true;
                    }
                    else
                    {
                        page.SaveClip();
                        page.IntersectClip(r.X, r.Y, r.Width, r.Height);
                        restoreClip = true;
                    }
                }
                else
                {
                    if (endPos < Size.Height)
                    {
                        page.SaveClip();
                        page.IntersectClip(r.X, r.Y, r.Width, r.Height);
                        restoreClip = true;
                    }
                }

				switch (sizeMode)
				{
					case SizeModes.Clip:
                        // Sizes are in inches: pixels divided by the image DPI, so 300 pixels at
                        // 150 DPI is 2 inches.
                        float width = imageObject.Width / imageObject.HorizontalResolution;
                        float height = imageObject.Height / imageObject.VerticalResolution;
                        float x, y;
						switch(this.pictAlignment)
						{
							case(DataDynamics.ActiveReports.PictureAlignment.TopRight):
								y=rectF.Top; 
								x=rectF.Right - width;
								break;
							case(DataDynamics.ActiveReports.PictureAlignment.Center):
								// A 1-inch-wide box at Left 0 holding a 2-inch image gives x =
								// (0+1-2)/2 = -0.5, so the image overhangs evenly on both sides.
								x=(float)(rectF.Left + rectF.Right - width)/2;
								y=(float)(rectF.Top + rectF.Bottom - height)/2;
								break;
							case(DataDynamics.ActiveReports.PictureAlignment.BottomLeft):
								x=rectF.Left; 
								y=rectF.Bottom - height;
								break;
							case(DataDynamics.ActiveReports.PictureAlignment.BottomRight):
								x=rectF.Right - width;
								y=rectF.Bottom - height;
								break;
							default:
								x=rectF.Left;
								y=rectF.Top;
								break;
						}
                        // Clip mode always clips, even for a full slice, so an image larger than
                        // the box stays inside it.
                        if(!restoreClip)
                        {
                            page.SaveClip();
                            page.IntersectClip(r.X, r.Y, r.Width, r.Height);
                            restoreClip = true;
                        }
                        // A non-empty link is passed to DrawImage with the image; null and empty
                        // links both draw without one.
                        if (hyperLink != null && hyperLink.Length > 0)
                            page.DrawImage(imageObject.Value, x, y, width, height, hyperLink);
                        else
                            page.DrawImage(imageObject.Value, x, y, width, height);
						break;
					case SizeModes.Zoom:
						// The same ratio test as in Draw, but in floating point, so the fitted
						// size is not truncated to whole units.
						if ((float)rectF.Width / imageObject.Width > (float)rectF.Height / imageObject.Height)
						{
							float pictureWidth = ((float)rectF.Height / imageObject.Height) * imageObject.Width;
							RectangleF newRect = rectF;
							switch(pictAlignment)
							{
								case (DataDynamics.ActiveReports.PictureAlignment.Center) :
									newRect.X += (newRect.Width - pictureWidth)/2;
									break;
								case (DataDynamics.ActiveReports.PictureAlignment.TopRight):
								case (DataDynamics.ActiveReports.PictureAlignment.BottomRight):
									newRect.X += newRect.Width - pictureWidth;
									break;
							}
							newRect.Width = pictureWidth;
                            if (hyperLink != null && hyperLink.Length > 0)
                                page.DrawImage(imageObject.Value, newRect.X, newRect.Y, newRect.Width, newRect.Height, hyperLink);
                            else
                                page.DrawImage(imageObject.Value, newRect.X, newRect.Y, newRect.Width, newRect.Height);

						}
						else
						{
							float pictureHeight = ((float)rectF.Width / imageObject.Width) * imageObject.Height;
							RectangleF newRect = rectF;
							switch(pictAlignment)
							{
								case (DataDynamics.ActiveReports.PictureAlignment.Center) :
									newRect.Y += (newRect.Height - pictureHeight)/2;
									break;
								case (DataDynamics.ActiveReports.PictureAlignment.BottomLeft):
								case (DataDynamics.ActiveReports.PictureAlignment.BottomRight):
									newRect.Y += newRect.Height - pictureHeight;
									break;
							}
							newRect.Height = pictureHeight;
                            if (hyperLink != null && hyperLink.Length > 0)
                                page.DrawImage(imageObject.Value, newRect.X, newRect.Y, newRect.Width, newRect.Height, hyperLink);
                            else
                                page.DrawImage(imageObject.Value, newRect.X, newRect.Y, newRect.Width, newRect.Height);
						}
						break;
					case SizeModes.Stretch:
                        if (hyperLink != null && hyperLink.Length > 0)
                            page.DrawImage(imageObject.Value, rectF.X, rectF.Y, rectF.Width, rectF.Height, hyperLink);
                        else
                            page.DrawImage(imageObject.Value, rectF.X, rectF.Y, rectF.Width, rectF.Height);
						break;
					default:
                        if (hyperLink != null && hyperLink.Length > 0)
                            page.DrawImage(imageObject.Value, rectF.X, rectF.Y, rectF.Width, rectF.Height, hyperLink);
                        else
                            page.DrawImage(imageObject.Value, rectF.X, rectF.Y, rectF.Width, rectF.Height);
						break;
				}
                // The single RestoreClip matches whichever SaveClip was made above, because
                // restoreClip records that one happened.
                if (restoreClip)
                {
                    page.RestoreClip();
                }

			}

			// 4. border
			if (lineColor != Color.Transparent && lineColor != Color.Empty && lineWeight > 0)
			{
                // The border uses the full control bounds again, not the shrunk image area, inset
                // by half the weight so the stroke stays inside them.
                rectF = new RectangleF(controlLocation, controlSize);
				rectF.Offset(pageOffset);
				page.ForeColor = lineColor;
				// PenStyle is cast straight from LineStyle, unlike Draw, which subtracts one for
				// DashStyle; PenWidth takes the weight truncated to a short.
				page.PenStyle = (PenStyles)lineStyle;
				page.PenWidth = (short) lineWeight;
				rectF.Inflate(-halfLineWeight, -halfLineWeight);
				page.BackColor = Color.Transparent;
				page.DrawRect(rectF.Left, rectF.Top, rectF.Width, rectF.Height);
			}

		}


		/// <summary>
		/// Null or DBNull clears the image, byte arrays are decoded, and System.Drawing.Image
		/// values are wrapped; any other type leaves the image unchanged.
		/// </summary>
		void IControlLayout.SetDefaultBoundValue(object val)
		{
			if( val == null || val is DBNull )
			{
				this.ImageData = null;
				return;
			}
			if( val is Array ) 
			{
				// If value is a byte array try to load the image
				byte[] arr = val as byte[];
				try
				{
					MemoryStream buffer = new MemoryStream(arr);
                    ImageData = DataDynamics.ActiveReports.Image.FromStream(buffer, true);
				    // isValueSet is cleared after the setter sets it, so Dispose will release the
				    // decoded image.
				    if (ImageData != null)
				    {
                        isValueSet = false;
				    }
				}
				catch(Exception ex)
				{
					// Don't throw an exception here; try the picture stream format instead.
					try
					{
                        // The fallback uses the picture-stream decoder; an image set here keeps
                        // isValueSet true from the setter.
                        this.ImageData = new Image(ImageFromBytes(arr));
					}
					catch(Exception lastExc)
					{
						// When both decoders fail, the image is cleared.
						this.ImageData = null;
						lastExc.ToString();
					}
					if (this.Image == null)
						ex.ToString();
				}
			}
			else if (val is System.Drawing.Image)
			{
                ImageData = new Image(val as System.Drawing.Image);
                // Clearing isValueSet here makes Dispose release this wrapper as well.
                isValueSet = false;
			}
		}
        /// <summary>
        /// This loads the picture-stream decoder by reflection. It returns null instead of throwing
        /// when the interop assembly or type cannot be found, or when the result is not an Image.
        /// </summary>
        /// <summary>
        /// Writes the 14-byte bitmap file header that a DIB needs to load as a .bmp: "BM", the
        /// file size (unknown here, 0) and the offset of the pixels behind a 40-byte info header
        /// without a colour table. The size in twips is not part of the header.
        /// </summary>
        private static void AddBitmapHeader(Stream stream, int widthTwips, int heightTwips)
        {
            // The writer is flushed but not disposed, so the stream stays open for the pixel bytes
            // that ReadXml appends next.
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write((byte)'B');
            writer.Write((byte)'M');
            writer.Write(0);
            writer.Write(0);
            writer.Write(14 + 40);
            writer.Flush();
        }

        /// <summary>
        /// Returns null when the interop assembly can't be loaded, loading throws, the PictStream
        /// type is missing, or the result is not an Image. Exceptions from the invoked method
        /// itself are not caught here.
        /// </summary>
        internal static System.Drawing.Image ImageFromBytes(byte[] val)
        {
            try
            {
                if (interopAssembly == null)
                {
                    InitializeInterop();
                    if (interopAssembly == null)
                        return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
            Type pictSteam = interopAssembly.GetType("DataDynamics.ActiveReports.Interop.PictStream");
            if (pictSteam == null)
                return null;
            return pictSteam.InvokeMember("ImageFromIPictureStream", BindingFlags.IgnoreCase | BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod, System.Type.DefaultBinder, null, new object[] { val } ) as System.Drawing.Image;
        }
		/// <summary>
		/// Layout: base state, then a uint of presence flags, then only the flagged values in bit
		/// order from 0x01 to 0x100, then image bytes for 0x200. QuickLoad reads in the same order,
		/// so both must change together. Unlike XML, the unwritten defaults here are a transparent
		/// line colour and zero weight.
		/// </summary>
		void IControlLayout.QuickSave(BinaryWriter binWriter)
		{
			// 1. base
			WriteState(binWriter);

			// Properties flag
			uint propertyFlag = 0;
			if (backColor != Color.Transparent)
				propertyFlag |= 0x00000001;
			if (hyperLink != null && hyperLink.Length > 0)
				propertyFlag |= 0x00000002;
			if (lineColor != Color.Transparent)
				propertyFlag |= 0x00000010;
			if (lineStyle != LineStyle.Transparent)
				propertyFlag |= 0x00000020;
			if (lineWeight != 0)
				propertyFlag |= 0x00000040;
			if (pictAlignment != DataDynamics.ActiveReports.PictureAlignment.Center)
				propertyFlag |= 0x00000080;
			if (sizeMode != SizeModes.Clip)
				propertyFlag |= 0x00000100;
            // 0x400 means the image equals importImage: only the flag is written, and QuickLoad
            // restores importImage from the loading instance. Otherwise 0x200 writes the image
            // record.
            if (imageObject != null && imageObject.Value != null)
            {
                if (imageObject.Equals(importImage))
                    propertyFlag |= 0x00000400;
                else
                    propertyFlag |= 0x00000200;
            }

			binWriter.Write(propertyFlag);

			// Write properties

			// 1.
			if ((propertyFlag & 0x01) == 0x01)
				binWriter.Write(backColor.ToArgb());

			// 2.
			if ((propertyFlag & 0x02) == 0x02)
				binWriter.Write(hyperLink);

			// 3.
			if ((propertyFlag & 0x10) == 0x10)
				binWriter.Write(lineColor.ToArgb());

			// 4.
			if ((propertyFlag & 0x20) == 0x20)
				binWriter.Write((int)lineStyle);

			// 5.
			if ((propertyFlag & 0x40) == 0x40)
				binWriter.Write(lineWeight);

			// 6.
			if ((propertyFlag & 0x80) == 0x80)
				binWriter.Write((int)pictAlignment);

			// 7.
			if ((propertyFlag & 0x100) == 0x100)
				binWriter.Write((int)sizeMode);

			if ((propertyFlag & 0x200) == 0x200 && imageObject != null && imageObject.Value != null)
				imageObject.WriteTo(binWriter, false);

		}

		/// <summary>
		/// A missing flag sets a default rather than keeping the current value: an empty link (not
		/// null), transparent line colour, zero weight, Center, Clip, and no image.
		/// </summary>
		void IControlLayout.QuickLoad(BinaryReader binReader)
		{
			// 1. Base

			ReadState(binReader);

			//
			uint propertyFlag = binReader.ReadUInt32();

			if ((propertyFlag & 0x01) == 0x01)
				backColor = Color.FromArgb(binReader.ReadInt32());
			else
				backColor = Color.Transparent;

			if ((propertyFlag & 0x02) == 0x02)
				hyperLink = binReader.ReadString();
			else
				hyperLink = "";

			if ((propertyFlag & 0x10) == 0x10)
				lineColor = Color.FromArgb(binReader.ReadInt32());
			else
				lineColor = Color.Transparent;

			if ((propertyFlag & 0x20) == 0x20)
				lineStyle = (LineStyle)binReader.ReadInt32();
			else
				lineStyle = LineStyle.Transparent;

			if ((propertyFlag & 0x40) == 0x40)
				lineWeight = binReader.ReadSingle();
			else
				lineWeight = 0;

			if ((propertyFlag & 0x80) == 0x80)
				pictAlignment = (PictureAlignment)binReader.ReadInt32();
			else
				pictAlignment = DataDynamics.ActiveReports.PictureAlignment.Center;

			if ((propertyFlag & 0x100) == 0x100)
				sizeMode = (SizeModes)binReader.ReadInt32();
			else
				sizeMode = SizeModes.Clip;

			// 0x400 is tested first and reuses this instance's importImage, so the image becomes
			// null when importImage is null.
			if ((propertyFlag & 0x400) == 0x400)
			{
				imageObject = importImage;
			}
			else if ((propertyFlag & 0x200) == 0x200)
			{
				imageObject = DataDynamics.ActiveReports.Image.FromReader(binReader);
			}
			else
				imageObject = null;

		}
		#endregion //IPersistControl Implementation

		/// <summary>
		/// Names for the bits that QuickSave and QuickLoad test as literals; 0x04 and 0x08 have no
		/// member and QuickSave never sets them.
		/// </summary>
		private enum PictureFlags : uint
		{
			HasBackColor = 1u,
			HasHyperLink = 2u,
			HasLineColor = 16u,
			HasLineStyle = 32u,
			HasLineWeight = 64u,
			HasAlignment = 128u,
			HasSizeMode = 256u,
			HasImageData = 512u,
			HasDefaultImage = 1024u,
		}
	}
}
