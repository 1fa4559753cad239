using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Xml;
using DataDynamics.ActiveReports.Design;
using DataDynamics.ActiveReports.InternalC;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Options;
using System.IO;
using System.Runtime.Serialization;
using Localization;
using QRCodeSegments;

namespace DataDynamics.ActiveReports
{
		/// <summary>
		/// Bar Code control.
		/// </summary>
		[DefaultProperty("Style"), DefaultSize(1.5f, 0.5f)]
		public sealed class Barcode : ARControl, IPersistControl, IControlLayout
		{
			[Serializable]
			public class BarCodeDataException : ApplicationException
			{
				public BarCodeDataException()
				{
				}

				public BarCodeDataException(string message) : base(message)
				{
				}

				public BarCodeDataException(string message, Exception innerException) : base(message, innerException)
				{
				}

				protected BarCodeDataException(
					SerializationInfo info,
					StreamingContext context) : base(info, context)
				{
				}
			}

			#region Member Variables

			private const string cDefaultFont = "[Font: Name=Courier New, Size=8, Units=3, GdiCharSet=1, GdiVerticalFont=False]";

			private BarCodeCaptionPosition mCaptionPosition;
			private Color mBackColor, mForeColor;
			private string mBarCodeText;
			private bool mSizeChangingRecursive = false;
			private StringAlignment mTextAlignment;
			private float mBarWidth;
			private BarCodeStyle mBarCodeType;
			private BarCodeDirection mDirection;
			private bool mChecksum, mAutoSize;
			private Font mFont = null, mDesignFont = null;
			private QRCodeOptions mQRCode;
			private Code49Options mCode49;
			private PDF417Options mPDF417;

			#endregion

			/// <summary>
			/// A new bar code starts with the defaults that WriteXml leaves out and ReadXml puts
			/// back: Code 39 with checksum, auto size, centred caption off, black on transparent,
			/// Courier New 8pt, default 2D options.
			/// </summary>
			public Barcode()
			{
				mDesignFont = new Font("Courier New", 8f, FontStyle.Regular, GraphicsUnit.Point, 1);
				mFont = mDesignFont;
				mBackColor = Color.Transparent;
				mForeColor = Color.Black;
				mBarCodeText = "";
				mTextAlignment = StringAlignment.Center;
				mBarCodeType = BarCodeStyle.Ansi39;
				mDirection = BarCodeDirection.LeftToRight;
				mChecksum = true;
				mAutoSize = true;
				mQRCode = new QRCodeOptions();
				mPDF417 = new PDF417Options();
				mCode49 = new Code49Options();
			}

			/// <summary>
			/// Caption position.
			/// </summary>
			[Category("Behavior"), DefaultValue(typeof(BarCodeCaptionPosition), "None")]
			public BarCodeCaptionPosition CaptionPosition
			{
				get
				{
					return mCaptionPosition;
				}
				set
				{
					// Only CAPTION_BELOW is supported for Code49. This is just in case someone is
					// setting this property in code. The property is not browsable.
					if (mBarCodeType == BarCodeStyle.Code49 && value == BarCodeCaptionPosition.Above)
					{
						mCaptionPosition = BarCodeCaptionPosition.Below;
					}
					else
					{
						mCaptionPosition = value;
					}
					RaiseViewChanged();
					MarkDirty(true);
				}
			}

			/// <summary>
			/// Draw back color.
			/// </summary>
			[Category("Appearance"), DefaultValue(typeof(Color), "Transparent")]
			public Color BackColor
			{
				get
				{
					return mBackColor;
				}
				set
				{
					mBackColor = value;
					RaiseViewChanged();
					MarkDirty(true);
				}
			}

			/// <summary>
			/// Draw fore color.
			/// </summary>
			[Category("Appearance"), DefaultValue(typeof(Color), "Black")]
			public Color ForeColor
			{
				get
				{
					return mForeColor;
				}
				set
				{
					mForeColor = value;
					RaiseViewChanged();
					MarkDirty(true);
				}
			}

			/// <summary>
			/// The data to encode. 
			/// </summary>
			[Category("Data"), DefaultValue("")]
			public string Text
			{
				get
				{
					return mBarCodeText;
				}
				set
				{
					mBarCodeText = value;
					OnTextChanged();
					RaiseViewChanged();
					MarkDirty(true);
				}
			}

