/*
 * Base for renderers that draw only the first enabled series of a layer as up and down swings. The
 * sealed DrawLayer allocates per-point storage, calls the subclass's drawSeriesView, draws the
 * stored markers and frees the storage, in that order. When constructed with performShapeSort,
 * subclasses can sort their shapes by distance from the eye along X. CreateSwingLegendItems builds
 * a pair of up and down legend entries.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;

using ChartCore;
using DataDynamics.ActiveReports.Chart;
using DataDynamics.ActiveReports.Chart.Graphics;
using DataDynamics.ActiveReports.Chart.Globalization;

namespace Charting
{
	internal abstract class UpDownSeriesBase : LayerSeriesRenderer
	{
		protected abstract void drawSeriesView(GraphicsDevice device, ChartSeries seriesView, int seriesNo);

		/// <summary>
		/// Fixed at construction. When it is false, SortShapes leaves lists untouched.
		/// </summary>
		private readonly bool sortShapes = false;
		protected UpDownSeriesBase(ChartLayer layer, bool performShapeSort) : base(layer)
		{
			this.sortShapes = performShapeSort;
		}

		// Common methods for all stock series
		protected sealed override void DrawLayer(GraphicsDevice device)
		{
			// we just take the first found series that doesn't have suppressed visibility
			ChartSeries sv = null;
			// GetFilteredSeriesColl yields at most one series, so this loop either takes it or
			// leaves sv null.
			foreach (ChartSeries view in this.GetFilteredSeriesColl ())
			{
				sv = view;
				break;
			}

			if (sv == null)
				return;

			// FirstPoint needs at least two entries, and fewer draws nothing. One point slot
			// beyond pointCount is allocated.
			if (sv.FirstPoint.Count >= 2)
			{
				this.AllocatePoints (this.seriesCount, this.pointCount + 1);
				this.drawSeriesView (device, sv, 0);
				this.DrawAllMarkers (device);			
				this.ClearPoints ();
			}
		}

		/// <summary>
		/// values and YEnd map to 1, yvalues and YValue map to 0, and any other mode maps to -1.
		/// </summary>
		public override int SeriesIndex(ScaleMode idx)
		{
			int retVal = -1;
			switch(idx)
			{
				case ScaleMode.values:
					retVal = 1;
					break;
				case ScaleMode.yvalues:
				case ScaleMode.YValue:
					retVal = 0;
					break;
				case ScaleMode.YEnd:
					retVal = 1;
					break;
			}

			return retVal;
		}

		public override System.Collections.IEnumerable GetFilteredSeriesColl()
		{
			ArrayList seriesColl = new ArrayList();
			foreach(ChartSeries sv in this.Layer.SeriesCollection)
			{
				if (sv.IsEnabled)
				{
					seriesColl.Add (sv);	// use only the first one
					break;
				}
			}
			
			return seriesColl;
		}

		protected void SortShapes(ArrayList shapes, GraphicsDevice device)
		{
			if (this.sortShapes)
			{
				shapes.Sort(new UpDownSeriesBase.ShapeXComparer (device));
			}
		}
		
		
		/// <summary>
		/// Down swings default to coral, and both Up and Horizontal get blue.
		/// </summary>
		protected virtual Color GetDefaultColor(UpDownSeriesBase.SwingDirection direction)
		{
			return (direction == UpDownSeriesBase.SwingDirection.Down) ? Color.Coral : Color.Blue;
		}

		public LegendItemBase[] CreateSwingLegendItems(LegendMarkerKind upMarkerType, Line upLine, BackdropElement upBackdrop, LegendMarkerKind downMarkerType, Line downLine, BackdropElement downBackdrop, string legendText)
		{
			var res = new ArrayList();
			string up = ResourceLoader.GetString("Description_Upswing_Line");
			string down = ResourceLoader.GetString("Description_Downswing_Line");

			BorderFillStyle seriesStyleUp = new BorderFillStyle();
			{
				seriesStyleUp.Border = upLine;
				seriesStyleUp.Fill = upBackdrop;
			}
			// With an empty legendText, each entry is just the resource text; otherwise it reads
			// legendText followed by ": " and the text. The up entry comes before the down entry.
			LegendItemBase up1 = new MarkerLegendItem(upMarkerType, seriesStyleUp, legendText == string.Empty ? up : legendText + ": " + up, null);
			
			res.Add(up1);
			
			BorderFillStyle seriesStyleDown = new BorderFillStyle();
			{
				seriesStyleDown.Border = downLine;
				seriesStyleDown.Fill = downBackdrop;
			}
			LegendItemBase down1 = new MarkerLegendItem(downMarkerType, seriesStyleDown, legendText == string.Empty ? down : legendText + ": " + down, null);
			
			res.Add(down1);
			
			return res.ToArray(typeof(LegendItemBase)) as LegendItemBase[];
		}

		#region shapeSort
		/// <summary>
		/// Orders shapes by decreasing distance between the eye vector's X and each shape's
		/// Position.X. Every list entry must implement IPositionedShape, or the casts throw.
		/// </summary>
		private sealed class ShapeXComparer : IComparer
		{
			private Vector3d viewPlane;
			public ShapeXComparer(GraphicsDevice device)
			{
				this.viewPlane = device.GetEyeVector ();
			}

			#region IComparer Members

			public int Compare(object x, object y)
			{
				if (object.ReferenceEquals(x, y))
					return 0;

				UpDownSeriesBase.IPositionedShape f1 = (UpDownSeriesBase.IPositionedShape) x;
				UpDownSeriesBase.IPositionedShape f2 = (UpDownSeriesBase.IPositionedShape) y;

				double f1_delta = Math.Abs(this.viewPlane.X - f1.Position.X);
				double f2_delta = Math.Abs(this.viewPlane.X - f2.Position.X);
				return Math.Sign(f2_delta - f1_delta);
			}

			#endregion
		}
		#endregion
		
		protected enum SwingDirection : int
		{
			Up = 1,
			Down = 2,
			Horizontal = 3,
		}

		internal interface IPositionedShape
		{
			PointF Position { get; }
		}		
	}
}
