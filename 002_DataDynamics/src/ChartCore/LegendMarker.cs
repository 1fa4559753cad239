/*
 * Draws one legend marker at a point: a shape with optional fill and outline, then an optional
 * text label. DrawAt pushes the marker's anti-alias mode and pops it once both parts are drawn.
 * The shape is drawn only when it is not None, Size is positive, and a fill or outline is set.
 */
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace ChartCore
{
	internal class LegendMarker : ChartElement
	{
		public LegendMarker()
		{
		}

		#region //////////////////////////////Properties//////////////////////////////

		public bool Visible 
		{
			get { return showMarker; }
			set { showMarker = value; }
		}

		public int Size
		{
			get { return markerSize; }
			set
			{
                // Negative sizes are stored as 0, which turns drawing of the shape off.
                if (value < 0)
				    value = 0;
				markerSize = value;
			}
		}

		public MarkerShape Shape
		{
			get { return markerShape; }
			set { markerShape = value; }
		}

		public BackdropElement FillStyle
		{
			get { return markerBackground; }
			set { markerBackground = value; }
		}

		public Line Outline
		{
			get { return markerBorder; }
			set { markerBorder = value; }
		}

		public PointLabel LabelStyle
		{
			get { return markerLabel; }
			set { markerLabel = value; }
		}

		#endregion

		public void DrawAt(GraphicsDevice device, PointF point, string labelText)
		{
			if(Visible == false)
				return;

			// Push and Pop must stay paired on every path, so there is no early return between
			// them.
			device.PushAntiAliasMode(AntiAliasMode);

			// draw the marker itself
			if(markerShape != MarkerShape.None && Size > 0)
			{
				// Without a fill or an outline there is nothing to paint, so no primitive is
				// built.
				if(FillStyle != null || Outline != null )
				{
					MarkerShapePrimitive mc = new MarkerShapePrimitive(markerShape, point, Size);
					if(markerBorder != null)
						mc.Outline = markerBorder;

					if(FillStyle != null)
					{
						RectangleF rcMarker = new RectangleF(point, SizeF.Empty);
						// Inflating an empty rectangle at the point gives a square of side Size
						// centred on it; Size 5 spans x-2.5 to x+2.5.
						rcMarker.Inflate(markerSize / 2f, markerSize / 2f);
						// The fill is fitted to that square before the shape takes it.
						FillStyle.Backdrop.FitToRectangle(rcMarker);
						mc.Fill = FillStyle.Backdrop;
					}

					device.DrawShape(mc);
				}
			}

			if(markerLabel != null)
			{
				// The label is drawn without anti-aliasing, and the previous mode is restored
				// afterwards.
				bool state = device.AntiAlias;
				device.AntiAlias = false;
				// The label gets the marker size even when no shape was drawn, such as with Shape
				// None.
				markerLabel.DrawLabel(device, point, labelText, markerSize);
				device.AntiAlias = state;
			}

			device.PopAntiAliasMode(AntiAliasMode);
		}

		internal enum MarkerShape
		{
			None,
			FilledCircle,
			Square,
			Circle,
			TriangleUp,
			TriangleDown,
			Diamond,
			Triangle,
			Cross,
			Line,
			Area
		}

		/// <summary>
		/// This is false by default, so a new marker draws nothing until Visible is set.
		/// </summary>
		private bool showMarker;
		private int markerSize = 5;
		private MarkerShape markerShape = MarkerShape.None;
		private BackdropElement markerBackground = null;
		private Line markerBorder = null;
		private PointLabel markerLabel = null;
	}
}
