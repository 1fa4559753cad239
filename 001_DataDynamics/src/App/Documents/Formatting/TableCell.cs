/*
 * Models one table cell that a layout engine sizes and positions, and then draws text lines that
 * were already laid out for it, either onto a GDI+ Graphics surface or onto a report Page.
 * UpdateLayout caches the cell's width and height from a measured content size and a row height,
 * and the ILayoutItem Calculate methods hand those cached values back. Render picks the drawing
 * path from the type of the render context. Both paths first shrink the cell bounds by margins and
 * padding in GetInnerRect, then walk the shared _lines list segment by segment. CellSettings
 * carries per-cell definition values that Clone copies, and CellIndexes holds a run of numbered
 * integer constants.
 */
namespace App.Documents.Formatting
{
    using System;
    using System.IO;
    using System.Drawing;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Drawing.Text;
    using System.Xml;
    using System.Text;
    using DataDynamics.ActiveReports;

    /// <summary>
    /// Serves both as the cell seen by table code (ITableCell) and as the item the layout engine
    /// positions (ILayoutItem), so the same object carries attributes, measured sizes and the final
    /// bounds that rendering reads. CompareTo orders cells by row index alone.
    /// </summary>
    internal class TableCell : ITableCell, System.IDisposable, ILayoutItem, System.IComparable
    {
        /// <summary>
        /// Holds the last result of GetInnerRect. RenderPage reads this field right after calling
        /// GetInnerRect, so the value is only current after that call.
        /// </summary>
        System.Drawing.RectangleF _innerRect;

        System.Drawing.SizeF _size;

        /// <summary>
        /// Cell rectangle assigned by the layout engine. The Graphics path treats it as inches and
        /// multiplies by DPI, while the Page path hands it to the page unscaled. ResetLayoutData
        /// clears it, and RenderPage offsets it for one call and then restores it.
        /// </summary>
        System.Drawing.RectangleF _bounds;

        ICellHost _container;

        /// <summary>
        /// Backing delegate for PropertyChanged. The event accessors lock on the instance while
        /// they combine or remove handlers.
        /// </summary>
        System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        CellSettings _format = null;

        /// <summary>
        /// Starts at -1 until assigned. Both clone methods copy the start and end columns but not
        /// the span.
        /// </summary>
        int _columnStart = -1;

        int _columnSpan = -1;

        int _columnEnd = -1;

        /// <summary>
        /// Margins in inches. GetInnerRect treats zero or negative sides as 0, and UpdateLayout
        /// adds the top and bottom only when they are not negative.
        /// </summary>
        CellMargins _margins = null;

        System.Drawing.StringFormat _stringFormat = StringFormat.GenericDefault;

        BoxStyle _row = null;

        /// <summary>
        /// Set once in the constructor. It picks the padding defaults, makes UpdateLayout ignore
        /// the row height, and makes GetContentWidth skip the ColSpan multiply.
        /// </summary>
        bool _isHtmlCell = false;

        System.Drawing.Color _backColor = Color.White;

        System.Drawing.Color _foreColor = Color.Black;

        System.Drawing.Font _font = new Font("Times New Roman", 12F);

        ReportTable _box = null;

        bool _isHidden = false;

        internal bool RenderEnabled = true;

        bool _spanned = false;

        /// <summary>
        /// Supplies the picture cache that picture segments draw from. ShallowClone and Clone copy
        /// the reference, so clones share this content.
        /// </summary>
        internal RichTextDocument Content = null;

        /// <summary>
        /// Holds the border, padding, width and ColSpan used for drawing and sizing. Both clone
        /// methods assign this same instance to the copy, so changing it through one cell affects
        /// the other.
        /// </summary>
        TableCellAttributes _attributes = new TableCellAttributes();

        /// <summary>
        /// Returned as ITableCell.Text, so a cell reports its tag name rather than any text
        /// content.
        /// </summary>
        string _tagName = "TD";

        /// <summary>
        /// Starts at -1 and goes back to -1 in ResetLayoutData. CompareTo subtracts these row
        /// indexes.
        /// </summary>
        int _rowIndex = -1;

        int _columnIndex = -1;

        /// <summary>
        /// Set by UpdateLayout and returned unchanged by CalculateMinWidth and by the ILayoutItem
        /// Width getter.
        /// </summary>
        float _minWidth = 0f;

        float _maxWidth = 0f;

        /// <summary>
        /// Height in inches worked out by UpdateLayout, including the top and bottom margins that
        /// are not negative. CalculateHeight returns it as is.
        /// </summary>
        float _height = 0f;

        float _top = 0f;

        float _left = 0f;

        /// <summary>
        /// Render returns without drawing anything while this is false.
        /// </summary>
        bool _isVisible = true;

        /// <summary>
        /// Holds TextLayout.TextLine objects, each split into segments. DrawContent and RenderLines
        /// walk the list in order, and each line moves the pen down by its Height.
        /// </summary>
        System.Collections.ArrayList _lines = null;

