using System;
using System.Drawing;


using DataDynamics.ActiveReports.Chart.Graphics;

namespace ChartCore
{
	/// <summary>
	///		Holds information about plain text item with formatted value
	///		for chart labels and annotations.
	/// </summary>
	internal class PointLabel : RenderableElement
	{
		#region *** Public Properties ***
		/// <summary>
		///		Returns or sets a reference to a 
		///		<see cref="DataDynamics.ActiveReports.Chart.Graphics.Line"/> border object.
		///		<br/>
		///		Default value of this property is <see langword="null"/>.
		/// </summary>
		public Line Outline
		{
			get{ return outline; }
			set{outline = value;}
		}
		
		/// <summary>
		///		Returns or sets a reference to a 
		///		<see cref="BackdropElement"/> panel object.
		///		<br/>
		///		Default value of this property is <see langword="null"/>.
		/// </summary>
		public BackdropElement Fill
		{
			get{ return fill; }
			set{fill = value;}
		}
		
		/// <summary>
		///		Returns or sets the label layout strategy, i.e. how to 
		///		align the label with respect to it's position.
		/// </summary>
		public ItemPlacement Alignment
		{
			get{ return alignment; }
			set{alignment = value;}
		}

		/// <summary>
		///		Returns or sets a reference to a 
		///		<see cref="LabelTextStyle"/> objecs that determines text layout for labels and annotations.
		/// </summary>
		public LabelTextStyle Style
		{
			get{ return style; }
			set{style = value;}
		}

		/// <summary>
		///		<p>
		///			Returns or sets a value for label formatting specifier. 
		///		</p>
		/// </summary>
		public string Text
		{
			get{ return text; }
			set{ text=value;}
		}
		
		/// <summary>
		///		<p>
		///			Returns or sets <see cref="RectangleF"/> instance that is used to 
		///			restrict the label location when application requires it.
		///		</p>
		/// </summary>
		public RectangleF Bounds
		{
			get{ return bounds; }
			set{ bounds=value;}
		}

		public string Markers { get { return text ?? string.Empty; } }
		
		#endregion // *** Public Properties ***

		#region *** Public methods ***

		/// <summary>
		///		<p>Draws <see cref="PointLabel"/> instance using specified paramters.</p>
		/// </summary>
		public void DrawLabel( GraphicsDevice device, PointF point, string label, float markerSize )
		{
			// Drawing is bracketed by PushAntiAliasMode and PopAntiAliasMode with the same AntiAliasMode. Both run even when
			// there is nothing to draw.
			device.PushAntiAliasMode(this.AntiAliasMode);
			if(label != null && label.Length > 0 && this.style != null )
			{
				TextAnchor anchor;
				int dx, dy;
				GetAnchorAndOffset(Alignment, out anchor, out dx, out dy);
				bool reverted = device.SwapAxes;
				// A reverted device swaps the axes, so the offset directions and the measured size
				// are swapped to match.
				if(reverted) { int z = dx; dx = dy; dy = z; }
				ChartTextStyle layout = this.style.ToGraphicsStyle();
				layout.Anchor = anchor;
				ChartRendering.Shapes.TextDrawCommand textItem = new ChartRendering.Shapes.TextDrawCommand(layout, point, label);
				System.Drawing.RectangleF rt2 = device.MeasureText(textItem).RotatedBounds;
				SizeF labelSize = new SizeF(reverted ? rt2.Height : rt2.Width, reverted ? rt2.Width : rt2.Height);
				// The label stands away from the point by 60% of the marker size or 30% of the
				// text height, whichever is larger. For example, marker 10 and text 20 give 6.
				float dd = (float)Math.Max(markerSize*0.6, rt2.Height*0.3);
				PointF offset = new PointF(point.X + dd*dx, point.Y + dd*dy);
				// The offset is pulled back inside Bounds along the offset direction. When dx or
				// dy is zero, that axis compares the bare offset with the edge and is not widened
				// by the label size.
				if(!bounds.IsEmpty)
				{
					if(bounds.Right < offset.X + labelSize.Width*dx)
					{
						offset.X = bounds.Right - labelSize.Width*dx;
					}
					else if(bounds.Left > offset.X + labelSize.Width*dx)
					{
						offset.X = bounds.Left - labelSize.Width*dx;
					}
					if(bounds.Bottom < offset.Y + labelSize.Height*dy)
					{
						offset.Y = bounds.Bottom - labelSize.Height*dy;
					}
					else if(bounds.Top > offset.Y + labelSize.Height*dy)
					{
						offset.Y = bounds.Top - labelSize.Height*dy;
					}
				}
				textItem.AnchorPoint = offset;
				if(Outline != null)
				{
					textItem.BoundLine = Outline;
				}
				if(Fill != null)
				{
					// The fill is fitted to the measured text rectangle, which was measured at the
					// point before any offset.
					Fill.Backdrop.FitToRectangle(rt2);
					textItem.BoundFill = Fill.Backdrop;
				}

				device.DrawShape(textItem);

			}
			device.PopAntiAliasMode(this.AntiAliasMode);
		}
		
		
		#endregion // *** Public methods ***

		#region *** Static methods ***
		/// <summary>
		/// dx and dy give the side of the point the label moves toward (+1 right or up, -1 left or
		/// down). The anchor is the opposite edge of the text. Center and Default keep a zero
		/// offset.
		/// </summary>
		public static void GetAnchorAndOffset(ItemPlacement align, out TextAnchor anchor, out int dx, out int dy)
		{
			dx = dy = 0;
			switch(align)
			{
			case ItemPlacement.Top:
				anchor = TextAnchor.BottomMiddle; dy = 1; return;
			case ItemPlacement.TopRight:
				anchor = TextAnchor.BottomLeft; dx = 1; dy = 1; return;
			case ItemPlacement.TopLeft:
				anchor = TextAnchor.BottomRight; dx = -1; dy = 1; return;
			case ItemPlacement.Center:
				anchor = TextAnchor.Center; return;
			case ItemPlacement.Right:
				anchor = TextAnchor.MiddleLeft; dx = 1; return;
			case ItemPlacement.Left:
				anchor = TextAnchor.MiddleRight; dx = -1; return;
			case ItemPlacement.Bottom:
				anchor = TextAnchor.TopMiddle; dy = -1; return;
			case ItemPlacement.BottomRight:
				anchor = TextAnchor.TopLeft; dx = 1; dy = -1; return;
			case ItemPlacement.BottomLeft:
				anchor = TextAnchor.TopRight; dx = -1; dy = -1; return;
			case ItemPlacement.Default:
				anchor = TextAnchor.BottomMiddle; return;
			default:
				// Any alignment value not listed here throws.
				throw new InvalidOperationException(@"invalid LabelPlacement value");
			}
		}

		#endregion // *** Static methods ***

		#region *** Fields ***
		private Line outline = null;
		private BackdropElement fill = null;
		private ItemPlacement alignment = 0;
		private LabelTextStyle style = new LabelTextStyle();
		private string text = String.Empty;
		private RectangleF bounds = RectangleF.Empty;
		#endregion
	}
}
