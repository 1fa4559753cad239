/*
 * Turns exported report page items (text, images, background fills and tables) into HTML through
 * the inherited Writer, which follows HtmlTextWriter rules: attributes and styles added beforehand
 * attach to the next RenderBeginTag, so every overload queues its styles first and only then opens
 * its tag. Top-level items are absolutely positioned using their bounds in inches. A table renders
 * each cell by collecting that cell's own page items and passing them back through
 * RenderPageItems. While that runs, currentCell is set, so nested items switch to relative
 * positioning and text items skip position styles. Images are registered in RenderContext.Images,
 * and their data is written through the HTML outputter only when no URL is stored for their key
 * yet.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;


namespace HtmlRendering
{

	internal class HtmlPageItemRenderer : PageItemRenderer
	{
		/// <summary>
		/// Non-null only while RenderTableCell renders the items inside one cell; it is set to null
		/// again right after, and the overloads test it to choose between page-level and in-cell
		/// layout.
		/// </summary>
		protected DataDynamics.ActiveReports.Document.PageCell currentCell = null;

		public HtmlPageItemRenderer( DataDynamics.ActiveReports.Export.Html.HtmlRenderContext renderContext ) : base(renderContext)
		{
		}

		/// <summary>
		/// Queues the positioning styles for the next tag: absolute on the page, relative inside a
		/// cell, with bounds written in inches, and hidden overflow added only for background
		/// items.
		/// </summary>
		private void ApplyPositionStyles(DataDynamics.ActiveReports.Export.PageItem pi)
		{
			if( currentCell == null )
				Writer.AddStyleAttribute("position", "absolute");
			else
				Writer.AddStyleAttribute("position", "relative");


			// numberFormat fixes the decimal separator, so a Top of 1.5 becomes "1.5in" rather
			// than a culture-specific "1,5in".
			string v = pi.Bounds.Top.ToString(numberFormat) + "in";
			Writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Top, v);
			v = pi.Bounds.Left.ToString(numberFormat) + "in";
			Writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Left, v);
			v = pi.Bounds.Width.ToString(numberFormat) + "in";
			Writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Width, v);
			v = pi.Bounds.Height.ToString(numberFormat) + "in";
			Writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, v);

			if( pi is DataDynamics.ActiveReports.Export.BackgroundItem )
			{
				Writer.AddStyleAttribute("overflow", "hidden");
			}
		}

		/// <summary>
		/// Inside a table cell no position styles are queued, so the text flows within the td
		/// instead of being placed by its bounds.
		/// </summary>
		protected override void RenderPageItem(DataDynamics.ActiveReports.Export.TextItem piText)
		{
			if( currentCell == null )
				ApplyPositionStyles(piText);

			string s;

			// text props
			Font f = piText.StyleContext.Font;
			Writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.FontFamily, f.FontFamily.Name);
			float fontSize = f.SizeInPoints;
			s = fontSize.ToString(numberFormat) + "pt";
			Writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.FontSize, s);
			Writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Color, System.Drawing.ColorTranslator.ToHtml(piText.StyleContext.LineColor) );
			if (f.Bold) Writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.FontWeight, "bold");
			if (f.Italic) Writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.FontStyle, "italic");
			if (f.Underline) Writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.TextDecoration, "underline");

			// Left alignment is not written because it is already the HTML default.
			if( piText.StyleContext.HorizontalAlignment != DataDynamics.ActiveReports.TextAlignment.Left )
			{
				// Alignment
				switch(piText.StyleContext.HorizontalAlignment)
				{
					case DataDynamics.ActiveReports.TextAlignment.Center:
						s = "center" ;
						break;
					case DataDynamics.ActiveReports.TextAlignment.Right:
						s = "right" ;
						break;
					case DataDynamics.ActiveReports.TextAlignment.Justify:
						s = "justify" ;
						break;
				}
				Writer.AddStyleAttribute("text-align", s);
			}

			// vertical align
			if( piText.StyleContext.VerticalAlignment != DataDynamics.ActiveReports.VerticalTextAlignment.Bottom )
			{
				// Alignment
				switch(piText.StyleContext.VerticalAlignment)
				{
					case DataDynamics.ActiveReports.VerticalTextAlignment.Middle:
						s = "middle" ;
						break;
					case DataDynamics.ActiveReports.VerticalTextAlignment.Top:
						s = "top" ;
						break;
				}
				// Bottom alignment writes no vertical-align style at all; only Middle and Top
				// produce one.
				Writer.AddStyleAttribute("vertical-align", s);
			}
			

			// back color
			if(piText.ForeColor != Color.Empty)
			{
				// The item's ForeColor becomes the span's background colour, and Color.Empty means
				// no background style is written.
				Writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(piText.ForeColor) );
			}

			// strike through
			if(f.Strikeout)
			{
				Writer.AddStyleAttribute("text-decoration", "line-through");
			}
		
			// character space
			if( piText.StyleContext.CharacterSpacing != 0 )
			{
				// CharacterSpacing is written as inches, so a value of 0.02 gives "letter-spacing:
				// 0.02in".
				s = string.Format( numberFormat, "{0}in", piText.StyleContext.CharacterSpacing );
				Writer.AddStyleAttribute("letter-spacing", s);
			}
		
			// line space
			if( piText.StyleContext.LineSpacing != 0 )
			{
				// Line height is the font size converted to inches plus LineSpacing taken as
				// inches, e.g. 12pt gives 12/72 ≈ 0.1667in, plus 0.05 gives about 0.2167in.
				float v = f.SizeInPoints / 72;
				v = v + piText.StyleContext.LineSpacing;

				s = string.Format( numberFormat, "{0}in", v );
				Writer.AddStyleAttribute("line-height", s);
			}

			// This span receives every style queued above, including the position styles when the
			// item is not in a cell.
			Writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Span);

			bool isA = false;
			if( piText.HasHyperlink )
			{
				BeginHyperlinkAnchor( piText, piText.Hyperlink, piText.StyleContext.LineColor );
				// When the linked item also has bookmarks, isA becomes true and the separate
				// RenderBookmarkAnchors call below is skipped.
				isA = (piText.Bookmarks.Count > 0);
			}

			if( !isA )
				RenderBookmarkAnchors( piText );

			// force non-wrap
			this.Writer.Write("<nobr>");

			// Each '\n' starts a new output line, with <br/> written only between lines. For
			// example, "A B\nC" becomes "A&nbsp;B<br/>C".
			string[] textItems = piText.Text.Split('\n');
			for( int i = 0; i < textItems.Length; i++ )
			{
				string item = textItems[i];
				
				item = DataDynamics.ActiveReports.Export.HtmlEncoder.HtmlEncode(item);
				// HTML collapses runs of spaces. Replacing each encoded space with &nbsp; keeps
				// the report's spacing, and together with nobr it stops the line from wrapping.
				string item2 = item.Replace(" ", "&nbsp;");
				Writer.Write(item2);
				if( i < textItems.Length - 1)
					Writer.Write("<br/>");

			}

			// Inside a table cell, an extra "</br>" end tag is written after the text.
			if( currentCell != null )
			{
				Writer.WriteEndTag("br");
			}


			this.Writer.Write("</nobr>");

			Writer.RenderEndTag();

			if( piText.HasHyperlink )
				EndHyperlinkAnchor();
		}

		/// <summary>
		/// v1 stays an empty string when there is no HtmlOutputter, and the img is then written
		/// with an empty src.
		/// </summary>
		protected override void RenderPageItem(DataDynamics.ActiveReports.Export.ImageItem piImage)
		{
			string v1 = "";

#region Try Load image from cache
			if( RenderContext.HtmlOutputter != null )
			{
				// Images with transparency go out as PNG to keep it; all others go out as JPEG.
				bool checkTransparent = Imaging.ImageInspector.HasTransparency(piImage.Image);
				ImageFormat imgFormat = checkTransparent ? ImageFormat.Png : ImageFormat.Jpeg;

				// Request image from cache, or from HTML output
				int imgKey = -1;

				
				// diff is the sum of the width and height differences, in pixels, between the
				// bitmap and its bounds. For example, a 200x100 image whose bounds convert to
				// 192x96 gives 8+4=12, which is above 10, so a resized copy is registered.
				Size assumedSize = new Size(Imaging.UnitConverter.InchesToPixels(piImage.Bounds.Width), Imaging.UnitConverter.InchesToPixels(piImage.Bounds.Height));
				int diff = 0;
				diff = System.Math.Abs(piImage.Image.Width - assumedSize.Width);
				diff += System.Math.Abs(piImage.Image.Height - assumedSize.Height);
				// defines, if resize is used
				if( diff > 10 ) 
					imgKey = RenderContext.Images.AddResizedImage(piImage.Image, piImage.Bounds.Size, imgFormat);
				else
					imgKey = RenderContext.Images.AddImage(piImage.Image, imgFormat);

				// A null URL means nothing is stored for this key yet. The image bytes are then
				// written once through the outputter, and the returned URL is saved with
				// SetImageUrl so a later lookup for the key can return it.
				v1 = RenderContext.Images.GetImageUrl(imgKey);
					

				// image not found, data render & put to cache
				if( v1 == null )
				{
					byte[] b = RenderContext.Images.GetImageData(imgKey);
					Stream s = new MemoryStream(b);
					if( checkTransparent)
						v1 = RenderContext.HtmlOutputter.OutputHtmlData( new DataDynamics.ActiveReports.Export.Html.HtmlOutputInfoArgs( DataDynamics.ActiveReports.Export.Html.HtmlOutputKind.ImagePng, s ) );
					else
						v1 = RenderContext.HtmlOutputter.OutputHtmlData( new DataDynamics.ActiveReports.Export.Html.HtmlOutputInfoArgs( DataDynamics.ActiveReports.Export.Html.HtmlOutputKind.ImageJpeg, s ) );
					
					RenderContext.Images.SetImageUrl(imgKey, v1);
					s.Close();
				}
			}
#endregion

			// The positioned span wraps the bookmark anchors, the optional hyperlink and the img
			// itself.
			ApplyPositionStyles(piImage);
			Writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Span);

			RenderBookmarkAnchors( piImage );

			if( piImage.HasHyperlink )
				BeginHyperlinkAnchor( piImage.Hyperlink );


			Writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Src, v1);
			Writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.BorderStyle, "none");	
			
			// The img width and height are given in pixels at the DPI of the measuring graphics.
			// The 96 defaults are always overwritten by that DPI before use.
			Graphics g = App.Drawing.ClipGeometry.CreateMeasureGraphics();
			float ph = 96;
			float pv = 96;
			using( g )
			{
				ph = g.DpiX;
				pv = g.DpiY;
			}
			string v = Imaging.UnitConverter.InchesToPixelsAtDpi(piImage.Bounds.Width, ph).ToString() + "px";
			Writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Width, v);
			v = Imaging.UnitConverter.InchesToPixelsAtDpi(piImage.Bounds.Height, pv ).ToString() + "px";
			Writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Height, v);
			Writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Img);
			Writer.RenderEndTag();
			if( piImage.HasHyperlink )
				EndHyperlinkAnchor();
			Writer.RenderEndTag();
		}

		/// <summary>
		/// Produces a filled span sized to the item's bounds, and ApplyPositionStyles adds hidden
		/// overflow for it.
		/// </summary>
		protected override void RenderPageItem( DataDynamics.ActiveReports.Export.BackgroundItem piBackColor )
		{
			ApplyPositionStyles(piBackColor);
			Writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(piBackColor.StyleContext.FillColor) );

			Writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Span);

			RenderBookmarkAnchors(piBackColor);

			Writer.RenderEndTag();
		}

		/// <summary>
		/// Only Top and Left are written for the table, so its size comes from the width and height
		/// of its cells.
		/// </summary>
		protected override void RenderPageItem(DataDynamics.ActiveReports.Export.TableItem piTable)
		{
			if( currentCell == null )
				Writer.AddStyleAttribute("position", "absolute");
			else
				Writer.AddStyleAttribute("position", "relative");

			string v;
			v = piTable.Bounds.Top.ToString(numberFormat) + "in";
			Writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Top, v);

			v = piTable.Bounds.Left.ToString(numberFormat) + "in";
			Writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Left, v);

			this.AddBorderStyles(piTable.Table.Attributes.Border);
			// cell attributes
			if( piTable.Table.Attributes.CellSpacing.Top.Value <= 0 &&
				piTable.Table.Attributes.CellSpacing.Left.Value <= 0 &&
				piTable.Table.Attributes.CellSpacing.Right.Value <= 0 &&
				piTable.Table.Attributes.CellSpacing.Bottom.Value <= 0)
			{
				// Borders are collapsed only when all four cell-spacing sides are zero or
				// negative; any positive side keeps them separate.
				Writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.BorderCollapse, "collapse");
			}

			DataDynamics.ActiveReports.Document.Table table = piTable.Table;	
			Writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Table);

			foreach( DataDynamics.ActiveReports.Document.Row row in table.Rows )
			{
				Writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Tr);
				foreach( DataDynamics.ActiveReports.Document.PageCell cell in row.Cells )
				{
					this.RenderTableCell( cell );
				}
				Writer.RenderEndTag();
			}

			Writer.RenderEndTag();
		}

		/// <summary>
		/// Width and height are written both as HTML attributes and as CSS styles, in inches with
		/// invariant formatting. Content is top-aligned, and Near, Center and Far map to left,
		/// center and right, with any other value falling back to left.
		/// </summary>
		private void RenderTableCell( DataDynamics.ActiveReports.Document.PageCell cell )
		{
			if( cell.Attributes.ColSpan > 1 )
				Writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Colspan, cell.Attributes.ColSpan.ToString() );

			if( cell.Attributes.RowSpan > 1 )
				Writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Rowspan, cell.Attributes.RowSpan.ToString() );


			
			string v = cell.Bounds.Width.ToString( CultureInfo.InvariantCulture);
			v+="in";
			Writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Width, v );
			Writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Width, v);
			v = cell.Bounds.Height.ToString( CultureInfo.InvariantCulture);
			v+="in";
			Writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Height, v );
			Writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, v); 
			AddBorderStyles( cell.Attributes.Border );
			// vertical align
			Writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Valign, "top");

			// hori align
			string align = "left";
			switch( cell.Attributes.Align )
			{
				case DataDynamics.ActiveReports.CellAlignmentTypes.Near:
					align = "left";
					break;
				case DataDynamics.ActiveReports.CellAlignmentTypes.Center:
					align = "center";
					break;
				case DataDynamics.ActiveReports.CellAlignmentTypes.Far:
					align = "right";
					break;
				default:
					align = "left";
					break;
			}
			Writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Align, align);

			Writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Td);

			DataDynamics.ActiveReports.Document.PageCell c = cell as DataDynamics.ActiveReports.Document.PageCell;
			if( c == null )
			{
				Writer.RenderEndTag();
				return;
			}

			// Negating the cell's location gives the offset passed with the cell's items. For
			// example, a cell at (1.0, 0.5) gives (-1.0, -0.5).
			System.Drawing.PointF p = new System.Drawing.PointF( cell.Bounds.Location.X * -1, cell.Bounds.Location.Y * -1 );

			DataDynamics.ActiveReports.Export.PageItemCollection items = DataDynamics.ActiveReports.Export.Html.HtmlExport.CollectPageItems( c.Page );		
			// currentCell must be set before RenderPageItems and cleared afterwards, so that only
			// the items inside this cell get relative positioning and skip absolute text
			// positioning.
			currentCell = cell;
			RenderPageItems( items, p );
			currentCell = null;

			Writer.RenderEndTag();
		}		
	}
}