        /// <summary>
        /// Builds a cell with no border, no background and cell-specific padding. The padding unit
        /// is inches in both branches, and only the padding value and the HTML flag differ between
        /// them.
        /// </summary>
        internal TableCell(bool isHtmlCell)
        {
            _isHtmlCell = isHtmlCell;
            _format = new CellSettings();
            _margins = new CellMargins();
            _innerRect = RectangleF.Empty;


            _lines = new ArrayList();

            // Cleared before the branch so a non-HTML cell also keeps its own padding. The HTML
            // branch sets the same flag again.
            Attributes2.Padding.SameAsWholeTable = false;

            _attributes.Border = new Border();
            _attributes.Border.Style = DataDynamics.ActiveReports.BorderLineStyle.None;
            // Color.Empty overrides the White initialiser, so a new cell has no background. Both
            // render paths check for Empty before they fill, and ShallowClone and Clone copy this
            // value.
            _backColor = Color.Empty;

            if (_isHtmlCell)
            {
                Attributes2.Padding.Type = DataDynamics.ActiveReports.UnitType.Inches;

                Attributes2.Padding.Value = 0.002f;
                Attributes2.Padding.SameAsWholeTable = false;

            }
            else
            {
                Attributes2.Padding.Type = DataDynamics.ActiveReports.UnitType.Inches;

                Attributes2.Padding.Value = -1.1f;
            }
        }

        /// <summary>
        /// A parameterless cell is a non-HTML cell. Both clone methods build copies this way, so a
        /// clone never carries the HTML flag.
        /// </summary>
        internal TableCell() : this(false)
        {
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        internal bool Spanned
        {
            get
            {
                return this._spanned;
            }
            set
            {
                this._spanned = value;
            }
        }

        internal ReportTable Box
        {
            get
            {
                return this._box;
            }
            set
            {
                this._box = value;
            }
        }

        internal BoxStyle Row
        {
            get
            {
                return this._row;
            }
            set
            {
                this._row = value;
            }
        }

        internal CellSettings Format
        {
            get
            {
                return this._format;
            }
            set
            {
                this._format = value;
            }
        }

        internal CellMargins Margins
        {
            get
            {
                return this._margins;
            }
            set
            {
                this._margins = value;
            }
        }

        internal int ColumnStart
        {
            get
            {
                return this._columnStart;
            }
            set
            {
                this._columnStart = value;
            }
        }

        internal int ColumnEnd
        {
            get
            {
                return this._columnEnd;
            }
            set
            {
                this._columnEnd = value;
            }
        }

        internal int ColumnSpan
        {
            get
            {
                return this._columnSpan;
            }
            set
            {
                if (this._columnSpan != value)
                {
                    this._columnSpan = (this.ColumnEnd - this.ColumnStart);
                }
            }
        }

        internal bool IsHidden
        {
            get
            {
                return this._isHidden;
            }
            set
            {
                this._isHidden = value;
            }
        }

        /// <summary>
        /// Returns the cell's width attribute as text rather than its content.
        /// </summary>
        public override string ToString()
        {
            return this.Attributes2.Width.ToString();
        }

        /// <summary>
        /// Cell background. The Graphics path fills the bounds with it, and RenderLines, like the
        /// centred branch of DrawContent, writes it onto each segment's BackColor before drawing.
        /// </summary>
        public System.Drawing.Color BackColor
        {
            get
            {
                return this._backColor;
            }
            set
            {
                if (this._backColor != value)
                {
                    this._backColor = value;
                }
            }
        }

        public System.Drawing.Color ForeColor
        {
            get
            {
                return this._foreColor;
            }
            set
            {
                if (this._foreColor != value)
                {
                    this._foreColor = value;
                }
            }
        }

        public System.Drawing.Font Font
        {
            get
            {
                return this._font;
            }
            set
            {
                if (this._font != value)
                {
                    this._font = value;
                }
            }
        }

        /// <summary>
        /// Both accessors run under MethodImplOptions.Synchronized, which locks on this instance,
        /// so adding and removing handlers from several threads does not lose a handler.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this._propertyChanged += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._propertyChanged -= value;
            }
        }

        float ILayoutItem.Top
        {
            get
            {
                return this._top;
            }
            set
            {
                this._top = value;
            }
        }

        float ILayoutItem.Left
        {
            get
            {
                return this._left;
            }
            set
            {
                this._left = value;
            }
        }

        float ILayoutItem.Width
        {
            get
            {
                return this._minWidth;
            }
            set
            {
                this._minWidth = value;
            }
        }

        float ILayoutItem.Height
        {
            get
            {
                return this._maxWidth;
            }
            set
            {
                this._maxWidth = value;
            }
        }

        float ILayoutItem.Right
        {
            get
            {
                return this._height;
            }
        }

        /// <summary>
        /// Ignores the graphics and the noWrap flag and returns the width UpdateLayout cached, so
        /// UpdateLayout has to run before the layout engine measures the cell.
        /// </summary>
        float ILayoutItem.CalculateMinWidth(System.Drawing.Graphics graphics, bool noWrap)
        {
            return this._minWidth;
        }

        float ILayoutItem.CalculateMaxWidth(System.Drawing.Graphics graphics, bool noWrap)
        {
            return this._maxWidth;
        }

        /// <summary>
        /// The width argument has no effect, because the height was already fixed by UpdateLayout.
        /// </summary>
        float ILayoutItem.CalculateHeight(System.Drawing.Graphics graphics, float width)
        {
            return this._height;
        }

        System.Drawing.RectangleF ILayoutItem.Bounds
        {
            get
            {
                return this._bounds;
            }
            set
            {
                this._bounds = value;
            }
        }

