namespace DataDynamics.ActiveReports
{
	using System.Drawing;

	/// <summary>
	/// Information for text rendering: drawing canvas, DPI and string format.
	/// </summary>
	internal class TextContext
	{
		/// <summary>
		/// Interface to the Graphics class drawing canvas.
		/// </summary>
		public System.Drawing.Graphics Graphics = null;
		/// <summary>
		/// Horizontal DPI at moment of construction.
		/// </summary>
		public float DpiX;
		/// <summary>
		/// Vertical DPI at moment of construction.
		/// </summary>
		public float DpiY;
		/// <summary>
		/// StringFormat object to combine same text rendering conditions.
		/// </summary>
		public StringFormat StringFormat = null;
		/// <summary>
		/// Creates a new text context.
		/// </summary>
		/// <param name="gRef">Graphics drawing canvas.</param>
		public TextContext(Graphics gRef)
		{
			this.Graphics = gRef;
			this.DpiX = gRef.DpiX;
			this.DpiY = gRef.DpiY;
			// GenericTypographic returns a shared-style instance. Cloning it lets this context
			// change its own format without affecting other users.
			this.StringFormat = (StringFormat)StringFormat.GenericTypographic.Clone();
		}
	}
}
