using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DataDynamics.ActiveReports.Chart.Graphics
{
	/// <summary>Something that handles the mouse over the shapes it registered while drawing.</summary>
	public interface IMouseHandler
	{
		void OnMouseMove(GraphMouseEventArgs e);
		void OnMouseDown(GraphMouseEventArgs e);
		void OnMouseEnter(GraphMouseEventArgs e);
		void OnMouseHover(GraphMouseEventArgs e);
		void OnMouseLeave(GraphMouseEventArgs e);
		void OnMouseUp(GraphMouseEventArgs e);
		void OnMouseWheel(GraphMouseEventArgs e);
	}

	/// <summary>Maps a device point back to the user coordinates of what was drawn there.</summary>
	internal interface ICoordinateTransform
	{
		PointF TransformDeviceToUser(PointF point);
	}

	/// <summary>What a registered drawing stands for: the point index and, for dragging, a way back to user coordinates.</summary>
	internal sealed class DrawParameters
	{
		private readonly int seriesIndex;
		internal readonly ICoordinateTransform CoordinateTransform;

		public DrawParameters(int seriesIndex, ICoordinateTransform coordinateTransform)
		{
			this.seriesIndex = seriesIndex;
			CoordinateTransform = coordinateTransform;
		}

		/// <summary>Index of the data point drawn (-1: none).</summary>
		public int SeriesIndex { get { return seriesIndex; } }

		public ICoordinateTransform activeGraphics { get { return CoordinateTransform; } }
	}

	/// <summary>A screen region drawn for a mouse handler.</summary>
	internal sealed class ShapeRegion
	{
		internal Region Region;
		internal IMouseHandler Handler;
		internal RectangleF Bounds;
		internal DrawParameters Parameters;
		internal Matrix Transform;

		public DrawParameters Cluster { get { return Parameters; } }
		public DrawParameters View { get { return Parameters; } }
		public Matrix shapeTransform { get { return Transform; } }

		public bool Contains(float x, float y)
		{
			return Bounds.Contains(x, y) && (Region == null || Region.IsVisible(x, y));
		}
	}

	/// <summary>The regions drawn for mouse handlers during the last paint, searched topmost first.</summary>
	internal sealed class HotSpotMap
	{
		private readonly ArrayList regions = new ArrayList();

		internal void Add(ShapeRegion region)
		{
			regions.Add(region);
		}

		public void Clear()
		{
			regions.Clear();
		}

		/// <summary>The region last drawn at (x, y), or null.</summary>
		public ShapeRegion HitTest(int x, int y)
		{
			for (int i = regions.Count - 1; i >= 0; i--)
			{
				ShapeRegion region = (ShapeRegion)regions[i];
				if (region.Contains(x, y))
					return region;
			}
			return null;
		}
	}
}