        System.Drawing.SizeF ILayoutItem.Size
        {
            get
            {
                return this._size;
            }
            set
            {
                this._size = value;
            }
        }

        ICellHost ILayoutItem.Container
        {
            get
            {
                return this._container;
            }
            set
            {
                this._container = value;
            }
        }

        int ILayoutItem.RowIndex
        {
            get
            {
                return this._rowIndex;
            }
            set
            {
                this._rowIndex = value;
            }
        }

        int ILayoutItem.ColumnIndex
        {
            get
            {
                return this._columnIndex;
            }
            set
            {
                this._columnIndex = value;
            }
        }

        /// <summary>
        /// Clears only position data: bounds, size, row and column index, left and top. The cached
        /// widths and height from UpdateLayout survive, so a new layout pass reuses them without
        /// measuring again.
        /// </summary>
        void ILayoutItem.ResetLayoutData()
        {
            this._bounds = RectangleF.Empty;
            this._rowIndex = -1;
            this._columnIndex = -1;
            this._size = SizeF.Empty;
            this._left = 0F;
            this._top = 0F;
        }

        /// <summary>
        /// Orders by row index only, so two cells in the same row compare as equal. For example,
        /// row 3 against row 1 gives 2. The argument must be an ILayoutItem, otherwise the cast
        /// throws.
        /// </summary>
        int System.IComparable.CompareTo(object obj)
        {
            int diff = this._rowIndex - ((ILayoutItem)obj).RowIndex;
            return diff;
        }

        void ILayoutItem.Save(BinaryWriter writer, short fileVersion)
        {
        }

        void ILayoutItem.Load(BinaryReader reader, short fileVersion)
        {
        }

        bool ILayoutItem.ReadXml(XmlNode cellNode)
        {
            return true;
        }

        bool ILayoutItem.WriteXml(XmlElement cellNode)
        {
            return true;
        }

        /// <summary>
        /// Does nothing for a hidden cell. A PageRenderContext goes to RenderPage. A
        /// GraphicsRenderContext fills the background, draws the border and then the content, with
        /// all of them moved by the context offset. Any other context draws nothing.
        /// </summary>
        void ILayoutItem.Render(RenderContext context)
        {
            ITableCell _cell = this;
            if (!_cell.IsVisible)
            {
                return;
            }
            if (context is PageRenderContext)
            {
                PageRenderContext pageContext = (PageRenderContext)context;
                this.RenderPage(pageContext);
                return;
            }
            else
            {
                if (context is GraphicsRenderContext)
                {
                    GraphicsRenderContext iper = context as GraphicsRenderContext;
                    try
                    {
                        // Works on a copy of the bounds so the context offset never changes the
                        // stored bounds.
                        RectangleF r = this._bounds;
                        r.Offset(iper.Offset);
                        if ((this.BackColor != Color.Transparent) || (this.BackColor != Color.Empty))
                        {
                            Brush brush = new SolidBrush(this.BackColor);
                            // Bounds are in inches, so each value is scaled by DPI to get pixels.
                            // For example, X = 1.5 at 96 DPI gives 144 pixels.
                            float x0 = r.X * iper.Graphics.DpiX;
                            float y0 = r.Y * iper.Graphics.DpiY;
                            float x1 = r.Width * iper.Graphics.DpiX;
                            float y1 = r.Height * iper.Graphics.DpiY;
                            iper.Graphics.FillRectangle(brush, (x0), (y0), x1, y1);
                            brush.Dispose();
                        }

                        // The border receives the offset rectangle in inches, not the pixel values
                        // that the fill uses.
                        Attributes2.Border.Render(iper.Graphics, r);
                        // The inner rectangle comes from the stored bounds without any offset, so
                        // it gets the same context offset as r to stay inside the drawn border.
                        RectangleF textRect = this.GetInnerRect(iper.Graphics);
                        textRect.Offset(iper.Offset);
                        // The start offset is not used in DrawContent. An end offset of 100 places
                        // the height cut-off 100 inches below the top of the text, so the bottom
                        // of textRect is what stops drawing in practice.
                        this.DrawContent(iper.Graphics, textRect, 0, 100F);
                    }
                    catch (System.Exception e)
                    {
                        throw e;
                    }

                }
            }
        }

        /// <summary>
        /// Returns the whole cell rectangle, not the inner rectangle that margins and padding
        /// leave.
        /// </summary>
        System.Drawing.RectangleF ITableCell.ContentBounds
        {
            get
            {
                return this._bounds;
            }
        }

        public TableCellAttributes Attributes2
        {
            get
            {
                return this._attributes;
            }
            set
            {
                this._attributes = value;
            }
        }

        TableCellAttributes ITableCell.Attributes { get { return Attributes2; } set { Attributes2 = value; } }

        string ITableCell.Text
        {
            get
            {
                return this._tagName;
            }
        }

        bool ITableCell.IsVisible
        {
            get
            {
                return this._isVisible;
            }
            set
            {
                this._isVisible = value;
            }
        }

        /// <summary>
        /// Copies the settings references, the column range, the content and the background into a
        /// new non-HTML cell. Layout data, lines, font, fore colour and visibility keep the
        /// defaults of the new cell. The format, attributes and margins objects are shared with the
        /// source.
        /// </summary>
        ILayoutItem ILayoutItem.ShallowClone()
        {
            TableCell clone = new TableCell();
            clone.Format = this.Format;
            clone._attributes = this._attributes;
            clone.Margins = this.Margins;
            clone._columnStart = this._columnStart;
            clone._columnEnd = this._columnEnd;
            clone.Content = this.Content;
            clone.BackColor = this.BackColor;
            return clone;
        }

