using System;
using System.Collections;
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartRendering.Shapes;

namespace ChartCore
{
	/// <summary>Corner or centre of a text annotation that sits on its anchor point.</summary>
	internal enum GridPosition { TopLeft, TopRight, BottomLeft, BottomRight, Center }

	/// <summary>A point in axis values; an annotation it is connected to may place it in world coordinates instead.</summary>
	internal sealed class CorePoint2d
	{
		public float X, Y;
		internal PointF? World;

		public CorePoint2d(float x, float y)
		{
			X = x;
			Y = y;
		}

		public PointF ToWorld(CoreAxis axisX, CoreAxis axisY)
		{
			return World ?? new PointF(axisX.ToWorldFromValue(X), axisY.ToWorldFromValue(Y));
		}
	}

	/// <summary>An annotation drawn over the series of a layer, positioned in axis values.</summary>
	internal abstract class CoreAnnotation : RenderableElement
	{
		private IMouseHandler handler;

		public IMouseHandler MouseHandler
		{
			get { return handler; }
			set { handler = value; }
		}

		internal void Draw(GraphicsDevice device, CoreAxis axisX, CoreAxis axisY)
		{
			RaisePreDraw(device);
			try
			{
				using (new ChartData.ChartUtil.RegisteredDrawScope(handler, device))
					DrawAnnotation(device, axisX, axisY);
			}
			finally
			{
				RaisePostDraw(device);
			}
		}

		protected abstract void DrawAnnotation(GraphicsDevice device, CoreAxis axisX, CoreAxis axisY);
	}

	/// <summary>An annotation lines can be connected to, at one of nine points of its box.</summary>
	internal abstract class CoreConnectableAnnotation : CoreAnnotation
	{
		private readonly ArrayList connections = new ArrayList();

		/// <summary>Ties the point to the connection point index (0..8: the corners, edge middles and centre).</summary>
		public void Connect(CorePoint2d point, int index)
		{
			connections.Add(new object[] { point, index });
		}

		/// <summary>Moves the connected points onto the box.</summary>
		protected void PlaceConnections(RectangleF box)
		{
			foreach (object[] c in connections)
			{
				int index = Math.Max(0, Math.Min(8, (int)c[1]));
				((CorePoint2d)c[0]).World = new PointF(box.Left + box.Width * (index % 3) / 2, box.Bottom - box.Height * (index / 3) / 2);
			}
		}
	}

	/// <summary>A text in a box.</summary>
	internal sealed class CoreAnnotationText : CoreConnectableAnnotation
	{
		public GridPosition AnchorPlacement = GridPosition.TopLeft;
		/// <summary>Anchor point in axis values.</summary>
		public float AnchorX, AnchorY;
		public BackdropElement Fill;
		public Line BorderLine;
		public LabelTextStyle TextStyle = new LabelTextStyle();
		/// <summary>Width, height and rotation of the box.</summary>
		public float Width, Height, Rotation;
		public string Text = string.Empty;

		protected override void DrawAnnotation(GraphicsDevice device, CoreAxis axisX, CoreAxis axisY)
		{
			PointF anchor = new PointF(axisX.ToWorldFromValue(AnchorX), axisY.ToWorldFromValue(AnchorY));
			float left = AnchorPlacement == GridPosition.TopRight || AnchorPlacement == GridPosition.BottomRight ? anchor.X - Width : AnchorPlacement == GridPosition.Center ? anchor.X - Width / 2 : anchor.X;
			float bottom = AnchorPlacement == GridPosition.TopLeft || AnchorPlacement == GridPosition.TopRight ? anchor.Y - Height : AnchorPlacement == GridPosition.Center ? anchor.Y - Height / 2 : anchor.Y;
			RectangleF box = new RectangleF(left, bottom, Width, Height);
			PlaceConnections(box);
			Backdrop fill = Fill != null ? Fill.Backdrop : null;
			if (fill != null)
				fill.FitToRectangle(box);
			device.DrawShape(new RectangleShape(BorderLine, fill, box));
			if (Text != null && Text.Length > 0)
			{
				ChartTextStyle style = TextStyle.ToGraphicsStyle();
				style.Anchor = TextAnchor.Center;
				style.Alignment = TextAlign.Center;
				style.Rotation = Rotation;
				style.LayoutWidth = (int)Width;
				device.DrawShape(new TextDrawCommand(style, new PointF(box.X + box.Width / 2, box.Y + box.Height / 2), Text));
			}
		}
	}

	/// <summary>A line between two points.</summary>
	internal sealed class CoreAnnotationLine : CoreAnnotation
	{
		public Line Line;
		public CorePoint2d StartPoint = new CorePoint2d(0, 0);
		public CorePoint2d EndPoint = new CorePoint2d(0, 0);

		protected override void DrawAnnotation(GraphicsDevice device, CoreAxis axisX, CoreAxis axisY)
		{
			if (Line != null)
				device.DrawShape(new LineDrawCommand(Line, StartPoint.ToWorld(axisX, axisY), EndPoint.ToWorld(axisX, axisY)));
		}
	}

	/// <summary>The annotations of a layer, drawn over its series.</summary>
	internal sealed class CoreAnnotationCollection
	{
		private readonly ArrayList annotations = new ArrayList();

		public ArrayList Annotations { get { return annotations; } }
		public ArrayList Items { get { return annotations; } }

		/// <summary>Draws the annotations on the layer's plane, text boxes before the lines tied to them.</summary>
		internal void Draw(GraphicsDevice device, CoreAxis axisX, CoreAxis axisY)
		{
			foreach (CoreAnnotation annotation in annotations)
				if (annotation is CoreConnectableAnnotation)
					annotation.Draw(device, axisX, axisY);
			foreach (CoreAnnotation annotation in annotations)
				if (!(annotation is CoreConnectableAnnotation))
					annotation.Draw(device, axisX, axisY);
		}
	}
}
