using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Document.Drawing;

namespace DataDynamics.ActiveReports.Document.Drawing
{
	/// <summary>
	/// The outline of an annotation.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class BorderRectangle
	{
		private Color color = Color.Black;
		private float width = 1f;

		public Color Color
		{
			get { return color; }
			set { color = value; }
		}

		[DefaultValue(1f)]
		public float Width
		{
			get { return width; }
			set { width = value; }
		}

		internal void Save(BinaryWriter writer)
		{
			writer.Write(color.ToArgb());
			writer.Write(width);
		}

		internal void Load(BinaryReader reader)
		{
			color = Color.FromArgb(reader.ReadInt32());
			width = reader.ReadSingle();
		}
	}
}

namespace DataDynamics.ActiveReports.Viewer.Annotations
{
	/// <summary>
	/// A note a reader puts on a page in the viewer. Bounds are in inches from the page's top left.
	/// </summary>
	[ToolboxItem(true), DesignTimeVisible(false), ToolboxBitmap(typeof(Annotation), "Annotation.png")]
	public abstract class Annotation : Component
	{
		private RectangleF bounds = new RectangleF(0f, 0f, 1.5f, 0.75f);
		private Color color = Color.LightYellow;
		private AnnotationDesigner designer;

		public event PropertyChangedEventHandler PropertyChanged;

		protected void InvokePropChanged(string name)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}

		[Category("Layout")]
		public RectangleF Bounds
		{
			get { return bounds; }
			set { bounds = value; InvokePropChanged("Bounds"); }
		}

		[Browsable(false)]
		public float Width
		{
			get { return bounds.Width; }
		}

		[Browsable(false)]
		public float Height
		{
			get { return bounds.Height; }
		}

		[Category("Appearance")]
		public Color Color
		{
			get { return color; }
			set { color = value; InvokePropChanged("Color"); }
		}

		internal AnnotationDesigner Designer
		{
			get
			{
				if (designer == null)
					designer = new AnnotationDesigner(this);
				return designer;
			}
		}

		/// <summary>
		/// Places the annotation with its top left corner at the point of the page, in inches.
		/// </summary>
		public void Attach(float x, float y)
		{
			Bounds = new RectangleF(x, y, bounds.Width, bounds.Height);
		}

		/// <summary>
		/// The bounds in the units the page is drawn in, for a page whose top left is at location.
		/// </summary>
		protected RectangleF DeviceBounds(Graphics graphics, PointF location, bool printing)
		{
			PointF topLeft = UnitConverter.ScalePointToDpiForPrinting(graphics, new PointF(location.X + bounds.X, location.Y + bounds.Y), printing);
			PointF size = UnitConverter.ScalePointToDpiForPrinting(graphics, new PointF(bounds.Width, bounds.Height), printing);
			return new RectangleF(topLeft.X, topLeft.Y, size.X, size.Y);
		}

		public abstract void Render(Graphics graphics, PointF location, bool printing, bool evaluation);

		internal virtual void Save(BinaryWriter writer, short version)
		{
			writer.Write(bounds.X);
			writer.Write(bounds.Y);
			writer.Write(bounds.Width);
			writer.Write(bounds.Height);
			writer.Write(color.ToArgb());
		}

		internal virtual void Load(BinaryReader reader, short version)
		{
			bounds = new RectangleF(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
			color = Color.FromArgb(reader.ReadInt32());
		}
	}

	/// <summary>
	/// A framed box of text.
	/// </summary>
	public class AnnotationText : Annotation
	{
		protected BorderRectangle borderRect = new BorderRectangle();
		protected StringFormat stringFormat = new StringFormat();
		protected PointF dpiCurrent = PointF.Empty;
		private string text = "Note";
		private Font font = new Font("Arial", 10f);
		private Color foreColor = Color.Black;

		[Category("Appearance")]
		public string Text
		{
			get { return text; }
			set { text = value; InvokePropChanged("Text"); }
		}

		[Category("Appearance")]
		public Font Font
		{
			get { return font; }
			set { font = value; InvokePropChanged("Font"); }
		}

		[Category("Appearance")]
		public Color ForeColor
		{
			get { return foreColor; }
			set { foreColor = value; InvokePropChanged("ForeColor"); }
		}

		[Category("Appearance")]
		public BorderRectangle Border
		{
			get { return borderRect; }
		}

