/*
 * Wraps a host object that is loaded at runtime inside a report control. The control reaches the
 * object only through reflection, so when the host type cannot be loaded the control still works
 * and draws a warning in its place. Every creation path (CreateEmbedded, CreateFrom, the Value
 * setter, CanEdit and Edit) goes through CreateOleObject, which disposes any previous instance
 * before building a new one. The object's data travels as a byte array through Value; XML
 * persistence stores it as hex text and the quick binary format stores it raw. The design-surface
 * Draw and the page Render use the same SizeMode and PictureAlignment layout rules, then pass a
 * device context to the host's Draw method.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Reflection;
using System.Xml;
using DataDynamics.ActiveReports.InternalC;
using DataDynamics.ActiveReports.Design;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// Provides support for embedding objects via the OLE protocol in a section report control.
	/// </summary>
	[
	DefaultProperty("Name"),
	DefaultSize(1.00f, 0.5f)
	]
	public sealed class OleObject : DataDynamics.ActiveReports.ARControl, IPersistControl, IDisposable, IControlLayout
	{
		#region InteropHelper
		/// <summary>
		/// Reflection wrappers for the host object. Every failure is swallowed and reported as a
		/// null result, including a null target whose GetType call throws, so callers must treat
		/// null as "no answer".
		/// </summary>
		private class InteropHelper
		{
			//Invokes a member method on an object.
			//Returns the data returned from the method
			public static object InvokeMethod(object obj, string methodName, object[] parms)
			{
				object returnValue = null;
				MethodInfo op = null;
				try
				{
					// GetMethod looks up by name alone, so an overloaded name throws an ambiguity
					// exception, which the catch below turns into a null result.
					op = obj.GetType().GetMethod(methodName);

					if (op != null)
					{
						// Exceptions thrown inside the invoked method are caught as well, so a
						// failed host call looks the same as a call that returns nothing.
						returnValue = op.Invoke(obj, parms);
					}
				}
				catch {}
				return returnValue;
			}


			//Gets the value of an object's property
			//Returns the value of the property
			public static object ReadProperty(object obj, string propertyName)
			{
				object returnValue = null;
				PropertyInfo op = null;
				try
				{
					// A property that is missing, or cannot be read, yields null rather than an
					// exception.
					op = obj.GetType().GetProperty(propertyName);
					if (op != null)
					{
						returnValue = op.GetValue(obj, null);
					}

				}
				catch{}

				return returnValue;
			}
		}
		#endregion

		/// <summary>
		/// Set from the bool returned by the host's creation calls; CanEdit reports it.
		/// </summary>
		bool objectCreated = false;
		/// <summary>
		/// Only DrawContent checks this flag, and it draws nothing while the flag is true; both
		/// creation methods clear it.
		/// </summary>
		bool drawingSuspended = false;
		SizeModes sizeMode = SizeModes.Clip;
		string hyperLink = "";
		string className = "";
		/// <summary>
		/// Transparent or Empty means no background fill, both when drawing and when persisting
		/// (BackStyle 0).
		/// </summary>
		Color backColor = Color.Transparent;
		/// <summary>
		/// Instance of the host type built by CreateOleObject, or null when none exists or the host
		/// type could not be loaded.
		/// </summary>
		object oleObject = null;
		PictureAlignment pictureAlignment = PictureAlignment.TopLeft;

		/// <summary>
		/// Gets or sets a value that determines how an ObjectControl is sized within its container.
		/// </summary>
		/// <value>
		/// A DataDynamics.ActiveReports.SizeModes constant that determines how
		/// an ObjectControl is resized within its container.
		/// The default is Clip.
		/// </value>
		[Category("Layout"), DefaultValue(SizeModes.Clip)]
		public SizeModes SizeMode
		{
			get 
			{ 
				return sizeMode; 
			}
			set
			{
				// Layout and appearance setters all store the value, request a redraw, then mark
				// the report dirty.
				sizeMode = value;
				RaiseViewChanged();
				MarkDirty(true);
			}
		}

		/// <summary>
		/// Gets or sets the hyperlink data.
		/// </summary>
		/// <value>
		/// the string type link value which includes where to navigate 
		/// when the user clicks on this control 
		/// </value>
		[DefaultValue(""), Category("Data")]
		public string HyperLink
		{
			get { return hyperLink; }
			set
			{
				hyperLink = value;
				MarkDirty(true);
			}
		}

		/// <summary>
		/// Gets or sets the class name of the embedded object
		/// </summary>
		[Category("Data"), DefaultValue("")]
		public string Class
		{
			// Setting the class name only stores it. No object is created until CreateEmbedded
			// runs, either directly or through CanEdit, Edit or ReadXml.
			set { className = value; }
			get { return className; }
		}

		/// <summary>
		/// Gets or sets the bound value of the object
		/// </summary>
		[Category("Data"), Browsable(false)]
		public object Value
		{
			get
			{
				if (oleObject == null) { return null; }
				// Returns whatever the host's GetData yields; XML saving and quick saving persist
				// it only when it is a byte array.
				return InteropHelper.InvokeMethod(oleObject, "GetData", new object[] { });
			}
			set
			{
				if (value == null)
				{
					// Assigning null discards the host object and clears the class name, so
					// CanEdit then returns false.
					ReleaseObject();
					return;
				}
				if (oleObject == null)
				{
					// An existing object is reused, so data can be loaded into one made by
					// CreateEmbedded; a new one is built only when none exists.
					CreateOleObject();
				}
				// The first SetData argument is IntPtr.Zero. If the host type could not be loaded,
				// oleObject is still null here and the call quietly returns null.
				InteropHelper.InvokeMethod(oleObject, "SetData", new object[] { IntPtr.Zero, value });
				RaiseViewChanged();
			}
		}

		private void ReleaseObject()
		{
			if (oleObject != null && oleObject is IDisposable)
			{
				((IDisposable)oleObject).Dispose();
			}
			oleObject = null;
			className = null;
		}

		/// <summary>
		/// Gets or sets back color of OLE object.
		/// </summary>
		/// <value>The back color of the ole object.</value>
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

		#region IControlLayout Members

		void IControlLayout.SetDefaultBoundValue(object val)
		{
			// Binding assigns the bound value through Value, so a null bound value releases the
			// object.
			this.Value = val;
		}

		#endregion



		#region IPersistControl Members

		bool IPersistControl.WriteXml(XmlElement controlNode)
		{
			// The attributes written here mirror those ReadXml parses. SizeMode, PictureAlignment
			// and HyperLink are omitted when they hold the defaults that ReadXml restores.
			ReportFormatHelper.AppendStringAttribute(controlNode, "Type", "AR.OleObject");
			WriteXmlNode(controlNode);

			ReportFormatHelper.AppendBoundsAttributes(controlNode, controlLocation, controlSize);

			ReportFormatHelper.AppendStringAttribute(controlNode, "Class", this.className);

			// Example: Color.Red writes BackStyle 1 plus BackColor, while Transparent writes only
			// BackStyle 0.
			if (backColor == Color.Transparent || backColor == Color.Empty)
			{
				ReportFormatHelper.AppendIntAttribute(controlNode, "BackStyle", 0);
			}
			else
			{
				ReportFormatHelper.AppendIntAttribute(controlNode, "BackStyle", 1);
				ReportFormatHelper.AppendIntAttribute(controlNode, "BackColor", ReportFormatHelper.ColorToInt(backColor));
			}

			if (sizeMode != SizeModes.Clip)
			{
				ReportFormatHelper.AppendIntAttribute(controlNode, "SizeMode", (int)sizeMode);
			}

			if (pictureAlignment != PictureAlignment.TopLeft)
			{
				ReportFormatHelper.AppendIntAttribute(controlNode, "PictureAlignment", (int)pictureAlignment);
			}
			if (this.hyperLink != null && this.hyperLink.Length != 0)
			{
				ReportFormatHelper.AppendStringAttribute(controlNode, "HyperLink", this.hyperLink);
			}
			// Reading Value calls the host's GetData. Non-byte data or a missing object leaves the
			// element text empty.
			byte[] bytes = this.Value as byte[];
			if (bytes != null)
			{
				// The bytes are stored as hex characters in the element's text, which ReadXml
				// decodes back.
				char[] charData = ReportFormatHelper.HexDecoder.EncodeToChars(bytes);
				controlNode.InnerText = new string(charData);
			}
			return true;
		}

		bool IPersistControl.ReadXml(XmlNode controlNode)
		{
			if (!ReadXmlNode(controlNode))
				return false;

			// Reset before reading, so an absent attribute means no class.
			this.className = "";
			XmlAttributeReader.ReadString(controlNode, "Class", ref this.className);
			if (this.className.Length > 0)
			{
				// The embedded object is created before the data is assigned below, so the Value
				// setter loads the bytes into this instance instead of building a bare one.
				this.CreateEmbedded();
			}
			this.backColor = Color.Transparent;
			int iv = 0;
			// BackColor is read first but survives only when BackStyle is present and equals 1;
			// any other or missing BackStyle forces Transparent.
			if (XmlAttributeReader.ReadInt(controlNode, "BackColor", ref iv))
				this.backColor = ReportFormatHelper.IntToColor(iv);
			if (XmlAttributeReader.ReadInt(controlNode, "BackStyle", ref iv))
			{
				if (iv != 1) this.backColor = Color.Transparent;
			}
			else
			{
				this.backColor = Color.Transparent;
			}
			this.sizeMode = SizeModes.Clip;
			if (XmlAttributeReader.ReadInt(controlNode, "SizeMode", ref iv))
				sizeMode = (SizeModes)iv;
			this.pictureAlignment = PictureAlignment.TopLeft;
			if (XmlAttributeReader.ReadInt(controlNode, "PictureAlignment", ref iv))
			{
				this.pictureAlignment = (PictureAlignment)iv;
			}
			this.hyperLink = "";
			XmlAttributeReader.ReadString(controlNode, "HyperLink", ref this.hyperLink);
			string bytesData = controlNode.InnerText;
			// Empty element text leaves the object as it was created above.
			if (bytesData != null && bytesData.Length > 0)
			{
				byte[] bytes = ReportFormatHelper.HexDecoder.DecodeHex(bytesData);
				try
				{
					// A failure while loading the data is ignored, so the rest of the control
					// still loads.
					this.Value = bytes;
				}
				catch (Exception) { }
			}

			return true;
		}
		#endregion

		/// <summary>
		/// Create a new embedded object using the class name. <seealso cref="DataDynamics.ActiveReports.OleObject.Class" />
		/// </summary>
		[
		Description("Create new object using class name")
		]
		public void CreateEmbedded()
		{
			// Any existing host object is disposed and replaced before the new object is
			// requested.
			CreateOleObject();

			// When no host instance could be created, InvokeMethod returns null, so objectCreated
			// keeps its previous value rather than becoming false.
			object returnValue = InteropHelper.InvokeMethod(oleObject, "CreateNewObject", new object[] { IntPtr.Zero, className });

			if (returnValue is bool)
				objectCreated = (bool)returnValue;

			drawingSuspended = false;
		}

		/// <summary>
		/// Create a new embedded object using the file
		/// </summary>
		/// <param name="fileName">the file used to initialize the new object with</param>
		public void CreateFrom(string fileName)
		{


			CreateOleObject();

			object returnValue = InteropHelper.InvokeMethod(oleObject, "CreateFromFile", new object[] { IntPtr.Zero, fileName });

			// Unlike CreateEmbedded, a result that is not a bool counts as failure here.
			objectCreated = returnValue is bool && (bool)returnValue;

			//get the new program id
			returnValue = InteropHelper.ReadProperty(oleObject, "ProgIDResult");

			// The class name is replaced with the program id the host reports for the file, so
			// later saves write that name.
			if (returnValue is string)
				className = (string)returnValue;

			drawingSuspended = false;

			// The exception is raised after state has been updated, so a failed call still leaves
			// the new host instance in place and drawing re-enabled.
			if (!objectCreated) { throw new ArgumentException(Localization.ResourceStrings.GetString("OleObjectException1", "OleObject.CreateFrom failed. Please make sure file exists and contains valid ole object"), Localization.ResourceStrings.GetString("OleObjectException2", "fileName")); }
		}

		/// <summary>
		/// Get an indicated value that the Class Property is valid.
		/// </summary>
		public bool CanEdit
		{
			get
			{
				// Reading this property has a side effect: when there is a class name but no
				// object, it creates the embedded object.
				if (className == null || className.Length == 0)
					return false;
				if (oleObject == null)
				{
					CreateEmbedded();
				}
				if (oleObject == null)
				{
					return false;
				}
				return objectCreated;
			}
		}

		/// <summary>
		/// Bring up the Edit dialog to Edit the current embedded object.
		/// </summary>
		public void Edit(IWin32Window parentWindow)
		{
			if (oleObject == null)
			{
				CreateEmbedded();
			}
			if (oleObject != null)
			{
				// The parent window's handle is read here, so parentWindow must be non-null; if no
				// host instance could be created, nothing happens.
				InteropHelper.InvokeMethod(oleObject, "EditObject", new object[] { parentWindow.Handle });
			}
		}

		/// <summary>
		/// Creates a new UOleObject object and assigns to the oleobject variable
		/// </summary>
		private void CreateOleObject()
		{
			// Any earlier host instance is disposed first, so each creation path starts from a
			// fresh object.
			if (oleObject != null && oleObject is IDisposable)
			{
				((IDisposable)oleObject).Dispose();
				oleObject = null;
			}

			try
			{
				// The assembly is searched for only while the cached reference is null. Any
				// failure or exception leaves oleObject null and returns quietly.
				if (interopAssembly == null)
				{
					interopAssembly = FindInteropAssembly();
					if (interopAssembly == null)
					{
						return;
					}
				}
			}
			catch (Exception)
			{
				return;
			}

			// If the assembly lacks this type, oleObject also stays null.
			Type t = interopAssembly.GetType("DataDynamics.ActiveReports.Interop.UOleObject");
			if (t == null)
				return;
			oleObject = Activator.CreateInstance(t);
		}


		/// <summary>
		/// Gets the size of the content.
		/// </summary>
		/// <value>The size of the content</value>
		[Category("Layout")]
		public System.Drawing.SizeF ContentSize
		{
			get
			{
				// Without an object, or when the host returns anything other than two floats, the
				// control's own size is used. Zoom and Clip then fill the control just as Stretch
				// does.
				if (oleObject == null) { return controlSize; }

				object returnWidth = InteropHelper.ReadProperty(oleObject, "ContentWidth");
				object returnHeight = InteropHelper.ReadProperty(oleObject, "ContentHeight");

				if ((returnWidth == null || returnHeight == null)
					|| !(returnWidth is System.Single) || !(returnHeight is System.Single))
				{
					return controlSize;
				}

				return new SizeF((float)returnWidth, (float)returnHeight);
			}
		}

		/// <summary>
		/// Gets or sets a value that determines how the object is 
		/// aligned when it is displayed with the SizeMode Clip and the control is
		/// larger than the content.
		/// </summary>
		[Category("Appearance"), DefaultValue(typeof(PictureAlignment), "TopLeft")]
		public PictureAlignment PictureAlignment
		{
			get { return pictureAlignment; }
			set
			{
				pictureAlignment = value;
				RaiseViewChanged();
				MarkDirty(true);
			}
		}

		#region IControlLayout Members

		void IControlLayout.Draw(IARControlSite controlSite, GraphicsCache cache, PointF offsetP)
		{
			Graphics graphics = cache.Graphics;
			// The control's rectangle in report units is shifted by the caller's offset and
			// converted to device pixels, and drawing is clipped to it.
			RectangleF rect = new RectangleF(controlLocation, controlSize);
			rect.Offset(offsetP);
			controlSite.ToDeviceF(rect);
			Rectangle rectangleD = controlSite.ToDevice(rect);
			// The graphics state and clip are saved so that the IntersectClip below does not carry
			// over to later controls; both are restored at the end.
			GraphicsState gState = graphics.Save();
			Region oldRegion = graphics.Clip.Clone();
			graphics.IntersectClip(rectangleD);
			if (backColor != Color.Empty && backColor != Color.Transparent)
			{
				Brush newBrush = new SolidBrush(backColor);
				graphics.FillRectangle(newBrush, rectangleD);
				newBrush.Dispose();
			}

			// Stretch passes the whole control rectangle and ignores the content's aspect ratio.
			if (sizeMode == SizeModes.Stretch)
			{
				DrawContent(graphics, rectangleD, rectangleD);
			}
			else if (sizeMode == SizeModes.Zoom)
			{
				SizeF contentSize = this.ContentSize;
				// xp and yp compare content to control along each axis, and the smaller ratio
				// marks the axis to shrink. Example: for a control of 2 x 1 and content of 1 x 1,
				// xp is 0.5 and yp is 1, so the height fills and scaledWidth = 1/1*1 = 1 unit,
				// centred horizontally.
				float xp = contentSize.Width / controlSize.Width;
				float yp = contentSize.Height / controlSize.Height;

				//set resize dimensions
				Rectangle resizeRect;
				// The tiny threshold keeps a zero content height or width from causing a division
				// by zero; the scaled size becomes 0 instead.
				float size = 1e-10f;
				if (xp < yp)
				{
					float scaledWidth;
					if (contentSize.Height > size)
						scaledWidth = controlSize.Height / contentSize.Height * contentSize.Width;
					else
						scaledWidth = 0;
					SizeF sizeD = controlSite.ToDeviceF(new SizeF(scaledWidth, 0));
					resizeRect = rectangleD;
					resizeRect.X = (int)(rectangleD.Left + (rectangleD.Width - sizeD.Width) / 2);
					resizeRect.Width = (int)sizeD.Width;
				}
				else
				{
					// Example: for a control of 2 x 1 and content of 4 x 1, xp is 2 and yp is 1,
					// so the width fills and scaledHeight = 2/4*1 = 0.5 unit, centred vertically.
					float scaledHeight;
					if (contentSize.Width > size)
						scaledHeight = controlSize.Width / contentSize.Width * contentSize.Height;
					else
						scaledHeight = 0;
					SizeF sizeD = controlSite.ToDeviceF(new SizeF(0, scaledHeight));
					resizeRect = rectangleD;
					resizeRect.Y = (int)(rectangleD.Top + (rectangleD.Height - sizeD.Height) / 2);
					resizeRect.Height = (int)sizeD.Height;
				}

				DrawContent(graphics, resizeRect, rectangleD);
			}
			else if (sizeMode == SizeModes.Clip)
			{
				Rectangle drawingRect = rectangleD;
				SizeF contentSizeD = controlSite.ToDeviceF(this.ContentSize);
				// Clip draws the content at its natural device size. Alignment moves it within the
				// control, and the clip rectangle hides whatever overflows.
				drawingRect.Width = (int)contentSizeD.Width;
				drawingRect.Height = (int)contentSizeD.Height;
				switch (pictureAlignment)
				{
					case PictureAlignment.TopRight:
						drawingRect.Offset((int)(rectangleD.Width - contentSizeD.Width), 0);
						break;
					case PictureAlignment.Center:
						// Example: for a control 200 px wide and content 120 px wide, Center
						// offsets by 40 px. Content wider than the control gives a negative
						// offset, so it overflows equally on both sides.
						drawingRect.Offset((int)(rectangleD.Width - contentSizeD.Width) / 2, (int)(rectangleD.Height - contentSizeD.Height) / 2);
						break;
					case PictureAlignment.BottomLeft:
						drawingRect.Offset(0, (int)(rectangleD.Height - contentSizeD.Height));
						break;
					case PictureAlignment.BottomRight:
						drawingRect.Offset((int)(rectangleD.Width - contentSizeD.Width), (int)(rectangleD.Height - contentSizeD.Height));
						break;
					// TopLeft, and any value not listed, keeps the content at the control's
					// top-left corner.
					case PictureAlignment.TopLeft:
						break;
				}
				DrawContent(graphics, drawingRect, rectangleD);
			}

			graphics.Clip = oldRegion;
			graphics.Restore(gState);
			oldRegion.Dispose();

		}

		private void DrawContent(Graphics graphics, Rectangle rectangle, Rectangle clipRect)
		{
			const string mess = "Warning: the ActiveReports.Interop assembly was not found." +
				"  When using the OleObject control, ActiveReports.Interop.dll is required.";
			if (drawingSuspended)
			{
				return;
			}
			if (oleObject != null)
			{
				// The clip is narrowed only when the drawing rectangle extends past the visible
				// rectangle, as with Clip or Zoom overflow, and is restored afterwards.
				bool restoreClip = false;
				Region cr = null;
				if (clipRect.Left > rectangle.Left || clipRect.Top > rectangle.Top ||
					clipRect.Right < rectangle.Right || clipRect.Bottom < rectangle.Bottom)
				{
					restoreClip = true;
					cr = graphics.Clip.Clone();
					graphics.IntersectClip(clipRect);
				}
				// While the HDC is held, no GDI+ drawing may be done on this Graphics. The catch
				// ensures ReleaseHdc below is reached after the host draws.
				IntPtr hDC = graphics.GetHdc();
				try
				{
					// Both the target rectangle and the visible clip rectangle are passed to the
					// host in device units.
					InteropHelper.InvokeMethod(oleObject, "Draw", new object[] { hDC, rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height, clipRect.Left, clipRect.Top, clipRect.Width, clipRect.Height });
				}
				catch (Exception) { }
				graphics.ReleaseHdc(hDC);
				if (restoreClip)
				{
					graphics.Clip = cr;
					cr.Dispose();
				}
			}
			else
			{
				// Without a host object, a localized red warning is drawn inside the rectangle in
				// place of the content.
				Font font = SystemInformation.MenuFont;
				if (font != null)
				{
					string s = Localization.ResourceStrings.GetString("InteropNotLoaded", mess);
					graphics.DrawString(s, font, Brushes.Red, rectangle);
				}
			}
		}

		void IControlLayout.Render(GraphicsCache cache, Page page, PointF pageOffset, float startPos, float endPos)
		{
			RectangleF rect = RectangleF.Empty;
			// The page record covers only the slice between startPos and endPos, while the image
			// below is sized to the full control.
			rect.X = this.controlLocation.X + pageOffset.X;
			rect.Y = this.controlLocation.Y + pageOffset.Y + startPos;
			rect.Width = this.controlSize.Width;
			rect.Height = endPos - startPos;
			page.ControlInfoBegin(ControlType.OleObject, Name, rect);

			// create a metafile to draw the Ole Object into
			Graphics g = Graphics.FromHwnd(new IntPtr(0));
			// The DPI of a graphics on the null window handle converts the control's size, in
			// inches, to pixels. For example, 1.0 x 0.5 at 96 dpi gives 96 x 48.
			float devX = g.DpiX;
			float devY = g.DpiY;
			float pixelWidth = this.controlSize.Width * devX;
			float pixelHeight = this.controlSize.Height * devY;
			// Mono's GDI+ records no metafiles: there the object is drawn into a bitmap.
			System.Drawing.Image mf;
			// Under the Mono runtime, a bitmap one pixel larger in each direction replaces the
			// metafile.
			if (Type.GetType("Mono.Runtime") != null)
				mf = new Bitmap((int)pixelWidth + 1, (int)pixelHeight + 1);
			else
			{
				IntPtr dc = g.GetHdc();
				// The metafile is referenced to the screen DC and framed in pixels, so the host's
				// drawing is kept as vector records.
				mf = new Metafile(dc, new RectangleF(0, 0, pixelWidth, pixelHeight), MetafileFrameUnit.Pixel);
				g.ReleaseHdc(dc);
			}

			// The background is filled on the page itself rather than in the image, so the image
			// is drawn over it.
			if (backColor != Color.Empty && backColor != Color.Transparent)
			{
				// fill the appropriate background color
				page.BackColor = backColor;
				page.FillRect(Location.X + pageOffset.X, Location.Y + pageOffset.Y, this.controlSize.Width, this.controlSize.Height);
			}

			Graphics graphics = Graphics.FromImage(mf);
			Rectangle rectangle = new Rectangle(0, 0, (int)pixelWidth, (int)pixelHeight);
			// srcRect keeps the full image rectangle as the clip for DrawContent, while rectangle
			// is adjusted for layout.
			Rectangle srcRect = rectangle;
			if (sizeMode == SizeModes.Zoom)
			{
				SizeF contentSize = this.ContentSize;
				float xp = contentSize.Width / controlSize.Width;
				float yp = contentSize.Height / controlSize.Height;

				//set resize dimensions
				float size = 1e-10f;
				if (xp < yp)
				{
					float scaledWidth;
					if (contentSize.Height > size)
						scaledWidth = controlSize.Height / contentSize.Height * contentSize.Width * devX;
					else
						scaledWidth = 0;
					rectangle.X = (int)(rectangle.Left + (rectangle.Width - scaledWidth) / 2);
					rectangle.Width = (int)scaledWidth;
				}
				else
				{
					float scaledHeight;
					if (contentSize.Width > size)
						scaledHeight = controlSize.Width / contentSize.Width * contentSize.Height * devY;
					else
						scaledHeight = 0;
					rectangle.Y = (int)(rectangle.Top + (rectangle.Height - scaledHeight) / 2);
					rectangle.Height = (int)scaledHeight;
				}
			}
			else if (sizeMode == SizeModes.Clip)
			{
				Rectangle dstRect = rectangle;
				SizeF contentSize = this.ContentSize;
				// The content size is converted to pixels, and the alignment offsets match Draw;
				// they turn negative when the content is larger than the control.
				Size bitmapSize = new Size((int)(contentSize.Width * devX), (int)(contentSize.Height * devY));
				dstRect.Width = bitmapSize.Width;
				dstRect.Height = bitmapSize.Height;
				switch (pictureAlignment)
				{
					case PictureAlignment.TopRight:
						dstRect.Offset(rectangle.Width - bitmapSize.Width, 0);
						break;
					case PictureAlignment.Center:
						dstRect.Offset((rectangle.Width - bitmapSize.Width) / 2, (rectangle.Height - bitmapSize.Height) / 2);
						break;
					case PictureAlignment.BottomLeft:
						dstRect.Offset(0, rectangle.Height - bitmapSize.Height);
						break;
					case PictureAlignment.BottomRight:
						dstRect.Offset(rectangle.Width - bitmapSize.Width, rectangle.Height - bitmapSize.Height);
						break;
					case PictureAlignment.TopLeft:
						break;
				}
				rectangle = dstRect;
			}

			// Stretch leaves rectangle unchanged, so the content fills the whole image.
			DrawContent(graphics, rectangle, srcRect);
			graphics.Dispose();

			// The image is placed at the control's full size, with the hyperlink attached when one
			// is set.
			if (hyperLink != null && hyperLink.Length > 0)
				page.DrawImage(mf, pageOffset.X + this.controlLocation.X, pageOffset.Y + this.controlLocation.Y, controlSize.Width, controlSize.Height, hyperLink);
			else
				page.DrawImage(mf, pageOffset.X + this.controlLocation.X, pageOffset.Y + this.controlLocation.Y, controlSize.Width, controlSize.Height);
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool bdisposing)
		{
			if (oleObject != null)
			{
				if (oleObject is IDisposable)
				{
					((IDisposable)oleObject).Dispose();
				}
				oleObject = null;
			}
			base.Dispose(bdisposing);
		}

		#region QuickSave/QuickLoad
		void IControlLayout.QuickSave(System.IO.BinaryWriter binWriter)
		{
			// The base state is written first, and QuickLoad reads it back in the same order.
			WriteState(binWriter);

			// Each bit says an optional value follows, and the values are written in bit order,
			// which is the order QuickLoad reads them. Example: red background, no hyperlink,
			// TopLeft, Zoom and an object present give 0x01|0x04|0x08|0x10 = 0x1D, followed by the
			// ARGB int, the alignment, the size mode and the data block.
			uint flag = 0;
			if (this.backColor != Color.Transparent)
				flag |= (uint)QuickSaveFlags.HasBackColor;
			if (this.hyperLink.Length > 0)
				flag |= (uint)QuickSaveFlags.HasHyperLink;
			// Alignment is omitted when it is Center, and QuickLoad restores Center when the bit
			// is clear.
			if (this.pictureAlignment != PictureAlignment.Center)
				flag |= (uint)QuickSaveFlags.HasPictureAlignment;
			if (this.sizeMode != SizeModes.Clip)
				flag |= (uint)QuickSaveFlags.HasSizeMode;
			// HasData depends on the object existing, not on its data; non-byte data is written as
			// length 0.
			if (this.oleObject != null)
				flag |= (uint)QuickSaveFlags.HasData;
			binWriter.Write(flag);
			if ((flag & (uint)QuickSaveFlags.HasBackColor) != 0)
				binWriter.Write(this.backColor.ToArgb());
			if ((flag & (uint)QuickSaveFlags.HasHyperLink) != 0)
				binWriter.Write(this.hyperLink);
			if ((flag & (uint)QuickSaveFlags.HasPictureAlignment) != 0)
				binWriter.Write((int)this.pictureAlignment);
			if ((flag & (uint)QuickSaveFlags.HasSizeMode) != 0)
				binWriter.Write((int)this.sizeMode);
			if ((flag & (uint)QuickSaveFlags.HasData) != 0)
			{
				// get bytes
				int bytesLength = 0;
				byte[] bytes = null;
				if (this.Value != null)
				{
					bytes = this.Value as byte[];
					if (bytes != null)
					{
						bytesLength = bytes.Length;
					}
				}
				binWriter.Write(bytesLength);
				if (bytesLength != 0)
				{
					binWriter.Write(bytes, 0, bytesLength);
				}
			}
		}

		void IControlLayout.QuickLoad(System.IO.BinaryReader binReader)
		{
			ReadState(binReader);

			// Every optional field is reset to its default when its bit is clear, so no value from
			// before the load survives.
			uint flag = binReader.ReadUInt32();
			if ((flag & (uint)QuickSaveFlags.HasBackColor) != 0)
			{
				this.backColor = Color.FromArgb(binReader.ReadInt32());
			}
			else
			{
				this.backColor = Color.Transparent;
			}
			if ((flag & (uint)QuickSaveFlags.HasHyperLink) != 0)
			{
				this.hyperLink = binReader.ReadString();
			}
			else
			{
				this.hyperLink = "";
			}
			if ((flag & (uint)QuickSaveFlags.HasPictureAlignment) != 0)
			{
				this.pictureAlignment = (PictureAlignment)binReader.ReadInt32();
			}
			else
			{
				this.pictureAlignment = PictureAlignment.Center;
			}
			if ((flag & (uint)QuickSaveFlags.HasSizeMode) != 0)
			{
				this.sizeMode = (SizeModes)binReader.ReadInt32();
			}
			else
			{
				this.sizeMode = SizeModes.Clip;
			}
			if ((flag & (uint)QuickSaveFlags.HasData) != 0)
			{
				int len = binReader.ReadInt32();
				// A zero length releases the object and clears the class name. Returning here is
				// safe because the data block is the last field.
				if (len == 0)
				{
					this.Value = null;
					return;
				}
				byte[] bytes = binReader.ReadBytes(len);
				// Assigning Value creates a host instance if none exists and loads the bytes into
				// it.
				Value = bytes;
			}
		}
		#endregion

		/// <summary>
		/// These bit values are part of the quick binary format, so changing them would make
		/// existing streams unreadable.
		/// </summary>
		private enum QuickSaveFlags : uint
		{
			HasBackColor = 0x00000001,
			HasHyperLink = 0x00000002,
			HasPictureAlignment = 0x00000004,
			HasSizeMode = 0x00000008,
			HasData = 0x00000010,
		}
	}
}