        /// <summary>
        /// Unlike ShallowClone, this gives the copy its own CellSettings through MemberwiseClone
        /// and resets its Mode to 0. The attributes, margins and content are still shared with the
        /// source.
        /// </summary>
        ITableCell ITableCell.Clone()
        {
            TableCell clone = new TableCell();
            clone._format = this._format.Clone() as CellSettings;
            clone._format.Mode = 0;
            clone.Attributes2 = this.Attributes2;
            clone.Margins = this.Margins;
            clone._columnStart = this._columnStart;
            clone._columnEnd = this._columnEnd;
            clone.Content = this.Content;
            clone.BackColor = this.BackColor;
            return clone;
        }

        /// <summary>
        /// Caches width and height for the Calculate methods. The row height is in twips and is
        /// divided by 1440 to get inches. For example, rowHeight 720 gives 0.5. With content 2 by
        /// 0.3, the height stays 0.5 because it is the larger value, the top margin 0.05 raises it
        /// to 0.55, a bottom margin of -1 is skipped, and both widths become 2.
        /// </summary>
        internal void UpdateLayout(System.Drawing.SizeF sizeInDpi, int rowHeight)
        {
            SizeF size = new SizeF(sizeInDpi.Width, sizeInDpi.Height);
            float height = rowHeight / 1440f;
            if (this._isHtmlCell)
            {
                // HTML cells ignore the row height, so their height comes from the content size
                // and margins only.
                height = 0f;
            }
            // An empty content size gives zero widths and a height equal to the row height alone,
            // with no margins added.
            if (size == SizeF.Empty)
            {
                this._minWidth = 0f;
                this._maxWidth = 0f;
                this._height = height;
                return;
            }
            float width = size.Width;
            // Keeps the larger of the row height and the content height.
            if (height <= size.Height)
            {
                height = size.Height;
            }
            this._minWidth = width;
            this._maxWidth = width;
            // Negative margins are left out of the height. The same rule makes GetInnerRect treat
            // them as zero.
            float margin = this._margins.Top;
            if (margin >= 0f)
            {
                height += margin;
            }
            margin = this._margins.Bottom;
            if (margin >= 0f)
            {
                height += margin;
            }
            this._height = height;
        }

        /// <summary>
        /// Shrinks the bounds by margins and then by padding, and stores the result in _innerRect.
        /// For example, bounds (1, 1, 2, 1) with all margins 0.1 and zero padding give (1.1, 1.1,
        /// 1.8, 0.8). The width and height are not clamped, so insets larger than the cell give a
        /// negative size.
        /// </summary>
        private System.Drawing.RectangleF GetInnerRect(System.Drawing.Graphics g)
        {
            RectangleF rect = this._bounds;
            CellMargins margins = this._margins;
            float top = margins.Top;
            if (top <= 0f)
            {
                top = 0f;
            }
            float left = margins.Left;
            if (left <= 0f)
            {
                left = 0f;
            }
            float bottom = margins.Bottom;
            if (bottom <= 0f)
            {
                bottom = 0f;
            }
            float right = margins.Right;
            if (right <= 0f)
            {
                right = 0f;
            }
            rect.X += left;
            rect.Width -= left + right;
            rect.Y += top;
            rect.Height -= top + bottom;
            // Passing no Graphics means ToInches returns pixel padding unchanged, so every padding
            // side is used as a value in inches or twips only.
            float paddingLeft = this.ToInches(null, this._attributes.Padding.Left.Value, this._attributes.Padding.Left.Type);
            float paddingRight = this.ToInches(null, this._attributes.Padding.Right.Value, this._attributes.Padding.Right.Type);
            float paddingTop = this.ToInches(null, this._attributes.Padding.Top.Value, this._attributes.Padding.Top.Type);
            float paddingBottom = this.ToInches(null, this._attributes.Padding.Bottom.Value, this._attributes.Padding.Bottom.Type);
            rect.X += paddingLeft;
            rect.Width -= paddingLeft + paddingRight;
            rect.Y += paddingTop;
            rect.Height -= paddingTop + paddingBottom;
            this._innerRect = rect;
            // Falls back to the bounds only when the result equals RectangleF.Empty exactly, for
            // example when the bounds are empty and every inset is zero.
            if (this._innerRect == RectangleF.Empty)
            {
                return this._bounds;
            }
            return this._innerRect;
        }

        /// <summary>
        /// Turns the width attribute into inches and multiplies it by ColSpan for non-HTML cells.
        /// It then subtracts padding and margins and never returns a negative value. For example,
        /// width 1 with ColSpan 2 gives 2, left plus right padding of 0.1 gives 1.9, and margins of
        /// 0.05 on each side give 1.8.
        /// </summary>
        internal float GetContentWidth(float docWidth, bool isDesigntime)
        {
            float width = this.ToInches(null, this.Attributes2.Width.Value, this.Attributes2.Width.Type);
            if (width <= 0f)
            {
                return 0f;
            }
            if (!this._isHtmlCell)
            {
                width *= this.Attributes2.ColSpan;
            }
            // The left and right padding values are added first and converted with the shared
            // Padding.Type, not with the unit of each side.
            width -= this.ToInches(null, this.Attributes2.Padding.Left.Value + this.Attributes2.Padding.Right.Value, this.Attributes2.Padding.Type);
            width -= this.ToInches(null, this.Margins.Left + this.Margins.Right, DataDynamics.ActiveReports.UnitType.Inches);
            if (width <= 0f)
            {
                return 0f;
            }
            return width;
        }

