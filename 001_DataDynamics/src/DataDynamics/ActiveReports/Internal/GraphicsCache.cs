using System.Drawing;

namespace DataDynamics.ActiveReports.Internal
{
	/// <summary>
	/// Holds a graphics object together with its resolution and a typographic string format.
	/// </summary>
	public class GraphicsCache
	{
		public Graphics Graphics;
		public float DpiX;
		public float DpiY;
		/// <summary>
		/// This is a clone, so changing it leaves the shared GenericTypographic instance untouched.
		/// </summary>
		public StringFormat StringFormat;

		/// <summary>
		/// Initializes a new instance of the GraphicsCache class.
		/// </summary>
		public GraphicsCache(Graphics gRef)
		{
			Graphics = gRef;
			// Resolution is read once here; later changes to the Graphics object are not
			// reflected.
			DpiX = gRef.DpiX;
			DpiY = gRef.DpiY;
			StringFormat = (StringFormat) StringFormat.GenericTypographic.Clone();
		}
	}
}
