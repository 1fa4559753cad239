/*
 * Holds a Graphics with its resolution and text format.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace DataDynamics.ActiveReports
{
	/// <exclude/>
	internal class PrintGraphicsContext
	{
		public PrintGraphicsContext(Graphics gRef)
		{
			Graphics=gRef;
			DpiX=gRef.DpiX;
			DpiY=gRef.DpiY;
			// A clone keeps later edits from changing the shared GenericTypographic instance.
			TextFormat=(StringFormat)StringFormat.GenericTypographic.Clone();
		}

		public Graphics Graphics;
		public float DpiX;
		public float DpiY;
		public StringFormat TextFormat;
	}
}