        /// <summary>
        /// Recreates an empty list when the field was set to null, so callers of the property never
        /// get null.
        /// </summary>
        internal System.Collections.ArrayList Lines
        {
            get
            {
                if (this._lines == null)
                {
                    this._lines = new ArrayList();
                }
                return this._lines;
            }
            set
            {
                this._lines = value;
            }
        }

        /// <summary>
        /// Draws the laid-out lines onto a Graphics surface after scaling the rectangle from inches
        /// to pixels. Each line moves the pen down by its height, and drawing stops at the first
        /// line whose top lies below the rectangle, or once the distance drawn reaches endOffset.
        /// The segment X positions are inches relative to the left edge of the rectangle.
        /// </summary>
        private void DrawContent(System.Drawing.Graphics g, System.Drawing.RectangleF outRect, float startOffset, float endOffset)
        {
            RectangleF area = new RectangleF(outRect.Left * g.DpiX, outRect.Top * g.DpiY, outRect.Width * g.DpiX, outRect.Height * g.DpiY);
            if (this._lines == null)
            {
                return;
            }
            bool hintChanged = false;
            TextRenderingHint oldHint = g.TextRenderingHint;
            // Only the default and single-bit hints are swapped for ClearType grid fitting, and
            // the original hint is restored after the loop. Any other hint the caller set stays as
            // it is.
            if (oldHint == TextRenderingHint.SystemDefault || oldHint == TextRenderingHint.SingleBitPerPixel || oldHint == TextRenderingHint.SingleBitPerPixelGridFit)
            {
                hintChanged = true;
                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            }
            RectangleF segmentRect = new RectangleF();
            // The shared GenericTypographic instance is cloned so that the alignment and flag
            // changes below do not change it for other code.
            StringFormat format = (StringFormat)StringFormat.GenericTypographic.Clone();
            format.FormatFlags = 0;
            int lineCount = this._lines.Count;
            segmentRect.Y = area.Top;
            for (int lineIndex = 0; lineIndex < lineCount; lineIndex++)
            {
                TextLayout.TextLine line = (TextLayout.TextLine)this._lines[lineIndex];
                float bottom = outRect.Bottom * g.DpiY;
                if (segmentRect.Y > bottom)
                {
                    break;
                }
                for (int segmentIndex = 0; segmentIndex < line.GetSegmentCount(); segmentIndex++)
                {
                    TextLayout.TextLine.LineSegment segment = line.GetSegment(segmentIndex);
                    segmentRect.X = area.Left + segment.X * g.DpiX;
                    segmentRect.Width = area.Width - segment.X * g.DpiX;
                    // A segment's height is clipped at the bottom of the rectangle, so a partly
                    // visible line is drawn cut rather than spilling below the cell.
                    segmentRect.Height = segment.FontHeight * g.DpiY;
                    if (segmentRect.Y + segmentRect.Height > bottom)
                    {
                        segmentRect.Height = bottom - segmentRect.Y;
                    }
                    // Justification 2 right-aligns the line. Its last segment is drawn with Far
                    // alignment, and earlier segments are moved right by the slack between the
                    // rectangle width and the text width.
                    if (line.Justification == 2)
                    {
                        if (segmentIndex == line.GetSegmentCount() - 1)
                        {
                            format.Alignment = StringAlignment.Far;
                            format.FormatFlags |= StringFormatFlags.FitBlackBox;
                        }
                        else
                        {
                            format.Alignment = StringAlignment.Near;
                            float shift = (outRect.Width - line.TextWidth) * g.DpiY;
                            segmentRect.X += shift;
                            segmentRect.Width -= shift;
                            segmentRect.X -= line.LeftIndent;
                        }
                    }
                    // The format object is reused across segments, so the right-to-left flag is
                    // set or cleared every time. Otherwise one right-to-left line would carry over
                    // to the lines after it.
                    if (line.RightToLeft != 0)
                    {
                        format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                    }
                    else
                    {
                        format.FormatFlags &= ~StringFormatFlags.DirectionRightToLeft;
                    }
                    // A PictureIndex of -1 marks a text segment. Any other index selects a picture
                    // in the content's picture cache.
                    if (segment.PictureIndex == -1)
                    {
                        float top = segmentRect.Y;
                        segmentRect.Y += (line.Ascent - segment.BaselineOffset) * g.DpiY;
                        // Left or default lines are drawn at a point instead of into a rectangle,
                        // so the text is not clipped to the segment width.
                        if (line.Justification != 1 && line.Justification != 2)
                        {
                            format.Alignment = StringAlignment.Near;
                            PointF location = new PointF(segmentRect.Left, segmentRect.Top);
                            Brush textBrush = new SolidBrush(segment.ForeColor);
                            if (segment.BackColor != Color.Empty)
                            {
                                Brush backBrush = new SolidBrush(segment.BackColor);
                                g.FillRectangle(backBrush, location.X, top, segment.Width, line.Height);
                                backBrush.Dispose();
                            }
                            g.DrawString(segment.Text, segment.Font, textBrush, location, format);
                            textBrush.Dispose();
                        }
                        else if (line.Justification == 2)
                        {
                            // Trailing whitespace is trimmed, so a segment that holds only spaces
                            // draws nothing, not even its background.
                            string text = segment.Text.TrimEnd();
                            if (text.Length != 0)
                            {
                                if (line.RightToLeft != 0)
                                {
                                    format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                                }
                                if (segment.BackColor != Color.Empty)
                                {
                                    Brush backBrush = new SolidBrush(segment.BackColor);
                                    g.FillRectangle(backBrush, segmentRect.Left, top, segment.Width, line.Height);
                                    backBrush.Dispose();
                                }
                                Brush textBrush = new SolidBrush(segment.ForeColor);
                                g.DrawString(text, segment.Font, textBrush, segmentRect, format);
                                textBrush.Dispose();
                            }
                        }
                        else if (line.Justification == 1)
                        {
                            format.Alignment = StringAlignment.Center;
                            string text = segment.Text.TrimEnd();
                            if (text.Length != 0)
                            {
                                // Replaces the reused format with a fresh clone. The segments
                                // drawn after this one, on this line and on later lines, start
                                // from the new object.
                                format = (StringFormat)StringFormat.GenericTypographic.Clone();
                                format.Alignment = StringAlignment.Near;
                                format.FormatFlags = 0;
                                if (line.RightToLeft != 0)
                                {
                                    format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                                }
                                float shift = (area.Width - line.TextWidth * g.DpiX) / 2f;
                                segmentRect.Width -= shift;
                                segmentRect.X += shift;
                                // Overwrites the segment's stored background with the cell's
                                // colour, and the change stays in the line data after drawing.
                                segment.BackColor = this.BackColor;
                                if (segment.BackColor != Color.Empty)
                                {
                                    Brush backBrush = new SolidBrush(segment.BackColor);
                                    g.FillRectangle(backBrush, segmentRect.Left, top, segment.Width, line.Height);
                                    backBrush.Dispose();
                                }
                                Brush textBrush = new SolidBrush(segment.ForeColor);
                                g.DrawString(text, segment.Font, textBrush, segmentRect, format);
                                textBrush.Dispose();
                            }
                        }
                        segmentRect.Y -= (line.Ascent - segment.BaselineOffset) * g.DpiY;
                    }
                    else
                    {
                        // Pictures are drawn at the top of the line with no baseline shift, and
                        // nothing is drawn when there is no content or picture cache.
                        float x = segmentRect.X;
                        if (this.Content != null && this.Content.PictCache != null)
                        {
                            this.Content.PictCache.Draw(g, segment.PictureIndex, x, segmentRect.Y);
                        }
                    }
                }
                segmentRect.Y += line.Height * g.DpiY;
                // Compares how far the pen has moved below the text top with endOffset in pixels.
                // Once that distance is reached or passed, the lines after it are skipped.
                if (segmentRect.Y - area.Top >= endOffset * g.DpiY)
                {
                    break;
                }
            }
            if (hintChanged)
            {
                g.TextRenderingHint = oldHint;
            }
        }

