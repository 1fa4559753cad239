/*
 * Groups the GDI handles a renderer reuses: three pens, eight fonts and seven brushes. Copying the
 * struct copies each field, so every copy refers to the same underlying handles.
 */
namespace SyntaxView
{
	internal struct RenderCache
	{
		public Native.GdiObjectHandle OutlinePen;

		public Native.GdiObjectHandle SelectionPen;

		public Native.GdiObjectHandle GridPen;

		public Native.GdiFontHandle NormalFont;

		public Native.GdiFontHandle BoldFont;

		public Native.GdiFontHandle ItalicFont;

		public Native.GdiFontHandle UnderlineFont;

		public Native.GdiFontHandle HeaderFont;

		public Native.GdiFontHandle FooterFont;

		public Native.GdiFontHandle TitleFont;

		public Native.GdiFontHandle CaptionFont;

		public Native.GdiBrushHandle TextBrush;

		public Native.GdiBrushHandle BackBrush;

		public Native.GdiBrushHandle SelectionBrush;

		public Native.GdiBrushHandle HighlightBrush;

		public Native.GdiBrushHandle CommentBrush;

		public Native.GdiBrushHandle KeywordBrush;

		public Native.GdiBrushHandle NumberBrush;
	}
}
