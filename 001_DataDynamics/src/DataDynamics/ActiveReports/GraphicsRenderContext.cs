/*
 * Carries a Graphics surface and a PointF offset, both fixed at construction, as a RenderContext
 * that exposes them read-only.
 */
using System.Drawing;

namespace DataDynamics.ActiveReports
{
	internal class GraphicsRenderContext : RenderContext
	{
		private Graphics graphics;
		private PointF offset;

		public GraphicsRenderContext(Graphics graphics, PointF offset)
		{
			this.graphics = graphics;
			this.offset = offset;
		}

		public Graphics Graphics 
		{
			get { return graphics; }
		}

		public PointF Offset 
		{
			get { return offset; }
		}
	}
}
