/*
 * Two holders of rendering state implement RenderContext. A page-level struct carries the graphics
 * cache, page, offset, start and end positions, bounds and background colour in public fields. A
 * control-level class exposes a control site, graphics cache and offset through read-only
 * properties. Both only store the values passed to their constructors.
 */
using System;
using System.Drawing;
using DataDynamics.ActiveReports.Design;
using DataDynamics.ActiveReports.InternalC;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// Being a struct, it is copied on assignment, so setting a field on a copy leaves the original
	/// unchanged.
	/// </summary>
	internal struct PageRenderContext : RenderContext
	{
		public GraphicsCache Cache;
		public Page Page;
		public PointF PageOffset;
		public float StartPos;
		public float EndPos;
		public RectangleF Bounds;
		public Object CurrentRow;
		public Color BackColor;

		public PageRenderContext(GraphicsCache cache, Page page, PointF pageOffset, float startPos, float endPos, RectangleF bounds, Color backColor)
		{
			this.Cache = cache;
			this.Page = page;
			this.PageOffset = pageOffset;
			this.StartPos = startPos;
			this.EndPos = endPos;
			this.Bounds = bounds;
			this.BackColor = backColor;
			// CurrentRow has no constructor parameter, but a struct constructor must assign every
			// field, so it starts as null.
			this.CurrentRow = null;
		}

		#region Public Overridden Methods

		public override string ToString() 
		{
			// Only the offset and the two positions appear, each on its own line after a leading
			// line break.
			return "\r\nPageoffSet: " + this.PageOffset + "\r\nStartPos: " + this.StartPos + "\r\nEndPos: " + this.EndPos;
		}
		#endregion
	}

	internal class ControlRenderContext : RenderContext
	{
		#region Private Members

		private IARControlSite surface;
		private GraphicsCache graphicsCache;
		private PointF offset;

		#endregion

		#region Constructors

		public ControlRenderContext(IARControlSite surface, GraphicsCache graphics, PointF offset)
		{
			this.surface = surface;
			this.graphicsCache = graphics;
			this.offset = offset;
		}
		#endregion

		#region Accessor

		public GraphicsCache GraphicsCache
		{
			get
			{
				return this.graphicsCache; 
			}
		}

		public PointF Offset
		{
			get
			{
				return this.offset; 
			}
		}

		public IARControlSite ControlSite
		{
			get
			{
				return this.surface;
			}
		}
		#endregion
	}
}
