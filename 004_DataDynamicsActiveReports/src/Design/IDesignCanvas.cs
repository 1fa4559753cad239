using System.Drawing;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Interface that defines a helper translation
	/// between current DPI for device and design representation
	/// </summary>
	internal interface IDesignCanvas
	{
		/// <summary>
		/// Design values are floats and device values are ints, so converting design to device and
		/// back can lose the fraction.
		/// </summary>
		int ToDeviceX(float val);
		int ToDeviceY(float val);

		float ToDesignX(int val);
		float ToDesignY(int val);

		Rectangle ToDevice(RectangleF rectF);
		Point ToDevice(PointF pointF);

		RectangleF ToDesign(Rectangle rect);

		/// <summary>
		/// Invalidates specified object
		/// </summary>
		/// <param name="obj"></param>
		void InvalidateObject(IDesignObject obj);

		bool UseMetricUnits { get; }

		float Width { get; }
	}
}