		public override void Render(Graphics graphics, PointF location, bool printing, bool evaluation)
		{
			RectangleF rect = DeviceBounds(graphics, location, printing);
			using (Brush back = new SolidBrush(Color))
				graphics.FillRectangle(back, rect);
			using (Pen pen = new Pen(borderRect.Color, borderRect.Width))
				graphics.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
			using (Brush fore = new SolidBrush(foreColor))
				graphics.DrawString(text, font, fore, rect, stringFormat);
		}

		internal override void Save(BinaryWriter writer, short version)
		{
			base.Save(writer, version);
			writer.Write(text);
			writer.Write(font.Name);
			writer.Write(font.Size);
			writer.Write((int)font.Style);
			writer.Write(foreColor.ToArgb());
			borderRect.Save(writer);
		}

		internal override void Load(BinaryReader reader, short version)
		{
			base.Load(reader, version);
			text = reader.ReadString();
			font = new Font(reader.ReadString(), reader.ReadSingle(), (FontStyle)reader.ReadInt32());
			foreColor = Color.FromArgb(reader.ReadInt32());
			borderRect.Load(reader);
		}
	}

	/// <summary>
	/// A shape drawn with an outline in the annotation's color: a rectangle, an ellipse or a line.
	/// </summary>
	public abstract class AnnotationShape : Annotation
	{
		private float lineWidth = 2f;

		protected AnnotationShape()
		{
			Color = Color.Red;
		}

		[Category("Appearance"), DefaultValue(2f)]
		public float LineWidth
		{
			get { return lineWidth; }
			set { lineWidth = value; InvokePropChanged("LineWidth"); }
		}

		public override void Render(Graphics graphics, PointF location, bool printing, bool evaluation)
		{
			using (Pen pen = new Pen(Color, lineWidth))
				Draw(graphics, pen, DeviceBounds(graphics, location, printing));
		}

		protected abstract void Draw(Graphics graphics, Pen pen, RectangleF rect);

		internal override void Save(BinaryWriter writer, short version)
		{
			base.Save(writer, version);
			writer.Write(lineWidth);
		}

		internal override void Load(BinaryReader reader, short version)
		{
			base.Load(reader, version);
			lineWidth = reader.ReadSingle();
		}
	}

	public class AnnotationRectangle : AnnotationShape
	{
		protected override void Draw(Graphics graphics, Pen pen, RectangleF rect)
		{
			graphics.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
		}
	}

	public class AnnotationCircle : AnnotationShape
	{
		protected override void Draw(Graphics graphics, Pen pen, RectangleF rect)
		{
			graphics.DrawEllipse(pen, rect);
		}
	}

	/// <summary>
	/// A line from the top left to the bottom right of the bounds.
	/// </summary>
	public class AnnotationLine : AnnotationShape
	{
		protected override void Draw(Graphics graphics, Pen pen, RectangleF rect)
		{
			graphics.DrawLine(pen, rect.Left, rect.Top, rect.Right, rect.Bottom);
		}
	}

	/// <summary>
	/// A line with an arrow head at its end.
	/// </summary>
	public class AnnotationArrow : AnnotationLine
	{
		protected override void Draw(Graphics graphics, Pen pen, RectangleF rect)
		{
			pen.CustomEndCap = new AdjustableArrowCap(4f, 4f);
			base.Draw(graphics, pen, rect);
		}
	}

	public partial class AnnotationBalloon
	{
		/// <summary>
		/// Builds the outline, a rounded box with a pointer, and the text box in device units of
		/// the graphics (the screen when there is none).
		/// </summary>
		private void UpdateBalloonRegion(Graphics graphics, bool printing)
		{
			if (graphics == null)
				dpiCurrent = new PointF(UnitConverter.DpiX, UnitConverter.DpiY);
			else
				dpiCurrent = new PointF(graphics.DpiX, graphics.DpiY);
			float sx = printing ? 100f : dpiCurrent.X, sy = printing ? 100f : dpiCurrent.Y;
			float w = Bounds.Width * sx, h = Bounds.Height * sy, tail = h / 4f;
			bool left = quad == BallonQuadrant.TopLeft || quad == BallonQuadrant.BottomLeft || quad == BallonQuadrant.LeftTop || quad == BallonQuadrant.LeftBottom;
			bool top = quad == BallonQuadrant.TopLeft || quad == BallonQuadrant.TopRight || quad == BallonQuadrant.LeftTop || quad == BallonQuadrant.RightTop;
			RectangleF body = new RectangleF(0f, top ? tail : 0f, w, h - tail);
			float tipX = left ? w / 8f : w * 7f / 8f;
			PointF tip = new PointF(tipX, top ? 0f : h);
			float edge = top ? body.Top : body.Bottom;
			if (path != null)
				path.Dispose();
			path = new GraphicsPath();
			path.AddRectangle(body);
			if (quad != BallonQuadrant.None)
				path.AddPolygon(new PointF[] { new PointF(tipX - tail / 2f, edge), tip, new PointF(tipX + tail / 2f, edge) });
			textRect = body;
			textRect.Inflate(-2f, -2f);
		}
	}