			/// <summary>
			/// Setting Size from OnTextChanged can re-enter this method; the flag stops that loop
			/// so auto-sizing runs once per outside size change.
			/// </summary>
			internal override void InternalSizeChanged()
			{
				if (!mSizeChangingRecursive)
				{
					mSizeChangingRecursive = true;
					OnTextChanged();
					mSizeChangingRecursive = false;
				}
			}

			/// <summary>
			/// Automatically sizes the control (changing height and width ) so that the entire bar code shows
			/// based on the text parameter and the font size. 
			/// </summary>
			[Category("Behavior"), DefaultValue(true)]
			public bool AutoSize
			{
				get
				{
					return mAutoSize;
				}
				set
				{
					mAutoSize = value;
					OnTextChanged();
				}
			}

			private void OnFontChanged(object sender, EventArgs e)
			{
				RaiseViewChanged();
				MarkDirty(true);
			}

			#region IControlLayout Members

			/// <summary>
			/// Sets the default bound value.
			/// </summary>
			/// <param name="val">The value.</param>
			void IControlLayout.SetDefaultBoundValue(object val)
			{
				if (val == null || val is DBNull)
				{
					mBarCodeText = "";
				}
				else
				{
					mBarCodeText = val.ToString();
				}
			}

			#endregion

			/// <summary>
			/// Include checksum with the bar code.
			/// </summary>
			/// <remarks>
			///     The checksum is generated and added to the bar code and human-readable
			///     text string when the barcode is drawn.
			///     
			///     Checksums, which are included in almost all UPC and EAN bar codes, are used
			///     to validate the other characters in the bar code. This check digit is typically
			///     the final character printed at the end of the human-readable text string.
			///     However, for UPC standards, the check digit is printed on the right side of
			///     the bar code, indicated by the > character. 
			/// </remarks>
			[Category("Behavior"), DefaultValue(true)]
			public bool CheckSumEnabled
			{
				get
				{
					return mChecksum;
				}
				set
				{
					mChecksum = value;
					RaiseViewChanged();
					MarkDirty(true);
				}
			}

			/// <summary>
			/// The style of bar code to render. 
			/// </summary>
			[Category("Appearance"), DefaultValue(typeof(BarCodeStyle), "Ansi39")]
			public BarCodeStyle Style
			{
				get
				{
					return mBarCodeType;
				}
				set
				{
					mBarCodeType = value;
					// Re-assigning the current caption position reruns its setter, so switching to
					// Code49 turns a stored Above caption into Below.
					CaptionPosition = CaptionPosition;
					OnTextChanged();
					RaiseViewChanged();
					MarkDirty(true);
				}
			}

			/// <summary>
			/// Bar code orientation.
			/// </summary>
			[Category("Appearance"), DefaultValue(typeof(BarCodeDirection), "LeftToRight")]
			public BarCodeDirection Direction
			{
				get
				{
					return mDirection;
				}
				set
				{
					mDirection = value;
					OnTextChanged();
					RaiseViewChanged();
					MarkDirty(true);
				}
			}

			/// <summary>
			/// Width in pixels of the thinnest bar.
			/// </summary>
			[Category("Layout"), DefaultValue(0f)]
			public float BarWidth
			{
				get
				{
					return mBarWidth;
				}
				set
				{
					if (value < 0 || value > 100)
					{
						throw new ArgumentOutOfRangeException(ResourceStrings.GetString("BarWidth", "BarWidth"));
					}
					mBarWidth = value;
					RaiseViewChanged();
					MarkDirty(true);
				}
			}

			/// <summary>
			/// Sets the alignment of the bar code and the human-readable text string among
			/// Left, Center and Right. The default is Center which centers the bar code
			/// and text string.
			/// </summary>
			[Category("Appearance"), DefaultValue(typeof(StringAlignment), "Center")]
			public StringAlignment Alignment
			{
				get
				{
					return mTextAlignment;
				}
				set
				{
					mTextAlignment = value;
					RaiseViewChanged();
					MarkDirty(true);
				}
			}

			/// <summary>
			/// Font for human-readable text string.
			/// </summary>
			/// <remarks>
			/// Bar code doesn't scale vertically, so increasing the point size too much can cause the text string
			/// to be too tall to fit into the control.
			/// </remarks>
			[Category("Appearance"), DefaultValue("Courier New, 8.0")]
			public Font Font
			{
				get
				{
					return mFont;
				}
				set
				{
					mFont = value;
					RaiseViewChanged();
					MarkDirty(true);
				}
			}

