using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace ChartCore
{
	/// <summary>A drawable element with bounds: it is prepared, given its bounds, then drawn.</summary>
	internal abstract class DrawableElement : ChartElement
	{
		/// <summary>Bounds given by the layout.</summary>
		public RectangleF Bounds;

		/// <summary>The mouse handler the drawn regions are registered for.</summary>
		public IMouseHandler MouseHandler
		{
			get { return RenderState; }
			set { RenderState = value; }
		}

		/// <summary>Measures the element before the layout.</summary>
		public virtual void Prepare(GraphicsDevice device)
		{
		}

		protected abstract void draw(GraphicsDevice device);

		public virtual void SetBoundRect(GraphicsDevice device, RectangleF rc)
		{
			Bounds = rc;
		}

		/// <summary>Draws the element between its PreDraw and PostDraw notifications.</summary>
		public void Draw(GraphicsDevice device)
		{
			RaisePreDraw(device);
			try
			{
				draw(device);
			}
			finally
			{
				RaisePostDraw(device);
			}
		}
	}

	/// <summary>An element of the chart layout that can be hidden.</summary>
	internal abstract class HideableElement : DrawableElement
	{
		public bool visible = true;

		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}

		protected virtual void PreparePlaneSettings(GraphicsDevice device)
		{
		}
	}

	/// <summary>An element that has a border.</summary>
	internal interface IBorderOwner
	{
	}

	/// <summary>Share of free space an element takes in a layout, across and along.</summary>
	internal interface IMarkerMetrics
	{
		float Width { get; }
		float Height { get; }
	}

	/// <summary>Gives the name (category) of a data point.</summary>
	internal interface IPointNameProvider
	{
		object GetPointName(int pointIndex);
	}

	/// <summary>Gives the style of a data point that has its own.</summary>
	internal interface IPointStyleProvider
	{
		PointStyle GetPointStyle(int pointIndex);
	}
}

namespace ChartData
{
	/// <summary>Values of a data series; empty and null points are skipped when drawn.</summary>
	internal interface IDataSeries
	{
		double this[int index] { get; }
		bool IsEmpty(int index);
		bool IsNull(int index);
		/// <summary>Number of points.</summary>
		int LastIndex { get; }
		int FirstIndex { get; }
		/// <summary>The values are dates (OLE automation dates).</summary>
		bool HasValues { get; }
	}

	/// <summary>Gets PreDraw and PostDraw notifications.</summary>
	internal interface IDrawNotifier
	{
		event DrawEventHandler PreDraw;
		event DrawEventHandler PostDraw;
	}

	internal delegate void DrawEventHandler(object sender, DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice device);

	/// <summary>What a chart renderer draws: the chart (recording its hot spots), the labels and tooltips, or both.</summary>
	[System.Flags]
	internal enum HitTestMode { Chart = 1, HotSpots = 1, Labels = 2, Tooltip = 2 }

	/// <summary>Draws and measures a border drawn by user code.</summary>
	internal interface IBorderRenderer
	{
		Margins MeasureBorder();
		void DrawBorder(RectangleF rect, DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice device);
	}

	internal enum FrameStyle { Count, Maximum, Minimum, Sum, PositiveSum }
}

namespace Charting
{
	/// <summary>A renderer whose bar width can be scaled.</summary>
	internal interface IScalable
	{
		float GapWidth { get; set; }
	}

	/// <summary>A renderer that computes the value range of its data itself.</summary>
	internal interface IRangeCalculator
	{
		void CalcMinMaxValue(ChartData.IDataSeries dataProvider, out double minValue, out double maxValue);
	}
}