	/// <summary>
	/// Selects, hit tests, moves and sizes an annotation in the viewer.
	/// </summary>
	public class AnnotationDesigner
	{
		public enum HitTestPoints { HitNull, HitBody, HitTopLeft, HitTopRight, HitBottomLeft, HitBottomRight }

		private const float GripPixels = 5f;
		private Annotation annotation;
		private RectangleF pageRectangle;

		internal AnnotationDesigner(Annotation annotation)
		{
			this.annotation = annotation;
		}

		internal RectangleF PageRectangle
		{
			get { return pageRectangle; }
			set { pageRectangle = value; }
		}

		/// <summary>
		/// What the point, in inches on the zoomed page, hits: a corner grip, the body or nothing.
		/// </summary>
		internal HitTestPoints GetHitTest(float x, float y, float zoomFactor)
		{
			RectangleF rect = annotation.Bounds;
			rect = new RectangleF(rect.X * zoomFactor, rect.Y * zoomFactor, rect.Width * zoomFactor, rect.Height * zoomFactor);
			float grip = GripPixels / UnitConverter.DpiX;
			if (Near(x, y, rect.Left, rect.Top, grip))
				return HitTestPoints.HitTopLeft;
			if (Near(x, y, rect.Right, rect.Top, grip))
				return HitTestPoints.HitTopRight;
			if (Near(x, y, rect.Left, rect.Bottom, grip))
				return HitTestPoints.HitBottomLeft;
			if (Near(x, y, rect.Right, rect.Bottom, grip))
				return HitTestPoints.HitBottomRight;
			return rect.Contains(x, y) ? HitTestPoints.HitBody : HitTestPoints.HitNull;
		}

		private static bool Near(float x, float y, float px, float py, float grip)
		{
			return Math.Abs(x - px) <= grip && Math.Abs(y - py) <= grip;
		}

		internal Cursor GetCursor(HitTestPoints hit)
		{
			switch (hit)
			{
				case HitTestPoints.HitTopLeft:
				case HitTestPoints.HitBottomRight:
					return Cursors.SizeNWSE;
				case HitTestPoints.HitTopRight:
				case HitTestPoints.HitBottomLeft:
					return Cursors.SizeNESW;
				case HitTestPoints.HitBody:
					return Cursors.SizeAll;
			}
			return Cursors.Default;
		}

		internal void Move(float x, float y)
		{
			RectangleF rect = annotation.Bounds;
			rect.Offset(x, y);
			annotation.Bounds = rect;
		}

		/// <summary>
		/// Moves the corner that hit names by the distance in inches; the body moves the whole.
		/// </summary>
		internal void Size(HitTestPoints hit, float x, float y)
		{
			RectangleF rect = annotation.Bounds;
			float left = rect.Left, top = rect.Top, right = rect.Right, bottom = rect.Bottom;
			switch (hit)
			{
				case HitTestPoints.HitBody: Move(x, y); return;
				case HitTestPoints.HitTopLeft: left += x; top += y; break;
				case HitTestPoints.HitTopRight: right += x; top += y; break;
				case HitTestPoints.HitBottomLeft: left += x; bottom += y; break;
				case HitTestPoints.HitBottomRight: right += x; bottom += y; break;
				default: return;
			}
			annotation.Bounds = RectangleF.FromLTRB(Math.Min(left, right), Math.Min(top, bottom), Math.Max(left, right), Math.Max(top, bottom));
		}