        /// <summary>
        /// Draws the lines onto a report Page in page units with no DPI scaling. Only the vertical
        /// band from startPos to endPos of the cell's text is drawn, and it is placed at
        /// pageOffset. The first text segment drawn with a non-empty cell background also fills the
        /// whole cell bounds once.
        /// </summary>
        private void RenderLines(DataDynamics.ActiveReports.Document.Page page, System.Drawing.PointF pageOffset, float docWidth, float startPos, float endPos)
        {
            if (this._lines == null)
            {
                return;
            }
            RectangleF area = new RectangleF(pageOffset.X, pageOffset.Y, docWidth, endPos - startPos);
            RectangleF segmentRect = new RectangleF();
            // Starts the pen startPos above the page offset, so any text above startPos falls
            // above pageOffset.Y and is skipped by the first branch of the loop.
            segmentRect.Y = pageOffset.Y - startPos;
            bool cellFilled = false;
            int lineCount = this._lines.Count;
            for (int lineIndex = 0; lineIndex < lineCount; lineIndex++)
            {
                TextLayout.TextLine line = (TextLayout.TextLine)this._lines[lineIndex];
                // Lines that end above the visible band only move the pen down and draw nothing.
                if (segmentRect.Y + line.Height < pageOffset.Y)
                {
                    segmentRect.Y += line.Height;
                }
                else
                {
                    // The 1e-05 tolerance treats a line whose top is a rounding error short of
                    // endPos as past the band. For example, a relative top of 1.999995 with endPos
                    // 2 stops drawing.
                    if (segmentRect.Y - pageOffset.Y + startPos + 1e-05f > endPos)
                    {
                        return;
                    }
                    float bottom = pageOffset.Y + endPos - startPos;
                    // The first segment's X is kept so that right and centre shifts measure the
                    // slack from where the line's text starts.
                    float firstX = 0f;
                    for (int segmentIndex = 0; segmentIndex < line.GetSegmentCount(); segmentIndex++)
                    {
                        TextLayout.TextLine.LineSegment segment = line.GetSegment(segmentIndex);
                        if (segmentIndex == 0)
                        {
                            firstX = segment.X;
                        }
                        segmentRect.X = area.Left + segment.X;
                        segmentRect.Width = area.Width - segment.X;
                        segmentRect.Height = segment.FontHeight;
                        if (segmentRect.Y + segmentRect.Height > bottom)
                        {
                            segmentRect.Height = bottom - segmentRect.Y;
                        }
                        if (line.Justification == 2)
                        {
                            // Right alignment moves every segment by the slack. For example, an
                            // area width of 3, a text width of 2 and a first X of 0.25 give a
                            // shift of 0.75, minus the line's left indent.
                            float shift = area.Width - line.TextWidth - firstX;
                            segmentRect.X += shift;
                            segmentRect.X -= line.LeftIndent;
                            segmentRect.Width -= shift;
                        }
                        if (segment.PictureIndex == -1)
                        {
                            segmentRect.Y += line.Ascent - segment.BaselineOffset;
                            if (line.Justification != 1 && line.Justification != 2)
                            {
                                // The cell background is written onto the segment. The whole cell
                                // bounds are filled for the first segment drawn only, so the fill
                                // does not cover the text of earlier lines.
                                segment.BackColor = this.BackColor;
                                if (segment.BackColor != Color.Empty && !cellFilled)
                                {
                                    // Page colours and fonts are assigned per segment, and colours
                                    // only when they differ from the page's current ones.
                                    if (page.BackColor != segment.BackColor)
                                    {
                                        page.BackColor = segment.BackColor;
                                    }
                                    page.FillRect(this._bounds);
                                    cellFilled = true;
                                }
                                if (page.ForeColor != segment.ForeColor)
                                {
                                    page.ForeColor = segment.ForeColor;
                                }
                                // Only this left branch sets the page alignment explicitly, and
                                // the other branches draw with whatever alignment the page has.
                                page.TextAlignment = DataDynamics.ActiveReports.TextAlignment.Left;
                                page.Font = segment.Font;
                                page.RightToLeft = line.RightToLeft != 0;
                                page.DrawText(new string[] { segment.Text }, segmentRect.Left, segmentRect.Top, segmentRect.Width, segmentRect.Height);
                            }
                            else if (line.Justification == 2)
                            {
                                segment.BackColor = this.BackColor;
                                // The trimmed text only decides whether anything is drawn. The
                                // untrimmed segment text is what goes to the page.
                                string text = segment.Text.TrimEnd();
                                if (segment.BackColor != Color.Empty && !cellFilled)
                                {
                                    if (page.BackColor != segment.BackColor)
                                    {
                                        page.BackColor = segment.BackColor;
                                    }
                                    page.FillRect(this._bounds);
                                    cellFilled = true;
                                }
                                if (text.Length != 0)
                                {
                                    if (page.ForeColor != segment.ForeColor)
                                    {
                                        page.ForeColor = segment.ForeColor;
                                    }
                                    page.Font = segment.Font;
                                    page.RightToLeft = line.RightToLeft != 0;
                                    page.DrawText(new string[] { segment.Text }, segmentRect.Left, segmentRect.Top, segmentRect.Width, segmentRect.Height);
                                }
                            }
                            else if (line.Justification == 1)
                            {
                                segment.BackColor = this.BackColor;
                                if (segment.BackColor != Color.Empty && !cellFilled)
                                {
                                    if (page.BackColor != segment.BackColor)
                                    {
                                        page.BackColor = segment.BackColor;
                                    }
                                    page.FillRect(this._bounds);
                                    cellFilled = true;
                                }
                                string text = segment.Text.TrimEnd();
                                if (text.Length != 0)
                                {
                                    if (page.ForeColor != segment.ForeColor)
                                    {
                                        page.ForeColor = segment.ForeColor;
                                    }
                                    page.Font = segment.Font;
                                    page.RightToLeft = line.RightToLeft != 0;
                                    // Moves the text by half the slack. For example, an area width
                                    // of 3, a text width of 2 and a first X of 0 give 0.5.
                                    float shift = (area.Width - line.TextWidth - firstX) / 2f;
                                    page.DrawText(new string[] { segment.Text }, segmentRect.Left + shift, segmentRect.Top, segmentRect.Width, segmentRect.Height);
                                }
                            }
                            segmentRect.Y -= line.Ascent - segment.BaselineOffset;
                        }
                        else if (line.Justification == 1)
                        {
                            float shift = (area.Width - line.TextWidth) / 2f;
                            if (this.Content != null && this.Content.PictCache != null)
                            {
                                this.Content.PictCache.DrawToPage(page, segment.PictureIndex, segmentRect.Left + shift, segmentRect.Y);
                            }
                        }
                        else if (this.Content != null && this.Content.PictCache != null)
                        {
                            this.Content.PictCache.DrawToPage(page, segment.PictureIndex, segmentRect.Left, segmentRect.Y);
                        }
                    }
                    segmentRect.Y += line.Height;
                }
            }
        }