			#region IPersistControl Members

			void IControlLayout.QuickSave(BinaryWriter binWriter)
			{
				WriteState(binWriter);
				// A reserved zero word sits between the base state and the barcode fields;
				// QuickLoad reads and discards it, so both methods must keep the same field order
				// and widths.
				uint s = 0;
				binWriter.Write(s);

				binWriter.Write((short) mTextAlignment);
				binWriter.Write(mBarWidth);
				binWriter.Write((short) mDirection);
				binWriter.Write((short) mBarCodeType);
				binWriter.Write(mChecksum);
				binWriter.Write(mBarCodeText);
				binWriter.Write(mBackColor.ToArgb());
				binWriter.Write(mForeColor.ToArgb());
				binWriter.Write((short) mCaptionPosition);
			}

			void IControlLayout.QuickLoad(BinaryReader binReader)
			{
				ReadState(binReader);
				// Skips the reserved word written by QuickSave. AutoSize, font and the 2D options
				// are not part of the binary form and keep their current values.
				binReader.ReadUInt32();

				mTextAlignment = (StringAlignment) binReader.ReadInt16();
				mBarWidth = binReader.ReadSingle();
				mDirection = (BarCodeDirection) binReader.ReadInt16();
				mBarCodeType = (BarCodeStyle) binReader.ReadInt16();
				mChecksum = binReader.ReadBoolean();
				mBarCodeText = binReader.ReadString();
				// Transparent goes back to the named colour that Render and the writer test for.
				int back = binReader.ReadInt32();
				mBackColor = back == Color.Transparent.ToArgb() ? Color.Transparent : Color.FromArgb(back);
				mForeColor = Color.FromArgb(binReader.ReadInt32());
				mCaptionPosition = (BarCodeCaptionPosition) binReader.ReadInt16();
			}

			/// <summary>
			/// Only values that differ from the defaults are written; ReadXml resets each field to
			/// the same default before reading, so the two default lists must stay in step.
			/// </summary>
			bool IPersistControl.WriteXml(System.Xml.XmlElement controlNode)
			{
				ReportFormatHelper.AppendStringAttribute(controlNode, "Type", "AR.Barcode");
				WriteXmlNode(controlNode);
				ReportFormatHelper.AppendBoundsAttributes(controlNode, controlLocation, controlSize);
				if (mTextAlignment != StringAlignment.Center)
				{
					ReportFormatHelper.AppendIntAttribute(controlNode, "Alignment", (int) mTextAlignment);
				}
				if (mBackColor != Color.Transparent && mBackColor != Color.Empty)
				{
					ReportFormatHelper.AppendColorAttribute(controlNode, "BackColor", BackColor);
				}
				if (mBarWidth != 0)
				{
					ReportFormatHelper.AppendFloatAttribute(controlNode, "BarWidth", mBarWidth);
				}
				if (mBarCodeType != BarCodeStyle.Ansi39)
				{
					ReportFormatHelper.AppendIntAttribute(controlNode, "BarStyle", (int) mBarCodeType);
				}
				if (mForeColor != Color.Black)
				{
					ReportFormatHelper.AppendColorAttribute(controlNode, "ForeColor", mForeColor);
				}
				if (mBarCodeText.Length > 0)
				{
					ReportFormatHelper.AppendStringAttribute(controlNode, "Text", mBarCodeText);
				}
				if (mCaptionPosition != BarCodeCaptionPosition.None)
				{
					ReportFormatHelper.AppendIntAttribute(controlNode, "CaptionPos", (int) mCaptionPosition);
				}
				if (mDirection != BarCodeDirection.LeftToRight)
				{
					ReportFormatHelper.AppendIntAttribute(controlNode, "Direction", (int) mDirection);
				}
				if (!mChecksum)
				{
					ReportFormatHelper.AppendBoolAttribute(controlNode, "Checksum", mChecksum);
				}
				if (!mAutoSize)
				{
					ReportFormatHelper.AppendBoolAttribute(controlNode, "AutoSize", false);
				}
				// This is a reference comparison, so a font equal in value to the design font but
				// held in a different object is still written.
				if (mFont != mDesignFont)
				{
					ReportFormatHelper.AppendFontAttributes(controlNode, mFont);
				}

				// Each options object writes an empty string when it holds only defaults, and in
				// that case no attribute is added.
				string sv = mQRCode.ToString();
				if (sv.Length != 0)
				{
					ReportFormatHelper.AppendStringAttribute(controlNode, "QRCode", sv);
				}
				sv = mPDF417.ToString();
				if (sv.Length != 0)
				{
					ReportFormatHelper.AppendStringAttribute(controlNode, "PDF417", sv);
				}
				sv = mCode49.ToString();
				if (sv.Length != 0)
				{
					ReportFormatHelper.AppendStringAttribute(controlNode, "CODE49", sv);
				}
				return true;
			}