		/// <summary>
		/// Draws the selection frame and its corner grips; the primary selection gets filled grips.
		/// </summary>
		internal void Render(Graphics graphics, PointF location, bool notPrimary)
		{
			PointF topLeft = UnitConverter.ScalePointToDpiForPrinting(graphics, new PointF(location.X + annotation.Bounds.X, location.Y + annotation.Bounds.Y), false);
			PointF size = UnitConverter.ScalePointToDpiForPrinting(graphics, new PointF(annotation.Width, annotation.Height), false);
			RectangleF rect = new RectangleF(topLeft.X, topLeft.Y, size.X, size.Y);
			using (Pen pen = new Pen(SystemColors.Highlight))
			{
				pen.DashStyle = DashStyle.Dot;
				graphics.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
			}
			// A pen of its own: libgdiplus changes a shared pen that draws under a scale transform.
			using (Pen black = new Pen(Color.Black))
			using (Brush fill = new SolidBrush(notPrimary ? Color.White : SystemColors.Highlight))
			{
				foreach (PointF corner in new PointF[] { rect.Location, new PointF(rect.Right, rect.Top), new PointF(rect.Left, rect.Bottom), new PointF(rect.Right, rect.Bottom) })
				{
					RectangleF grip = new RectangleF(corner.X - 3f, corner.Y - 3f, 6f, 6f);
					graphics.FillRectangle(fill, grip);
					graphics.DrawRectangle(black, grip.X, grip.Y, grip.Width, grip.Height);
				}
			}
		}
	}

	/// <summary>
	/// The data of a drag that moves or sizes the selected annotations of a page view.
	/// </summary>
	internal class AnnotationDragHandler
	{
		private Control dragControl;
		private AnnotationDesigner.HitTestPoints hit;
		private PointF dragPos;
		private PointF offset;
		private Color backColor;
		private SelectionService selection;

		internal AnnotationDragHandler(Control dragControl, AnnotationDesigner.HitTestPoints hit, PointF dragPos, PointF offset, Color backColor, SelectionService selection)
		{
			this.dragControl = dragControl;
			this.hit = hit;
			this.dragPos = dragPos;
			this.offset = offset;
			this.backColor = backColor;
			this.selection = selection;
		}

		internal Control DragControl
		{
			get { return dragControl; }
		}

		internal void TrackMouse(RectangleF pageRect)
		{
			dragControl.Invalidate();
		}

		internal void FlushPendingMove(RectangleF pageRect)
		{
			dragControl.Invalidate();
		}

		/// <summary>
		/// Ends the drag at the screen point: the selected annotations move or size by the distance
		/// from where the drag began, unzoomed, and stay on the page.
		/// </summary>
		internal void UpdateDrag(int x, int y, object data, PointF location, float zoom, RectangleF pageRect)
		{
			Point pt = dragControl.PointToClient(new Point(x, y));
			float dx = (UnitConverter.UnscaleX(pt.X) - dragPos.X) / zoom;
			float dy = (UnitConverter.UnscaleY(pt.Y) - dragPos.Y) / zoom;
			foreach (Annotation annotation in selection.GetSelectedComponents())
			{
				annotation.Designer.Size(hit, dx, dy);
				RectangleF rect = annotation.Bounds;
				float width = UnitConverter.UnscaleX(pageRect.Width) / zoom, height = UnitConverter.UnscaleY(pageRect.Height) / zoom;
				if (pageRect.Width > 0 && pageRect.Height > 0)
					annotation.Attach(Math.Max(0f, Math.Min(rect.X, width - rect.Width)), Math.Max(0f, Math.Min(rect.Y, height - rect.Height)));
			}
			dragControl.Invalidate();
		}
	}

	/// <summary>
	/// The annotations selected on a page; the first one selected is the primary selection.
	/// </summary>
	internal class SelectionService : ISelectionService
	{
		private ArrayList selected = new ArrayList();

		public event EventHandler SelectionChanging;
		public event EventHandler SelectionChanged;

		public object PrimarySelection
		{
			get { return selected.Count > 0 ? selected[0] : null; }
		}

		public int SelectionCount
		{
			get { return selected.Count; }
		}

		public bool GetComponentSelected(object component)
		{
			return selected.Contains(component);
		}

		public ICollection GetSelectedComponents()
		{
			return selected.ToArray();
		}

		public void SetSelectedComponents(ICollection components)
		{
			SetSelectedComponents(components, SelectionTypes.Replace);
		}

		/// <summary>
		/// Replaces the selection by the components; nulls in the list are left out, so a list of
		/// one null clears it.
		/// </summary>
		public void SetSelectedComponents(ICollection components, SelectionTypes selectionType)
		{
			if (SelectionChanging != null)
				SelectionChanging(this, EventArgs.Empty);
			selected.Clear();
			if (components != null)
			{
				foreach (object component in components)
				{
					if (component != null)
						selected.Add(component);
				}
			}
			if (SelectionChanged != null)
				SelectionChanged(this, EventArgs.Empty);
		}
	}
}