        /// <summary>
        /// Draws the cell on a page. Text is drawn into the inner rectangle from the top down to
        /// ctx.EndPos, and the border is drawn around the bounds. The bounds may be offset for the
        /// duration of the call and are put back at the end.
        /// </summary>
        public void RenderPage(PageRenderContext ctx)
        {
            DataDynamics.ActiveReports.Document.Page page = ctx.CurrentRow as DataDynamics.ActiveReports.Document.Page;
            RectangleF tableBounds = this._bounds;
            if (page == null)
            {
                // No page table holds the cell (a rich-text table): it is drawn straight on the
                // page, moved to the table's place there.
                page = ctx.Page;
                this._bounds.Offset(ctx.Bounds.Location);
            }
            float endPos = ctx.EndPos;
            // Called to refresh _innerRect, and the rectangle it returns is not used here. Because
            // the next line reads the field, the fallback to the bounds for an empty result does
            // not apply.
            this.GetInnerRect(ctx.Cache.Graphics);
            RectangleF inner = this._innerRect;
            this.RenderLines(page, new PointF(inner.X, inner.Y), this._innerRect.Width, 0f, endPos);
            RectangleF borderRect = this._bounds;
            page.DrawBorder(this.Attributes2.Border, borderRect, this._margins.Top * 144f, this._margins.Left * 144f, this._margins.Bottom * 144f, this._margins.Right * 144f);
            // Restores the bounds saved before the offset, so repeated page renders do not keep
            // moving the cell.
            this._bounds = tableBounds;
        }

