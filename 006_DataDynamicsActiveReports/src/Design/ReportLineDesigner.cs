/*
 * Design-time behaviour for a report line defined by two endpoints (X1,Y1) and (X2,Y2), which the
 * code treats as inches by multiplying them by DPI to get pixels. GetHitTest stores the current
 * zoom in the inherited zoomFactor, and BoundsInPixel, DrawAdornments, DrawDragFeedback and Drag
 * all read it, so a hit test at the current zoom has to come before them. Hit testing and drawing
 * place the endpoints in zoomed pixels. Drag works the other way: it turns the mouse delta into
 * unzoomed pixels, may snap it to the grid, converts it to inches and writes the endpoints through
 * property descriptors inside one designer transaction. PreFilterProperties sends the four
 * endpoint properties to private forwarding properties on the designer.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Collections;


namespace DataDynamics.ActiveReports.Design
{
	public class ReportLineDesigner : ReportControlDesigner
	{
		#region constructors

		public ReportLineDesigner() { }

		#endregion

		#region properties

		public Line Line
		{
			get { return this.Component as Line; }
		}

		/// <summary>
		/// Endpoint box in zoomed screen pixels: BoundsInInches, which already includes zoomFactor,
		/// times DpiX and DpiY. The setter divides by DPI only and writes the result through the
		/// component's Bounds property descriptor.
		/// </summary>
		private RectangleF BoundsInPixel
		{
			get
			{
				RectangleF b = BoundsInInches;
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
				PropertyDescriptor propDesc = TypeDescriptor.GetProperties(this.Component)["Bounds"];
				propDesc.SetValue(this.Component, value);
			}
		}

		/// <summary>
		/// Turns the two endpoints into a rectangle that is the same whichever end comes first,
		/// then scales it by zoomFactor. Example: X1=2, X2=1, Y1=0.5, Y2=1.5 at zoom 2 gives X=2,
		/// Y=1, Width=2, Height=2. A horizontal or vertical line gives zero height or width.
		/// </summary>
		private RectangleF BoundsInInches
		{
			get
			{

				RectangleF bounds = new RectangleF();
				bounds.X = Math.Min(this.Line.X1, this.Line.X2);
				bounds.Y = Math.Min(this.Line.Y1, this.Line.Y2);
				bounds.Width = Math.Abs(this.Line.X2 - this.Line.X1);
				bounds.Height = Math.Abs(this.Line.Y2 - this.Line.Y1);
				bounds.X *= zoomFactor;
				bounds.Y *= zoomFactor;
				bounds.Width *= zoomFactor;
				bounds.Height *= zoomFactor;
				return bounds;
			}
			set
			{
				PropertyDescriptor propDesc = TypeDescriptor.GetProperties(this.Component)["Bounds"];
				propDesc.SetValue(this.Component, value);
			}
		}
		#endregion

		#region helper methods

		/// <summary>
		/// Moves the edges of bounds by the drag delta according to the grabbed handle. Body_Middle
		/// shifts X and Y only. Left and top handles move that edge and shrink the size by the same
		/// amount, so the opposite edge stays put. Right and bottom handles grow the size. Example:
		/// (10,10,50,30) with Top_Left, x=5, y=-4 gives (15,6,45,34). adjusted reports whether any
		/// branch matched, and Line_Start and Line_End match none.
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

			// Width and height never drop below MinimumLineSize, even for a pure move: a 5-wide
			// box comes back 20 wide.
			bounds.Width = Math.Max(bounds.Width, MinimumLineSize);
			bounds.Height = Math.Max(bounds.Height, MinimumLineSize);
			return bounds;
		}

		#endregion

		#region designer methods

		/// <summary>
		/// Returns None outside the line's tolerance band, Line_Start or Line_End over an endpoint
		/// handle, and Body_Middle anywhere else on the line.
		/// </summary>
		internal override ZoomStep GetHitTest(int x, int y, float zoomVal)
		{
			// Other members read this shared zoomFactor, so this call sets the zoom that later
			// drawing and dragging use.
			zoomFactor = zoomVal;
			PointF start = new PointF(this.Line.X1 * Resources.DesignerSettings.DpiX * zoomFactor,
			this.Line.Y1 * Resources.DesignerSettings.DpiY * zoomFactor);
			PointF end = new PointF(this.Line.X2 * Resources.DesignerSettings.DpiX * zoomFactor,
			this.Line.Y2 * Resources.DesignerSettings.DpiY * zoomFactor);
			RectangleF bounds = BoundsInPixel;
			// Inflate grows each side by HandleSize, which gives a horizontal or vertical line
			// (zero height or width) a clickable box; this rejects far points cheaply before the
			// distance test.
			bounds.Inflate(HandleSize);
			if (!bounds.Contains(x, y))
				return ZoomStep.None;
			// A vertical line has no finite slope, so only the horizontal distance to it is
			// tested.
			if (end.X == start.X)
			{
				if (Math.Abs(x - end.X) > HandleSize.Width)
					return ZoomStep.None;
			}
			else
			{
				// Checks the perpendicular distance from the line y = m*x + b. For start (0,0) and end
				// (100,50), m=0.5; a click at x=40 expects y=20, so y=23 hits when
				// HandleSize.Width is at least 3.
				float m = (end.Y - start.Y) / (end.X - start.X);
				// The intercept is cut to an integer, so the measured distance can be off by up to
				// one pixel.
				int b = (int)(start.Y - m * start.X);
				if (Math.Abs(m * x + b - y) / Math.Sqrt(1 + m * m) > HandleSize.Width)
					return ZoomStep.None;
			}
			// Determine whether a grab handle has been hit
			int h = HandleSize.Width / 2;
			// Each handle is a HandleSize square centred on its endpoint by the -h offset. The
			// start handle is tested first, so when both ends overlap the start wins.
			Rectangle grab1 = new Rectangle(Point.Round(start), HandleSize);
			grab1.Offset(-h, -h);
			if (grab1.Contains(x, y)) return ZoomStep.Line_Start;
			Rectangle grab2 = new Rectangle(Point.Round(end), HandleSize);
			grab2.Offset(-h, -h);
			if (grab2.Contains(x, y)) return ZoomStep.Line_End;

			// Inside the band but off both handles means the whole line is grabbed for a move.
			return ZoomStep.Body_Middle;
		}

		/// <summary>
		/// Draws both endpoint handles at the zoom last stored by GetHitTest, centred exactly as
		/// the hit-test squares are, so the drawn and clickable handles line up.
		/// </summary>
		public override void DrawAdornments(Graphics g, bool primary, Color backColor)
		{
			int h = HandleSize.Width / 2;
			PointF start = new PointF(this.Line.X1 * Resources.DesignerSettings.DpiX * zoomFactor,
			this.Line.Y1 * Resources.DesignerSettings.DpiY * zoomFactor);
			PointF end = new PointF(this.Line.X2 * Resources.DesignerSettings.DpiX * zoomFactor,
			this.Line.Y2 * Resources.DesignerSettings.DpiY * zoomFactor);
			Rectangle grab1 = new Rectangle(Point.Round(start), HandleSize);
			Rectangle grab2 = new Rectangle(Point.Round(end), HandleSize);
			grab1.Offset(-h, -h);
			grab2.Offset(-h, -h);

			ControlPaint.DrawGrabHandle(g, grab1, primary, true);
			ControlPaint.DrawGrabHandle(g, grab2, primary, true);
		}

		internal override Cursor GetCursor(ZoomStep hitTestPoints)
		{
			if (hitTestPoints == ZoomStep.Body_Middle) return Cursors.SizeAll;
			else if (hitTestPoints == ZoomStep.Line_Start) return Cursors.Cross;
			else if (hitTestPoints == ZoomStep.Line_End) return Cursors.Cross;
			else return Cursors.Default;
		}

		/// <summary>
		/// Applies a mouse delta x, y in zoomed pixels as one undoable designer transaction.
		/// Body_Middle moves both endpoints by the same amount; Line_Start or Line_End moves one.
		/// With no designer host, or for any other hit point, nothing changes.
		/// </summary>
		internal override void Drag(ZoomStep hitTestPoint, float x, float y, bool onePixel)
		{
			DesignerTransaction dt = null;
			IDesignerHost dh = GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (dh != null)
			{
				// Middle_Right drags the end point and Middle_Left the start point, so the generic
				// side handles resize the line instead of being ignored.
				if (hitTestPoint == ZoomStep.Middle_Right) hitTestPoint = ZoomStep.Line_End;
				if (hitTestPoint == ZoomStep.Middle_Left) hitTestPoint = ZoomStep.Line_Start;
				if (hitTestPoint == ZoomStep.Line_Start || hitTestPoint == ZoomStep.Line_End)
					dt = dh.CreateTransaction("Resize " + Component.Site.Name);
				else if (hitTestPoint == ZoomStep.Body_Middle)
					dt = dh.CreateTransaction("Move " + Component.Site.Name);
			}
			if (dt == null)
				return;
			// Disposing a DesignerTransaction that was never committed cancels it, so an exception
			// before Commit rolls back any endpoint already written.
			using (dt)
			{
				// Resize
				if (hitTestPoint == ZoomStep.Line_Start
				|| hitTestPoint == ZoomStep.Body_Middle)
				{
					PointF curPoint = PointF.Empty;
					// Endpoints are read and written through property descriptors inside the open
					// transaction. A missing descriptor leaves that coordinate at 0 and unwritten.
					PropertyDescriptor pPoint1X = TypeDescriptor.GetProperties(this.Component)["X1"];
					PropertyDescriptor pPoint1Y = TypeDescriptor.GetProperties(this.Component)["Y1"];
					if (pPoint1X != null)
						curPoint.X = (float)(pPoint1X.GetValue(this.Component));
					if (pPoint1Y != null)
						curPoint.Y = (float)(pPoint1Y.GetValue(this.Component));

					// Works in unzoomed pixels. The delta is divided by zoomFactor, so a 10-pixel
					// drag at zoom 2 moves the point 5 pixels.
					curPoint = Resources.DesignerSettings.PointToPixels(curPoint);
					curPoint.X += x / zoomFactor;
					curPoint.Y += y / zoomFactor;
					// Snapping is skipped for onePixel moves, because rounding to the grid would
					// pull a one-pixel nudge back to the same grid point.
					if (Resources.DesignerSettings.SnapToGrid && !onePixel)
					{
						curPoint = GetSnapToGridUpdated(curPoint.X, curPoint.Y);
					}

					curPoint = Resources.DesignerSettings.PointToInches(curPoint);
					if (pPoint1X != null) pPoint1X.SetValue(this.Component, curPoint.X);
					if (pPoint1Y != null) pPoint1Y.SetValue(this.Component, curPoint.Y);

				}
				// Same steps for the end point. Body_Middle runs both blocks, so the line keeps
				// its length and angle unless snapping moves the two ends differently.
				if (hitTestPoint == ZoomStep.Line_End
				|| hitTestPoint == ZoomStep.Body_Middle)
				{
					PointF curPoint = new PointF();
					PropertyDescriptor pPoint2X = TypeDescriptor.GetProperties(this.Component)["X2"];
					PropertyDescriptor pPoint2Y = TypeDescriptor.GetProperties(this.Component)["Y2"];
					if (pPoint2X != null)
						curPoint.X = (float)(pPoint2X.GetValue(this.Component));
					if (pPoint2Y != null)
						curPoint.Y = (float)(pPoint2Y.GetValue(this.Component));

					curPoint = Resources.DesignerSettings.PointToPixels(curPoint);
					// Same quotient as for the start point, but computed in decimal; a zero
					// zoomFactor throws DivideByZeroException here.
					curPoint.X += Convert.ToSingle((Convert.ToDecimal(x) / Convert.ToDecimal(zoomFactor)));
					curPoint.Y += Convert.ToSingle((Convert.ToDecimal(y) / Convert.ToDecimal(zoomFactor)));
					if (Resources.DesignerSettings.SnapToGrid && !onePixel)
					{
						curPoint = GetSnapToGridUpdated(curPoint.X, curPoint.Y);
					}

					curPoint = Resources.DesignerSettings.PointToInches(curPoint);
					if (pPoint2X != null) pPoint2X.SetValue(this.Component, curPoint.X);
					if (pPoint2Y != null) pPoint2Y.SetValue(this.Component, curPoint.Y);
				}
				// Commit makes both endpoint edits a single undo step named Resize or Move.
				dt.Commit();
			}
		}

		#region Snap To Grid Updated

		/// <summary>
		/// Update Point On Snap To Grid
		/// </summary>
		public virtual PointF GetSnapToGridUpdated(float xIn, float yIn)
		{
			PointF newPnts = new PointF(xIn, yIn);
			float _xIn = xIn;
			float _yIn = yIn;
			SizeF _Val = new SizeF(Resources.DesignerSettings.GridSpacingX, Resources.DesignerSettings.GridSpacingY);
			// Adding half a grid cell, with the coordinate's sign, before the int cast (which cuts
			// toward zero) rounds to the nearest grid line, with halves going away from zero. With
			// spacing 10: 14 gives 10, 15 gives 20, -14 gives -10.
			float _xrs = (_Val.Width / (2F)) * ((_xIn < 0) ? -1 : 1);
			float _yrs = (_Val.Height / (2F)) * ((_yIn < 0) ? -1 : 1);
			newPnts.X = (int)((_xIn + _xrs) / _Val.Width) * _Val.Width;
			newPnts.Y = (int)((_yIn + _yrs) / _Val.Height) * _Val.Height;
			return newPnts;
		}

		#endregion Snap To Grid Updated

		/// <summary>
		/// Draws the rubber-band preview during a drag. mouseOffset moves the grabbed endpoint or
		/// endpoints in zoomed pixels, snapping is applied in that space, and screenOffset then
		/// shifts both ends to screen coordinates. DrawReversibleLine inverts pixels, so drawing
		/// the same line again erases it. Nothing is drawn for hit points other than Line_Start,
		/// Line_End or Body_Middle.
		/// </summary>
		internal override void DrawDragFeedback(ZoomStep hitTestPoints, Color backColor, PointF screenOffset, PointF mouseOffset)
		{
			PointF start = new PointF(this.Line.X1 * Resources.DesignerSettings.DpiX * zoomFactor,
				this.Line.Y1 * Resources.DesignerSettings.DpiY * zoomFactor);
			PointF end = new PointF(this.Line.X2 * Resources.DesignerSettings.DpiX * zoomFactor,
				this.Line.Y2 * Resources.DesignerSettings.DpiY * zoomFactor);

			bool change = false;
			if (hitTestPoints == ZoomStep.Line_Start
				|| hitTestPoints == ZoomStep.Body_Middle)
			{
				start.X += mouseOffset.X;
				start.Y += mouseOffset.Y;
				if (Resources.DesignerSettings.SnapToGrid)
				{
					start = GetSnapToGridUpdated(start.X, start.Y);
				}
				change = true;
			}
			if (hitTestPoints == ZoomStep.Line_End
				|| hitTestPoints == ZoomStep.Body_Middle)
			{
				end.X += mouseOffset.X;
				end.Y += mouseOffset.Y;
				if (Resources.DesignerSettings.SnapToGrid)
				{
					end = GetSnapToGridUpdated(end.X, end.Y);
				}
				change = true;
			}
			// The screen offset is added after snapping, so the grid follows design-surface
			// coordinates and not the on-screen position.
			start.X += screenOffset.X;
			start.Y += screenOffset.Y;
			end.X += screenOffset.X;
			end.Y += screenOffset.Y;
			if (change)
			{
				ControlPaint.DrawReversibleLine(Point.Round(start), Point.Round(end), backColor);
			}
		}

		/// <summary>
		/// Replaces each endpoint descriptor with one declared on this designer type, so the
		/// property grid reads and writes through the private X1 to Y2 properties below. Each new
		/// descriptor is browsable, uses FloatTypeConverter, stays serialized and keeps the
		/// original Category and Description.
		/// </summary>
		protected override void PreFilterProperties(IDictionary properties)
		{
			base.PreFilterProperties(properties);
			// category and description carry over between the four blocks, so a property without
			// its own Category or Description gets the one found on the previous property.
			Attribute category = null;
			Attribute description = null;
			if (properties.Contains("X1"))
			{
				foreach (Attribute attr in ((PropertyDescriptor)properties["X1"]).Attributes)
				{
					if (attr is CategoryAttribute)
						category = attr;
					if (attr is DescriptionAttribute)
						description = attr;
				}
				// Removing and re-adding under the same key makes the designer's descriptor take
				// the place of the component's.
				properties.Remove("X1");
				properties["X1"] = (PropertyDescriptor)TypeDescriptor.CreateProperty(typeof(ReportLineDesigner),
					"X1", typeof(float), new Attribute[] {
				BrowsableAttribute.Yes,
				new TypeConverterAttribute(typeof(FloatTypeConverter)),
				new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
				(Attribute)description, category });
			}
			if (properties.Contains("X2"))
			{
				foreach (Attribute attr in ((PropertyDescriptor)properties["X2"]).Attributes)
				{
					if (attr is CategoryAttribute)
						category = attr;
					if (attr is DescriptionAttribute)
						description = attr;
				}
				properties.Remove("X2");
				properties["X2"] = (PropertyDescriptor)TypeDescriptor.CreateProperty(typeof(ReportLineDesigner),
					"X2", typeof(float), new Attribute[] {
				BrowsableAttribute.Yes,
				new TypeConverterAttribute(typeof(FloatTypeConverter)),
				new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
				(Attribute)description, category });
			}
			if (properties.Contains("Y1"))
			{
				foreach (Attribute attr in ((PropertyDescriptor)properties["Y1"]).Attributes)
				{
					if (attr is CategoryAttribute)
						category = attr;
					if (attr is DescriptionAttribute)
						description = attr;
				}
				properties.Remove("Y1");
				properties["Y1"] = (PropertyDescriptor)TypeDescriptor.CreateProperty(typeof(ReportLineDesigner),
					"Y1", typeof(float), new Attribute[] {
				BrowsableAttribute.Yes,
				new TypeConverterAttribute(typeof(FloatTypeConverter)),
				new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
				(Attribute)description, category });
			}
			if (properties.Contains("Y2"))
			{
				foreach (Attribute attr in ((PropertyDescriptor)properties["Y2"]).Attributes)
				{
					if (attr is CategoryAttribute)
						category = attr;
					if (attr is DescriptionAttribute)
						description = attr;
				}
				properties.Remove("Y2");
				properties["Y2"] = (PropertyDescriptor)TypeDescriptor.CreateProperty(typeof(ReportLineDesigner),
					"Y2", typeof(float), new Attribute[] {
				BrowsableAttribute.Yes,
				new TypeConverterAttribute(typeof(FloatTypeConverter)),
				new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
				(Attribute)description, category });
			}
		}
		#endregion

		/// <summary>
		/// Targets of the descriptors created in PreFilterProperties; each one forwards straight to
		/// the Line component.
		/// </summary>
		private float X1
		{
			get { return this.Line.X1; }
			set { this.Line.X1 = value; }
		}

		private float X2
		{
			get { return this.Line.X2; }
			set { this.Line.X2 = value; }
		}

		private float Y1
		{
			get { return this.Line.Y1; }
			set { this.Line.Y1 = value; }
		}

		private float Y2
		{
			get { return this.Line.Y2; }
			set { this.Line.Y2 = value; }
		}

		/// <summary>
		/// Lower limit for width and height in AdjustBounds, in the same units as the rectangle
		/// passed in.
		/// </summary>
		private const int MinimumLineSize = 20;
	}
}