			bool IPersistControl.ReadXml(XmlNode controlNode)
			{
				if (!ReadXmlNode(controlNode))
				{
					return false;
				}
				// Fields not present in the node fall back to the defaults that WriteXml omits, so
				// an element with no barcode attributes loads as an Ansi39, centred, left-to-right
				// code with checksum and auto-size on.
				int v = 0;
				mTextAlignment = StringAlignment.Center;
				if (XmlAttributeReader.ReadInt32(controlNode, "Alignment", ref v))
				{
					mTextAlignment = (StringAlignment) v;
				}
				if (XmlAttributeReader.ReadInt32(controlNode, "BackColor", ref v))
				{
					mBackColor = ReportFormatHelper.IntToColor(v);
				}
				else
				{
					mBackColor = Color.Transparent;
				}
				mBarWidth = 0;
				XmlAttributeReader.ReadFloat(controlNode, "BarWidth", ref mBarWidth);
				mBarCodeType = BarCodeStyle.Ansi39;
				if (XmlAttributeReader.ReadInt32(controlNode, "BarStyle", ref v))
				{
					mBarCodeType = (BarCodeStyle) v;
				}
				mForeColor = Color.Black;
				if (XmlAttributeReader.ReadInt32(controlNode, "ForeColor", ref v))
				{
					mForeColor = ReportFormatHelper.IntToColor(v);
				}
				mBarCodeText = "";
				XmlAttributeReader.ReadAttribute(controlNode, "Text", ref mBarCodeText);
				mCaptionPosition = BarCodeCaptionPosition.None;
				if (XmlAttributeReader.ReadInt32(controlNode, "CaptionPos", ref v))
				{
					mCaptionPosition = (BarCodeCaptionPosition) v;
				}
				mDirection = BarCodeDirection.LeftToRight;
				if (XmlAttributeReader.ReadInt32(controlNode, "Direction", ref v))
				{
					mDirection = (BarCodeDirection) v;
				}

				// When no font is stored, the design font object itself is reused, which makes
				// WriteXml's reference check skip it on the next save.
				if (!ReportFormatHelper.TryReadFont(controlNode, ref mFont))
				{
					mFont = mDesignFont;
				}

				mChecksum = true;
				XmlAttributeReader.ReadAttribute(controlNode, "Checksum", ref mChecksum);
				mAutoSize = true;
				XmlAttributeReader.ReadAttribute(controlNode, "AutoSize", ref mAutoSize);

				// The same string variable is reused for all three options; each read result
				// decides whether an attribute was present, not the value left over in the
				// variable.
				string sv = "";
				if (XmlAttributeReader.ReadAttribute(controlNode, "QRCode", ref sv))
				{
					mQRCode = new QRCodeOptions(sv);
				}
				else
				{
					mQRCode = new QRCodeOptions();
				}

				if (XmlAttributeReader.ReadAttribute(controlNode, "PDF417", ref sv))
				{
					mPDF417 = new PDF417Options(sv);
				}
				else
				{
					mPDF417 = new PDF417Options();
				}

				if (XmlAttributeReader.ReadAttribute(controlNode, "CODE49", ref sv))
				{
					mCode49 = new Code49Options(sv);
				}
				else
				{
					mCode49 = new Code49Options();
				}

				return true;
			}

			#endregion

