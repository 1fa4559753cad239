/*
 * Draws each enabled series of a layer as a line with an optional filled area. It walks pointCount
 * points from firstPoint and splits them into runs wherever a value is null. Each run is closed
 * down to a baseline value and passed to FillArea and then DrawLine, which are no-ops here until
 * overridden. Every series sits on its own Z plane: SetupPlanes computes the spacing, AdvancePlane
 * moves the plane before each series, and RestorePlane puts the device back at the end. Screen
 * positions are saved through SetPoint so that markers can be drawn per series.
 */
using System;
using System.Collections;
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartData;
using ChartCore;

namespace Charting
{
	internal abstract class LineAreaRenderer : LayerSeriesRenderer
	{
		private readonly bool renderBackToFront = false;
		/// <summary>
		/// Passed with both axes to BarLayerBase.ResolveHoleValue, which yields the value each run
		/// is closed down to.
		/// </summary>
		private double baseline = double.NaN;

		/// <summary>
		/// originalPlane is kept so RestorePlane can return the device to it. currentPlane is moved
		/// along Z for each series.
		/// </summary>
		private Vector3d originalPlane;
		private Vector3d currentPlane;

		private float barWidth;
		private float barSpacing;

		protected LineAreaRenderer(ChartLayer layer):base(layer){}
		protected LineAreaRenderer(ChartLayer layer, bool renderBackToFront):this(layer)
		{
			this.renderBackToFront = renderBackToFront;
		}

		protected float BarWidth { get { return this.barWidth; } }

		protected float ElementWidth { get { return BarWidth; } }

		public double Baseline { get { return this.baseline; } set { this.baseline = value; } }

		protected bool RenderBackToFront { get { return this.renderBackToFront; } }

	
		protected sealed override void DrawLayer(GraphicsDevice device)
		{
			SetupPlanes(device);

			AllocatePoints(seriesCount, pointCount);

			// seriesIndex counts only enabled series, so it stays within the seriesPoints rows
			// allocated for seriesCount.
			int seriesIndex = renderBackToFront ? seriesCount - 1 : 0;

			// This count includes disabled series, which the loop skips. Skipped series do not
			// advance the plane.
			int count = this.Layer.SeriesCollection.Count;

			double baseValue = BarLayerBase.ResolveHoleValue(this.Baseline, this.Layer.AxisX, this.Layer.AxisY);
								 
			for (int i = 0; i < count; ++i)
			{
				
				ChartSeries sv = this.Layer.SeriesCollection[renderBackToFront ? count - i - 1 : i];

				if (!sv.IsEnabled) continue;

				AdvancePlane(device, sv, seriesIndex);

				if (sv.Container != null)
				{
					device.RegisteredDrawStart();
				}

				StatisticsDataProvider series = sv.FirstPoint;

				ArrayList pArea = new ArrayList( series.Count );

				ArrayList areaOrLine = new ArrayList( series.Count + 2 );

				PointF prevPoint = PointF.Empty;

				bool firstIteration = true;

				// The loop runs one step past the last point, so the final open run is still
				// closed and drawn. On that extra step only series[iActualSeriesIndex - 1] is
				// read.
				for (int iIndex = 0; iIndex <= pointCount; ++iIndex)
				{
					int iActualSeriesIndex = firstPoint + iIndex;
                    
					if (!firstIteration)
					{
						// A run ends at a null value or past the end. Consecutive nulls leave
						// firstIteration true, so no empty run is drawn.
						if (iIndex == pointCount || series.IsNull(iActualSeriesIndex))
						{
							// This drops the closing edge back to the baseline under the last x.
							// Values 3 and 5 over baseline 0 give the points (x0,0), (x0,3),
							// (x1,5), (x1,0).
							if (baseValue != series[iActualSeriesIndex - 1])
							{
								areaOrLine
									.Add(
									new PointF(prevPoint.X,
										this.Layer.AxisY.ToWorldFromValue(baseValue)))
									 ;
							}

							// Exceptions from filling or drawing one run are discarded so that
							// later runs and series still draw.
							try
							{
								FillArea(device, areaOrLine, sv);
                                
								// pArea is cleared after each run, so each line call gets only
								// the points of the current run.
								DrawLine(device, pArea, sv);
							}
							catch (Exception)
							{
							}

							// Resetting here makes the next non-null point open a new run with its
							// own baseline vertex.
							firstIteration = true;

							areaOrLine.Clear();

							pArea.Clear();
						}
					}

					if (iIndex == pointCount) break; // Used to detect if last

					if (!series.IsNull(iActualSeriesIndex))
					{
						double yValue =
							series[iActualSeriesIndex];
						// Get drawing coordinates from axes
						float x0, x1;
						// The point's x is the midpoint of its slot on the horizontal axis.
						this.Layer.AxisX.GetPointBounds(iActualSeriesIndex,
							out x0, out x1);

						prevPoint =
							new PointF((x0 + x1) / 2,
								this.Layer.AxisY.ToWorldFromValue(yValue));
						if (firstIteration)
						{
							if (yValue != baseValue)
							{
								areaOrLine.Add(new PointF(
									prevPoint.X,
									this.Layer.AxisY.ToWorldFromValue(baseValue)));
								
							}
							firstIteration = false;
						}

						// The index is relative to firstPoint. Slots for null values keep
						// PointF.Empty, and DrawMarkers skips those.
						SetPoint(seriesIndex, iIndex, prevPoint);
                        
						areaOrLine.Add(prevPoint);

						pArea.Add(prevPoint);
					}
				}

				if (sv.Container != null)
				{
					// This closes the registered-draw bracket opened above, so the series' lines
					// and fills are registered with its container.
					device.RegisteredDrawEnd(sv.Container,
						 new DataDynamics.ActiveReports.Chart.Graphics.DrawParameters (
						 -1, this.Layer.AxisX));
				}

				// Markers are drawn after the bracket closes. DrawMarkers opens its own scope for
				// each point.
				DrawSeriesMarkers(
					device, sv, seriesIndex);
				seriesIndex += renderBackToFront ? -1 : 1;
			}
			RestorePlane(device);
		}