        /// <summary>
        /// Converts a value to inches. Twips are divided by 1440, so 720 gives 0.5. Pixels are
        /// divided by the DPI only when a Graphics is given, and every call in this class passes
        /// null. Inches and any other unit come back unchanged.
        /// </summary>
        internal float ToInches(System.Drawing.Graphics graphics, float val, DataDynamics.ActiveReports.UnitType unitType)
        {
            switch (unitType)
            {
                case DataDynamics.ActiveReports.UnitType.Inches:
                    return val;
                case DataDynamics.ActiveReports.UnitType.Pixel:
                    if (graphics == null)
                    {
                        return val;
                    }
                    return val / graphics.DpiX;
                case DataDynamics.ActiveReports.UnitType.Twips:
                    return val / 1440f;
                default:
                    return val;
            }
        }

        /// <summary>
        /// Builds a text listing of the laid-out lines. It gives the line count, then for each line
        /// its segment count, the X of each segment, the line height and the ascent, each entry on
        /// a new CRLF line. It reads the field directly, unlike the Lines property, which replaces
        /// a null list.
        /// </summary>
        internal string DumpLayout()
        {
            StringBuilder builder = new StringBuilder();
            int lineCount = this._lines.Count;
            builder.Append("\r\nlineCount: " + lineCount);
            for (int lineIndex = 0; lineIndex < lineCount; lineIndex++)
            {
                TextLayout.TextLine line = (TextLayout.TextLine)this._lines[lineIndex];
                builder.Append("\r\nlinePieceCount: " + line.GetSegmentCount());
                for (int segmentIndex = 0; segmentIndex < line.GetSegmentCount(); segmentIndex++)
                {
                    builder.Append("\r\npiece.X: " + line.GetSegment(segmentIndex).X);
                }
                builder.AppendFormat("\r\nline lineHeight: {0} baselinepos: {1} ", line.Height, line.Ascent);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Returns the stored rectangle. During RenderPage this can include the temporary offset
        /// that is put back at the end.
        /// </summary>
        internal System.Drawing.RectangleF GetBounds()
        {
            return this._bounds;
        }
    }

    /// <summary>
    /// The cell settings an RTF cell definition gives (\\cellx, \\clwWidth, merges, alignment).
    /// </summary>
    internal class CellSettings : System.ICloneable
    {
        /// <summary>
        /// Reset to 0 in the copy that ITableCell.Clone makes.
        /// </summary>
        internal byte Mode;

        /// <summary>
        /// MemberwiseClone copies every field, so reference-typed fields end up shared between the
        /// original and the copy.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>Right edge of the cell in twips (\\cellx).</summary>
        internal int CellRight;

        internal int TextFlow;

        internal bool IsMergeFirst;

        internal bool IsMerged;

        internal bool IsVertMergeFirst;

        internal bool IsVertMerged;

        internal bool FitText;

        internal bool NoWrap;

        /// <summary>0 left, 1 centre, 2 right.</summary>
        internal byte m_alignment;

        internal DataDynamics.ActiveReports.NumericUnit m_cellWidth = new DataDynamics.ActiveReports.NumericUnit();

        public CellSettings()
        {
        }
    }

    /// <summary>
    /// Named integer constants from 0 through 24, each equal to the number in its name.
    /// </summary>
    internal class CellIndexes
    {
        internal const int Index0 = 0;

        internal const int Index1 = 1;

        internal const int Index2 = 2;

        internal const int Index3 = 3;

        internal const int Index4 = 4;

        internal const int Index5 = 5;

        internal const int Index6 = 6;

        internal const int Index7 = 7;

        internal const int Index8 = 8;

        internal const int Index9 = 9;

        internal const int Index10 = 10;

        internal const int Index11 = 11;

        internal const int Index12 = 12;

        internal const int Index13 = 13;

        internal const int Index14 = 14;

        internal const int Index15 = 15;

        internal const int Index16 = 16;

        internal const int Index17 = 17;

        internal const int Index18 = 18;

        internal const int Index19 = 19;

        internal const int Index20 = 20;

        internal const int Index21 = 21;

        internal const int Index22 = 22;

        internal const int Index23 = 23;

        internal const int Index24 = 24;

        public CellIndexes()
        {
        }
    }
}
