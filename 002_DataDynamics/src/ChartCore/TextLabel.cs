/*
 * Draws one string inside the element's Bounds. calcInternalSize measures the text with TextStyle
 * to report the content size. draw shrinks the font when that size, grown by any border, overflows
 * Bounds by more than 3 units, then places the text by Alignment around the centre of Bounds. A
 * single TextDrawCommand holds the text and is restyled on each measure and draw.
 */
using System;
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartRendering.Shapes;

namespace ChartCore
{
	#region Class TextLabel

	/// <summary>
	/// Represents a text label.
	/// </summary>
	internal class TextLabel: CompositeElement
	{
		#region Fields

		/// <summary>
		/// Holds the Text value itself; the Text property reads and writes it.
		/// </summary>
		private TextDrawCommand textCommand = null;
		private bool flipped=false;
		private ItemPlacement alignment=ItemPlacement.MiddleCenter;

		/// <summary>Font and colour of the text.</summary>
		public LabelTextStyle TextStyle = new LabelTextStyle();
		
		#endregion

		#region Constructors

		
		/// <summary>
		/// Creates an instance of the label.
		/// </summary>
		public TextLabel(): base()
		{
            textCommand = new TextDrawCommand(new ChartTextStyle(), Bounds.Location, string.Empty);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Draws the label.
		/// </summary>
		/// <param name="device">Reference to graphical context</param>
		protected override void draw(GraphicsDevice device)
		{
			// The registered-draw calls are paired and wrap both the base drawing and the text.
			if(RenderState!=null)
				device.RegisteredDrawStart();
				
			base.draw(device);
			if(Text!=null && Text.Length>0)
			{
                LabelTextStyle ts = TextStyle;
				bool ex = false;
				// s starts as the content size and is grown by the border's rectangle, so the
				// border counts toward the overflow test.
				RectangleF s=new RectangleF(PointF.Empty, ContentSize);
				if(Border!=null)
					Border.RecalcBoundRect(ref s, true);
				// Up to 3 units of overflow are tolerated without shrinking.
				if(s.Width>Bounds.Width+3 || s.Height>Bounds.Height+3)
				{
                    // The fresh style takes only the outline width, text colour and font from
                    // TextStyle; TextStyle itself is left unchanged.
                    ts = new LabelTextStyle();
                    ts.OutlineWidth = TextStyle.OutlineWidth;
                    ts.TextColor = TextStyle.TextColor;
					ts.Font=TextStyle.Font;
					// Scales by the tighter fit. Bounds of 100 by 20 with s at 150 by 20 give
					// ratio min(100/151, 20/21) ≈ 0.66, so a 12 point font becomes about 7.9
					// points; Math.Max keeps the size at 1 or more.
					float ratio=Math.Min(Bounds.Width/(s.Width+1), Bounds.Height/(s.Height+1));
					Font tmp=ts.Font;
					try
					{
						ts.Font=new Font(tmp.FontFamily, Math.Max(tmp.Size*ratio,1), tmp.Style, tmp.Unit, tmp.GdiCharSet, tmp.GdiVerticalFont);
					}
					catch
					{
						// If the font cannot be built, the old font is put back and ex stops the
						// text from being drawn in this pass.
						ts.Font=tmp;
						ex=true;
					}
				}
				textCommand.Style = ts.ToGraphicsStyle();
				// Centre anchoring makes AnchorPoint the middle of the text.
				textCommand.Style.Anchor=TextAnchor.Center;
				RectangleF os=device.MeasureText(textCommand).RotatedBounds;
				RectangleF r=Bounds;
				PointF pos=new PointF((float)Math.Floor(r.Left+r.Width/2), (float)Math.Floor(r.Top+r.Height/2));
	

				// w and h are half the spare room, rounded up. Bounds 100 wide and text 40 wide
				// give w = 30, so a left alignment moves the centre from left+50 to left+20, and
				// the text spans left to left+40.
				float w=(float)Math.Ceiling(r.Width/2-os.Width/2);
				float h=(float)Math.Ceiling(r.Height/2-os.Height/2);

				// Centre alignments on either axis leave pos at the middle.
				if(IsAnyOf(Alignment, ItemPlacement.MiddleLeft, ItemPlacement.BottomLeft, ItemPlacement.TopLeft))
					pos.X-=w;
				else if(IsAnyOf(Alignment, ItemPlacement.MiddleRight, ItemPlacement.TopRight, ItemPlacement.BottomRight))
					pos.X+=w;

				if(IsAnyOf(Alignment, ItemPlacement.TopCenter, ItemPlacement.TopLeft, ItemPlacement.TopRight))
					pos.Y-=h;
				else if(IsAnyOf(Alignment, ItemPlacement.BottomCenter, ItemPlacement.BottomLeft, ItemPlacement.BottomRight))
					pos.Y+=h;

				textCommand.AnchorPoint=pos;
							
				if(!ex)
					device.DrawShape(textCommand);
			}

			if(RenderState!=null)
				device.RegisteredDrawEnd(RenderState);

		}

		protected override SizeF calcInternalSize(GraphicsDevice device)
		{
			RectangleF r=RectangleF.Empty;
			// Empty or null text measures as 0 by 0; other sizes are rounded up to whole units.
			if(Text!=null && Text.Length>0)
			{
				// Measures with the unshrunk TextStyle; draw sets Style again before drawing.
				textCommand.Style=TextStyle.ToGraphicsStyle();
				r=device.MeasureText(textCommand).RotatedBounds;
			}
			return new SizeF((float)Math.Ceiling(r.Size.Width),(float)(Math.Ceiling(r.Size.Height)));
		}

		#endregion
		
		#region Properties

		public bool Flipped
		{
			get{return flipped;}
			set{flipped=value;}
		}

		public string Text
		{
			get{return textCommand.Text;}
			set{textCommand.Text=value;}
		}

		public ItemPlacement Alignment
		{
			get{return alignment;}
			set{alignment=value;}
		}

		/// <summary>
		/// Flipped swaps the offsets: (1, 0) when flipped, (0, 1) otherwise.
		/// </summary>
		public override float OffsetX
		{
			get{return Flipped?1f:0f;}
		}

		public override float OffsetY
		{
			get{return Flipped?0f:1f;}
		}

		#endregion

        #region Class Methods

		private static bool IsAnyOf(ItemPlacement align, ItemPlacement value1, ItemPlacement value2, ItemPlacement value3)
        {
            return align == value1 || align == value2 || align == value3;
        }
        #endregion
    }

	#endregion
}