			void IControlLayout.Draw(IARControlSite controlSite, GraphicsCache cache, PointF offsetP)
			{
				Graphics g = cache.Graphics;
				RectangleF r = new RectangleF(controlLocation, controlSize);
				r.Offset(offsetP);
				Rectangle bounds = controlSite.ToDevice(r);

				// Draw back color.
				if (mBackColor != Color.Transparent && mBackColor != Color.Empty)
				{
					g.FillRectangle(new SolidBrush(mBackColor), bounds);
				}

				// The caption band height is the font's pixel height; the band is cut from the
				// control bounds so the bars only use the remaining area.
				int DefaultFontHeight = Font.Height;
				StringFormat fcenter = new StringFormat();
				fcenter.Alignment = mTextAlignment;

				Rectangle aboveRect, belowRect;
				Brush brush;

				// Draw above caption text.
				if (mCaptionPosition == BarCodeCaptionPosition.Above)
				{
					aboveRect = bounds;
					aboveRect.Height = DefaultFontHeight;
					bounds.Y += DefaultFontHeight;
					bounds.Height -= DefaultFontHeight;

					brush = new SolidBrush(mForeColor);
					g.DrawString(Text, Font, brush,
						aboveRect, fcenter);
					brush.Dispose();
				}

				// Draw below caption text.
				if (mCaptionPosition == BarCodeCaptionPosition.Below)
				{
					belowRect = bounds;
					belowRect.Y = bounds.Bottom - DefaultFontHeight;
					belowRect.Height = DefaultFontHeight;
					bounds.Height -= DefaultFontHeight;

					brush = new SolidBrush(mForeColor);
					g.DrawString(Text, Font, brush,
						belowRect, fcenter);
					brush.Dispose();
				}

				BarcodeWriter barEngine = new BarcodeWriter();
				CopyBarCodeToBarEngine(barEngine);

				// An empty or null text draws no bars, only the background and caption.
				if (mBarCodeText != null && mBarCodeText.Length > 0)
				{
					GraphicsState gstate = g.Save();
					// Clipping to the bar area keeps bars and error text out of the caption band;
					// the saved state is restored afterwards.
					g.IntersectClip(bounds);
					barEngine.WriteCheckDigit(mChecksum);

					try
					{
						bool fitError = false;

						// The fit check only runs for style values below 24; other styles are
						// drawn without it.
						if ((int) mBarCodeType < 24)
						{
							if (Direction == BarCodeDirection.TopToBottom || Direction == BarCodeDirection.BottomToTop)
							{
								// For vertical directions the rectangle is passed with width and
								// height swapped, because the multiplier is measured along the bar
								// direction.
								RectangleF re = RectangleF.Empty;
								re.X = r.X;
								re.Y = r.Y;
								re.Width = r.Height;
								re.Height = r.Width;
								float b = barEngine.GetMultiplier(re, mBarCodeText);
								// Required length is the multiplier times 0.012 inches per pixel
								// times BarWidth; for example 100 × 0.012 × 2 = 2.4 inches, which
								// does not fit a 1.5 inch control.
								if (b * 0.012f * mBarWidth > controlSize.Height)
								{
									// Can't print the bar code. The control size is too small.
									fitError = true;
								}
								else if (b * 0.012f * mBarWidth > controlSize.Height)
								{
									fitError = true;
								}
							}
							else
							{
								// A single pixel is the equivalent of 0.012 inches.
								float  m = barEngine.GetMultiplier(r, mBarCodeText);
								if (m * 0.012f * mBarWidth > controlSize.Width)
								{
									// Can't print the bar code. The control size is too small.
									fitError = true;
								}
								else if (m * 0.012f * mBarWidth > controlSize.Width)
								{
									fitError = true;
								}
							}
						}
						if (fitError)
						{
							g.FillRectangle(Brushes.Black, bounds);
							string text = ResourceStrings.GetString("ErrBarcodeFit", "Barcode doesn't fit area too small");
							g.DrawString(text, Font, Brushes.White, bounds);
						}
						else
						{
							barEngine.DrawTheBarCode(g, bounds, mBarCodeText);
						}
					}
					catch (Exception e)
					{
						g.FillRectangle(Brushes.LightGray, bounds);
						string errorText;
						if (e is BarcodeWriter.WriterDataException)
						{
							errorText = e.Message;
						}
						else
						{
							errorText = ResourceStrings.GetString("BarCodeErrorInvalidData", "Invalid barcode data");
						}
						g.DrawString(errorText, Font, Brushes.Black, bounds);
					}

					g.Restore(gstate);
				}
			}

			/// <summary>
			/// ActiveReport's own 2D options.
			/// </summary>
			[TypeConverter("DataDynamics.ActiveReports.Options.Code49Converter")]
			public Code49Options Code49
			{
				get
				{
					return mCode49;
				}
				set
				{
					mCode49 = value;
				}
			}

