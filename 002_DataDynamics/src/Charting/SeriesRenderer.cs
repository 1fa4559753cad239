using System;
using System.Collections.Generic;
using System.Collections;
using DataDynamics.ActiveReports.Chart.Graphics;
using System.Drawing;
using Buffers;
using ChartData;
using ChartCore;

namespace Charting
{
	/// <summary>
	/// Base for layer renderers. It holds per-series screen points for the current draw and builds
	/// legend items.
	/// </summary>
	internal abstract class SeriesRenderer
	{

		public abstract void Draw(GraphicsDevice device, ref RenderBuffer layerDrawContext);

		protected System.Drawing.PointF[][] seriesPoints = null;

		private readonly ChartLayer layer = null;

		protected SeriesRenderer(ChartLayer layer)
		{
			this.layer = layer;
		}

		public ChartLayer Layer
		{
			get { return layer; }
		}

		/// <summary>
		/// Gets the collection of enabled series in this layer.
		/// </summary>
		public virtual IEnumerable GetFilteredSeriesColl()
		{
			// A fresh list on every call, so indexes line up with enabled series only.
			ArrayList filteredSeriesColl = new ArrayList();

			foreach (ChartSeries sv in this.Layer.SeriesCollection)
				if (sv.IsEnabled) // Series Enabled

					filteredSeriesColl.Add(sv);

			return filteredSeriesColl;
		}

		public abstract int SeriesIndex(ScaleMode idx);

		public virtual bool IsVisible
		{
			get { return true; }
		}

		public virtual LegendItemBase[] CreateLegendItems(ChartSeries seriesView)
		{
			return null;
		}

		/// <summary>
		/// A series style that is not a BorderFillStyle is passed on as null.
		/// </summary>
		public virtual LegendItemBase CreateLegendItem(LegendMarkerKind markerStyle, StyleBase seriesStyle, string text, LegendMarker marker)
		{
			return new MarkerLegendItem(markerStyle, seriesStyle as BorderFillStyle, text, marker);
		}

		/// <summary>
		/// Wraps SeriesIndex into a one-element array, or returns null when the index is negative.
		/// </summary>
		public virtual int[] SeriesIndexA(ScaleMode idx)
		{
			int index = SeriesIndex(idx);

			if (index >= 0)
			{
				int[] iA = new int[1];
				iA[0] = index;
				return iA;
			}
			else
				return null;
		}

		/// <summary>
		/// Points that are never set stay PointF.Empty; DrawMarkers treats those as gaps.
		/// </summary>
		protected void AllocatePoints(int seriesCount, int pointCount)
		{
			this.seriesPoints = new PointF[seriesCount][];
			for (int i = 0; i < seriesCount; i++)
			{
				this.seriesPoints[i] = new PointF[pointCount];
			}
		}

		/// <summary>The layer the renderer draws.</summary>
		protected ChartLayer ChartEnvironment
		{
			get { return Layer; }
		}

		protected void SetPointInfo(int seriesNo, int pointNo, PointF pos)
		{
			SetPoint(seriesNo, pointNo, pos);
		}

		protected LegendItemBase[] GetLegendItems(ChartSeries seriesView, LegendMarkerKind legendMarkerShape)
		{
			return CreateLegendItemsFor(seriesView, legendMarkerShape);
		}

		protected void ClearPoints()
		{
			this.seriesPoints = null;
		}

		protected void SetPoint(int seriesNo, int pointNo, PointF pos)
		{
			// seriesNo and pointNo must fall inside the AllocatePoints dimensions.
			this.seriesPoints[seriesNo][pointNo] = pos;
		}

		/// <summary>
		/// Draws data point markers for a series defined view.
		/// </summary>
		/// <param name="device">Device</param>
		/// <param name="sv">SeriesView</param>
		/// <param name="markerPoints">Markers position array</param>
		protected void DrawMarkers(GraphicsDevice device,
			ChartSeries sv, PointF[] markerPoints)
		{
			// Marker point i belongs to data point seriesClipFromX + i. For example, with a scroll
			// start of 5, markerPoints[0] is point 5.
			int seriesClipFromX =
				this.Layer.AxisX is PointAxis ? (int)((PointAxis)this.Layer.AxisX).StartValue : 0;
			seriesClipFromX = Math.Max(0, seriesClipFromX);
			// Limits drawing so iPoint never runs past the series data or the marker array.
			int visibleMarkerCount =
				Math.Min(
					markerPoints.Length,
					sv.FirstPoint.Count - seriesClipFromX);

			for (int i = 0; i < visibleMarkerCount; i++)
			{
				int iPoint = seriesClipFromX + i;

				LegendMarker marker = sv.PointStyles[iPoint].Marker;
				if (marker == null)
				{
					// A point without its own marker falls back to the series default. When
					// neither exists, the point gets no marker.
					if (sv.DefaultShape == null) continue;
					marker = sv.DefaultShape;
				}
				if (marker != null && markerPoints[i] != PointF.Empty)
				{
					marker.LabelStyle.Bounds = new System.Drawing.RectangleF(
						0, 0,
						this.Layer.AxisX.Size,
						this.Layer.AxisY.Size
						);
					// The scope registers what is drawn under this point index so hit testing can
					// map it back.
					using (new ChartUtil.RegisteredDrawScope(sv.Container, device, iPoint))
					{
						marker.FillStyle.Backdrop.IsInvertedY = true;
						marker.DrawAt(device, markerPoints[i],
							this.Layer.FormatLabel(sv, iPoint, marker.LabelStyle.Markers));
					}
				}
			}
		}

