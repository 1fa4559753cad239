/*
 * Draws a rectangle, rounded rectangle or ellipse report control with an optional fill and
 * outline, and saves and loads its settings. Draw paints it on a Graphics in device pixels,
 * converting the control's inch-based location and size through the site and the cache's DPI.
 * Render instead sends the same shape to a Page as drawing commands in page units. Settings
 * persist two ways: as XML attributes through WriteXml/ReadXml, and as a compact binary record
 * through QuickSave/QuickLoad. Both writers skip values equal to their defaults, and each reader
 * restores those defaults, so every change to a writer needs the matching change to its reader.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Xml;

using DataDynamics.ActiveReports.Design;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.InternalC;

namespace DataDynamics.ActiveReports
{
    /// <summary>
    /// Its outline is a straight pen on rectangles and ellipses, and four lines joined by quarter
    /// arcs on rounded rectangles; each of the five style properties' setters repaints the control
    /// and marks the report changed.
    /// </summary>
    [DefaultProperty("Style"), DefaultSize(1f, 0.5f)]
    public sealed class Shape : ARControl, IPersistControl, IControlLayout
	{
		#region SerializationData
        /// <summary>
        /// Bits in the word QuickSave writes after the base state; each set bit means that field
        /// differs from its default and its value follows, in declaration order.
        /// </summary>
        private enum ShapeFlags : uint
        {
            HasLineColor = 0x00000010,
            HasLineStyle = 0x00000020,
            HasLineWeight = 0x00000040,
            HasBackColor = 0x00000080,
            HasShape = 0x00000100
        }
		#endregion
		#region private members
		private Color backColor;
		private LineStyle lineStyle;
        private Color lineColor;
        private float lineWeight;
        private ShapeType shape;
		#endregion

		/// <summary>A new shape has the defaults ReadXml gives a layout without the attributes.</summary>
		public Shape()
		{
			backColor = Color.Transparent;
			lineStyle = LineStyle.Solid;
			lineColor = Color.Black;
			lineWeight = 1f;
			shape = ShapeType.Rectangle;
		}
		#region private methods
        /// <summary>
        /// Builds one closed path clockwise from the top-left: top edge, top-right quarter arc,
        /// right edge, bottom-right arc, bottom edge, bottom-left arc, left edge, top-left arc;
        /// each arc has radius edgeWidth. Passing null for br or pen skips the fill or the stroke,
        /// so the same path serves both passes in Draw. The path is disposed before returning.
        /// </summary>
        private void DrawRoundRect(Graphics theGraphics, Rectangle rc, int edgeWidth, 
            Brush br, Pen pen)
        {
            GraphicsPath gr = new GraphicsPath();
            gr.AddLine(rc.Left + edgeWidth - 1, rc.Top, rc.Right - edgeWidth, rc.Top);
            gr.AddArc(rc.Right - edgeWidth * 2, rc.Top, edgeWidth * 2, edgeWidth * 2, 270, 90);
            gr.AddLine(rc.Right, rc.Top + edgeWidth, rc.Right, rc.Bottom - edgeWidth);
            gr.AddArc(rc.Right - edgeWidth * 2, rc.Bottom - edgeWidth * 2, edgeWidth * 2, edgeWidth * 2, 360, 90);
            gr.AddLine(rc.Right - edgeWidth, rc.Bottom, rc.Left + edgeWidth, rc.Bottom);
            gr.AddArc(rc.Left, rc.Bottom - edgeWidth * 2, edgeWidth * 2, edgeWidth * 2, 90, 90);
            gr.AddLine(rc.Left, rc.Bottom - edgeWidth, rc.Left, rc.Top + edgeWidth);
            gr.AddArc(rc.Left, rc.Top, edgeWidth * 2, edgeWidth * 2, 180, 90);
            if (br != null) theGraphics.FillPath(br, gr);
            if (pen != null) theGraphics.DrawPath(pen, gr);
            gr.Dispose();
        }
		#endregion
		#region IShape implementation
		/// <summary>
		/// Paints in two passes, fill then outline, each chosen by Style, so the outline always
		/// lies on top of the fill.
		/// </summary>
		void IControlLayout.Draw(IARControlSite controlSite, GraphicsCache cache, PointF offsetP)
		{
			Graphics	theGraphics = cache.Graphics;
			RectangleF	clip = new RectangleF(controlLocation, controlSize);
			clip.Offset(offsetP);
			Rectangle rc = controlSite.ToDevice(clip);
			// LineWeight is divided by 144 and scaled by the vertical DPI to give pixels: weight 3
			// at 96 dpi gives 2 px, while weight 1 gives 0.67, which truncates to 0 and is raised
			// to 1 below.
			int lWeight = (int)(this.LineWeight/144.0f*cache.DpiY);
			// Corner radius is 12% of the shorter side in inches, converted to pixels: a 1 x 0.5
			// inch shape at 96 dpi gets 0.5 * 0.12 * 96 = 5.76, truncated to 5.
			int arc = (int)(Math.Min(this.controlSize.Width, this.controlSize.Height) * 0.12f * cache.DpiY);
			// The radius is compared with half the weight before the weight is raised to 1, so a
			// zero weight leaves the radius unchanged.
			if (arc < lWeight / 2) arc = lWeight / 2;
			if (lWeight < 1) lWeight = 1;

			// A Transparent back color skips the fill entirely.
			if (BackColor != Color.Transparent)
			{                
				Brush	brush = new SolidBrush(BackColor);
				switch (shape)
				{
                    case ShapeType.Rectangle:
						theGraphics.FillRectangle(brush, rc);
						break;
                    case ShapeType.RoundRect:
                        if ((arc * 2 > rc.Width) || (arc * 2 > rc.Height))
                        {
                            theGraphics.FillRectangle(brush, rc);
                        }
                        DrawRoundRect(theGraphics, rc, arc, brush, null);
						break;
                    case ShapeType.Ellipse:
						theGraphics.FillEllipse(brush, rc);
						break;
				}
				brush.Dispose();
			}
            // A Transparent line style skips the outline; every other style reaches the DashStyle
            // cast below.
            if (lineStyle != LineStyle.Transparent)
			{
				// A pen draws centred on its path, so the rectangle shrinks by half the weight on
				// each side to keep the stroke inside the control: a 3 px weight shrinks it by 1
				// px per side.
				rc.Inflate(-lWeight/2, -lWeight/2);
                Pen pen = new Pen(LineColor, lWeight);
                // The cast relies on each LineStyle value other than Transparent sitting one above
                // its DashStyle counterpart.
                pen.DashStyle = (DashStyle)((int)lineStyle - 1);
				switch (shape)
				{
                    case ShapeType.Rectangle:
						theGraphics.DrawRectangle(pen, rc);
						break;
                    case ShapeType.RoundRect:
                        // Once twice the radius exceeds the shrunk width or height, the arcs would
                        // overlap, so a plain rectangle is stroked instead.
                        if (((arc * 2) > rc.Width) || ((arc * 2) > rc.Height))
                        {
                            theGraphics.DrawRectangle(pen, rc);
                        }
                        else
                        {
                            DrawRoundRect(theGraphics, rc, arc, null, pen);
                        }
						break;
                    case ShapeType.Ellipse:
						theGraphics.DrawEllipse(pen, rc);
						break;
				}
				rc.Inflate((lWeight) - (lWeight/2), (lWeight) - (lWeight/2));
			}
		}

		/// <summary>
		/// Unlike Draw, this works in the page's own units and hands the whole shape, fill and
		/// outline, to one Page call per style.
		/// </summary>
		void IControlLayout.Render(GraphicsCache cache, Page page, PointF pageOffset, float startPos, float endPos)
		{
			RectangleF clip2 = new RectangleF(controlLocation, controlSize);
			clip2.Offset(pageOffset);

			// Opens the page's record for this control with its offset bounds before any pen or
			// drawing state is set.
			page.ControlInfoBegin(ControlType.Shape, Name, clip2);

			switch (shape)
			{
				case ShapeType.Rectangle:
					page.BackColor = (BackColor);
					page.ForeColor = (LineColor);
					// The style is cast straight across to PenStyles, with no offset of one as in
					// Draw, and the weight is truncated to a short.
					page.PenStyle = (PenStyles)LineStyle;
					page.PenWidth = (short)LineWeight;
					RectangleF inside = RectangleF.Empty;
					inside.Location = Location;
					inside.Size = controlSize;
					inside.Offset(pageOffset);
					// Half the weight, with the weight divided by 144 as in Draw, is taken off
					// each side, so the rectangle's stroke stays inside the bounds.
					float x = LineWeight/144.0f; //!!!dpi
					float y = LineWeight/144.0f; //!!!dpi
					inside.Inflate(-x/2, -y/2);
					page.DrawRect(inside);
					break;
				case ShapeType.RoundRect:
					page.BackColor = (BackColor);
					page.ForeColor = (LineColor);
					page.PenStyle = (PenStyles)LineStyle;
					page.PenWidth = (short)LineWeight;
					// The same 12% of the shorter side that Draw uses, given to the page in page
					// units as both corner radii.
					float arc = 0.12f * Math.Min(controlSize.Width, controlSize.Height);
					page.DrawRoundRect(Location.X + pageOffset.X, Location.Y + pageOffset.Y, 
						controlSize.Width, controlSize.Height, arc, arc);
					break;
				case ShapeType.Ellipse:
					page.BackColor = (BackColor);
					page.ForeColor = (LineColor);
					page.PenStyle = (PenStyles)LineStyle;
					page.PenWidth = (short)LineWeight;
					page.DrawEllipse(Location.X + pageOffset.X, Location.Y + pageOffset.Y, 
						controlSize.Width, controlSize.Height);
					break;
			}
		}
		#endregion
		#region public properties
        /// <summary>
        /// Each of the five property setters repaints and marks the report dirty even when the new
        /// value equals the old one.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(Color), "Transparent")]
        public Color BackColor
        {
            get
            {
                return this.backColor;
            }
            set
            {
                backColor = value;
                RaiseViewChanged();
                MarkDirty(true);
            }
        }
        [DefaultValue(typeof(LineStyle), "Solid")]
        [Category("Appearance")]
        public LineStyle LineStyle
        {
            get
            {
                return this.lineStyle;
            }
            set
            {
                lineStyle = value;
                RaiseViewChanged();
                MarkDirty(true);
            }
        }
        [Category("Appearance")]
        [DefaultValue(typeof(Color), "Black")]
        public Color LineColor
        {
            get
            {
                return this.lineColor;
            }
            set
            {
                lineColor = value;
                RaiseViewChanged();
                MarkDirty(true);
            }
        }
        [DefaultValue(1.0f)]
        [Category("Appearance")]
        public float LineWeight
        {
            get
            {
                return this.lineWeight;
            }
            set
            {
                lineWeight = value;
                RaiseViewChanged();
                MarkDirty(true);
            }
        }
        [DefaultValue(typeof(ShapeType), "Rectangle")]
        [Category("Appearance")]
        public ShapeType Style
        {
            get
            {
                return this.shape;
            }
            set
            {
                shape = value;
                RaiseViewChanged();
                MarkDirty(true);
            }
        }
		#endregion

		#region IPersistControl implementation
        /// <summary>
        /// Writes the type tag, the base control data and the bounds, then only the style
        /// attributes that differ from what ReadXml assumes when they are absent.
        /// </summary>
        bool IPersistControl.WriteXml(XmlElement controlNode)
		{
            ReportFormatHelper.AppendStringAttribute(controlNode, "Type", "AR.Shape");
			WriteXmlNode(controlNode);
            ReportFormatHelper.AppendBoundsAttributes(controlNode, this.controlLocation, this.controlSize);
			// BackColor
			if (this.backColor != Color.White)
			{
                // BackColor is omitted only for White, and BackStyle 1 is added only for a visible
                // color. Transparent writes BackColor with no BackStyle, which ReadXml turns back
                // into Transparent; White writes only BackStyle 1, which keeps ReadXml's White
                // default; Red writes both.
                ReportFormatHelper.AppendIntAttribute(controlNode, "BackColor", ReportFormatHelper.ColorToInt(this.backColor));
			}
            if (backColor != Color.Transparent && backColor != Color.Empty)
            {
                ReportFormatHelper.AppendIntAttribute(controlNode, "BackStyle", 1);
            }
			// LineColor
			if (this.lineColor != Color.Black)
			{
                ReportFormatHelper.AppendIntAttribute(controlNode, "LineColor", ReportFormatHelper.ColorToInt(this.lineColor));
			}
			// LineStyle
			if (this.lineStyle != LineStyle.Solid)
			{
                ReportFormatHelper.AppendIntAttribute(controlNode, "LineStyle", (int)this.lineStyle);
			}
			// LineWeight
			if (this.lineWeight != 1)
			{
                // The weight is stored as text, so fractional weights survive; ReadXml reads it
                // back as a float.
                ReportFormatHelper.AppendStringAttribute(controlNode, "LineWeight", this.lineWeight.ToString());
			}
			// Shape
			if (this.shape != ShapeType.Rectangle)
			{
                ReportFormatHelper.AppendIntAttribute(controlNode, "Shape", (int)this.shape);
			}
			return true;
		}
        bool IPersistControl.ReadXml(XmlNode controlNode)
		{
			// A base read failure returns before any shape field is touched, so the previous
			// values stay.
			if (!ReadXmlNode(controlNode))
			{
				return false;
			}
			// newValue is reused for every attribute; each block reads it only when its own
			// GetAttributeInt reported the attribute present.
			int newValue = 0;
            // BackColor
			backColor = Color.White;
            // Back color starts as White, may be replaced by BackColor, and is then forced to
            // Transparent unless BackStyle is present and equal to 1.
            if (XmlAttributeReader.GetAttributeInt(controlNode, "BackColor", ref newValue))
			{
				backColor = ReportFormatHelper.IntToColor(newValue);
			}
            if (XmlAttributeReader.GetAttributeInt(controlNode, "BackStyle", ref newValue))
			{
					//if chosen Transparent then set color to transparent											
					if (newValue != 1)
					{
						backColor = Color.Transparent;
					}
			}
            else
            {
               backColor = Color.Transparent;
            }
			// LineColor
			lineColor = Color.Black;
            // Each remaining field is reset to its default first, so an attribute missing from the
            // node gives the default rather than the previous value.
            if (XmlAttributeReader.GetAttributeInt(controlNode, "LineColor", ref newValue))
			{
				lineColor = ReportFormatHelper.IntToColor(newValue);
			}
		    // LineStyle
			lineStyle = LineStyle.Solid;
            if (XmlAttributeReader.GetAttributeInt(controlNode, "LineStyle", ref newValue))
			{
				lineStyle = (LineStyle)newValue;
			}
			// LineWeight
			this.lineWeight = 1;
            XmlAttributeReader.ReadFloatAttribute(controlNode, "LineWeight", ref this.lineWeight);
			// Shape
			shape = ShapeType.Rectangle;
            if (XmlAttributeReader.GetAttributeInt(controlNode, "Shape", ref newValue))
			{
                // Stored integers are cast to enums without a range check.
                shape = (ShapeType)newValue;
			}
			return true;
		}
		#endregion

		#region IPersistStream implementation
        void IControlLayout.QuickSave(BinaryWriter binWriter)
		{
			WriteState(binWriter);
			// A shape with all defaults writes just the base state and a zero flag word.
			ShapeFlags dataFlags = 0;
			if (this.lineColor != Color.Black) dataFlags |= ShapeFlags.HasLineColor;
            if (this.lineStyle != LineStyle.Solid) dataFlags |= ShapeFlags.HasLineStyle;
            if (this.lineWeight != 1) dataFlags |= ShapeFlags.HasLineWeight;
            if (this.backColor != Color.Transparent) dataFlags |= ShapeFlags.HasBackColor;
            if (this.shape != ShapeType.Rectangle) dataFlags |= ShapeFlags.HasShape;
			//Write data dataFlags and data fields to stream
			binWriter.Write((uint)dataFlags);
			// Fields follow in a fixed order, line color, line style, weight, back color, shape,
			// and QuickLoad reads them in that same order; colors travel as 32-bit ARGB.
			if ((dataFlags & ShapeFlags.HasLineColor) != 0)
            {
                binWriter.Write(this.lineColor.ToArgb());
            }
            if ((dataFlags & ShapeFlags.HasLineStyle) != 0)
            {
                binWriter.Write((int)this.lineStyle);
            }
			if ((dataFlags & ShapeFlags.HasLineWeight) != 0)
			{
                binWriter.Write(this.lineWeight);
			}
			if ((dataFlags & ShapeFlags.HasBackColor) != 0)
			{
                binWriter.Write(this.backColor.ToArgb());
			}
			if ((dataFlags & ShapeFlags.HasShape) != 0)
			{
                binWriter.Write((int)this.shape);
			}
		}
        void IControlLayout.QuickLoad(BinaryReader binReader)
		{
			// Reads the base state first, mirroring QuickSave, then the flag word, then each
			// flagged field; fields whose bit is clear get their defaults.
			ReadState(binReader);
			//read dataFlags
			ShapeFlags dataFlags = (ShapeFlags)(binReader.ReadUInt32());
			//read datafields based on the dataFlags
            if ((dataFlags & ShapeFlags.HasLineColor) != 0)
            {
                this.lineColor = Color.FromArgb(binReader.ReadInt32());
            }
            else
            {
                this.lineColor = Color.Black;
            }
            if ((dataFlags & ShapeFlags.HasLineStyle) != 0)
			{
                this.lineStyle = (LineStyle)binReader.ReadInt32();
            }
            else
            {
                this.lineStyle = LineStyle.Solid;
            }
			if ((dataFlags & ShapeFlags.HasLineWeight) != 0)
			{
                this.lineWeight = binReader.ReadSingle();
            }
            else
            {
                this.lineWeight = 1;
            }
            if ((dataFlags & ShapeFlags.HasBackColor) != 0)
			{
				backColor = Color.FromArgb(binReader.ReadInt32());
            }
            else
            {
                this.backColor = Color.Transparent;
            }
			if ((dataFlags & ShapeFlags.HasShape) != 0)
			{
				shape = (ShapeType)binReader.ReadInt32();
			}
            else
            {
                this.shape = ShapeType.Rectangle;
            }
		}
		#endregion
    }
}