			/// <summary>
			/// ActiveReport's own 2D options.
			/// </summary>
			[TypeConverter("DataDynamics.ActiveReports.Options.QRCodeConverter")]
			public QRCodeOptions QRCode
			{
				get
				{
					return mQRCode;
				}
				set
				{
					mQRCode = value;
				}
			}

			/// <summary>
			/// ActiveReport's own 2D options.
			/// </summary>
			[TypeConverter("DataDynamics.ActiveReports.Options.PDF417Converter")]
			public PDF417Options PDF417
			{
				get
				{
					return mPDF417;
				}
				set
				{
					mPDF417 = value;
				}
			}

			private void CopyBarCodeToBarEngine(BarcodeWriter barEngine)
			{
				// BarWidth is truncated to a whole number here, so 1.9 becomes 1.
				barEngine.Wide = (int) mBarWidth;

				barEngine.Turn = (BarcodeWriter.WriterDirection) mDirection;
				barEngine.ForeColor = mForeColor;
				// A transparent back colour is not passed on, so the writer keeps its own
				// background setting.
				if (mBackColor != Color.Transparent)
				{
					barEngine.BackColor = mBackColor;
				}
				// ** Options: ** //
				barEngine.Type = (BarcodeWriter.WriterStyle) mBarCodeType;
				// PDF417:
				barEngine.Column = mPDF417.Column;
				barEngine.Row = mPDF417.Row;
				barEngine.ErrorLevel = mPDF417.ErrorLevel;
				barEngine.Truncated = (int) mPDF417.Type;
				// QR Code:
				barEngine.Model = (int) mQRCode.Model;
				barEngine.Mask = (int) mQRCode.Mask;
				barEngine.Version = mQRCode.Version;
				barEngine.Connection = mQRCode.Connection;
				barEngine.ConnectionNumber = mQRCode.ConnectionNumber;
				// The QR error level is passed through the writer's QuietZone setting.
				barEngine.QuietZone = (int) mQRCode.ErrorLevel;
				// CODE49:
				barEngine.Group = mCode49.Group;
				barEngine.Grouping = mCode49.Grouping;
				// Always:
				barEngine.WriteCheckDigit(mChecksum);
			}

			/// <summary>
			/// With AutoSize on, resizes the control to the size the writer reports for the current
			/// text, style and direction. When AutoSize is off, nothing changes.
			/// </summary>
			private void OnTextChanged()
			{
				if (!AutoSize)
				{
					return;
				}
				BarcodeWriter barEngine = new BarcodeWriter();
				CopyBarCodeToBarEngine(barEngine);
				SizeF ws = barEngine.GetWidthHeight(mBarCodeText, Size);
				// The writer measures the symbol as if drawn left to right, so for vertical
				// directions the width and height are swapped before being applied.
				if (mDirection == BarCodeDirection.BottomToTop || mDirection == BarCodeDirection.TopToBottom)
				{
					// 90 or 270 was selected for bar code orientation/direction.
					// We must change the width and height ordering because rotated.
					float t = ws.Width;
					ws.Width = ws.Height;
					ws.Height = t;
				}

				// An empty size from the writer leaves the control as it is, and Size is only
				// assigned when it differs, which limits extra size-change notifications.
				if (ws != SizeF.Empty)
				{
					if (ws.Width != Size.Width || ws.Height != Size.Height)
					{
						Size = ws;
					}
				}
			}

			#region IControlLayout.Render members

