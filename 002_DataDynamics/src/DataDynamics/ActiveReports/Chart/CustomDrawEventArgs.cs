using System;
using System.Drawing;
using ChartData;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace DataDynamics.ActiveReports.Chart
{
	/// <summary>
	/// Represents the source of event when custom drawing occurs.
	/// </summary>
	public sealed class CustomDrawEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CustomDrawEventArgs"/> class.
		/// </summary>
		public CustomDrawEventArgs()
		{
		}

	}

	/// <summary>
	/// Passes border drawing and measuring on to a user supplied border drawer.
	/// </summary>
	class CustomBorderDrawerAdapter : IBorderRenderer
	{
		ICustomBorderDrawer _handler = null;

		CustomBorderDrawerAdapter(){}
		public CustomBorderDrawerAdapter(ICustomBorderDrawer handler)
		{
			_handler = handler;
		}

		public void DrawBorder( RectangleF drawSpace, GraphicsDevice device )
		{
			_handler.DrawBorder( drawSpace, device );
		}
		public Margins MeasureBorder()
		{
			// The user drawer reports sizes as BorderSizes, so they are converted to the engine's
			// Margins before being returned.
			return _handler.MeasureBorder().ToNative();
		}
	}
}
