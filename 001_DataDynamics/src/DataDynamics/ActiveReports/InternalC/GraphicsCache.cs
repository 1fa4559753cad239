using System.Drawing;
using System.Drawing.Design;

namespace DataDynamics.ActiveReports.InternalC
{
	/// <summary>
	/// A container to cache reusable GDI+ Objects at a level where they can be reused across
	/// different code paths
	/// </summary>
	public class GraphicsCache
	{
		/// <summary>
		/// The graphic object for read only operations
		/// </summary>
		public Graphics Graphics;

		/// <summary>
		/// The DpiX value for the device context
		/// </summary>
		public float DpiX;

		/// <summary>
		/// The DpiY value for the device context
		/// </summary>
		public float DpiY;

		/// <summary>
		/// A partially initialized stringformat object to reduce new object instantiation
		/// </summary>
		public StringFormat StringFormat;

		/// <summary>
		/// Initialize the container with a valid Graphics object
		/// </summary>
		/// <param name="gRef"></param>
		public GraphicsCache(Graphics gRef)
		{
			this.Graphics = gRef;
			DpiX = gRef.DpiX;
			DpiY = gRef.DpiY;
			// Clones the shared GenericTypographic instance, so changes made here never alter that
			// global instance.
			StringFormat = (StringFormat) StringFormat.GenericTypographic.Clone();
		}
	}
}