			void IControlLayout.Render(GraphicsCache cache, Page page,
				PointF pageOffset, float startPosition, float endPosition)
			{
				try
				{
					RectangleF bounds = new RectangleF(controlLocation, controlSize);
					bounds.Offset(pageOffset);
					page.ControlInfoBegin(ControlType.Barcode, Name, bounds);

					// Draw back color.
					if (BackColor != Color.Transparent && BackColor != Color.Empty)
					{
						page.BackColor = BackColor;
						// The background fills from startPosition to endPosition rather than the
						// control height.
						page.FillRect(controlLocation.X + pageOffset.X, controlLocation.Y + pageOffset.Y,
							controlSize.Width, endPosition - startPosition);
					}

					BarcodeWriter barEngine = new BarcodeWriter();
					CopyBarCodeToBarEngine(barEngine);

					FontFamily fontFamily = Font.FontFamily;
					float lineSpacing = fontFamily.GetLineSpacing(mFont.Style);
					// The caption height in inches is line spacing divided by em height times the
					// point size over 72; for example 2355/2048 × 8/72 ≈ 0.128 inches.
					float descent1 = (float) lineSpacing/fontFamily.GetEmHeight(mFont.Style) * (mFont.SizeInPoints/72f);

					RectangleF captionRect = RectangleF.Empty;
					if (mCaptionPosition == BarCodeCaptionPosition.Above)
					{
						// Caption is above the bar code.
						captionRect = bounds;
						captionRect.Height = descent1;
						bounds.Y += descent1;
						bounds.Height -= descent1;
					}
					if (mCaptionPosition == BarCodeCaptionPosition.Below)
					{
						// Caption is below the bar code.
						captionRect = bounds;
						captionRect.Y = bounds.Bottom - descent1;
						captionRect.Height = descent1;
						bounds.Height -= descent1;
					}

					if (mCaptionPosition != BarCodeCaptionPosition.None)
					{
						// Draw captions.
						page.ForeColor = mForeColor;
						StringAlignment alignment = mTextAlignment;
						switch (alignment)
						{
							case StringAlignment.Near:
								page.TextAlignment = DataDynamics.ActiveReports.TextAlignment.Left;
								break;
							case StringAlignment.Far:						
								page.TextAlignment = DataDynamics.ActiveReports.TextAlignment.Right;
								break;
							case StringAlignment.Center:
							default:
								page.TextAlignment = DataDynamics.ActiveReports.TextAlignment.Center;
								break;
						}
						page.Font = Font;

						SizeF sizeText = page.MeasureText(Text);
						bool clip = false;
						// The caption is clipped to its band only when it is wider than the
						// control; shorter text is drawn without changing the clip.
						if (sizeText.Width > controlSize.Width)
						{
							page.SaveClip();
							page.IntersectClip(captionRect);
							clip = true;
						}
						page.RightToLeft = false;
						page.DrawText(Text, captionRect.Left, captionRect.Top, captionRect.Width, captionRect.Height);
						if (clip)
						{
							page.RestoreClip();
						}
					}

					if (mBarCodeText != null && mBarCodeText.Length > 0)
					{
						barEngine.WriteCheckDigit(mChecksum);

					// ** Fit Error Check ** //
					bool fitError = false;
					if (Direction == BarCodeDirection.TopToBottom || Direction == BarCodeDirection.BottomToTop)
					{
						RectangleF r = RectangleF.Empty;
						r.X = bounds.X;
						r.Y = bounds.Y;
						r.Width = bounds.Height;
						r.Height = bounds.Width;

						float c = barEngine.GetMultiplier(r, mBarCodeText);

						// Here the fit is checked against the area left after the caption band,
						// not the full control size used in the designer.
						if (c * 0.012f * mBarWidth > bounds.Height)
						{
							// Can't print the bar code. The control size is too small.
							fitError = true;
						}
						else if (c * 0.012f * mBarWidth > bounds.Height)
						{
							fitError = true;
						}
					}
					else
					{
						// A single pixel is the equivalent of 0.012 inches.
						float m = barEngine.GetMultiplier(bounds, mBarCodeText);
						if (m * 0.012f * mBarWidth > bounds.Width)
						{
							// Can't print the bar code. The control size is too small.
							fitError = true;
						}
						else if (m * 0.012f * mBarWidth > bounds.Width)
						{
							fitError = true;
						}
					}
					if (fitError)
					{
						// Draw an error message.
						page.BackColor = Color.Black;
						page.FillRect(bounds.Left, bounds.Top, bounds.Width, bounds.Height);
						// The fit error text always uses 8 point Arial in white on black, whatever
						// the control's font and colours.
						page.Font = new Font("Arial", (float) 8);
						page.ForeColor = Color.White;
						page.DrawText("Area too small for barcode", bounds.Left, bounds.Top, bounds.Width, bounds.Height);
					}
					else
					{
						barEngine.DrawTheBarCode(page, bounds, mBarCodeText);
					}
					}
				}
				catch (Exception ex)
				{
					// Writer data errors are rewrapped as BarCodeDataException so callers can tell
					// bad data from other render failures.
					if (ex is BarcodeWriter.WriterDataException)
					{
						throw new BarCodeDataException(ex.Message, ex);
					}
					else
					{
						throw ex;
					}
				}
			}

			#endregion
		}
	}
