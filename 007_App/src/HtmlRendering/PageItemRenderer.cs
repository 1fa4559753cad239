/*
 * Base for writers that turn a PageItemCollection into HTML through the context's HtmlTextWriter.
 * RenderPageItems shifts each item's Bounds in place, by the given offset and by the summed tops
 * of earlier tables. It then dispatches on the item's runtime type to one of the four abstract
 * RenderPageItem overloads that subclasses supply. The helpers open and close hyperlink and
 * bookmark anchors and turn borders and numeric units into CSS values; a tag they begin is left
 * for the caller to close.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Web.UI;
using DataDynamics.ActiveReports.Export;
using DataDynamics.ActiveReports.Export.Html;

namespace HtmlRendering
{
	internal abstract class PageItemRenderer
	{
		private HtmlRenderContext renderContext;
		
		protected abstract void RenderPageItem (TextItem piText);
		
		protected abstract void RenderPageItem (ImageItem piImage);
		
		protected abstract void RenderPageItem (BackgroundItem piBackColor);
		
		protected abstract void RenderPageItem (TableItem piTable);
		
		/// <summary>
		/// Invariant number format for subclasses, so numbers written into HTML use a dot as the
		/// decimal separator whatever the current culture.
		/// </summary>
		protected readonly System.Globalization.NumberFormatInfo numberFormat = System.Globalization.CultureInfo.InvariantCulture.NumberFormat;
		
		/// <summary>
		/// Registers this renderer as the context's RenderOptions before storing the context,
		/// linking the context back to its renderer once one is built.
		/// </summary>
		protected PageItemRenderer (HtmlRenderContext renderContext)
		{
			if (renderContext == null)
			{
				throw new System.ArgumentNullException("renderContext");
			}
			renderContext.RenderOptions = this;
			this.renderContext = renderContext;
		}
		
		/// <summary>
		/// An empty offset returns without touching the items. RectangleF is a struct, so each
		/// bounds is copied, offset and written back.
		/// </summary>
		protected static void ApplyOffset (PageItemCollection pageItems, System.Drawing.PointF offset)
		{
			if (offset.IsEmpty)
			{
				return;
			}
			System.Drawing.RectangleF bounds;
			foreach (PageItem item in pageItems)
			{
				bounds = item.Bounds;
				bounds.Offset(offset.X, offset.Y);
				item.Bounds = bounds;
			}
		}
		
		/// <summary>
		/// Bounds change permanently, so rendering the same collection twice moves its items twice.
		/// With offset (0,0) and items text at top 10, table at top 50, image at top 70: text stays
		/// at 10, tableOffset becomes 50 while the table stays at 50, and the image moves to 120.
		/// Any other item type gets no output but still the blank line.
		/// </summary>
		public virtual void RenderPageItems (PageItemCollection pageItems, System.Drawing.PointF offset)
		{
			float tableOffset = 0f;
			System.Drawing.RectangleF bounds;
			foreach (PageItem item in pageItems)
			{
				bounds = item.Bounds;
				bounds.Offset(offset.X, offset.Y);
				item.Bounds = bounds;
				
				// items after a table move down by the table positions seen so far
				if (item is TableItem)
				{
					tableOffset += item.Bounds.Top;
				}
				else
				{
					bounds = item.Bounds;
					bounds.Offset(0f, tableOffset);
					item.Bounds = bounds;
				}
				
				if (item is TextItem)
				{
					RenderPageItem((TextItem)item);
				}
				else if (item is ImageItem)
				{
					RenderPageItem((ImageItem)item);
				}
				else if (item is BackgroundItem)
				{
					RenderPageItem((BackgroundItem)item);
				}
				else if (item is TableItem)
				{
					RenderPageItem((TableItem)item);
				}
				Writer.WriteLine("");
			}
		}
		
		protected System.Web.UI.HtmlTextWriter Writer
		{
			get { return renderContext.HtmlWriter; }
		}
		
		protected HtmlRenderContext RenderContext
		{
			get { return renderContext; }
		}
		
		protected virtual void BeginHyperlinkAnchor (string hyperLink)
		{
			Writer.AddAttribute(HtmlTextWriterAttribute.Href, hyperLink);
			Writer.RenderBeginTag(HtmlTextWriterTag.A);
		}
		
		/// <summary>
		/// No color style is written when the translated color is "#000000".
		/// </summary>
		protected virtual void BeginHyperlinkAnchor (string hyperLink, System.Drawing.Color foreColor)
		{
			Writer.AddAttribute(HtmlTextWriterAttribute.Href, hyperLink);
			string color = System.Drawing.ColorTranslator.ToHtml(foreColor);
			if (color != null && color != "#000000")
			{
				Writer.AddStyleAttribute(HtmlTextWriterStyle.Color, System.Drawing.ColorTranslator.ToHtml(foreColor));
			}
			Writer.RenderBeginTag(HtmlTextWriterTag.A);
		}
		
		/// <summary>
		/// Without bookmarks this writes the same anchor as the two-argument color overload; with
		/// bookmarks each anchor also gets a name attribute along with the same href and color.
		/// </summary>
		protected virtual void BeginHyperlinkAnchor (TextItem pi, string hyperLink, System.Drawing.Color foreColor)
		{
			string color;
			if (pi.Bookmarks.Count > 0)
			{
				// Each bookmark opens its own anchor; all but the last are closed here, and the
				// caller's single EndHyperlinkAnchor closes the last one.
				bool anchorOpen = false;
				foreach (PageBookmark bookmark in pi.Bookmarks)
				{
					if (anchorOpen)
					{
						Writer.RenderEndTag();
					}
					anchorOpen = true;
					Writer.AddAttribute(HtmlTextWriterAttribute.Href, hyperLink);
					Writer.AddAttribute(HtmlTextWriterAttribute.Name, bookmark.BookmarkName);
					color = System.Drawing.ColorTranslator.ToHtml(foreColor);
					if (color != null && color != "#000000")
					{
						Writer.AddStyleAttribute(HtmlTextWriterStyle.Color, System.Drawing.ColorTranslator.ToHtml(foreColor));
					}
					Writer.RenderBeginTag(HtmlTextWriterTag.A);
				}
			}
			else
			{
				Writer.AddAttribute(HtmlTextWriterAttribute.Href, hyperLink);
				color = System.Drawing.ColorTranslator.ToHtml(foreColor);
				if (color != null && color != "#000000")
				{
					Writer.AddStyleAttribute(HtmlTextWriterStyle.Color, System.Drawing.ColorTranslator.ToHtml(foreColor));
				}
				Writer.RenderBeginTag(HtmlTextWriterTag.A);
			}
		}
		
		protected virtual void EndHyperlinkAnchor ()
		{
			Writer.RenderEndTag();
		}
		
		/// <summary>
		/// Writes one empty named anchor per bookmark as a jump target and leaves no tag open; with
		/// no bookmarks nothing is written.
		/// </summary>
		protected virtual void RenderBookmarkAnchors (PageItem pi)
		{
			if (pi.Bookmarks.Count > 0)
			{
				foreach (PageBookmark bookmark in pi.Bookmarks)
				{
					Writer.AddAttribute(HtmlTextWriterAttribute.Name, bookmark.BookmarkName);
					Writer.RenderBeginTag(HtmlTextWriterTag.A);
					Writer.RenderEndTag();
				}
			}
		}
		
		/// <summary>
		/// Returns without output only when all four sides are None; otherwise all four are
		/// written, with a None side given as "none" and its color. Each value is the
		/// GetBorderStyleName text, a space, and the ColorTranslator.ToHtml color.
		/// </summary>
		protected void AddBorderStyles (DataDynamics.ActiveReports.Border arBorder)
		{
			if (arBorder.TopStyle == DataDynamics.ActiveReports.BorderLineStyle.None
				&& arBorder.LeftStyle == DataDynamics.ActiveReports.BorderLineStyle.None
				&& arBorder.RightStyle == DataDynamics.ActiveReports.BorderLineStyle.None
				&& arBorder.BottomStyle == DataDynamics.ActiveReports.BorderLineStyle.None)
			{
				return;
			}
			string style = GetBorderStyleName(arBorder.TopStyle);
			string color = System.Drawing.ColorTranslator.ToHtml(arBorder.TopColor);
			Writer.AddStyleAttribute("border-top", style + " " + color);
			style = GetBorderStyleName(arBorder.LeftStyle);
			color = System.Drawing.ColorTranslator.ToHtml(arBorder.LeftColor);
			Writer.AddStyleAttribute("border-left", style + " " + color);
			style = GetBorderStyleName(arBorder.RightStyle);
			color = System.Drawing.ColorTranslator.ToHtml(arBorder.RightColor);
			Writer.AddStyleAttribute("border-right", style + " " + color);
			style = GetBorderStyleName(arBorder.BottomStyle);
			color = System.Drawing.ColorTranslator.ToHtml(arBorder.BottomColor);
			Writer.AddStyleAttribute("border-bottom", style + " " + color);
		}
		
		/// <summary>
		/// Dash variants share one result, both Double and ExtraThickSolid become "thick solid",
		/// and any style not listed gives "solid".
		/// </summary>
		protected static string GetBorderStyleName (DataDynamics.ActiveReports.BorderLineStyle ls)
		{
			switch (ls)
			{
				case DataDynamics.ActiveReports.BorderLineStyle.Dash:
				case DataDynamics.ActiveReports.BorderLineStyle.DashDot:
				case DataDynamics.ActiveReports.BorderLineStyle.DashDotDot:
					return "thin dashed";
				case DataDynamics.ActiveReports.BorderLineStyle.Dot:
					return "thin dotted";
				case DataDynamics.ActiveReports.BorderLineStyle.Double:
				case DataDynamics.ActiveReports.BorderLineStyle.ExtraThickSolid:
					return "thick solid";
				case DataDynamics.ActiveReports.BorderLineStyle.None:
					return "none";
				case DataDynamics.ActiveReports.BorderLineStyle.Solid:
					return "thin solid";
				case DataDynamics.ActiveReports.BorderLineStyle.ThickDash:
				case DataDynamics.ActiveReports.BorderLineStyle.ThickDashDot:
				case DataDynamics.ActiveReports.BorderLineStyle.ThickDashDotDot:
					return "thick dashed";
				case DataDynamics.ActiveReports.BorderLineStyle.ThickDot:
					return "thick dotted";
				case DataDynamics.ActiveReports.BorderLineStyle.ThickDouble:
				case DataDynamics.ActiveReports.BorderLineStyle.ThickSolid:
					return "thick solid";
				default:
					return "solid";
			}
		}
		
		/// <summary>
		/// Null and Auto give "0", and an unlisted unit type gives an empty string. Twips are
		/// converted at 1440 per inch, so 720 twips give "0.5in".
		/// </summary>
		protected static string FormatUnit (DataDynamics.ActiveReports.NumericUnit value)
		{
			System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;
			if (value == null)
			{
				return "0";
			}
			switch (value.Type)
			{
				case DataDynamics.ActiveReports.UnitType.Auto:
					return "0";
				case DataDynamics.ActiveReports.UnitType.Inches:
					return value.Value.ToString(culture) + "in";
				case DataDynamics.ActiveReports.UnitType.Percentage:
					return value.Value.ToString(culture) + "%";
				case DataDynamics.ActiveReports.UnitType.Pixel:
					return value.Value.ToString(culture) + "px";
				case DataDynamics.ActiveReports.UnitType.Twips:
					float inches = value.Value / 1440f;
					return inches.ToString(culture) + "in";
				default:
					return "";
			}
		}
		
		/// <summary>
		/// Writes to the writer passed in rather than to Writer.
		/// </summary>
		protected virtual void AddSolidBorder (System.Web.UI.HtmlTextWriter writer)
		{
			writer.AddStyleAttribute("border", "solid 1px");
		}
	}
}