		/// <summary>
		/// Draws data point markers for all series defined views in the layer.
		/// </summary>
		/// <param name="device">Device</param>
		/// <param name="pointArrayArray">Array of marker position arrays(one array for each series)</param>
		protected void DrawMarkersForSeries(GraphicsDevice device, PointF[][] pointArrayArray)
		{
			// pointArrayArray must hold one entry per enabled series, in GetFilteredSeriesColl
			// order.
			int i = 0;
			foreach (ChartSeries sv in GetFilteredSeriesColl())
				this.DrawMarkers(device, sv, pointArrayArray[i++]);
		}

		protected void DrawAllMarkers(GraphicsDevice device)
		{
			if (this.seriesPoints == null) return;
			this.DrawMarkersForSeries(device, this.seriesPoints);
		}

		protected LegendItemBase[] CreateLegendItemsFor(ChartSeries seriesView, LegendMarkerKind legendMarkerShape)
		{
			return BuildLegendItems(seriesView, legendMarkerShape);
		}

		protected LegendItemBase[] BuildLegendItems(ChartSeries seriesView, LegendMarkerKind legendMarkerShape)
		{
			ArrayList legendItems = new ArrayList();

			// A highlighted series lists each non-empty styled point, falling back to series
			// defaults. Otherwise only visible BorderFillStyle point styles are listed, with one
			// series entry if none qualify.
			if (seriesView.Highlighted)
			// Different markers are not draw per each item in interval and thus
			// must not be used in legend
			{
				// Points in Ranges will be shown if the layer is initially enabled
				if (seriesView.ParentLayer != null &&
					seriesView.PointStyles.HasStyleProvider) // Use point as markers
				{
					// Add a legend for each filled range
					for (int i = 0; i < seriesView.MinimumPointIndex; i++)
					{
						if (seriesView.FirstPoint.IsEmpty(i)) continue;
						StyleBase itemStyle = null;
						string text = string.Empty;
						LegendMarker marker = null;
						if (seriesView.PointStyles.HasSeriesStyle(i))
						{
							PointStyle bucketItem = seriesView.PointStyles[i];
							// This dereference happens before the null check on the next line.
							if (!bucketItem.SeriesStyle.Visible) continue;
							if (bucketItem != null &&
								bucketItem.SeriesStyle is BorderFillStyle)
							{
								itemStyle = bucketItem.SeriesStyle;
								text = bucketItem.SeriesStyle.Label;
								marker = bucketItem.Marker;
							}
						}
						// Label fallback order: point label, then series caption, then the literal
						// "{Value}" placeholder, which is formatted for the point.
						if (string.IsNullOrEmpty(text))
							text = seriesView.Caption; // Use series label
						if (string.IsNullOrEmpty(text))
							text = "{Value}"; // Use series value
						string itemLabel = Layer.FormatLabel(seriesView, i, text);
						LegendItemBase iLegendItem =
							CreateLegendItem(legendMarkerShape, itemStyle == null ?
								seriesView.SeriesStyle : itemStyle,
								itemLabel, marker == null ? seriesView.DefaultShape : marker);
						legendItems.Add(iLegendItem);
					}
				}
			}
			else
			{
				// Points in Points will be shown if the layer is initially enabled

				if (seriesView.ParentLayer != null &&
					seriesView.PointStyles.HasStyleProvider) // Use point as markers
				{
					// Add legends for filtered and filled points
					for (int i = 0; i < seriesView.MinimumPointIndex; i++)
					{
						if (seriesView.PointStyles.HasSeriesStyle(i) &&
							!seriesView.FirstPoint.IsEmpty(i))
						{
							PointStyle bucketItem = seriesView.PointStyles[i];
							if (bucketItem != null &&
								bucketItem.SeriesStyle is BorderFillStyle &&
								bucketItem.SeriesStyle.Visible // Supposed to be shown in Legend
								)
							{
								string text = bucketItem.SeriesStyle.Label;
								if (string.IsNullOrEmpty(text))
									text = seriesView.Caption; // Use series label
								if (string.IsNullOrEmpty(text))
									text = "{Value}"; // Use series value
								string itemLabel =
									Layer.FormatLabel(seriesView, i, text);
								LegendItemBase iLegendItem =
									CreateLegendItem(legendMarkerShape, bucketItem.SeriesStyle,
									itemLabel, bucketItem.Marker);
								legendItems.Add(iLegendItem);
							}
						}
					}
				}

				// If no points are shown, add a legend for the series
				if (legendItems.Count == 0)
				{
					LegendItemBase iLegendItem =
						CreateLegendItem(legendMarkerShape, seriesView.SeriesStyle,
						GetSeriesLabel(seriesView), seriesView.DefaultShape);
					legendItems.Add(iLegendItem);
				}
			}

			return legendItems.ToArray(typeof(LegendItemBase)) as LegendItemBase[];
		}

		/// <summary>
		/// Falls back to Name when Caption is null or empty.
		/// </summary>
		protected static string GetSeriesLabel(ChartSeries seriesView)
		{
			string seriesLabel = seriesView.Caption; // Label text for legend
			if (seriesLabel == null || seriesLabel.Length <= 0)
				seriesLabel = seriesView.Name; // Series name
			return seriesLabel;
		}

	}
}
