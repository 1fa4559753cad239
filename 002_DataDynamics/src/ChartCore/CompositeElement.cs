using System;
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartData;

namespace ChartCore
{
	/// <summary>
	/// An element made of a backdrop, a border and a layout of child items.
	/// </summary>	
	internal class CompositeElement : HideableElement, IMarkerMetrics, IBorderOwner
	{
		#region members
		private System.Drawing.SizeF contentSize = (SizeF)Size.Empty;
		#endregion

		#region Private variables

		private	LineBorder border = null;
		private BackdropElement backdrop = null;
		private LegendLayout layout = null;
		#endregion

		#region Properties

		/// <summary>
		/// Get or set border styles wrapper.
		/// </summary>
		/// <remarks>
		/// If it is null, then no borders are added to the side of the diagram.
		/// </remarks>
		public LineBorder Border
		{
			get
			{
				return border;
			}
			set
			{
				border = value;
			}
		}

		/// <summary>
		/// Get current borders implementation based on acceptability.
		/// </summary>
		public BoundedElement Frame
		{
			get
			{
				// A set Style takes precedence over Border.
				if (Style == null)
					return Border;
				return frame;
			}
		}

		/// <summary>
		/// Get or set backdrop object.
		/// </summary>
		/// <remarks>
		/// If it is null, then no backdrops are added to the side of the diagram.
		/// </remarks>
		public BackdropElement Backdrop
		{
			get
			{
				return backdrop;
			}
			set
			{
				backdrop = value;
			}
		}

		/// <summary>
		/// Get or set the layout of child items.
		/// </summary>
		public LegendLayout Layout
		{
			get
			{
				return layout;
			}
			set
			{
				layout = value;
			}
		}

		/// <summary>
		/// Get inner frame rectangle size.
		/// </summary>
		public virtual SizeF ContentSize
		{
			get
			{
				return contentSize;
			}
		}

		/// <summary>
		/// Get or Set border (acceptable, if it using) styles wrapper.
		/// </summary>
		public IBorderRenderer Style
		{
			get
			{
				return style;
			}
			set
			{
				style = value;
				frame = (style == null) ? null :
							new BorderElement(style);
			}
		}
		private IBorderRenderer style = null;
		private BorderElement frame;
		#endregion

		/// <summary>
		/// Default Constructor
		/// </summary>
		public CompositeElement()
		{
		}

		#region override functions
		/// <summary>
		/// Draw this element using the specified graphics device.
		/// </summary>
		protected override void draw(GraphicsDevice device)
		{
			if (!Visible)
				return;

			// Draw background first.
			if (Backdrop != null)
				Backdrop.Draw(device);
			// Draw layout children; those with custom alignment are drawn last.

			if (Layout != null)
			{
				System.Collections.ArrayList nAxisBack = new System.Collections.ArrayList();
				// Items with custom alignment are held back and drawn after the others, so they
				// appear on top.
				foreach (HideableElement nAxis in Layout.Children)
				{
					if (!nAxis.Visible)
						continue;
					RectangleF rectAxis = nAxis.Bounds;
					if (rectAxis.Width <= 0 || rectAxis.Height <= 0)
						continue;
					if (Layout.HasCustomAlignment(nAxis))
					{
						nAxisBack.Add(nAxis);
						continue;
					}
					nAxis.Draw(device);
				}
				foreach (HideableElement nAxis in nAxisBack)
					nAxis.Draw(device);
			}

			// Draw the frame last.
			if (Frame != null)
				Frame.Draw(device);
		}

		/// <summary>
		///  Recalculate bounding rectangle with enabled borders.
		/// </summary>
		/// <param name="device">It indicate which device does this call occur</param>
		/// <param name="rc">Bounding Rectangle</param>
		public override void SetBoundRect(GraphicsDevice device, RectangleF rc)
		{
			// The frame takes the outer rectangle; the backdrop and layout get what is left inside
			// the border and shadow.
			if (Frame != null)
			{
				Frame.SetBoundRect(device, rc);
				Frame.RecalcBoundRect(ref rc, true);
			}
			if (Backdrop != null)
				Backdrop.SetBoundRect(device, rc);
			Bounds = rc;
			if (Layout != null)
				Layout.ArrangeItems(device, Bounds);
		}

		/// <summary>
		/// Prepare this object for draw and compute its content size.
		/// </summary>
		/// <param name="device"></param>
		public override void Prepare(GraphicsDevice device)
		{
			// Calculate the internal size and round it down to whole pixels.

			SizeF nInnerRectSize = calcInternalSize(device);
			// Rounding down before the layout and frame sizes are added keeps the content size in
			// whole pixels.
			nInnerRectSize.Width = (float)Math.Floor((double)nInnerRectSize.Width);
			nInnerRectSize.Height = (float)Math.Floor((double)nInnerRectSize.Height);

			// If a layout is set, enlarge the size to fit its items.
			if (Layout != null)
			{
				Layout.PrepareChildren(device);
				SizeF nAxisZoomControlSize = Layout.MaxSize;
				nInnerRectSize.Width = Math.Max(nInnerRectSize.Width, nAxisZoomControlSize.Width); 
				nInnerRectSize.Height = Math.Max(nInnerRectSize.Height, nAxisZoomControlSize.Height); 
			}

			if (Frame != null)
			{
				RectangleF rect_ = new RectangleF(new Point(0, 0), nInnerRectSize);
				// The frame is added outward here, the reverse of the deflate done in
				// SetBoundRect.
				Frame.RecalcBoundRect(ref rect_, false);
				nInnerRectSize = rect_.Size;
			}
			contentSize = nInnerRectSize;
		}

		/// <summary>
		///  Calculates the inner rectangle which bound this Axis.
		/// </summary>
		/// <param name="device"></param>
		/// <returns></returns>
		protected virtual SizeF calcInternalSize(GraphicsDevice device)
		{
			return new SizeF(10, 10);
		}

		float IMarkerMetrics.Width { get { return OffsetX; } }

		float IMarkerMetrics.Height { get { return OffsetY; } }

		/// <summary>
		/// Get an axis zoom control line location.
		/// </summary>
		public virtual float OffsetX
		{
			get
			{
				if (Layout != null)
					return Layout.StackedHeight;
				return 0;
			}
		}

		/// <summary>
		/// Get an axis bar location.
		/// </summary>
		public virtual float OffsetY
		{
			get
			{
				if (Layout != null)
					return Layout.StackedWidth;
				return 0;
			}
		}
		#endregion

	}

	/// <summary>
	/// An element bound to a chart renderer.
	/// </summary>
	internal class EngineElement : CompositeElement
	{
		private ChartRenderer engine = null;

		/// <summary>
		/// Get a frame owner.
		/// </summary>
		public ChartRenderer Engine
		{
			get
			{
				return engine;
			}
		}

		public EngineElement(ChartRenderer engine)
		{
			this.engine = engine;
		}

		public override void Prepare(GraphicsDevice device)
		{
			base.Prepare (device);
		}
	}
}
