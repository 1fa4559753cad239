/*
 * Represents one chart series: its data wrapped as statistics providers in Points, its default and
 * per-point styles, a label provider, some flags, and a back reference to the owning ChartLayer
 * that ChartSeriesCollection maintains. Caption and Interactive read and write through
 * SeriesStyle, so they need a non-null series style. GetPointLine and GetPointBackdrop resolve a
 * point's style the same way, preferring the point's own series style over the series one.
 */
using System;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartData;

namespace ChartCore
{
	#region Class ChartSeries

	internal class ChartSeries: ObjectBase
	{
		#region Fields

		private IMouseHandler container;

        /// <summary>
        /// Created with the series, so Points is never null; each data series added becomes one
        /// provider.
        /// </summary>
        private StatisticsProviderCollection points = new StatisticsProviderCollection();

		private IDataSeries[] seriesData = null;

		private DefaultPointStyles pointStyles=new DefaultPointStyles();
		/// <summary>
		/// Starts as an EmptyPointNameSource instead of null.
		/// </summary>
		private IPointNameProvider labelProvider = new EmptyPointNameSource();
		private bool isEnabled = true;

		private bool highlighted = false;
		private string name;

		/// <summary>
		/// ChartSeriesCollection sets this when the series is added to a layer's collection and
		/// clears it on removal.
		/// </summary>
		private ChartLayer parentLayer = null;
		#endregion	

		#region Constructors
		public ChartSeries()
		{
		}

		/// <summary>
		/// The data is wrapped and added to Points; this constructor leaves the SeriesData property
		/// null.
		/// </summary>
		public ChartSeries(IDataSeries seriesData)
		{
            points.AddSeries(new StatisticsDataProvider(seriesData));
		}

		#endregion

		#region Properties

		public IMouseHandler Container
		{
			get{return container;}
			set{container=value;}
		}

        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        public StatisticsProviderCollection Points
		{
			get{return points;}
		}

		public IDataSeries[] SeriesData
		{
			get{return seriesData;}
			set{seriesData=value;}
		}

        public StatisticsDataProvider FirstPoint
        {
            get { return points[0]; }
        }

		/// <summary>
		/// Returns the smallest Count among the providers, so every index below it exists in every
		/// provider. With counts 5, 3 and 8 it returns 3, and with no providers it returns 0.
		/// </summary>
		public int MinimumPointIndex
		{
			get
			{
				if(points.Count==0) return 0;
				int res=int.MaxValue;
                foreach(StatisticsDataProvider p in points)
				{
                    res = Math.Min(res, p.Count);
				}
				return res;	
			}
		}

		public LegendMarker DefaultShape
		{
			get{return pointStyles.Marker;}
			set{pointStyles.Marker=value;}
		}

		public DefaultPointStyles PointStyles
		{
			get{return pointStyles;}
		}

		public IPointNameProvider LabelProvider
		{
			get{return labelProvider;}
			set
			{
				labelProvider=value;
			}
		}

		public StyleBase SeriesStyle
		{
			get{return pointStyles.SeriesStyle;}
			set{pointStyles.SeriesStyle=value;}
		}

        /// <summary>
        /// Reads and writes SeriesStyle.Visible rather than a field of its own.
        /// </summary>
        public bool Interactive
        {
            get { return SeriesStyle.Visible; }
            set { SeriesStyle.Visible = value; }
        }

		public bool Highlighted
		{
			get{return highlighted;}
			set{highlighted=value;}
		}

		public string Name
		{
			get{return name;}
			set{name=value;}
		}

		/// <summary>
		/// The caption is stored as SeriesStyle.Label, not in a field of its own.
		/// </summary>
		public string Caption
		{
			get{return SeriesStyle.Label;}
			set { SeriesStyle.Label = value; }
		}

		internal ChartLayer ParentLayer
		{
			get { return parentLayer; }
			set { parentLayer = value; }
		}

		#endregion
	
		/// <summary>
		/// A point's own style takes precedence over the series style; returns null unless the
		/// chosen style is a BorderFillStyle with an Edge.
		/// </summary>
		public Line GetPointLine(int pointIndex)
		{
			BorderFillStyle s=(PointStyles!=null && PointStyles.HasSeriesStyle(pointIndex)?PointStyles[pointIndex].SeriesStyle:SeriesStyle) as BorderFillStyle;
			if(s!=null && s.Edge!=null)
				return s.Edge;
            return null;
		}

        public Backdrop GetPointBackdrop(int pointIndex, System.Drawing.RectangleF rectangleToFeet, bool invertY)
        {
            // Resolves the style as GetPointLine does, then requires a Fill; a style that is not a
            // BorderFillStyle, or has a null Fill, gives null.
            BorderFillStyle s = (PointStyles != null && PointStyles.HasSeriesStyle(pointIndex) ? PointStyles[pointIndex].SeriesStyle : SeriesStyle) as BorderFillStyle;
            if (s != null && s.Fill != null)
            {
                Backdrop backdrop = s.Fill.Backdrop;
                if (backdrop != null)
                {
                    // The Y inversion and the fit to the rectangle are applied to the backdrop
                    // object before it is returned, so the caller gets it already sized. A null
                    // Backdrop is returned as null.
                    backdrop.IsInvertedY = invertY;
                    backdrop.FitToRectangle(rectangleToFeet);
                }
                return backdrop;
            }
            return null;
        }
    }
	#endregion
}
