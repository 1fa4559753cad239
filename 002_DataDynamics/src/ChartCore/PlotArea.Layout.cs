using System;
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace ChartCore
{
	internal sealed partial class PlotArea
	{
		public PlotArea()
		{
			layers = new LayerCollection(this);
			decorations = new WallGridLineCollection();
			projection = ProjectionType.Identical;
			lightSource = new Vector3d(10, 40, 20);
			plotSize = new Bar(100, 100, 0);
		}

		/// <summary>
		/// Fits the plot into the bounds: takes off the space the axes need, then sizes the 3D space
		/// so that its projection fills what is left, centred on it. Returns false when no room is left.
		/// </summary>
		private bool FitPlot(GraphicsDevice device, RectangleF bounds)
		{
			RectangleF area = bounds;
			AdjustBounds(device, ref area);
			if (area.Width < 2 || area.Height < 2)
				return false;
			float width = area.Width, height = area.Height;
			ChartRendering.Text.GdiDevice gdi = device as ChartRendering.Text.GdiDevice;
			for (int i = 0; i < 3 && gdi != null; i++)
			{
				Bar size = new Bar(Math.Max(1, (int)width), Math.Max(1, (int)height), (int)(Math.Min(width, height) * depthRatio));
				device.Volume = size;
				device.Viewport = Rectangle.Ceiling(area);
				RectangleF projected = GetProjectedBounds(gdi, size);
				if (projected.Width <= 0 || projected.Height <= 0)
					break;
				width *= area.Width / projected.Width;
				height *= area.Height / projected.Height;
			}
			plotSize = new Bar(Math.Max(1, (int)width), Math.Max(1, (int)height), (int)(Math.Min(width, height) * depthRatio));
			plotBounds = area;
			if (gdi != null)
			{
				// A perspective view is not symmetric about the space's centre: the projection is
				// moved so that its bounds stand in the middle of the area.
				device.Volume = plotSize;
				device.Viewport = Rectangle.Ceiling(area);
				RectangleF projected = GetProjectedBounds(gdi, plotSize);
				plotBounds.Offset(area.X + area.Width / 2 - projected.X - projected.Width / 2, area.Y + area.Height / 2 - projected.Y - projected.Height / 2);
			}
			return true;
		}
	}
}