		protected void SetupPlanes(GraphicsDevice device)
		{
			// Width and step of bar
			this.originalPlane = device.Origin;
			float totalWidth = 0;
			foreach (ChartSeries sv in this.Layer.SeriesCollection)
			{
				totalWidth += this.getWidth(sv);
			}
			// The available depth is ContextHeight * ContextWidth. When the summed series widths
			// exceed it, widths are scaled to fit with no spacing. Otherwise each width keeps unit
			// scale and the leftover depth is split into Count + 1 gaps.
			float freeWidth = this.Layer.ContextHeight * this.Layer.ContextWidth - totalWidth;
			if (freeWidth < 0)
			{
				this.barWidth = this.Layer.ContextHeight * this.Layer.ContextWidth / totalWidth;
				this.barSpacing = 0;
			}
			else
			{
				this.barWidth = 1f;
				this.barSpacing = freeWidth / (this.Layer.SeriesCollection.Count + 1);
			}

			this.currentPlane = this.originalPlane;
			// Starting half the depth back centres the series. With depth 8, three series and
			// getWidth 0, the spacing is 2, and the planes sit at Z -2, 0 and +2 relative to the
			// origin.
			this.currentPlane.Z -= this.Layer.ContextHeight * this.Layer.ContextWidth / 2;

			device.SetPlane( this.currentPlane,
				this.Layer.AxisX.Axis,
				this.Layer.AxisY.Axis );
		}

		protected void RestorePlane(GraphicsDevice device)
		{
			device.SetPlane( this.originalPlane,
				this.Layer.AxisX.Axis,
				this.Layer.AxisY.Axis );
		}

		protected void AdvancePlane(GraphicsDevice device, ChartSeries sv, int seriesNo)
		{
			// The plane moves before the series is drawn, so the first series already sits one gap
			// in from the start.
			currentPlane.Z += barSpacing + barWidth * this.getWidth(sv);

			device.SetPlane( this.currentPlane,
				this.Layer.AxisX.Axis,
				this.Layer.AxisY.Axis );
		}

		protected void DrawSeriesMarkers(GraphicsDevice device, ChartSeries sv, int seriesNo)
		{
			// Call after plane recovery
			base.DrawMarkers(device, sv, this.seriesPoints[seriesNo]);
		}

		/// <summary>
		/// The base returns 0, so series take no depth unless a subclass supplies a width.
		/// </summary>
		protected virtual float getWidth(ChartSeries sv)
		{
			return 0;
		}

		/// <summary>
		/// Concrete implementation should draw the line
		/// </summary>
		protected virtual void DrawLine(GraphicsDevice device,
			ArrayList linePath, ChartSeries sv)
		{
		}

		/// <summary>
		/// Concrete implementation should fill the area between the line and baseline
		/// </summary>
		protected virtual void FillArea(GraphicsDevice device,
			ArrayList fillPath, ChartSeries sv)
		{
		}
	}
}
