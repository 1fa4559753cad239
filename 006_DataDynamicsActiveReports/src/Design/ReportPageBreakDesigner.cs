/*
 * Design-time behaviour for a page break, a thin bar sized to the report's print width whose X
 * position Drag never changes. OnSetComponentDefaults caches the root ActiveReport3 and gives a
 * new break full print width and a 3-pixel height. While that report is cached, BoundsInches
 * resets the width to PrintWidth on every read. GetHitTest stores the zoom in the inherited
 * zoomFactor and reports any point inside the bar as Body_Middle, which GetCursor, Drag and
 * DrawDragFeedback treat as a vertical move. Bounds go from the component's Bounds descriptor in
 * inches to zoomed inches, then to pixels, and back the same way.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections;
using DataDynamics.ActiveReports;

namespace DataDynamics.ActiveReports.Design
{
	public class ReportPageBreakDesigner : ReportControlDesigner
	{
		#region constructors

		public ReportPageBreakDesigner() { }

		#endregion

		#region events

		/// <summary>
		/// Needs a designer host whose root component is an ActiveReport3; otherwise a null is
		/// dereferenced and NullReferenceException is thrown.
		/// </summary>
		public override void OnSetComponentDefaults()
		{
			base.OnSetComponentDefaults();

			// Set the size
			RectangleF r = this.BoundsPixel;

			// X is pinned to the left edge and the width set to PrintWidth in pixels; for example,
			// PrintWidth 6.5 at DpiX 96 gives 624.
			r.X = 0;
			IDesignerHost DesignerHost = GetService(typeof(IDesignerHost)) as IDesignerHost;
			m_report = DesignerHost.RootComponent as ActiveReport3;
			r.Width = m_report.PrintWidth * Resources.DesignerSettings.DpiX;
			r.Height = PageBreakHeightPixel;
			BoundsPixel = r;
		}

		#endregion

		#region properties

		/// <summary>
		/// Property that provides strongly typed access to the component associated with the designer.
		/// </summary>
		public PageBreak PageBreak
		{
			get { return this.Component as PageBreak; }
		}
		#endregion

		#region helpers

		/// <summary>
		/// Pixels are BoundsInches times DPI. The setter divides by DPI and hands the rest to
		/// BoundsInches, which removes the zoom. Round trip: X of 1 inch at zoom 2 and DpiX 96
		/// reads as 192, and writing 192 stores 1 inch again.
		/// </summary>
		private RectangleF BoundsPixel
		{
			get
			{
				RectangleF b = BoundsInches;
				b.X = b.X * Resources.DesignerSettings.DpiX;
				b.Y = b.Y * Resources.DesignerSettings.DpiY;
				b.Width = b.Width * Resources.DesignerSettings.DpiX;
				b.Height = b.Height * Resources.DesignerSettings.DpiY;
				return b;
			}
			set
			{
				value.X = value.X / Resources.DesignerSettings.DpiX;
				value.Y = value.Y / Resources.DesignerSettings.DpiY;
				value.Width = value.Width / Resources.DesignerSettings.DpiX;
				value.Height = value.Height / Resources.DesignerSettings.DpiY;
				this.BoundsInches = value;
			}
		}

		private RectangleF BoundsInches
		{
			get
			{
				PropertyDescriptor propDesc = TypeDescriptor.GetProperties(this.Component)["Bounds"];
				RectangleF b = (RectangleF)propDesc.GetValue(this.Component);
				b.X *= zoomFactor;
				b.Y *= zoomFactor;
				// m_report is assigned only in OnSetComponentDefaults; until then the stored width
				// is used as it is.
				if (m_report != null)
				{
					if (b.Width != m_report.PrintWidth)
						b.Width = m_report.PrintWidth;
				}
				b.Width *= zoomFactor;
				b.Height *= zoomFactor;
				return b;
			}
			set
			{
				value.X /= zoomFactor;
				value.Y /= zoomFactor;
				value.Width /= zoomFactor;
				value.Height /= zoomFactor;
				PropertyDescriptor propDesc = TypeDescriptor.GetProperties(this.Component)["Bounds"];
				propDesc.SetValue(this.Component, value);
			}
		}
		#endregion

		#region helper methods

		/// <summary>
		/// Moves edges by the delta according to the handle and keeps width and height at 3 or
		/// more; Body_Middle shifts X and Y without resizing.
		/// </summary>
		private RectangleF AdjustBounds(ZoomStep hitTestPoint, RectangleF bounds, float x, float y, out bool adjusted)
		{
			adjusted = false;
			if (hitTestPoint == ZoomStep.Top_Left
				|| hitTestPoint == ZoomStep.Middle_Left
				|| hitTestPoint == ZoomStep.Bottom_Left
				|| hitTestPoint == ZoomStep.Body_Middle)
			{
				// left sizing
				adjusted = true;
				bounds.X = bounds.X + x;
			}
			if (hitTestPoint == ZoomStep.Top_Left
				|| hitTestPoint == ZoomStep.Top_Middle
				|| hitTestPoint == ZoomStep.Top_Right
				|| hitTestPoint == ZoomStep.Body_Middle)
			{
				// top sizing
				adjusted = true;
				bounds.Y = bounds.Y + y;
			}
			if (hitTestPoint == ZoomStep.Top_Left
				|| hitTestPoint == ZoomStep.Middle_Left
				|| hitTestPoint == ZoomStep.Bottom_Left)
			{
				adjusted = true;
				bounds.Width = bounds.Width - x;
			}
			if (hitTestPoint == ZoomStep.Top_Right
				|| hitTestPoint == ZoomStep.Middle_Right
				|| hitTestPoint == ZoomStep.Bottom_Right)
			{
				adjusted = true;
				bounds.Width = bounds.Width + x;
			}
			if (hitTestPoint == ZoomStep.Top_Left
				|| hitTestPoint == ZoomStep.Top_Middle
				|| hitTestPoint == ZoomStep.Top_Right)
			{
				adjusted = true;
				bounds.Height = bounds.Height - y;
			}
			if (hitTestPoint == ZoomStep.Bottom_Left
				|| hitTestPoint == ZoomStep.Bottom_Middle
				|| hitTestPoint == ZoomStep.Bottom_Right)
			{
				adjusted = true;
				bounds.Height = bounds.Height + y;
			}

			bounds.Width = Math.Max(bounds.Width, 3F);
			bounds.Height = Math.Max(bounds.Height, 3F);
			return bounds;
		}
		#endregion

		#region designer methods

		/// <summary>
		/// Only moving is offered: any point inside the zoomed pixel bounds is Body_Middle, and
		/// edge handles are never reported here.
		/// </summary>
		internal override ZoomStep GetHitTest(int x, int y, float zoomVal)
		{
			zoomFactor = zoomVal;
			if (!BoundsPixel.Contains(x, y))
				return ZoomStep.None;
			else
				return ZoomStep.Body_Middle;
		}

		/// <summary>
		/// Vertical-only edge adjustment: X and Width are never changed by the delta. With snapping
		/// on, the rectangle passes through GetSnapToGridUpdatedRect with adjustSize for both
		/// flags, then width and height are held at 3 or more.
		/// </summary>
		private RectangleF AdjustSize(ZoomStep hitTestPoint, RectangleF bounds, float x, float y, bool adjustSize, out bool adjusted)
		{
			adjusted = false;
			if (hitTestPoint == ZoomStep.Top_Left
				|| hitTestPoint == ZoomStep.Top_Middle
				|| hitTestPoint == ZoomStep.Top_Right
				|| hitTestPoint == ZoomStep.Body_Middle)
			{
				// top sizing
				adjusted = true;
				bounds.Y = bounds.Y + y;
			}
			if (hitTestPoint == ZoomStep.Top_Left
				|| hitTestPoint == ZoomStep.Top_Middle
				|| hitTestPoint == ZoomStep.Top_Right)
			{
				adjusted = true;
				bounds.Height = bounds.Height - y;
			}
			if (hitTestPoint == ZoomStep.Bottom_Left
				|| hitTestPoint == ZoomStep.Bottom_Middle
				|| hitTestPoint == ZoomStep.Bottom_Right)
			{
				adjusted = true;
				bounds.Height = bounds.Height + y;
			}

			if (Resources.DesignerSettings.SnapToGrid)
			{
				bounds = GetSnapToGridUpdatedRect(bounds, adjustSize, adjustSize);
			}

			bounds.Width = Math.Max(bounds.Width, 3F);
			bounds.Height = Math.Max(bounds.Height, 3F);
			return bounds;
		}

		/// <summary>
		/// Draw adornments onto the component (in this case grab handles).
		/// </summary>
		/// <param name="g">graphics for drawing</param>
		/// <param name="primary">true = primary offers feedback that this control was last selected</param>
		public override void DrawAdornments(Graphics g, bool primary, Color backColor)
		{
			// Handles sit on the left and right ends of the top edge, centred by the -h offset.
			int h = HandleSize.Width / 2;
			RectangleF b = this.BoundsPixel;
			PointF startPoint = new PointF(b.X, b.Y);
			PointF endPoint = new PointF(b.Right, b.Y);
			Rectangle grab1 = new Rectangle(Point.Round(startPoint), HandleSize);
			Rectangle grab2 = new Rectangle(Point.Round(endPoint), HandleSize);
			grab1.Offset(-h, -h);
			grab2.Offset(-h, -h);
			ControlPaint.DrawGrabHandle(g, grab1, primary, true);
			ControlPaint.DrawGrabHandle(g, grab2, primary, true);
		}

		internal override Cursor GetCursor(ZoomStep hitTestPoints)
		{
			if (hitTestPoints == ZoomStep.Body_Middle) return Cursors.SizeAll;
			else return Cursors.Default;
		}

		/// <summary>
		/// Applies a vertical drag delta in zoomed pixels. X is saved and restored around
		/// AdjustSize so the bar cannot shift sideways, then X and Y are clamped at 0. Example:
		/// Y=50 with y=7 gives 57 before snapping, and y=-80 gives 0. Only Body_Middle writes are
		/// wrapped in a designer transaction; other matched hit points write the bounds directly.
		/// If AdjustSize matched nothing, nothing is written.
		/// </summary>
		internal override void Drag(ZoomStep hitTestPoint, float x, float y, bool onePixel)
		{
			RectangleF bounds = this.BoundsPixel;
			bool adjusted;
			float origX = bounds.X;
			bounds = this.AdjustSize(hitTestPoint, bounds, x, y, !onePixel, out adjusted);
			bounds.X = origX;
			if (adjusted)
			{
				bounds.X = Math.Max(bounds.X, 0);
				bounds.Y = Math.Max(bounds.Y, 0);
				if (hitTestPoint == ZoomStep.Body_Middle)
				{
					IDesignerHost dh = GetService(typeof(IDesignerHost)) as IDesignerHost;
					DesignerTransaction dt = dh.CreateTransaction("Move " + Component.Site.Name);
					// Disposing without Commit cancels the transaction, so a failed write leaves
					// no partial undo step.
					using (dt)
					{
						BoundsPixel = bounds;
						dt.Commit();
					}
				}
				else
				{
					this.BoundsPixel = bounds;
				}
			}

		}

		/// <summary>
		/// The preview is a reversible horizontal line along the top edge, shifted by mouseOffset.Y
		/// only and not snapped. It is drawn only for Body_Middle, and drawing it again in the same
		/// place erases it.
		/// </summary>
		internal override void DrawDragFeedback(ZoomStep hitTestPoints, Color backColor, PointF screenOffset, PointF mouseOffset)
		{
			RectangleF b = this.BoundsPixel;
			PointF startPoint = new PointF(b.X, b.Y);
			PointF endPoint = new PointF(b.Right, b.Y);
			startPoint.X += screenOffset.X;
			startPoint.Y += screenOffset.Y;
			endPoint.X += screenOffset.X;
			endPoint.Y += screenOffset.Y;

			bool change = false;

			if (hitTestPoints == ZoomStep.Body_Middle)
			{
				startPoint.Y += mouseOffset.Y;
				endPoint.Y += mouseOffset.Y;
				change = true;
			}

			if (change)
			{
				ControlPaint.DrawReversibleLine(Point.Round(startPoint), Point.Round(endPoint), backColor);
			}
		}

		/// <summary>
		/// Replaces Size with a descriptor on this designer that is hidden from the property grid
		/// but still serialized and keeps the original Category and Description. Reads and writes
		/// go through the private Size property below.
		/// </summary>
		protected override void PreFilterProperties(IDictionary properties)
		{
			base.PreFilterProperties(properties);
			Attribute category = null;
			Attribute description = null;
			if (properties.Contains("Size"))
			{
				foreach (Attribute attr in ((PropertyDescriptor)properties["Size"]).Attributes)
				{
					if (attr is CategoryAttribute)
						category = attr;
					if (attr is DescriptionAttribute)
						description = attr;
				}
				properties.Remove("Size");
				properties["Size"] = (PropertyDescriptor)TypeDescriptor.CreateProperty(typeof(ReportPageBreakDesigner),
					"Size", typeof(SizeF), new Attribute[] {
    BrowsableAttribute.No,
    new TypeConverterAttribute(typeof(SizeFConverter)),
    new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
    (Attribute)description, category });
			}
		}

		#endregion

		/// <summary>
		/// Forwards to Control.Size and serves as the target of the descriptor built in
		/// PreFilterProperties.
		/// </summary>
		private SizeF Size
		{
			get { return Control.Size; }
			set { Control.Size = value; }
		}

		/// <summary>
		/// Starting height in screen pixels; it is divided by DPI and zoom when stored.
		/// </summary>
		private const int PageBreakHeightPixel = 3;
		/// <summary>
		/// Root report cached by OnSetComponentDefaults; while it is null, BoundsInches does not
		/// reset the width.
		/// </summary>
		private ActiveReport3 m_report = null;
	}
}
