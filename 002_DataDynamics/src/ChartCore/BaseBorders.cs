using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartRendering.Shapes;

namespace ChartCore
{
	/// <summary>
	/// This class compute and display the border around a graph, add a drop shadow, etc.
	/// </summary>
	internal abstract class BoundedElement : DrawableElement
	{
		public override void Prepare(GraphicsDevice device)
		{
		}

		#region abstract methods overriders

		/// <summary>
		/// Returns a border rectangle according to current acceptable work area.
		/// </summary>
		/// <param name="rect">current work area</param>
		/// <param name="bDeflate">position indicator (If true, it is inside the work area rectangle decreasing, overwise -- outside increasing)</param>
		/// <remarks>
		/// <para>This function adjust the border rectangle after draw operation.</para>
		/// <para>This function recalculates new rectangle "rect" to its new value as input, "bDeflate" value,
		/// and particular derived class behavior specify.</para>
		/// </remarks>
		public abstract void RecalcBoundRect(ref RectangleF rect, bool bDeflate);

		#endregion

		#region abstract members inside a protected area
		/// <summary>
		/// Default Constructor
		/// </summary>
		protected BoundedElement()
		{
		}
		#endregion
	}

	internal class LineBorder : BoundedElement
	{
		#region class properties getters/setters

		private Line borderLine = new Line(Color.Black, 0);
		public Line Line { get { return borderLine; } set { borderLine = value; } }

		private int shadowWeight = 0;
		public int ShadowWeight { get { return shadowWeight; } set { shadowWeight = Math.Max(0, value); } }


		private bool fitsBounds = true;
		public bool FitsBounds { get { return fitsBounds; } }

		private Color shadowColor = Color.Black;
		public Color ShadowColor { get { return shadowColor; } set { shadowColor = value; } }

		#endregion

		#region object constructors

		public LineBorder(Line line, int shadowWeight)
		{
			Line = line;
			ShadowWeight = shadowWeight;
		}

		public LineBorder(Color color, int lineWeight) : this(new Line(color, lineWeight), 0)
		{
		}

		public LineBorder() : this(new Line(Color.Black, 0), 0)
		{
		}
		#endregion

		#region override functions
		/// <summary>
		///  This function recalculates new rectangle "rect" to its new value.
		///  input:	rect - work area
		///			bDeflate - if true, it is inside the work area rectangle decreasing, overwise -- outside increasing.
		/// </summary>
		/// <param name="rect"> Bounding Rectangle</param>
		/// <param name="bDeflate">Boolean variable to indicate shrink/enlarge</param>
		public override void RecalcBoundRect(ref RectangleF rect, bool bDeflate)
		{
			// The border and shadow are taken off when deflating and added when inflating, so
			// Prepare and SetBoundRect use the same rule in opposite directions.
			int bFactor = (bDeflate) ? (-1) : 1;
			if ((Line != null) && (Line.Style != LineStyle.None))
				if (Line.Weight > 0)
				{
					float nBorderWidth = Line.Weight * bFactor;
					rect.Inflate(nBorderWidth, nBorderWidth);
					// A border thicker than the rectangle is clamped to zero size instead of
					// giving a negative size.
					if (rect.Width < 0) rect.Width = 0;
					if (rect.Height < 0) rect.Height = 0;
				}
			float nRectWidth = rect.Width + shadowWeight * bFactor;
			float nRectHeight = rect.Height + shadowWeight * bFactor;
			// The shadow is applied only when the result stays positive; draw reads this flag to
			// decide whether to offset for the shadow.
			fitsBounds = (nRectWidth > 0) && (nRectHeight > 0);
			if (fitsBounds && (shadowWeight > 0))
			{
				// The shadow grows or shrinks only width and height, since it falls to the
				// bottom-right.
				rect.Width = nRectWidth;
				rect.Height = nRectHeight;
			}
		}

		#endregion

		#region draw about component
		/// <summary>
		/// Draw about component.
		/// </summary>
		/// <param name="device">Deives interface</param>
		protected override void draw(GraphicsDevice device)
		{
			if ((Line != null) && (Line.Style != LineStyle.None) && (Line.Weight > 0))
			{
				Line line = Line;
				Backdrop backdrop = new Backdrop(System.Drawing.Color.Transparent);
				RectangleF actual_bounding = Bounds;
				// Moves the rectangle in by half the pen width, so a centred pen stays inside the
				// bounds.
				float old_Weight = -0.5f * Line.Weight;
				actual_bounding.Inflate(old_Weight, old_Weight);
				if (fitsBounds)
				{
					actual_bounding.Width -= shadowWeight;
					actual_bounding.Height -= shadowWeight;
				}
				int newInt_Width = (int)actual_bounding.Width;
				int newInt_Height = (int)actual_bounding.Height;
				// A rectangle that is degenerate in one direction is drawn as a single line
				// instead.
				if ((newInt_Width > 0) && (newInt_Height > 0))
				{
					RectangleShape shape_ = new RectangleShape(line, backdrop, (int)actual_bounding.X, (int)actual_bounding.Y, newInt_Width, newInt_Height);
					device.DrawShape(shape_);
				}
				else if (newInt_Width > 0)
					device.DrawPolyline(line, new PointF[]{new Point((int)actual_bounding.X, (int)actual_bounding.Y),
												  new Point((int)actual_bounding.X + newInt_Width, (int)actual_bounding.Y)}, false);
				else
					device.DrawPolyline(line, new PointF[]{new Point((int)actual_bounding.X, (int)actual_bounding.Y),
												  new Point((int)actual_bounding.X, (int)actual_bounding.Y + newInt_Height)}, false);
			}
			// Draw the shadow as a polyline.
			if (fitsBounds && shadowWeight > 0 && shadowColor != Color.Transparent)
			{
				Line shadowLine = new Line(ShadowColor, ShadowWeight);
				RectangleF shadowRect = Bounds;
				shadowRect.Offset(ShadowWeight, ShadowWeight);
				// The shadow is an L along the right and bottom edges, offset by its weight from
				// the bounds.
				shadowRect.Width -= 1.5f * ShadowWeight;
				shadowRect.Height -= 1.5f * ShadowWeight;

				device.DrawShapes(new GraphicShape[]{ new LineDrawCommand(shadowLine, new PointF[]{new PointF(shadowRect.Right, shadowRect.Top),
																	 new PointF(shadowRect.Right, shadowRect.Bottom),
																	 new PointF(shadowRect.Left, shadowRect.Bottom)}) });
			}
		}
		#endregion
	}
}
