/*
 * Builds legend entries that pair a small marker sample with a text label. calcInternalSize
 * measures the text and derives the marker box from the row height. draw then shrinks the marker
 * and font together when the layout gives less room than was measured. drawLegendMarker draws the
 * shape returned by getLegendMarker, which the candlestick and HLOC entries override, and then
 * draws the series marker centred on it. The markerSize field is written while measuring and read
 * while drawing, so calcInternalSize must run before draw.
 */
using System;
using System.Drawing;
using ChartRendering.Shapes;
using Charting;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace ChartCore
{
	/// <summary>
	/// Base for legend entries: it holds the text style that both measuring and drawing use.
	/// </summary>
	internal abstract class LegendItemBase : CompositeElement
	{
		protected LegendItemBase()
		{}

		private LabelTextStyle textStyle = new LabelTextStyle();

		/// <summary>Font and colour of the item's text.</summary>
		public LabelTextStyle TextStyle
		{
			get { return textStyle; }
			// A null value is replaced by a default style, so calcInternalSize and draw never see
			// a null TextStyle.
			set { textStyle = value ?? new LabelTextStyle(); }
		}

		/// <summary>The bounds the layout gave the item.</summary>
		protected RectangleF AbsBounds
		{
			get { return Bounds; }
		}

		/// <summary>
		/// Zero offsets make LegendLayout.ArrangeItems keep the entry at its content size and place
		/// it by alignment instead of stretching it or giving it spare room.
		/// </summary>
		public override float OffsetX
		{ get { return 0; } }
		
		public override float OffsetY
		{ get { return 0; } }
	}

	internal partial class MarkerLegendItem : LegendItemBase
	{
		/// <summary>
		/// The series style is used only when it is a BorderFillStyle; otherwise it is null and no
		/// fill or outline is copied. The series default shape becomes the marker.
		/// </summary>
		public MarkerLegendItem(LegendMarkerKind markerStyle, ChartSeries seriesView, string text) :
			this(markerStyle, seriesView.SeriesStyle as BorderFillStyle, text, seriesView.DefaultShape)
		{}

		/// <summary>
		/// Everything the entry draws: kind, text, fill, format line, outline and marker.
		/// </summary>
		private LabelAttributes info = null; 

		/// <summary>
		/// Set by calcMarkerSize during measuring and empty until then.
		/// </summary>
		protected Size markerSize = Size.Empty;

		/// <summary>The marker sample is 1.6 rows wide and a row less 4 high.</summary>
		protected void calcMarkerSize(int itemHeight)
		{
			// A 20-pixel row gives 32 by 16; Math.Max keeps the height at 2 or more for rows under
			// 6 pixels.
			markerSize = new Size((int)(itemHeight * 1.6f), Math.Max(2, itemHeight - 4));
		}

		public MarkerLegendItem(LegendMarkerKind markerStyle, BorderFillStyle seriesStyle, string text, LegendMarker marker)
		{
			info = new LabelAttributes();

			info.Kind = markerStyle;

			info.Text = text;
			info.Marker = marker;

			// Edge becomes a zero-width LineBorder in Format, which getLegendMarker reads for Line
			// and HLOC markers. Border becomes the Outline that Box markers draw.
			if(seriesStyle != null)
			{
				info.Fill = seriesStyle.Fill;
				info.Format = new LineBorder(seriesStyle.Edge, 0);
				info.Outline = seriesStyle.Border;
			}

			// An HLOC sample of a bar style is painted with the bar's Paint instead of the general
			// Fill.
			if(seriesStyle is BarStyle && markerStyle == LegendMarkerKind.HLOC)
				info.Fill = ((BarStyle)seriesStyle).Paint;
		}
		
		/// <summary>
		/// Wraps an existing attribute set as is; LegendItemsArea uses this for custom entries.
		/// </summary>
		public MarkerLegendItem(LabelAttributes legendItem)
		{
			info = legendItem;
		}

		protected override SizeF calcInternalSize(GraphicsDevice device)
		{
			TextDrawCommand tc = new TextDrawCommand(TextStyle.ToGraphicsStyle(), PointF.Empty, info.Text);
			RectangleF rcBounds = device.MeasureText(tc).Bounds;

			// The row height is the text height plus 40 percent, rounded: text 14 high gives
			// (int)(20.1) = 20. With text 60 wide the entry is then 60 + 5 + 32 = 97 wide and
			// max(20, 16 + 4) = 20 high.
			int itemHeight = (int)(rcBounds.Height * 1.4f + 0.5f);

			// get the size of the marker
			calcMarkerSize(itemHeight);

			// tune the height to prevent small change separating legend items
			// add 5 to the width for the spacing between marker and text
			return new SizeF((int)rcBounds.Width + 5 + markerSize.Width,
				Math.Max(itemHeight, markerSize.Height + 4));
		}
		
		protected override void draw(GraphicsDevice device)
		{			
			// add 5 so that we have some space on the top
			RectangleF legendMarkerRect = AbsBounds;
			legendMarkerRect.Offset(0, 5);
		
			// calc scale factor
			float scaleX = 1, scaleY = 1;

			// The scale factors fall below 1 only when the layout gave less room than ContentSize;
			// for example, 80 wide against 100 measured gives scaleX 0.8.
			if(legendMarkerRect.Width < ContentSize.Width)
				scaleX = legendMarkerRect.Width / ContentSize.Width;

			if(legendMarkerRect.Height < ContentSize.Height)
				scaleY = legendMarkerRect.Height / ContentSize.Height;

			// Antialiasing is forced on for the marker only, and the caller's setting is restored
			// before the text is drawn.
			bool state = device.AntiAlias;
			device.AntiAlias = true;

			// compose the legend marker bounding box
			RectangleF rcMarker = new RectangleF(legendMarkerRect.X, legendMarkerRect.Y, markerSize.Width * scaleX, markerSize.Height * scaleY);
			
			drawLegendMarker(device, rcMarker);
			
			device.AntiAlias = state;

			// draw the text
			if(info.Text != String.Empty)
			{
				bool bErrorOccurred = false;
				// A fresh style copies the outline width, colour and font, so the scaled font
				// below does not replace the font in TextStyle, which LegendItemsArea shares among
				// all entries.
				LabelTextStyle sf = new LabelTextStyle();
				sf.OutlineWidth = TextStyle.OutlineWidth;
				sf.TextColor = TextStyle.TextColor;
				sf.Font = TextStyle.Font;

				Font legendItemFont = sf.Font;
				try
				{
					// The font size scales by the smaller factor and never drops below 1: 10 pt at
					// scale 0.8 becomes 8 pt. If the Font constructor throws, the text is not
					// drawn.
					sf.Font = new Font(legendItemFont.FontFamily, Math.Max(legendItemFont.Size * Math.Min(scaleX, scaleY), 1), legendItemFont.Style, legendItemFont.Unit, legendItemFont.GdiCharSet, legendItemFont.GdiVerticalFont);
				}
				catch
				{
					sf.Font = legendItemFont;
					bErrorOccurred = true;
				}

				if(bErrorOccurred == false)
				{
					ChartTextStyle tc = sf.ToGraphicsStyle();
					tc.Anchor = TextAnchor.TopLeft;
					// The text starts 5 pixels right of the scaled marker, matching the gap
					// reserved in calcInternalSize.
					device.DrawShape(new TextDrawCommand(tc, new PointF(legendMarkerRect.Left + markerSize.Width * scaleX + 5, legendMarkerRect.Top), info.Text));
				}
			}
		}

		private void drawLegendMarker(GraphicsDevice device, RectangleF rcMarker)
		{
			LabelAttributes li = info;

			if(li == null)
				return;

			if(li.Fill != null)
				// do not adjust!!!
				li.Fill.Backdrop.IsInvertedY = false;

			// Shrinks the sample by one pixel on each side horizontally.
			rcMarker.Inflate(-1, 0);

			GraphicShape drawCmd = getLegendMarker(li, rcMarker);
			if(drawCmd != null)
				device.DrawShape(drawCmd);

			// draw the marker in WYSIWYG way, i.e. ignore the manually set marker size
			if(li.Marker != null)
			{
				LegendMarker saveMarker = li.Marker;

				int saveMarkerSize = saveMarker.Size;
				// For this one draw, the marker's own size is replaced by 45 percent of the entry
				// height (20 gives 9) and then restored.
				saveMarker.Size = (int)(ContentSize.Height * 0.45f);
				// The centre is half the unscaled marker width in from the left, using integer
				// division, and halfway down the marker box.
				PointF ptMarkerLocation = new PointF(rcMarker.Left + (markerSize.Width / 2), rcMarker.Top + rcMarker.Height / 2);

				for(int i = 0; i < 1; i++)
				{
					//draw 1 marker here
					saveMarker.FillStyle.Backdrop.IsInvertedY = false;

					saveMarker.DrawAt(device, ptMarkerLocation, null);

					ptMarkerLocation.X += (markerSize.Width / 2);
				}

				saveMarker.Size = saveMarkerSize;
			}
		}

		/// <summary>
		/// Returns null for any kind other than Box with an outline, Line or HLOC, so only the
		/// series marker is drawn in those cases.
		/// </summary>
		protected virtual GraphicShape getLegendMarker(LabelAttributes li, RectangleF rcMarker)
		{
			GraphicShape drawCmd = null;

			if(li.Kind == LegendMarkerKind.Box && li.Outline != null)
			{
				// Moving the box down by half the marker height puts its top edge at mid height,
				// so the outline is drawn as a horizontal line there.
				rcMarker.Offset(0, markerSize.Height / 2);
				drawCmd = new LineDrawCommand(li.Outline, rcMarker.Location, new PointF(rcMarker.Right, rcMarker.Top));
			}
			else if(li.Kind == LegendMarkerKind.Line || li.Kind == LegendMarkerKind.HLOC)
			{
				Line line = li.Format != null && li.Format.Line != null ? li.Format.Line.Clone() as Line : new Line();
				// The weight is capped at 4. Above 1, the box shrinks on every side by half the
				// weight, rounded down, so a weight of 4 shrinks it by 2.
				line.Weight = Math.Min(4, line.Weight);

				if(line.Weight > 1)
					rcMarker = RectangleF.Inflate(rcMarker, - (int)Math.Floor((float)(line.Weight / 2)), - (int)Math.Floor((float)(line.Weight / 2)));

				RectangleShape rc = new RectangleShape(line, null, rcMarker.X, rcMarker.Y, rcMarker.Width, rcMarker.Height);
				if(li.Fill != null)
				{
					// The fill is fitted to the shrunk box before it becomes the rectangle's
					// backdrop.
					li.Fill.Backdrop.FitToRectangle(rcMarker);
					rc.Backdrop = li.Fill.Backdrop;
				}

				// Only the Line kind sets a Chord, at the mid point of the left edge; HLOC leaves
				// it unset.
				if(li.Kind == LegendMarkerKind.Line)
					rc.Chord = new PointF(rcMarker.X, rcMarker.Y + rcMarker.Height / 2);

				drawCmd = rc;
			}

			return drawCmd;
		}

		/// <summary>
		/// Returns the style's Label, or empty for a null style. The label goes through the parent
		/// layer's FormatPoint only when it contains '{' and a parent layer exists.
		/// </summary>
		internal static string FormatPointLabel(ChartSeries seriesView, BorderFillStyle pointStyle, int pointNo)
		{
			string labelText = String.Empty;

			// prepare text
			if(pointStyle != null)
				labelText = pointStyle.Label;

			// if label text contains fields then apply formatting
			if(labelText.IndexOf('{') >= 0 && seriesView != null && seriesView.ParentLayer != null)
				labelText = seriesView.ParentLayer.FormatPoint(seriesView, pointNo, labelText);

			return labelText;
		}
	}

	/// <summary>
	/// Draws a small candlestick as the sample. The base gets kind None, so it would draw no shape,
	/// and the override supplies one.
	/// </summary>
	internal sealed class CandlestickLegendItem : MarkerLegendItem
	{
		private ChartSeries barSeries = null;

		public CandlestickLegendItem(ChartSeries seriesView, string legendText)
			: base(LegendMarkerKind.None, seriesView, legendText)
		{
			barSeries = seriesView;
		}

		protected override GraphicShape getLegendMarker(LabelAttributes li, RectangleF rcMarker)
		{
			CandleShape bd = new CandleShape();
			bd.Candle = barSeries.SeriesStyle as AxisStyle;
			// The candle stands at the horizontal middle and spans the box from top to bottom,
			// with its other two levels one third and two thirds of the way down.
			bd.SetOhlc(rcMarker.Left + rcMarker.Width / 2, rcMarker.Top, rcMarker.Bottom, rcMarker.Top + rcMarker.Height / 3, rcMarker.Top + rcMarker.Height * 2 / 3);

			return bd;
		}
	}

	/// <summary>
	/// Draws an HLOC bar as the sample, on the same pattern as the candlestick entry.
	/// </summary>
	internal sealed class HlocLegendItem : MarkerLegendItem
	{
		public HlocLegendItem(ChartSeries seriesView, string legendText, bool fullHLOC) : 
			base(LegendMarkerKind.None, seriesView, legendText)
		{
			series = seriesView;
			this.fullHLOC = fullHLOC;
		}

		protected override GraphicShape getLegendMarker(LabelAttributes li, RectangleF rcMarker)
		{
			OhlcShape hlocDrawer = new OhlcShape();
			hlocDrawer.Ohlc = series.SeriesStyle as GridStyle;
			// Without fullHLOC, the last two values are passed as 0 instead of the one-third and
			// two-thirds positions.
			hlocDrawer.SetOhlcValues(rcMarker.Left + rcMarker.Width / 2, rcMarker.Top, rcMarker.Bottom, fullHLOC ? rcMarker.Top + rcMarker.Height / 3 : 0, fullHLOC ? rcMarker.Top + rcMarker.Height * 2 / 3 : 0);
			return hlocDrawer;
		}

		private ChartSeries series = null;
		private bool fullHLOC = false;
	}
}
