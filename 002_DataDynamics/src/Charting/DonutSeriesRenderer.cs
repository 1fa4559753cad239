/*
 * Draws a doughnut for one series. Each non-empty positive point becomes an annular sector whose
 * sweep is proportional to its share of the sum, and the sectors are laid out one after another
 * from the style's Rotation angle. The sectors are collected first and then drawn together inside
 * a device scope whose plane is moved to the centre. Leader lines are drawn afterwards, outside
 * that scope, and other label positions go to the inherited point buffer through SetPoint.
 */
using System;
using System.Drawing;
using System.Collections;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartData;
using ChartCore;
using ChartRendering.Shapes;

namespace Charting
{
	/// <summary>
	/// Doughnut charts implementation.
	/// </summary>
	internal class DonutSeriesRenderer : PieSeriesRenderer
	{
		private float m_DoughnutSize = 0.2F;	// Relative width of the Doughnut

		public DonutSeriesRenderer(ChartLayer layer) : base(layer)
		{
		}

		public float HoleRatio
		{
			get{ return m_DoughnutSize;}
			// The value is clamped to 0..1, so setting 1.5 stores 1 and setting -0.2 stores 0.
			set {m_DoughnutSize = Math.Max(0, Math.Min(1, value));}
		}

		/// <summary>
		/// Draws pie doughnut pie by pie 
		/// </summary>
		override protected void DrawSeriesView(GraphicsDevice device, PointF center, float radius, ChartSeries sv, int seriesNo)
		{
			int Count = sv.FirstPoint.Count;
			double sum = sv.FirstPoint.Aggregate(FrameStyle.Sum);
			if(Count <= 0 || sum <= 0)
				return;
			if(sv.SeriesStyle == null && !sv.PointStyles.HasStyles)
				return;

			ArrayList primitives = new ArrayList(Count * 2);
			// This is radians per data unit: with a sum of 200, a value of 50 sweeps 50 * 2π/200 =
			// π/2.
			float stepAngle = (float)(2 * Math.PI / sum);
			RotationStyle kInfo = sv.SeriesStyle as RotationStyle;

			// Extruding setting factor value
			float factor = 0f;
			if(kInfo != null)
				factor = kInfo.Rotation;

			// Paint Slices
			// Factor points out to the center of the slice
			// We start painting of the slice with factor and finish with 2 * PI

			// un-extruded slice radius
			float sliceWidth = radius * 2 * m_DoughnutSize;
			// Keyed by point index; only points that pass the empty and positive check get an
			// entry.
			Hashtable sliceInfos = new Hashtable(Count);

			for(int i = 0; i < Count; ++i)
			{
				double val = sv.FirstPoint[i];
				if(!sv.FirstPoint.IsEmpty(i) && !(val <= 0))
				{
					float radiusScale = GetRadiusScale(sv, i);
					float relx = GetExplodeOffset(sv, i);
					float angle = (float)(val * stepAngle);
					// The mid-angle bisects the slice and is used both for the explode shift
					// (radius * relx along it) and for label placement.
					float midAngle = factor + angle / 2;
					// A calculated shift:
					PointF shift = new PointF(
						(float) Math.Cos(midAngle)*radius*relx,
						(float)Math.Sin(midAngle)*radius*relx);
					AnnularSectorPrimitive asp = new AnnularSectorPrimitive(sv.GetPointLine(i),
						sv.GetPointBackdrop(i, new RectangleF(0, 0, radius, radius), false),
						shift, radius, radius, sliceWidth, factor, angle);
					asp.gradientScale = radiusScale;
					if(sv.Container != null)
					{
						asp.MouseHandler = sv.Container;
						asp.ItemIndex = i;
					}
					sliceInfos[i] = asp;

					// label (text and marker)
					if(sv.DefaultShape != null && sv.DefaultShape.LabelStyle != null && sv.DefaultShape.LabelStyle.Markers.Length > 0)
					{
						if(kInfo != null && kInfo.Filled)
						{
							primitives.AddRange(GetLeaderLines(center, radius, midAngle, sv, i));
						}
						else
						{
							// With a radiusScale of 1 and no explode, len equals the radius; each
							// unit of relx adds a further radius along the mid-angle.
							float len = radius * (radiusScale + 1f + 2f * relx) / 2;
							PointF labelCenter = new PointF(center.X + (float)Math.Cos(midAngle) * len, center.Y + (float)Math.Sin(midAngle) * len);
							SetPoint(seriesNo, i, labelCenter);
						}
					}
										
					// Keeps the running start angle within 0..2π after each slice.
					if((factor += angle) > 2 * Math.PI)
						factor -= (float)(2f * Math.PI);
				}
			}
			using(GraphicsDevice.DeviceScope matrix = new GraphicsDevice.DeviceScope(device))
			{
				// We need to perform global shift for doughnut
				Vector3d plane = device.GlobalPlane;
				Vector3d planeX = device.LocalPlaneX;
				Vector3d planeY = device.LocalPlaneY;
				Vector3d planeZ = device.LocalPlaneZ;
				// The plane origin moves to the pie centre along local X and Y and is pulled back
				// by sliceWidth along local Z; the DeviceScope restores the device on dispose.
				plane = Vector3d.Add(plane, Vector3d.Subtract(
					Vector3d.Add(Vector3d.Multiply(planeX, center.X), Vector3d.Multiply(planeY, center.Y)),
					Vector3d.Multiply(planeZ, sliceWidth)));
				device.SetPlane(plane, Vector3d.UnitX, Vector3d.UnitY);
				// Draw Doughnut
				device.DrawShapes(sliceInfos.Values);
			}
			if(primitives.Count > 0)
				device.DrawShapes(primitives);
		}
	}
}
