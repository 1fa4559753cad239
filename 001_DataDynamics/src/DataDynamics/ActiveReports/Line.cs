/*
 * Models a straight line as two endpoints (x1,y1)-(x2,y2) and keeps them in step with the
 * inherited bounding box. Setting an endpoint runs recalcLocationSize, which rebuilds the box and
 * records whether the line runs right-to-left (lineSlant) or bottom-to-top (lineDirection). Moving
 * or resizing the box runs InternalLocationChanged, which uses those two flags to place the
 * endpoints at the right corners. Draw paints the line with GDI+ in the designer, and Render sends
 * it to a Page. XML and the binary QuickSave/QuickLoad pair save its color, style and weight only
 * when they differ from black, solid and 1.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Design;
using DataDynamics.ActiveReports.InternalC;

namespace DataDynamics.ActiveReports
{

	[DefaultSize(1f,0f),
	DefaultProperty("Name")]
	public sealed partial class Line : ARControl, IPersistControl,IControlLayout
	{
		public Line()
		{
			Size = new SizeF(1f,0f);
		}

		/// <summary>
		/// 1 when x1 lies right of x2; InternalLocationChanged then puts x1 on the box's right
		/// edge.
		/// </summary>
		private int lineSlant = 0;
		/// <summary>
		/// 1 when y1 lies below y2; y1 then goes on the box's bottom edge.
		/// </summary>
		private int lineDirection = 0;

		private float x1, y1, x2, y2;
		private LineStyle lineStyle = LineStyle.Solid;
		private Color lineColor = Color.Black;
		private float lineWeight = 1f;
		private bool anchorBottom = false;

		#region InternalEvent
		/// <summary>
		/// Negative locations are clamped to 0 before the endpoints are rebuilt. For example, with
		/// slant 1, location X 1 and width 1, x2 becomes 1 and x1 becomes 2.
		/// </summary>
		internal override void InternalLocationChanged()
		{
			if (controlLocation.X < 0)
				controlLocation.X = 0;
			if (controlLocation.Y < 0)
				controlLocation.Y = 0;
			if (lineSlant == 0)
			{
				x1 = controlLocation.X;
				x2 = controlLocation.X + controlSize.Width;
			}
			else
			{
				x2 = controlLocation.X;
				x1 = controlLocation.X + controlSize.Width;
			}
			if (lineDirection == 0)
			{
				y1 = controlLocation.Y;
				y2 = controlLocation.Y + controlSize.Height;
			}
			else
			{
				y2 = controlLocation.Y;
				y1 = controlLocation.Y + controlSize.Height;
			}
		}

		/// <summary>
		/// The bounding box from the two endpoints, with the slant and direction that
		/// InternalLocationChanged uses to give the endpoints back.
		/// </summary>
		private void recalcLocationSize()
		{
			// With x1 = 2 and x2 = 1 this gives slant 1, location X 1 and width 1, so
			// InternalLocationChanged gets the same endpoints back.
			lineSlant = x1 > x2 ? 1 : 0;
			lineDirection = y1 > y2 ? 1 : 0;
			controlLocation = new PointF(Math.Min(x1, x2), Math.Min(y1, y2));
			controlSize = new SizeF(Math.Abs(x2 - x1), Math.Abs(y2 - y1));
		}

		internal override void InternalSizeChanged()
		{
			// A size change moves the far corner, so the endpoints are rebuilt through the
			// location path.
			NotifyLocationChanged();
		}
		#endregion
		#region Layout
		#region Appearance
		[DefaultValue(typeof(LineStyle),"Solid"),
		Category("Appearance")]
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

		[Category("Appearance"),
		DefaultValue(typeof(Color),"Black")]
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

		[Category("Appearance"),
		DefaultValue(false)]
		public bool AnchorBottom
		{
			get {return anchorBottom;}
			// Only marks the control dirty; the view is not notified.
			set 
			{
				anchorBottom = value; 
                MarkDirty(true);
			}
		}
		#endregion

		#region Layout
		[Category("Layout")]
		public float X1
		{
			get { return x1; } 
			set 
			{
				// Each endpoint setter clamps negatives to 0, then rebuilds the bounding box
				// before raising the change with the old and new value.
				if (value < 0)
					value = 0;
				float old = x1;
				x1 = value; recalcLocationSize();
				RaisePropertyChanged("X1", old, x1);
            }
		}
		[Category("Layout")]
		public float Y1
		{
			get { return y1; } 
			set 
			{
				if (value < 0)
					value = 0;
				float old = y1;
				y1 = value; recalcLocationSize();
				RaisePropertyChanged("Y1", old, y1);
            }
		}
		[Category("Layout")]
		public float X2
		{
			get { return x2; } 
			set 
			{
				if (value < 0)
					value = 0;
				float old = x2;
				x2 = value; recalcLocationSize();
				RaisePropertyChanged("X2", old, x2);
            }
		}
		[Category("Layout")]
		public float Y2
		{
			get { return y2; } 
			set 
			{
				if (value < 0)
					value = 0;
				float old = y2;
				y2 = value; recalcLocationSize();
				RaisePropertyChanged("Y2", old, y2);
            }
		}
		#endregion
		#endregion

		#region Rendering

		#region DrawAPI
		void IControlLayout.Draw(IARControlSite controlSite, GraphicsCache cache, PointF offsetP)
		{
			// This rectangle carries the two endpoints: X and Y hold the first, Width and Height
			// the second. DrawLine reads it the same way after the device conversion.
			RectangleF bounds = new RectangleF(X1 + offsetP.X,Y1 + offsetP.Y,X2 + offsetP.X, Y2 + offsetP.Y);

			bounds = controlSite.ToDeviceF(bounds);

			// The pen width scales with the device DPI. A weight of 1 at 96 dpi gives about 0.67
			// pixels.
			Pen p = new Pen(lineColor,lineWeight*cache.DpiY/144f)	;

			// A transparent line draws nothing, but the pen is still disposed.
			if (this.LineStyle !=  LineStyle.Transparent) 
			{
				// LineStyle values are offset by one from DashStyle because Transparent takes the first
				// slot.
				p.DashStyle = (System.Drawing.Drawing2D.DashStyle)(this.LineStyle - 1);
				cache.Graphics.DrawLine(p, bounds.X, bounds.Y, bounds.Width, bounds.Height);
			}
			p.Dispose();
		}
		#endregion

		#region RenderAPI
		void IControlLayout.Render(GraphicsCache cache, Page page, PointF pageOffset, float startPos, float endPos)
		{
			// As in Draw, Width and Height hold the second endpoint, offset by the page origin.
			RectangleF info = RectangleF.Empty;
			info.X = pageOffset.X + x1;
			info.Y = pageOffset.Y + y1;
			info.Width = pageOffset.X + x2;
			info.Height = pageOffset.Y + y2;
			page.ControlInfoBegin(ControlType.ARLine, Name, info);

			if (this.LineStyle !=  LineStyle.Transparent) 
			{
				page.ForeColor = LineColor;
                // Unlike Draw, the style value is cast straight across with no offset.
                page.PenStyle = (PenStyles)LineStyle;
                // The weight is truncated to a whole number, so 1.5 becomes 1.
                page.PenWidth = (short)lineWeight;
				page.DrawLine(pageOffset.X + X1, pageOffset.Y + Y1, pageOffset.X + X2 ,pageOffset.Y + Y2);
			}
		}
		#endregion

		#endregion
		#region Xml
		bool IPersistControl.WriteXml(XmlElement controlNode)
		{
			ReportFormatHelper.AppendStringAttribute(controlNode, "Type", "AR.Line");
			WriteXmlNode(controlNode);

			// Endpoints are written multiplied by 1440 and formatted with the invariant culture,
			// so 0.5 is stored as "720".
			float tx1 = x1 * 1440;
			float ty1 = y1 * 1440;
			float tx2 = x2 * 1440;
			float ty2 = y2 * 1440;

			ReportFormatHelper.AppendStringAttribute(controlNode, "X1", tx1.ToString(CultureInfo.InvariantCulture));
			ReportFormatHelper.AppendStringAttribute(controlNode, "Y1", ty1.ToString(CultureInfo.InvariantCulture));
			ReportFormatHelper.AppendStringAttribute(controlNode, "X2", tx2.ToString(CultureInfo.InvariantCulture));
			ReportFormatHelper.AppendStringAttribute(controlNode, "Y2", ty2.ToString(CultureInfo.InvariantCulture));

			if (lineColor != Color.Black)
				ReportFormatHelper.AppendIntAttribute(controlNode, "LineColor", ReportFormatHelper.ColorToInt(lineColor));
			if (lineStyle != LineStyle.Solid)
				ReportFormatHelper.AppendIntAttribute(controlNode, "LineStyle", (int)lineStyle);
			// Weight is written only when it is not 1, and it uses ToString with no culture
			// argument.
			if (lineWeight != 1)
				ReportFormatHelper.AppendStringAttribute(controlNode, "LineWeight", lineWeight.ToString());
			if (anchorBottom)
				ReportFormatHelper.AppendBoolAttribute(controlNode, "ANCHORB", true);
			return true;
		}

		bool IPersistControl.ReadXml(XmlNode controlNode)
		{
			if (!ReadXmlNode(controlNode)) return false;

			// The endpoints are taken from the location and size fields filled by ReadXmlNode.
			// Then the bounding box, slant and direction are rebuilt from them.
			x1 = controlLocation.X;
			y1 = controlLocation.Y;
			x2 = controlSize.Width;
			y2 = controlSize.Height;
			this.recalcLocationSize();

			int lineColorInner = 0;
			this.lineColor = Color.Black;
			if (XmlAttributeReader.ReadIntAttribute(controlNode, "LineColor", ref lineColorInner))
			{
				lineColor = ReportFormatHelper.IntToColor(lineColorInner);
			}

			this.lineStyle = LineStyle.Solid;
			// The same temporary integer is reused here, and the style stays Solid when the
			// attribute is absent.
			if (XmlAttributeReader.ReadIntAttribute(controlNode, "LineStyle", ref lineColorInner))
				lineStyle = (LineStyle)lineColorInner;
			this.lineWeight = 1;
			XmlAttributeReader.ReadFloatAttribute(controlNode, "LineWeight", ref this.lineWeight);
			this.anchorBottom = false;
			XmlAttributeReader.ReadBoolAttribute(controlNode, "ANCHORB", ref anchorBottom);
			return true;
		}
		#endregion

		#region Serilization
		/// <summary>
		/// The write order is x1, x2, y1, y2, then the visibility flag, the tag text and a flags
		/// word, followed by only the flagged values in the order color, style, weight. QuickLoad
		/// must read in exactly this order.
		/// </summary>
		void IControlLayout.QuickSave(BinaryWriter binWriter)
		{
			binWriter.Write(x1);
			binWriter.Write(x2);
			binWriter.Write(y1);
			binWriter.Write(y2);

			binWriter.Write(isVisible);
			// A null Tag is saved as an empty string, so it loads back as "" rather than null.
			if (this.Tag == null)
				binWriter.Write("");
			else
				binWriter.Write(Tag.ToString());

			#region  reduce size
			uint flags=0;
			if(this.lineColor!=Color.Black)
				flags|=(uint)LineFlags.HasLineColor;

			if(this.lineStyle!= LineStyle.Solid)
				flags|=(uint)LineFlags.HasLineStyle;

			if(this.lineWeight!=1)
				flags|=(uint)LineFlags.HasLineWeight	;

			binWriter.Write(flags);
			if((flags & (uint)LineFlags.HasLineColor)!=0)
				binWriter.Write(lineColor.ToArgb());
			if((flags & (uint)LineFlags.HasLineStyle)!=0)
				binWriter.Write((int)lineStyle);
			if((flags & (uint)LineFlags.HasLineWeight)!=0)
				binWriter.Write(lineWeight);
			#endregion

		}

		void IControlLayout.QuickLoad(BinaryReader binReader)
		{
			x1 = binReader.ReadSingle();
			x2 = binReader.ReadSingle();
			y1 = binReader.ReadSingle();
			y2 = binReader.ReadSingle();
			// The bounding box and slant/direction flags are rebuilt right after the endpoints are
			// read, before any other field.
			recalcLocationSize();

			isVisible = binReader.ReadBoolean() ;
			this.Tag = binReader.ReadString();

			// reduce size
			uint flags = binReader.ReadUInt32();

			// Each value without a flag is reset to its default: black, Solid or 1.
			if((flags & (uint)LineFlags.HasLineColor)!=0)
				this.lineColor = Color.FromArgb(binReader.ReadInt32());
			else
				this.lineColor = Color.Black;

			if((flags & (uint)LineFlags.HasLineStyle)!=0)
				this.lineStyle =  (LineStyle)binReader.ReadInt32(); 
			else
				this.lineStyle = LineStyle.Solid;

			if((flags & (uint)LineFlags.HasLineWeight)!=0)
				lineWeight = binReader.ReadSingle();
			else
				lineWeight = 1;
		}
		#endregion

		/// <summary>
		/// Flag bits for the binary record, kept separate from the Label flags.
		/// </summary>
		private enum LineFlags : uint
		{
			HasLineColor = 16,
			HasLineStyle = 32,
			HasLineWeight = 64,
		}
	}	
}
