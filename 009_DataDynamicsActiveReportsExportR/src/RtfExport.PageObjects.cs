namespace DataDynamics.ActiveReports.Export.Rtf
{
	using System.Collections;
	using System.Drawing;
	using System.Text;
	using DataDynamics.ActiveReports.Document;
	using GraphicsState = global::App.Rendering.GraphicsState;

	/// <summary>
	/// The page capture of the RTF export: turns a page's canvas items into page objects.
	/// </summary>
	public sealed partial class RtfExport
	{
		/// <summary>
		/// Replays the page's canvas items in order and returns its texts, pictures and, when
		/// EnableShapes is on, its lines and rectangles as page objects, in twips relative to the
		/// page margins. Tables are written to rtfGen here, ahead of the page's rows; they place
		/// themselves on the page.
		/// </summary>
		internal ArrayList CaptureRtfPageObjects(Page page, RtfHelper rtfGen, Graphics referenceGraphics, StringFormat stringFormat)
		{
			ArrayList pageObjects = new ArrayList();
			GraphicsState state = new GraphicsState(page);
			short fontIndex = 0;
			// The evaluation notice drawn on the page is left out; ExportPage writes its own.
			bool inEvaluation = false;

			foreach (CanvasItem item in page.CanvasItems)
			{
				if (item.Type == CanvasType.EvaluationStart || item.Type == CanvasType.EvaluationEnd)
					inEvaluation = item.Type == CanvasType.EvaluationStart;
				switch (item.Type)
				{
					case CanvasType.AlignLeft: state.HorizontalAlignment = TextAlignment.Left; continue;
					case CanvasType.AlignRight: state.HorizontalAlignment = TextAlignment.Right; continue;
					case CanvasType.AlignCenter: state.HorizontalAlignment = TextAlignment.Center; continue;
					case CanvasType.AlignJustify: state.HorizontalAlignment = TextAlignment.Justify; continue;
					case CanvasType.AlignTop: state.VerticalAlignment = VerticalTextAlignment.Top; continue;
					case CanvasType.AlignMiddle: state.VerticalAlignment = VerticalTextAlignment.Middle; continue;
					case CanvasType.AlignBottom: state.VerticalAlignment = VerticalTextAlignment.Bottom; continue;
				}
				if (inEvaluation)
					continue;
				switch (item)
				{
					case SelectFont f: fontIndex = f.FontIndex; state.SelectFont(fontIndex); break;
					case ForeColor c: state.ForeColor = c.Color; break;
					case BackColor c: state.BackColor = c.Color; break;
					case PenWidth w: state.PenWidth = w.PenThickness; break;
					case PenStyle s: state.PenStyle = s.Style; break;
					case IntersectClip c: state.IntersectClip(c.Rectangle); break;
					case DrawText2 t: AddText(pageObjects, page, state, fontIndex, t.Text, t.Bounds, null, referenceGraphics, stringFormat); break;
					case DrawTextLink t: AddText(pageObjects, page, state, fontIndex, t.Text, t.Bounds, t.Link, referenceGraphics, stringFormat); break;
					case DrawText t: AddText(pageObjects, page, state, fontIndex, t.Text, t.Bounds, null, referenceGraphics, stringFormat); break;
					case JPEGImage p: AddPicture(pageObjects, page, p.Image, p.Bounds, null); break;
					case JPEGLink p: AddPicture(pageObjects, page, p.Image, p.Bounds, p.Link); break;
					case PngImage p: AddPicture(pageObjects, page, p.Image, p.Bounds, null); break;
					case PngLink p: AddPicture(pageObjects, page, p.Image, p.Bounds, p.Link); break;
					case EnhMeta p: AddPicture(pageObjects, page, p.Image, p.Bounds, null); break;
					case EnhMetaLink p: AddPicture(pageObjects, page, p.Image, p.Bounds, p.Link); break;
					case Rect r: AddShape(pageObjects, page, state, r.Bounds, 1); break;
					case RoundRect r: AddShape(pageObjects, page, state, r.Bounds, 2); break;
					case Ellipse e: AddShape(pageObjects, page, state, e.Bounds, 3); break;
					case LineItem l: AddShape(pageObjects, page, state, RectangleF.FromLTRB(l.X1, l.Y1, l.X2, l.Y2), 20); break;
					default: WriteTable(item, page, rtfGen); break;
				}
			}
			return pageObjects;
		}

		/// <summary>
		/// Writes the item to rtfGen when it is a table (RtfExportTables.cs).
		/// </summary>
		partial void WriteTable(CanvasItem item, Page page, RtfHelper rtfGen);

		/// <summary>
		/// Page inches to twips relative to the page margins.
		/// </summary>
		private static Rectangle ToMarginTwips(Page page, RectangleF bounds)
		{
			bounds.Offset(-page.Margins.Left, -page.Margins.Top);
			return RectInchesToTwips(bounds);
		}

		/// <summary>
		/// One text object for the text that fits its box, at the box's vertical alignment when
		/// it is one line.
		/// </summary>
		private void AddText(ArrayList pageObjects, Page page, GraphicsState state, short fontIndex, string text, RectangleF bounds, string link, Graphics referenceGraphics, StringFormat stringFormat)
		{
			if (text == null || text.Length == 0)
				return;
			float lineHeight;
			string[] lines = global::App.Rendering.ClipHelper.WrapTextLines(text, referenceGraphics, stringFormat, ref bounds, state, out lineHeight);
			if (lines == null || lines.Length == 0)
				return;

			PageObject pageObject = new PageObject(PageObjectKind.Text);
			pageObject.Bounds = ToMarginTwips(page, bounds);
			pageObject.ClipBounds = pageObject.Bounds;
			if (lines.Length == 1)
			{
				int height = InchesToTwips(lineHeight);
				if (state.VerticalAlignment == VerticalTextAlignment.Middle)
					pageObject.Bounds.Y += (pageObject.Bounds.Height - height) / 2;
				else if (state.VerticalAlignment == VerticalTextAlignment.Bottom)
					pageObject.Bounds.Y += pageObject.Bounds.Height - height;
				pageObject.Bounds.Height = height;
			}
			pageObject.Level = fontIndex;
			pageObject.Font = state.Font;
			pageObject.ForeColor = state.ForeColor;
			pageObject.BackColor = state.BackColor;
			pageObject.Alignment = state.HorizontalAlignment;
			pageObject.Value = string.Join(" ", lines);
			pageObject.Count = ((string)pageObject.Value).Length;
			pageObject.Text = link;
			pageObjects.Add(pageObject);
		}

		private void AddPicture(ArrayList pageObjects, Page page, System.Drawing.Image image, RectangleF bounds, string link)
		{
			if (image == null)
				return;
			PageObject pageObject = new PageObject(PageObjectKind.Picture);
			AddImageIndex(image, out pageObject.Name, out pageObject.Index);
			pageObject.Bounds = ToMarginTwips(page, bounds);
			// As a shape the picture stands at the top of its row's paragraph.
			pageObject.ClipBounds = Rectangle.FromLTRB(pageObject.Bounds.Left, 0, pageObject.Bounds.Right, pageObject.Bounds.Height);
			pageObject.Text = link;
			pageObjects.Add(pageObject);
		}

		/// <summary>
		/// A line or rectangle drawn as an RTF shape of the given shape type. ClipBounds holds the
		/// left, top, right and bottom edges, which the shape writer moves back by one inch, and
		/// the top is the row's paragraph.
		/// </summary>
		private void AddShape(ArrayList pageObjects, Page page, GraphicsState state, RectangleF bounds, int shapeType)
		{
			if (!enableShapes)
				return;
			PageObject pageObject = new PageObject(PageObjectKind.RoundRectangle);
			pageObject.Bounds = ToMarginTwips(page, RectangleF.FromLTRB(System.Math.Min(bounds.Left, bounds.Right), System.Math.Min(bounds.Top, bounds.Bottom), System.Math.Max(bounds.Left, bounds.Right), System.Math.Max(bounds.Top, bounds.Bottom)));
			Rectangle r = pageObject.Bounds;
			pageObject.ClipBounds = new Rectangle(r.Left + 1440, 1440, r.Right + 1440, r.Height + 1440);
			pageObject.ZIndex = shapeType;
			pageObject.ForeColor = state.ForeColor;
			pageObject.BackColor = shapeType == 20 ? Color.Empty : state.BackColor;
			// Pen widths are in half points, as the shape writer takes them.
			pageObject.RowIndex = System.Math.Max((short)1, state.PenWidth);
			pageObject.ColumnIndex = 0;
			pageObjects.Add(pageObject);
		}
	}
}
