/*
 * Lays out and draws a grid of rows and cells. Visible cells are placed into layout row and column
 * slots and into the vertical and horizontal lines between them. Column widths and row heights are
 * then computed, each cell gets its bounds, the table gets its size, and border segments are built
 * for Render to draw. Changes raised by the format, row or column collections all arrive at
 * OnPartChanged, which reruns PerformLayout unless a SuspendLayout level is open. PerformLayout
 * chooses auto or fixed layout by LayoutMode, and both share the same slot preparation, cell
 * distribution, bounds and border steps. Binary persistence handles format, columns and rows in
 * that order; XML handles format and rows.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace DataDynamics.ActiveReports
{
    /// <summary>
    /// Save, Load, the quick persistence methods and both layouts read the m_format, m_columns and
    /// m_rows fields directly. Those objects must therefore already exist, either through an
    /// assignment or through a first read of the Format, Rows or Columns getters, which create them
    /// on demand.
    /// </summary>
    internal class Table : IQuickPersist, IDisposable
    {
        #region locals

        /// <summary>
        /// Floor width, in table units, for each column without a width in PerformFixedLayout. When
        /// the width left for those columns falls below this amount per column, fixed layout stops
        /// honouring the column widths and falls back to equal shares or to this floor.
        /// </summary>
        private const float MinColumnWidth = 0.25f;

        /// <summary>
        /// Draws the table into page documents (PageRenderContext) and on the design surface
        /// (ControlRenderContext); other contexts fall back to Render's own drawing.
        /// </summary>
        private IRenderer m_renderer = new TableRenderer();
        /// <summary>
        /// Measuring surface for layout, supplied through Canvas. When it is null, each layout pass
        /// creates a temporary Control and a graphics from it, measures with them, and then
        /// disposes both and sets this field back to null before cell bounds are computed.
        /// </summary>
        private Graphics m_graphics;
        /// <summary>
        /// Created by the first read of Format, with OnPartChanged attached, and disposed by
        /// Dispose.
        /// </summary>
        private TableAttributes m_format;
        /// <summary>
        /// Vertical lines
        /// </summary>
        private VerticalLineCollection m_verticalLines;
        /// <summary>
        /// Horizontal lines
        /// </summary>
        private LineCollection m_horizontalLines;
        /// <summary>
        /// Row objects in their declared order, hidden ones included; layout works on the
        /// design-visible subset collected into the layout's VisibleRows.
        /// </summary>
        private RowCollection m_rows;
        /// <summary>
        /// One LayoutRow per layout row. After DistributeCells, each slot lists every visible cell
        /// covering that row, including cells that span down from rows above, so one cell can
        /// appear in several slots.
        /// </summary>
        private LayoutRowCollection m_rowSlots;
        /// <summary>
        /// Declared column definitions. Layout reads a definition's width for the column slot with
        /// the same index, and columns past the end of this list have no definition.
        /// </summary>
        private ColumnCollection m_columns;
        /// <summary>
        /// One LayoutColumn per layout column. A cell with ColSpan n is added to n consecutive
        /// slots, starting at the column stored in its RowIndex value.
        /// </summary>
        private LayoutColumnCollection m_cellSlots;
        /// <summary>
        /// HitTest subtracts this from a point to make it table-local, the space in which cell and
        /// line bounds are stored. Bounds adds it back for the outer border segments.
        /// </summary>
        private PointF m_origin;
        /// <summary>
        /// Written only at the end of CalculateCellBounds; CalculateLineBounds reads it for lines
        /// that have no cells on one side.
        /// </summary>
        private SizeF m_size;
        /// <summary>
        /// Per-pass metrics and counts: Reset at the start of each layout and filled by
        /// LoadMetrics. Because it is a struct held in a field, calls such as m_layout.Reset()
        /// change the stored copy in place.
        /// </summary>
        private GridLayout m_layout;
        /// <summary>
        /// Public delegate field rather than an event. OnPartChanged invokes it after the layout
        /// that a part change caused, passing on the original sender and arguments.
        /// </summary>
        public PropertyChangedEventHandler PropertyChangedHandler;
        private object m_parent;
        private object m_tag;

        /// <summary>
        /// Segments that Render's built-in drawing paints. Positions and thickness are in table
        /// units, and BuildBorderLines clears and refills the list on every layout pass.
        /// </summary>
        private ArrayList m_borderLines = new ArrayList();
        /// <summary>
        /// Cleared and refilled by BuildInnerBorderLines. Render does not draw this list; other
        /// code reaches it only through InnerBorderLines.
        /// </summary>
        private ArrayList m_innerBorderLines = new ArrayList();
        /// <summary>
        /// Nesting depth of SuspendLayout. While it is above zero, PerformLayout and OnPartChanged
        /// only count a pending layout instead of running one.
        /// </summary>
        private int m_suspendCount = 0;
        /// <summary>
        /// Layout requests counted since the last completed PerformLayout. ResumeLayout(true) runs
        /// a layout only when this is above zero, and PerformLayout sets it back to zero once the
        /// layout method returns.
        /// </summary>
        private int m_pendingLayouts = 0;
        /// <summary>
        /// Stays -1 until a host sets it. Layout uses it as the reference size for unit
        /// conversions, and LoadMetrics copies it directly into TableWidth when the table width is
        /// Auto.
        /// </summary>
        private float m_availableWidth = -1f;
        private float m_availableHeight = -1f;
        /// <summary>
        /// Controls both the outer border segments drawn by BuildBorderLines and the border
        /// thickness added to cell offsets, column positions and the table size.
        /// </summary>
        private bool m_hasOuterBorder = false;
        /// <summary>
        /// Orders the cells inside each layout column slot and inside each vertical line's left and
        /// right lists once distribution is done.
        /// </summary>
        private SortKeyComparer m_comparer = new SortKeyComparer();
        /// <summary>
        /// Read only by PerformFixedLayout, when the fixed widths leave too little room for the
        /// other columns. When true, every column gets an equal share of the table width; when
        /// false, columns without HasWidthOverride get MinColumnWidth.
        /// </summary>
        private bool m_autoSizeColumns = true;
        /// <summary>
        /// When true, OnPartChanged ignores every change. Both layouts then skip
        /// BuildInnerBorderLines, and they skip CalculateLineBounds too unless Height is zero or
        /// below.
        /// </summary>
        internal bool suppressEvents = false;
        /// <summary>
        /// Ensures the release block in Dispose(true) runs at most once.
        /// </summary>
        protected bool disposed = false;
        /// <summary>
        /// Chooses between PerformAutoLayout and PerformFixedLayout. For a value that matches
        /// neither case, PerformLayout only clears the pending count.
        /// </summary>
        private SplitMode m_layoutMode = SplitMode.Auto;

        #endregion

        #region Defined events

        /// <summary>
        /// Raised with EventArgs.Empty by PerformAutoLayout after cells are distributed and before
        /// any width is measured; PerformFixedLayout does not raise it.
        /// </summary>
        internal event ActionHandler BeforeCellCalculateWidth;

        /// <summary>
        /// Raised at the start of CalculateRowHeights, so it fires once per layout pass in either
        /// mode.
        /// </summary>
        internal event ChangeHandler BeforeCellCalculateHeight;

        /// <summary>
        /// Raised at the start of CalculateCellBounds, before cells with empty bounds receive their
        /// rectangles.
        /// </summary>
        internal event NotifyHandler BeforeCellSetBounds;

        /// <summary>
        /// The add and remove events below are raised only by the matching On methods further down,
        /// each with its own argument wrapper.
        /// </summary>
        internal event CellPaintHandler CellAdded;

        internal event CellStyleHandler CellRemoved;

        internal event ExportHandler RowAdded;

        internal event RenderHandler RowRemoved;

        internal event SectionEventHandler ColumnAdded;

        internal event PageEventHandler ColumnRemoved;

        #endregion

        #region constructor

        public Table() { }

        /// <summary>
        /// The parent is only stored here and returned by Parent; nothing in this class reads it.
        /// </summary>
        public Table(object parent)
        {
            this.m_parent = parent;
        }

        #endregion

        #region Overrides / Disposable

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            // Prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Release the managed resources used by this class.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Only managed objects are released, and only on the first call; a call with disposing
            // false does nothing.
            if (disposing && !disposed)
            {
                #region release managed
                if (m_format != null)
                {
                    m_format.Dispose();
                    m_format = null;
                }

                // Each line is disposed before the collection is cleared and released. A later
                // read of VerticalLines or HorizontalLines creates a new, empty collection.
                if (m_verticalLines != null)
                {
                    int n = m_verticalLines.Count;
                    for (int i = 0; i < n; i++)
                    {
                        VerticalLine line = m_verticalLines[i];
                        line.Dispose();
                        line = null;
                    }
                    m_verticalLines.Clear();
                    m_verticalLines = null;
                }

                if (m_horizontalLines != null)
                {
                    int n = m_horizontalLines.Count;
                    for (int i = 0; i < n; i++)
                    {
                        LayoutLine line = m_horizontalLines[i];
                        line.Dispose();
                        line = null;
                    }
                    m_horizontalLines.Clear();
                    m_horizontalLines = null;
                }

                // The segment lists are emptied and released; the BorderLine items in them are not
                // disposed here.
                if (m_borderLines != null)
                {
                    m_borderLines.Clear();
                    m_borderLines = null;
                }

                if (m_innerBorderLines != null)
                {
                    m_innerBorderLines.Clear();
                    m_innerBorderLines = null;
                }

                m_comparer = null;
                #endregion

                disposed = true;
            }
        }

        /// <summary>
        /// Builds a multi-line text dump. Format, Rows, VerticalLines and HorizontalLines are read
        /// through their getters, which create empty objects if needed, and each border segment is
        /// then listed on its own tab-indented line.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Base Table\r\n");
            sb.Append(Format.ToString());
            sb.Append(Rows.ToString());
            sb.AppendFormat("Vertical Lines\r\n{0}\r\n", VerticalLines.ToString());
            sb.AppendFormat("Horizontal Lines\r\n{0}\r\n", HorizontalLines.ToString());
            int count = m_borderLines.Count;
            sb.AppendFormat("Border Lines\r\nCount: {0}\r\n", count);
            for (int i = 0; i < count; i++)
            {
                sb.AppendFormat("\tBorder Line: {0}\r\n", m_borderLines[i]);
            }
            return sb.ToString();
        }

        #endregion

        #region internal members

        /// <summary>
        /// Gets parent object.
        /// </summary>
        internal object Parent { get { return m_parent; } }

        internal bool SuppressEvents
        {
            get { return suppressEvents; }
            set { suppressEvents = value; }
        }

        /// <summary>
        /// Gets a value indicating whether layout is suspended.
        /// </summary>
        internal bool IsLayoutSuspended { get { return (m_suspendCount > 0); } }

        /// <summary>
        /// Gets the level of nested calls to SuspendLayout.
        /// </summary>
        internal int LayoutSuspendCount
        {
            get { return m_suspendCount; }
        }

        internal object Tag
        {
            get { return m_tag; }
            set { m_tag = value; }
        }

        /// <summary>
        /// Write-only. A graphics supplied here is used for measuring and left open. When layout
        /// has to create its own graphics, it disposes it and sets this field back to null before
        /// the pass ends.
        /// </summary>
        internal Graphics Canvas
        {
            set { m_graphics = value; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the outer table border is drawn.
        /// </summary>
        internal bool HasOuterBorder
        {
            get { return m_hasOuterBorder; }
            set { m_hasOuterBorder = value; }
        }

        /// <summary>
        /// Gets absolute position of drawing.
        /// </summary>
        internal PointF Origin
        {
            get { return m_origin; }
            set { m_origin = value; }
        }

        /// <summary>
        /// Gets calculated Size of drawing.
        /// </summary>
        internal SizeF Size
        {
            get { return m_size; }
        }

        /// <summary>
        /// Table rectangle built from Origin and Size. BuildBorderLines uses it to place the four
        /// outer border segments.
        /// </summary>
        internal RectangleF Bounds
        {
            get
            {
                RectangleF r = RectangleF.Empty;
                r.Location = m_origin;
                r.Size = m_size;
                return r;
            }
        }

        /// <summary>
        /// Gets left margin.
        /// </summary>
        internal float MarginLeft { get { return m_layout.MarginLeft; } }

        /// <summary>
        /// Gets top margin.
        /// </summary>
        internal float MarginTop { get { return m_layout.MarginTop; } }

        /// <summary>
        /// Gets right margin.
        /// </summary>
        internal float MarginRight { get { return m_layout.MarginRight; } }

        /// <summary>
        /// Gets bottom margin.
        /// </summary>
        internal float MarginBottom { get { return m_layout.MarginBottom; } }

        /// <summary>
        /// Gets horizontal margins.
        /// </summary>
        internal float MarginWidth { get { return m_layout.MarginWidth; } }

        /// <summary>
        /// Gets vertical margins.
        /// </summary>
        internal float MarginHeight { get { return m_layout.MarginHeight; } }

        /// <summary>
        /// Gets left padding.
        /// </summary>
        internal float PaddingLeft { get { return m_layout.PaddingLeft; } }

        /// <summary>
        /// Gets top padding.
        /// </summary>
        internal float PaddingTop { get { return m_layout.PaddingTop; } }

        /// <summary>
        /// Gets right padding.
        /// </summary>
        internal float PaddingRight { get { return m_layout.PaddingRight; } }

        /// <summary>
        /// Gets bottom padding.
        /// </summary>
        internal float PaddingBottom { get { return m_layout.PaddingBottom; } }

        /// <summary>
        /// Gets horizontal padding.
        /// </summary>
        internal float PaddingWidth { get { return m_layout.PaddingWidth; } }

        /// <summary>
        /// Gets vertical padding.
        /// </summary>
        internal float PaddingHeight { get { return m_layout.PaddingHeight; } }

        /// <summary>
        /// Gets or sets the available width for table.
        /// </summary>
        internal float AvailableWidth
        {
            get { return m_availableWidth; }
            set { m_availableWidth = value; }
        }

        /// <summary>
        /// Gets or sets the available height for table.
        /// </summary>
        internal float AvailableHeight
        {
            get { return m_availableHeight; }
            set { m_availableHeight = value; }
        }

        /// <summary>
        /// Gets vertical lines.
        /// </summary>
        internal VerticalLineCollection VerticalLines
        {
            // Creates an empty collection on first use. PrepareLayoutSlots replaces it with a new
            // collection whenever a pass needs more lines than it holds.
            get
            {
                if (m_verticalLines == null)
                    m_verticalLines = new VerticalLineCollection(3);
                return m_verticalLines;
            }
        }

        /// <summary>
        /// Gets horizontal lines.
        /// </summary>
        internal LineCollection HorizontalLines
        {
            get
            {
                if (m_horizontalLines == null)
                    m_horizontalLines = new LineCollection(3);
                return m_horizontalLines;
            }
        }

        /// <summary>
        /// Gets layout columns collection.
        /// </summary>
        internal LayoutColumnCollection CellSlots
        {
            get
            {
                if (m_cellSlots == null)
                    m_cellSlots = new LayoutColumnCollection(5);
                return m_cellSlots;
            }
        }

        /// <summary>
        /// Gets layout rows collection.
        /// </summary>
        internal LayoutRowCollection RowSlots
        {
            get
            {
                if (m_rowSlots == null)
                    m_rowSlots = new LayoutRowCollection(5);
                return m_rowSlots;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether columns are stretched to the forced table width.
        /// </summary>
        internal bool AutoSizeColumns
        {
            get { return m_autoSizeColumns; }
            set { m_autoSizeColumns = value; }
        }

        #region Public methods and Properties

        /// <summary>
        /// Stored as the format's Summary value; reading it creates Format if it does not yet
        /// exist.
        /// </summary>
        [Category("Data")]
        public string Caption { get { return this.Format.Summary; } set { this.Format.Summary = value; } }

        [Category("Data")]
        public float Width
        {
            get { return Format.Width.Value; }
            set
            {
                // -1 switches the width to Auto and leaves the stored number untouched. Any other
                // value, zero and negatives included, is stored and typed as inches. The getter
                // always returns the stored number, whatever the unit type.
                if (-1f == value)
                {
                    Format.Width.Type = UnitType.Auto;
                    return;
                }
                Format.Width.Value = value;
                Format.Width.Type = UnitType.Inches;
            }
        }

        [DefaultValue(-1)]
        [Category("Data")]
        public float Height
        {
            // The number returned here is what BuildBorderLines and BuildInnerBorderLines test
            // against zero to choose between interior segment building and per-cell border
            // rendering. The test uses the value alone, without regard to the unit type.
            get { return Format.Height.Value; }
            set
            {
                if (-1f == value)
                {
                    Format.Height.Type = UnitType.Auto;
                    return;
                }
                Format.Height.Value = value;
                Format.Height.Type = UnitType.Inches;
            }
        }

        [Category("Appearance")]
        public Border InnerBorder
        {
            // OnPartChanged treats a change whose sender is this object specially: it copies the
            // changed property to every row's border.
            get { return Format.Rules; }
            set { Format.Rules = value; }
        }

        [Category("Appearance")]
        public Border OuterBorder
        {
            get { return Format.Border; }
            set { Format.Border = value; }
        }

        public SplitMode LayoutMode
        {
            get { return m_layoutMode; }
            set { m_layoutMode = value; }
        }

        [Category("Appearance")]
        public TableAttributes Format
        {
            get
            {
                // Created with this table as its owner and with OnPartChanged attached, so a
                // format change triggers layout.
                if (m_format == null)
                {
                    m_format = new TableAttributes(this);
                    m_format.PropertyChanged += new PropertyChangedEventHandler(OnPartChanged);
                }
                return m_format;
            }
            // Moves the OnPartChanged subscription from the old object to the new one. Removing it
            // with a new delegate instance works because delegates compare equal by target and
            // method. Assigning a format does not itself start a layout.
            set
            {
                if (m_format != null)
                {
                    m_format.PropertyChanged -= new PropertyChangedEventHandler(OnPartChanged);
                }
                m_format = value;
                if (m_format != null)
                {
                    m_format.PropertyChanged += new PropertyChangedEventHandler(OnPartChanged);
                }
            }
        }

        /// <summary>
        /// Gets rows collection.
        /// </summary>
        [Category("Table")]
        public RowCollection Rows
        {
            get
            {
                // Created with this table as Owner and with CollectionChanged routed to
                // OnPartChanged.
                if (m_rows == null)
                {
                    m_rows = new RowCollection();
                    m_rows.Owner = this;
                    m_rows.CollectionChanged += new PropertyChangedEventHandler(OnPartChanged);
                }
                return m_rows;
            }
            // Moves the CollectionChanged subscription from the previous collection to the
            // assigned one; no layout runs here.
            set
            {
                if (m_rows != null)
                {
                    m_rows.CollectionChanged -= new PropertyChangedEventHandler(OnPartChanged);
                }
                m_rows = value;
                if (m_rows != null)
                {
                    m_rows.CollectionChanged += new PropertyChangedEventHandler(OnPartChanged);
                }
            }
        }

        /// <summary>
        /// Gets columns collection.
        /// </summary>
        [Category("Table")]
        public ColumnCollection Columns
        {
            get
            {
                // Created with this table as Host and with ChangeHandler routed to OnPartChanged,
                // so column edits trigger layout.
                if (m_columns == null)
                {
                    m_columns = new ColumnCollection();
                    m_columns.Host = this;
                    m_columns.ChangeHandler += new PropertyChangedEventHandler(OnPartChanged);
                }
                return m_columns;
            }
            set
            {
                if (m_columns != null)
                {
                    m_columns.ChangeHandler -= new PropertyChangedEventHandler(OnPartChanged);
                }
                m_columns = value;
                if (m_columns != null)
                {
                    m_columns.ChangeHandler += new PropertyChangedEventHandler(OnPartChanged);
                }
            }
        }

        /// <summary>
        /// Gets inner border lines.
        /// </summary>
        internal ArrayList InnerBorderLines
        {
            get { return m_innerBorderLines; }
        }

        /// <summary>
        /// Gets border lines.
        /// </summary>
        internal ArrayList BorderLines
        {
            // A replaced list is what Render draws until the next layout clears it and fills it
            // with new segments.
            get { return m_borderLines; }
            set { m_borderLines = value; }
        }

        /// <summary>
        /// When set, and its TableRender returns true for a context, Render stops there. When null,
        /// every Render call uses the built-in row and border drawing.
        /// </summary>
        public IRenderer Renderer
        {
            get
            {
                return m_renderer;
            }
            set
            {
                m_renderer = value;
            }
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Sequential calls to SuspendLayout are additive; layout resumes on the last matching call.
        /// </summary>
        public void SuspendLayout()
        {
            ++m_suspendCount;
        }

        /// <summary>
        /// Closes one suspend level but never runs a pending layout. OnPartChanged uses it around
        /// the rule copy; any changes that copy raises are only counted, and the layout that
        /// follows covers them all.
        /// </summary>
        public void EndLayoutSuspend()
        {
            --m_suspendCount;
        }

        /// <summary>
        /// Closes one level. With performLayout true and the count back at zero, a layout runs only
        /// if a request was counted while suspended. For example, SuspendLayout, then two part
        /// changes, then ResumeLayout(true) leaves two pending requests and runs one layout.
        /// </summary>
        public void ResumeLayout(bool performLayout)
        {
            --m_suspendCount;
            if (!performLayout || m_suspendCount > 0)
                return;
            if (m_pendingLayouts > 0)
                PerformLayout();
        }

        /// <summary>
        /// Counts the request before checking the suspend level, so a call made while suspended is
        /// remembered for ResumeLayout(true). Otherwise it runs the layout for LayoutMode and
        /// clears the count. Both layout methods catch every exception internally.
        /// </summary>
        public void PerformLayout()
        {
            ++m_pendingLayouts;
            if (m_suspendCount > 0)
                return;
            switch (m_layoutMode)
            {
                case SplitMode.Auto:
                    PerformAutoLayout();
                    break;
                case SplitMode.Fixed:
                    PerformFixedLayout();
                    break;
            }
            m_pendingLayouts = 0;
        }

        /// <summary>
        /// Gets count of active layout columns.
        /// </summary>
        internal int GetMaxColumnCount()
        {
            // Returns the widest design-visible row, counting each visible cell as its ColSpan
            // columns. For example, cells with ColSpan 1 and 2 give 3. Cells that span down from
            // earlier rows are not counted again in later rows, and the result is 0 when there are
            // no rows.
            int res = 0;
            int cellCount = 0;
            foreach (TableRow row in Rows)
            {
                if (!row.DesignVisible)
                    continue;

                cellCount = 0;
                foreach (ITableCell c in row.Cells)
                {
                    if (!c.IsVisible)
                        continue;
                    if (c.Attributes.ColSpan == 1)
                        cellCount += 1;
                    else
                        cellCount += c.Attributes.ColSpan;
                }
                if (cellCount > res)
                    res = cellCount;
            }
            return res;
        }

        /// <summary>
        /// Gets count of active layout rows.
        /// </summary>
        /// <param name="visibleRows">a visible row collection.</param>
        internal int GetVisibleRowCount(ArrayList visibleRows)
        {
            // Returns the number of layout rows needed. For each design-visible row, it takes the
            // furthest row reached by any visible cell's RowSpan, measured from the row's position
            // among those counted. For example, three rows where the first has a cell with RowSpan
            // 4 give 4, more than the number of rows. A row without cells counts up to its list
            // position plus one.
            int rowCount = visibleRows.Count;
            int res = 0, span, tRow, index = 0;
            TableRow row;

            for (int i = 0; i < rowCount; ++i)
            {
                row = visibleRows[i] as TableRow;
                if (!row.DesignVisible)
                    continue;

                tRow = 0;
                if (row.Cells.Count > 0)
                {
                    foreach (ITableCell c in row.Cells)
                    {
                        if (!c.IsVisible)
                            continue;

                        // span is the exclusive end row of the cell; a RowSpan of -1 is treated as
                        // a single row.
                        span = (-1 == c.Attributes.RowSpan) ? index + 1 : index + c.Attributes.RowSpan;
                        if (span > tRow)
                            tRow = span;
                    }
                }
                else // for empty rows
                    tRow = i + 1;

                if (tRow > res)
                    res = tRow;

                index++;
            }

            return res;
        }

        /// <summary>
        /// Finds the line or cell at the given position.
        /// </summary>
        internal object HitTest(float x, float y)
        {
            // Tests vertical lines first, then horizontal lines, then visible cells, so a point on
            // a line's strip returns the line even when a cell also contains it. The first match
            // wins, and null is returned when nothing contains the point.
            PointF point = Point.Empty;
            point.X = x;
            point.Y = y;
            point.X -= m_origin.X;
            point.Y -= m_origin.Y;

            RectangleF r;
            if (m_verticalLines != null)
            {
                foreach (VerticalLine line in m_verticalLines)
                {
                    r = line.Bounds;
                    if (r.Contains(point))
                        return line;
                }
            }

            if (m_horizontalLines != null)
            {
                foreach (LayoutLine line in m_horizontalLines)
                {
                    r = line.Bounds;
                    if (r.Contains(point))
                        return line;
                }
            }

            // Cells are searched in every row, including rows hidden from design; only the cell's
            // own IsVisible flag is checked.
            foreach (TableRow row in Rows)
            {
                foreach (ILayoutItem c in row.Cells)
                {
                    if (!((ITableCell)c).IsVisible)
                        continue;
                    r = c.Bounds;
                    if (r.Contains(point))
                        return c;
                }
            }

            return null;
        }

        /// <summary>
        /// Writes the format, then the column definitions, then the rows. Load must read them in
        /// the same order with the same fileVersion. Returns true whenever it completes; failures
        /// show up as exceptions from the parts.
        /// </summary>
        internal bool Save(BinaryWriter writer, short fileVersion)
        {
            m_format.Save(writer, fileVersion);
            m_columns.WriteColumns(writer, fileVersion);
            m_rows.Save(writer, fileVersion);
            return true;
        }

        internal bool Load(BinaryReader reader, short fileVersion)
        {
            // Layout is suspended while reading, so change notifications from the parts are only
            // counted. ResumeLayout(true) then runs one layout if any were counted.
            SuspendLayout();
            m_format.Load(reader, fileVersion);
            m_columns.ReadColumns(reader, fileVersion);
            m_rows.Load(reader, fileVersion);

            ResumeLayout(true);
            return true;
        }

        /// <summary>
        /// Uses a fixed version of 4 for format and columns and the rows' own QuickSave. QuickLoad
        /// reads in the same order with the same version.
        /// </summary>
        void IQuickPersist.QuickSave(BinaryWriter writer)
        {
            short fileVersion = 4;
            m_format.Save(writer, fileVersion);
            m_columns.WriteColumns(writer, fileVersion);
            ((IQuickPersist)m_rows).QuickSave(writer);
        }

        void IQuickPersist.QuickLoad(BinaryReader reader)
        {
            SuspendLayout();
            short fileVersion = 4;
            m_format.Load(reader, fileVersion);
            m_columns.ReadColumns(reader, fileVersion);
            ((IQuickPersist)m_rows).QuickLoad(reader);

            ResumeLayout(true);
        }

        internal bool SaveXml(XmlElement controlNode)
        {
            // Writes the format's layout into controlNode itself, then appends a child element
            // named Rows that holds the rows. Column definitions are not written to XML.
            m_format.GridLayoutToXml(controlNode);
            XmlElement rows = controlNode.OwnerDocument.CreateElement("Rows");
            controlNode.AppendChild(rows);
            m_rows.WriteXml(rows);
            return true;
        }

        internal bool LoadXml(XmlNode controlNode)
        {
            // Expects the rows element to be controlNode's first child, so it depends on what
            // GridLayoutToXml wrote before SaveXml appended Rows. Layout is not suspended, so
            // notifications raised while reading reach OnPartChanged before the final
            // PerformLayout.
            Format.GridLayoutFromXml(controlNode);
            XmlNode rows = controlNode.FirstChild;
            Rows.ReadXml(rows);
            PerformLayout();// update report layout
            return true;
        }

        /// <summary>
        /// Linear search over every row, hidden ones included. Returns the first row whose Cells
        /// contains the cell, or null if none does.
        /// </summary>
        internal TableRow FindRowOfCell(ITableCell cell)
        {
            foreach (TableRow row in Rows)
            {
                if (row.Cells.Contains(cell))
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Same search, but it returns the index in m_rows or -1; it reads the field directly, so
        /// the rows collection must already exist.
        /// </summary>
        internal int IndexOfRowWithCell(ITableCell cell)
        {
            int n = m_rows.Count;
            TableRow row;

            for (int i = 0; i < n; i++)
            {
                row = m_rows[i];
                if (row.Cells.Contains(cell))
                {
                    return i;
                }
            }

            return -1;
        }

        internal virtual void OnCellAdded(ITableCell cell)
        {
            // Raises CellAdded with the cell wrapped in CellEventArgs, and nothing is raised when
            // no handler is attached. The other add and remove raisers below follow the same
            // pattern with their own argument types.
            if (this.CellAdded != null)
                this.CellAdded(this, new CellEventArgs(cell));
        }

        internal virtual void OnCellRemoved(ITableCell cell)
        {
            if (this.CellRemoved != null)
                this.CellRemoved(this, new CellEventArgs(cell));
        }

        internal virtual void OnRowAdded(TableRow row)
        {
            if (this.RowAdded != null)
                this.RowAdded(this, new RenderEventArgs(row));
        }

        internal virtual void OnRowRemoved(TableRow row)
        {
            if (this.RowRemoved != null)
                this.RowRemoved(this, new RenderEventArgs(row));
        }

        internal virtual void OnColumnAdded(ColumnElement column)
        {
            if (this.ColumnAdded != null)
                this.ColumnAdded(this, new PageEventArgs(column));
        }

        internal virtual void OnColumnRemoved(ColumnElement column)
        {
            if (this.ColumnRemoved != null)
                this.ColumnRemoved(this, new PageEventArgs(column));
        }

        /// <summary>
        /// Render with context member.
        /// </summary>
        /// <param name="context">a context to draw.</param>
        internal virtual void Render(RenderContext context)
        {
            // A renderer that reports the context as handled ends rendering here. Otherwise each
            // design-visible row draws itself, and border segments are drawn only for graphics
            // contexts.
            if (m_renderer != null && m_renderer.TableRender(this, context))
                return;

            foreach (TableRow row in m_rows)
            {
                if (row.DesignVisible) row.RenderRow(context);
            }

            #region render border lines
            // Contexts that are not graphics contexts get the rows only, with no border segments.
            if (!(context is GraphicsRenderContext))
                return;

            GraphicsRenderContext reportContext = (context as GraphicsRenderContext);
            // Segment coordinates are in table units and are scaled by the device DPI here. For
            // example, a point at x 1.5 with a context offset of 0.5 on a 96 DPI surface lands at
            // 144 + 48 = 192 pixels.
            float dpiX = reportContext.Graphics.DpiX;
            float dpiY = reportContext.Graphics.DpiY;
            PointF start = PointF.Empty;
            PointF end = PointF.Empty;
            Pen pen = new Pen(Color.Black);
            // Square caps extend each segment by half the pen width at both ends, so segments that
            // meet at corners overlap instead of leaving notches.
            pen.SetLineCap(LineCap.Square, LineCap.Square, DashCap.Flat);

            SmoothingMode mode = reportContext.Graphics.SmoothingMode;
            // The caller's smoothing mode is saved here and restored after all segments are drawn.
            reportContext.Graphics.SmoothingMode = SmoothingMode.HighQuality;

            int n = m_borderLines.Count;
            for (int i = 0; i < n; i++)
            {
                BorderLine line = m_borderLines[i] as BorderLine;
                start.X = line.StartPoint.X * dpiX;
                start.Y = line.StartPoint.Y * dpiY;
                start.X += reportContext.Offset.X * dpiX;
                start.Y += reportContext.Offset.Y * dpiY;
                end.X = line.EndPoint.X * dpiX;
                end.Y = line.EndPoint.Y * dpiY;
                end.X += reportContext.Offset.X * dpiX;
                end.Y += reportContext.Offset.Y * dpiY;
                pen.Color = line.Color;
                // Thickness is scaled by DpiX for both horizontal and vertical segments.
                pen.Width = line.Thickness * dpiX;
                pen.DashStyle = line.Style;
                reportContext.Graphics.DrawLine(pen, start, end);
            }

            pen.Dispose();
            reportContext.Graphics.SmoothingMode = mode;

            #endregion
        }

        /// <summary>
        /// Recalculate layout when a part of the table changes.
        /// </summary>
        private void OnPartChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!suppressEvents)
            {
                // A change to the inner border (Rules) is copied, by property name through reflection,
                // to each row's Style.Border. The matching property must exist on that type.
                if (sender == (object)Format.Rules)
                {
                    SuspendLayout();
                    // The descriptor is looked up by the changed property's name on the sender's
                    // type, and the current value is written into every row's border, hidden rows
                    // included.
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(sender.GetType())[e.PropertyName];
                    object value = pd.GetValue(sender);
                    foreach (TableRow row in Rows)
                    {
                        pd.SetValue(row.Style.Border, value);
                    }
                    // Only the level opened above is closed. The layout further down then covers
                    // the row changes made by the copy.
                    EndLayoutSuspend();
                }

                // While an outer suspend is active, the layout and the forwarded notification are
                // both skipped; the request is counted so that ResumeLayout(true) runs it.
                if (m_suspendCount > 0)
                {
                    ++m_pendingLayouts;
                    return;
                }

                PerformLayout();
                // The notification is forwarded only after the layout has run, so a listener sees
                // bounds, size and border segments already updated.
                if (PropertyChangedHandler != null)
                    PropertyChangedHandler(sender, e);
            }
        }

        #region Layout

        /// <summary>
        /// Measures each layout row's height and adds it to RowsTotalHeight. Each visible cell in a
        /// slot is measured at its assigned width, read from Top, minus padding and insets; padding
        /// and vertical inset are then added back. A fixed cell height or row height acts as a
        /// minimum. The cell's total is divided by RowSpan, so a cell 2.0 high with RowSpan 2
        /// contributes 1.0 to each of its two slots. Returns the accumulated vertical spacing.
        /// </summary>
        private float CalculateRowHeights(Graphics graphics)
        {
            float maxHeight = 0, totalRowHeight = 0, th = 0, actualRowHeight = 0;
            if (BeforeCellCalculateHeight != null)
                this.BeforeCellCalculateHeight(this, EventArgs.Empty);

            // calculate preferred row height
            float tV = m_layout.PaddingTop;
            float availWidth;
            TableRow row;
            LayoutRow slot;
            ITableCell c;
            int rc = m_layout.VisibleRows.Count;
            for (int i = 0; i < m_layout.RowCount; i++)
            {
                // Slots past the end of the visible row list, created by long row spans, have no
                // owning row; only the cells listed in them are measured.
                slot = m_rowSlots[i];
                if (i < rc)
                {
                    row = m_layout.VisibleRows[i] as TableRow;
                    slot.AssignOwner = row;
                }
                else
                {
                    row = null;
                }

                // Spacing is added for each slot where some cell starts (IsLastRow) and each slot
                // where some cell ends (CanGrow), as DistributeCells flagged them.
                if (slot.IsLastRow)
                {
                    tV += m_layout.PaddingTop;
                }

                if (slot.CanGrow)
                {
                    tV += m_layout.PaddingBottom;
                }

                maxHeight = 0;
                for (int k = 0; k < slot.Count; k++)
                {
                    ILayoutItem item = slot[k] as ILayoutItem;
                    c = item as ITableCell;
                    if (!c.IsVisible) continue;

                    totalRowHeight = 0;
                    if (c.Attributes.Padding.SameAsWholeTable)
                    {
                        // A cell without its own padding uses the table-wide cell padding
                        // (MarginWidth); a cell with its own padding converts it against the table
                        // width first.
                        availWidth = item.Top - m_layout.MarginWidth - c.Attributes.HorizontalInset;
                    }
                    else
                    {
                        c.Attributes.Padding.CalculateUnits(graphics, m_layout.TableWidth);
                        availWidth = item.Top - (c.Attributes.Padding.CalculatedLeft + c.Attributes.Padding.CalculatedRight) - c.Attributes.HorizontalInset;
                    }

                    th = item.CalculateHeight(graphics, availWidth);
                    if (!c.Attributes.Padding.SameAsWholeTable)
                    {
                        th += c.Attributes.Padding.CalculatedTop + c.Attributes.Padding.CalculatedBottom;
                    }
                    else
                    {
                        th += m_layout.MarginHeight;
                    }

                    th += c.Attributes.VerticalInset;

                    if (UnitType.Auto != c.Attributes.Height.Type)
                    {
                        totalRowHeight = Math.Max(c.Attributes.Height.GetHeight(graphics, m_availableHeight), th);
                    }
                    else
                    {
                        totalRowHeight = th;
                    }

                    // The cell's height is shared equally by the rows it spans, and the slot keeps
                    // the largest share among its cells.
                    actualRowHeight = totalRowHeight / c.Attributes.RowSpan;
                    maxHeight = Math.Max(actualRowHeight, maxHeight);
                }

                if (i < rc)
                {
                    row = m_layout.VisibleRows[i] as TableRow;
                    if (UnitType.Auto != row.Style.Height.Type)
                    {
                        // A fixed row height raises the slot to at least that height; slots
                        // without an owning row skip this check.
                        maxHeight = Math.Max(row.Style.Height.GetHeight(graphics, m_availableHeight), maxHeight);
                    }
                }

                slot.ActualHeight = maxHeight;
                m_layout.RowsTotalHeight += maxHeight;
            }

            // The returned spacing counts PaddingTop once at the start and once at the end, plus
            // the per-slot amounts. For example, three single-row slots with top spacing 0.1 and
            // bottom 0.05 give 0.1 + 3 × 0.15 + 0.1 = 0.65.
            tV += m_layout.PaddingTop;
            return tV;
        }

        /// <summary>
        /// Reset row flags for reuse.
        /// </summary>
        internal void ClearRowFlags()
        {
            // Sets IsCollapsed false on every row, hidden ones included; PrepareLayoutSlots does
            // the same, but only for design-visible rows.
            TableRow row;
            int n = m_rows.Count;
            for (int i = 0; i < n; ++i)
            {
                row = m_rows[i];
                row.IsCollapsed = false;
            }
        }

        /// <summary>
        /// Places each visible cell of each visible row into the layout grid, storing its first
        /// column in RowIndex and its layout row in ColumnIndex. For row rl, the cells already in
        /// that row slot are scanned in sorted order for the first column gap; the cell takes that
        /// gap, clipped to the gap's width, or otherwise goes after the last occupied column. The
        /// cell is then registered with every column slot and row slot it covers and with the lines
        /// on its four sides, and all lists are sorted.
        /// </summary>
        private void DistributeCells()
        {
            LayoutRow rowSlot;
            TableRow row;
            int iItemLast, iRowLast, rl, rc, cl, k, n;
            ITableCell cc, c;
            ILayoutItem item;
            int iColSpan;
            ILayoutItem divider;
            int iColPtr;

            for (rl = 0; rl < m_layout.VisibleRowCount; rl++)
            {
                row = m_layout.VisibleRows[rl] as TableRow;
                if (!row.DesignVisible)
                    continue;

                for (cl = row.Cells.Count, rc = 0; rc < cl; rc++)
                {
                    item = row.Cells[rc] as ILayoutItem;
                    // Layout data is cleared before placement; the checks below treat a RowIndex
                    // of -1 as a cell not yet placed.
                    item.ResetLayoutData();
                    c = item as ITableCell;

                    if (!c.IsVisible)
                        continue;

                    // Insets are recomputed for the current DPI before any width or height step
                    // reads them.
                    c.Attributes.UpdateInsets(m_layout.DpiX, m_layout.DpiY);

                    // iRowLast is the exclusive end of the rows the cell covers. For example, a
                    // cell in row 1 with RowSpan 2 covers rows 1 and 2, and iRowLast is 3.
                    iRowLast = rl + c.Attributes.RowSpan;
                    iColSpan = c.Attributes.ColSpan;
                    iColPtr = 0;
                    rowSlot = m_rowSlots[rl];
                    for (n = rowSlot.Count, k = 0; k < n; k++)
                    {
                        divider = rowSlot[k] as ILayoutItem;
                        cc = divider as ITableCell;
                        if (!cc.IsVisible)
                            continue;

                        // A gap lies before this occupant, so the cell is placed at iColPtr.
                        if (iColPtr < divider.RowIndex)
                        {
                            // If the cell already carries a column, it is first taken out of the
                            // column slots it was added to.
                            if (-1 != item.RowIndex)
                            {
                                iItemLast = iColPtr + c.Attributes.ColSpan;
                                for (int iColMarkPtr = iColPtr; iColMarkPtr < iItemLast; iColMarkPtr++)
                                {
                                    m_cellSlots[iColMarkPtr].Remove(item);
                                }
                            }
                            item.RowIndex = iColPtr;
                            // ColSpan is shrunk to fit the gap, and this changes the cell's stored
                            // attribute. For example, ColSpan 3 placed at column 1 before an
                            // occupant at column 3 becomes 2.
                            if ((item.RowIndex + iColSpan) > divider.RowIndex)
                                c.Attributes.ColSpan = divider.RowIndex - iColPtr;

                            iItemLast = iColPtr + c.Attributes.ColSpan;
                            for (int iColMarkPtr = iColPtr; iColMarkPtr < iItemLast; iColMarkPtr++)
                            {
                                // Column slots are appended whenever a cell reaches past the
                                // current count, and ColumnCount follows the new count.
                                if (iColMarkPtr > m_cellSlots.Count - 1)
                                {
                                    m_cellSlots.Add(new LayoutColumn());
                                    m_layout.ColumnCount = m_cellSlots.Count;
                                }

                                // The first covered column is flagged CanGrow and the last
                                // IsLastColumn; the width steps later add spacing at these flags.
                                if (iColMarkPtr == iColPtr)
                                {
                                    item.RowIndex = iColPtr;
                                    m_cellSlots[iColMarkPtr].CanGrow = true;
                                }
                                if (iColMarkPtr == iItemLast - 1)
                                {
                                    m_cellSlots[iColMarkPtr].IsLastColumn = true;
                                }
                                m_cellSlots[iColMarkPtr].AddCell(item);
                            }

                            // The horizontal line at rl forms the cell's top edge and the one at
                            // iRowLast its bottom; the vertical line at its first column forms its
                            // left edge.
                            m_horizontalLines[rl].LowerCells.Add(item);

                            // There are RowCount + 1 horizontal lines, so the bottom line exists
                            // whenever iRowLast is at most RowCount.
                            if (iRowLast < m_layout.RowCount + 1)
                                m_horizontalLines[iRowLast].UpperCells.Add(item);

                            m_verticalLines[iColPtr].RightCells.Add(item);

                            // The right-edge line is registered only while its index lies within
                            // ColumnCount + 1.
                            if ((iColPtr + iColSpan) >= (m_layout.ColumnCount + 1))
                                break;

                            m_verticalLines[iColPtr + iColSpan].LeftCells.Add(item);

                            break;
                        }

                        // No gap before this occupant, so the search continues after the last
                        // column it covers.
                        iColPtr = divider.RowIndex + cc.Attributes.ColSpan;
                    }

                    // no corresponding column when filling
                    if (-1 == item.RowIndex)
                    {
                        // No gap was found, so the cell goes at the first column after every
                        // occupant, and the slot and line collections are grown where its span
                        // needs it.
                        iItemLast = iColPtr + c.Attributes.ColSpan;
                        for (int iCol = iColPtr; iCol < iItemLast; iCol++)
                        {
                            if (iCol > m_cellSlots.Count - 1)
                            {
                                m_cellSlots.Add(new LayoutColumn());
                                m_layout.ColumnCount = m_cellSlots.Count;
                            }

                            if (iCol == iColPtr)
                            {
                                item.RowIndex = iColPtr;
                                m_cellSlots[iCol].CanGrow = true;
                            }
                            if (iCol == iItemLast - 1)
                            {
                                m_cellSlots[iCol].IsLastColumn = true;
                            }

                            m_cellSlots[iCol].AddCell(item);
                        }

                        // A horizontal line is appended when row rl lies beyond the current line
                        // count.
                        if (rl > m_horizontalLines.Count - 1)
                        {
                            m_horizontalLines.Add(new LayoutLine());
                        }

                        m_horizontalLines[rl].LowerCells.Add(item);

                        if (iRowLast < m_layout.RowCount + 1)
                            m_horizontalLines[iRowLast].UpperCells.Add(item);

                        if (iColPtr > m_verticalLines.Count - 1)
                        {
                            m_verticalLines.Add(new VerticalLine());
                        }

                        m_verticalLines[iColPtr].RightCells.Add(item);

                        if (iColPtr + iColSpan < m_layout.ColumnCount + 1)
                        {
                            if (iColPtr + iColSpan > m_verticalLines.Count - 1)
                            {
                                m_verticalLines.Add(new VerticalLine());
                            }

                            m_verticalLines[iColPtr + iColSpan].LeftCells.Add(item);
                        }
                    }

                    // ColumnIndex holds the layout row where the cell starts; the height steps
                    // start their row sums from it.
                    item.ColumnIndex = rl;

                    // The cell is added to each row slot it covers. The first is flagged IsLastRow
                    // and the last CanGrow, and CalculateRowHeights and CalculateRowBounds read
                    // those flags to add spacing.
                    for (int iRow = rl; iRow < iRowLast; iRow++)
                    {
                        if (false == m_rowSlots[iRow].IsLastRow && iRow == rl)
                        {
                            m_rowSlots[iRow].IsLastRow = true;
                        }

                        if (false == m_rowSlots[iRow].CanGrow && iRow == iRowLast - 1)
                        {
                            m_rowSlots[iRow].CanGrow = true;
                        }

                        m_rowSlots[iRow].AddCell(item);
                    }

                    // Sorting after each insert keeps this row's occupants in order, which the gap
                    // search for the next cell in the same row depends on.
                    if (m_rowSlots[rl].Count > 1)
                    {
                        m_rowSlots[rl].Sort();
                    }
                }
            }

            // Column slot lists are sorted with the shared comparer, as are both cell lists of
            // each vertical line; horizontal line lists use their own Sort.
            for (int i = 0; i < m_layout.ColumnCount; i++)
            {
                m_cellSlots[i].Sort(0, m_cellSlots[i].Count, (IComparer)m_comparer);
            }

            VerticalLine vertLine;
            int count = m_verticalLines.Count;
            // CalculateLineBounds reads the first and last entries of these sorted lists to find a
            // line's end cells.
            for (int iLine = 0; iLine < count; iLine++)
            {
                vertLine = m_verticalLines[iLine];
                vertLine.LeftCells.Sort(0, vertLine.LeftCells.Count, (IComparer)m_comparer);
                vertLine.RightCells.Sort(0, vertLine.RightCells.Count, (IComparer)m_comparer);
            }

            count = m_horizontalLines.Count;
            LayoutLine horLine;
            for (int iLine = 0; iLine < count; iLine++)
            {
                horLine = m_horizontalLines[iLine];
                horLine.UpperCells.Sort();
                horLine.LowerCells.Sort();
            }
        }

        /// <summary>
        /// Links the lines of each direction into Previous and Next chains and gives each line a
        /// strip rectangle between the cells on its two sides; HitTest uses these strips. A
        /// vertical strip runs from its first left cell's right edge to its first right cell's left
        /// edge, at least lineThread1 wide, and downward from that left cell's top to the bottom of
        /// its last right cell.
        /// </summary>
        private void CalculateLineBounds()
        {
            // Minimum strip thickness is 3 divided by the DPI, that is three device pixels in
            // table units; at 96 DPI this is 0.03125.
            float lineThread1 = 3.0f / m_layout.DpiX;
            float lineThread2 = 3.0f / m_layout.DpiY;

            RectangleF rect;
            PointF pointTmp = PointF.Empty;
            float offset;
            VerticalLine lv, lvPrev = null;

            int lineCount = m_verticalLines.Count;

            for (int i = 0; i < lineCount; i++)
            {
                lv = m_verticalLines[i];
                rect = RectangleF.Empty;

                if (lvPrev != null)
                    lvPrev.Next = lv;

                lv.Previous = lvPrev;

                if (lv.LeftCells.Count > 0)
                {
                    rect.X = ((ILayoutItem)lv.LeftCells[0]).Bounds.Right;
                    rect.Y = ((ILayoutItem)lv.LeftCells[0]).Bounds.Y;
                }
                else
                {
                    // With no cell on its left, as for the first line, the strip starts at x 0,
                    // below the top border and spacing.
                    pointTmp.X = 0;
                    pointTmp.Y = m_layout.BorderTop + m_layout.PaddingTop;
                    rect.Location = pointTmp;
                }

                if (lv.RightCells.Count > 0)
                {
                    rect.Width = Math.Max(((ILayoutItem)lv.RightCells[0]).Bounds.X - rect.X, lineThread1);
                    rect.Height = ((ILayoutItem)lv.RightCells[lv.RightCells.Count - 1]).Bounds.Bottom - rect.Y;
                }
                else
                {
                    // With no cell on its right, the width is computed from the table width minus
                    // the start, scaled by DpiX, with the same minimum. The height comes from the
                    // last left cell, or from the table height less the bottom border and spacing
                    // when there is none.
                    rect.Width = Math.Max((this.m_size.Width - rect.X) / m_layout.DpiX, lineThread1);
                    int lastIndex = lv.LeftCells.Count;
                    if (lastIndex > 0)
                    {
                        offset = ((ILayoutItem)lv.LeftCells[lastIndex - 1]).Bounds.Bottom;
                        rect.Height = offset - rect.Y;
                    }
                    else
                        rect.Height = m_size.Height - m_layout.BorderBottom - m_layout.PaddingBottom - rect.Y;
                }

                lv.Bounds = rect;
                lvPrev = lv;
            }

            float horOffset;
            LayoutLine hl, hlPrev = null;
            lineCount = m_horizontalLines.Count;
            for (int iRow = 0; iRow < lineCount; iRow++)
            {
                hl = m_horizontalLines[iRow];
                rect = RectangleF.Empty;

                if (hlPrev != null)
                    hlPrev.Next = hl;

                hl.Previous = hlPrev;

                // A horizontal strip starts at its first upper cell's left edge and bottom. It
                // reaches the right edge of its last lower cell, and its height runs down to the
                // first lower cell's top, at least lineThread2.
                if (hl.UpperCells.Count > 0)
                {
                    rect.X = ((ILayoutItem)hl.UpperCells[0]).Bounds.X;
                    rect.Y = ((ILayoutItem)hl.UpperCells[0]).Bounds.Bottom;
                }
                else
                {
                    // With no cells above it, as for the top line, the strip starts after the left
                    // border and spacing at y 0.
                    pointTmp.X = m_layout.BorderLeft + PaddingLeft;
                    pointTmp.Y = 0;
                    rect.Location = pointTmp;
                }

                if (hl.LowerCells.Count > 0)
                {
                    rect.Width = ((ILayoutItem)hl.LowerCells[hl.LowerCells.Count - 1]).Bounds.Right - rect.Left;
                    rect.Height = Math.Max(((ILayoutItem)hl.LowerCells[0]).Bounds.Top - rect.Top, lineThread2);
                }
                else
                {
                    // With no cells below it, as for the bottom line, the strip ends at its last
                    // upper cell's right edge, or near the table's right edge when it has no cells
                    // above either.
                    int colCount = hl.UpperCells.Count;
                    if (colCount > 0)
                    {
                        horOffset = ((ILayoutItem)hl.UpperCells[colCount - 1]).Bounds.Right;
                        rect.Width = horOffset - rect.Left;
                    }
                    else
                    {
                        rect.Width = m_size.Width - rect.Left - m_layout.BorderRight + PaddingRight;
                    }
                    rect.Height = Math.Max((m_size.Height - rect.Top) / m_layout.DpiY, lineThread2);
                }

                hl.Bounds = rect;
                hlPrev = hl;
            }
        }

        /// <summary>
        /// Builds merged segments along interior lines. The first and last lines of each direction
        /// are skipped, and the function does nothing unless Height is zero or below and the inner
        /// border (Rules) meets the style condition tested in each loop.
        /// </summary>
        private void BuildInnerBorderLines()
        {
            // The list is emptied first, so it stays empty after any pass in which the style
            // conditions below are not met.
            m_innerBorderLines.Clear();

            PointF point = PointF.Empty;
            int lineCount;
            int counter;
            ITableCell cell;
            BorderLine b;

            int lineStart;
            int lineEnd = m_verticalLines.Count;
            int iLast = lineEnd - 1;

            for (lineStart = 0; lineStart < lineEnd; ++lineStart)
            {
                VerticalLine v = m_verticalLines[lineStart];
                if (lineStart != 0 && lineStart != iLast && Height <= 0f && BorderLineStyle.None == m_format.Rules.RightStyle && BorderLineStyle.None == m_format.Rules.LeftStyle)
                {
                    b = null;
                    point = v.Bounds.Location;
                    float yLast = point.Y;
                    lineCount = v.LeftCells.Count;

                    for (counter = 0; counter < lineCount; counter++)
                    {
                        cell = v.LeftCells[counter] as ITableCell;

                        if (b == null)
                        {
                            b = new BorderLine();
                            b.StartPoint = point;
                            b.Thickness = cell.Attributes.RightInset;
                            b.Color = m_format.Rules.RightColor;
                            b.Style = m_format.Rules.PenStyle(2);
                        }

                        // The current run continues while each cell's content top equals the
                        // previous bottom after rounding to two decimals; otherwise the finished
                        // run is stored and a new one starts. For example, cells at 0–1 and 1–2
                        // form one run, while cells at 0–1 and 1.2–2 give one run ending at 1 and
                        // another from 1.2.
                        if (Math.Round(yLast, 2) == Math.Round(cell.ContentBounds.Y, 2))
                        {
                            yLast = cell.ContentBounds.Bottom;
                        }
                        else
                        {
                            point.Y = yLast;
                            b.EndPoint = point;
                            m_innerBorderLines.Add(b);
                            b = null;

                            point.Y = yLast = cell.ContentBounds.Top;
                        }

                        // A cell whose bottom reaches the line's bottom closes the run there,
                        // after first creating a new one if the gap branch has just stored the
                        // previous run.
                        if (Math.Round(cell.ContentBounds.Bottom, 2) == Math.Round(v.Bounds.Bottom, 2))
                        {
                            if (b == null)
                            {
                                b = new BorderLine();
                                b.StartPoint = point;
                                b.Thickness = cell.Attributes.TopInset;
                                b.Color = m_format.Rules.TopColor;
                                b.Style = m_format.Rules.PenStyle(0);
                            }

                            point.Y = cell.ContentBounds.Bottom;
                            b.EndPoint = point;
                            m_innerBorderLines.Add(b);
                        }
                    }
                }
            }

            lineEnd = m_horizontalLines.Count;
            iLast = lineEnd - 1;
            for (lineStart = 0; lineStart < lineEnd; ++lineStart)
            {
                LayoutLine lHor = m_horizontalLines[lineStart];

                if (lineStart != 0 && lineStart != iLast && Height <= 0f && BorderLineStyle.None == m_format.Rules.TopStyle && BorderLineStyle.None == m_format.Rules.BottomStyle)
                {
                    b = null;
                    point = lHor.Bounds.Location;
                    float xLast = point.X;
                    lineCount = lHor.UpperCells.Count;

                    // Same merging along the x axis over the cells above the line, comparing each
                    // cell's left content edge with the previous right edge.
                    for (counter = 0; counter < lineCount; counter++)
                    {
                        cell = lHor.UpperCells[counter] as ITableCell;

                        if (b == null)
                        {
                            b = new BorderLine();
                            b.StartPoint = point;
                            b.Thickness = cell.Attributes.TopInset;
                            b.Color = m_format.Rules.TopColor;
                            b.Style = m_format.Rules.PenStyle(0);
                        }

                        if (Math.Round(xLast, 2) == Math.Round(cell.ContentBounds.Left, 2))
                        {
                            xLast = cell.ContentBounds.Right;
                        }
                        else
                        {
                            point.X = xLast;
                            b.EndPoint = point;
                            m_innerBorderLines.Add(b);
                            b = null;

                            xLast = cell.ContentBounds.Left;
                            point.X = xLast;
                        }

                        if (Math.Round(cell.ContentBounds.Right, 2) == Math.Round(lHor.Bounds.Right, 2))
                        {
                            if (b == null)
                            {
                                b = new BorderLine();
                                b.StartPoint = point;
                                b.Thickness = cell.Attributes.TopInset;
                                b.Color = m_format.Rules.TopColor;
                                b.Style = m_format.Rules.PenStyle(0);
                            }

                            point.X = cell.ContentBounds.Right;
                            b.EndPoint = point;
                            m_innerBorderLines.Add(b);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds m_borderLines. The first and last lines in each direction give outer segments
        /// along Bounds when HasOuterBorder is set and that side's style is not None. With Height
        /// zero or below, interior lines build runs from the right or bottom borders of the cells
        /// before them, then let the left or top borders of the cells after them extend or add to
        /// those runs. With Height above zero, each visible cell adds its own border segments
        /// instead.
        /// </summary>
        private void BuildBorderLines()
        {
            m_borderLines.Clear();

            PointF point = PointF.Empty;
            ITableCell cell;
            BorderLine line;
            int last;

            #region  creating vertical lines

            int lineStart;
            int lineEnd = m_verticalLines.Count;
            last = lineEnd - 1;
            for (lineStart = 0; lineStart < lineEnd; ++lineStart)
            {
                VerticalLine lv = m_verticalLines[lineStart];

                if (lineStart == 0)
                {
                    // Outer segments use Bounds, which includes Origin, and the table border
                    // thickness that LoadMetrics computed.
                    if (m_format.Border.LeftStyle != BorderLineStyle.None && m_hasOuterBorder)
                    {
                        line = new BorderLine();

                        point.X = Bounds.X;
                        point.Y = Bounds.Y;
                        line.StartPoint = point;

                        point.Y = Bounds.Bottom;
                        line.EndPoint = point;

                        line.Thickness = m_layout.BorderLeft;
                        line.Color = m_format.Border.LeftColor;
                        line.Style = m_format.Border.PenStyle(1);

                        m_borderLines.Add(line);
                    }
                }
                else if (lineStart == last)
                {
                    if (m_format.Border.RightStyle != BorderLineStyle.None && m_hasOuterBorder)
                    {
                        line = new BorderLine();

                        point.X = Bounds.Right;
                        point.Y = Bounds.Y;
                        line.StartPoint = point;

                        point.Y = Bounds.Bottom;
                        line.EndPoint = point;

                        line.Thickness = m_layout.BorderRight;
                        line.Color = m_format.Border.RightColor;
                        line.Style = m_format.Border.PenStyle(2);

                        m_borderLines.Add(line);
                    }
                }
                else if (Height <= 0f)
                {
                    // iLast records the index of the first segment this line adds, so the second
                    // pass examines only this line's own segments.
                    int iLast = -1;
                    line = null;

                    PointF pointTmp = PointF.Empty;
                    pointTmp.Y = -1;
                    pointTmp.X = lv.Bounds.X;

                    PointF pointLast = PointF.Empty;
                    pointLast.Y = -1;
                    pointLast.X = lv.Bounds.X;

                    int countBefore = lv.LeftCells.Count;
                    int countAfter = lv.RightCells.Count;
                    int ptr;

                    for (ptr = 0; ptr < countBefore; ptr++)
                    {
                        cell = lv.LeftCells[ptr] as ITableCell;

                        // A left cell with a visible right border starts a run, or extends the
                        // open one when its content top equals the run's end after rounding to two
                        // decimals; otherwise it stores the run and starts a new one. A cell
                        // without a right border stores and closes the open run.
                        if (BorderLineStyle.None != cell.Attributes.Border.RightStyle)
                        {
                            pointTmp.Y = cell.ContentBounds.Y;
                            pointLast.Y = cell.ContentBounds.Bottom;

                            if (line == null)
                            {
                                line = new BorderLine();
                                line.Color = cell.Attributes.Border.RightColor;
                                line.Style = cell.Attributes.Border.PenStyle(1);
                                // The border margin is divided by DpiX, as LoadMetrics does for
                                // the table border.
                                line.Thickness = cell.Attributes.Border.Margins.Right / m_layout.DpiX;
                                line.StartPoint = pointTmp;
                                line.EndPoint = pointLast;
                            }
                            else if (Math.Round(cell.ContentBounds.Y, 2) == Math.Round(line.EndPoint.Y, 2))
                            {
                                line.EndPoint = pointLast;
                            }
                            else
                            {
                                int iTemp = m_borderLines.Add(line);
                                if (iLast == -1)
                                    iLast = iTemp;

                                line = new BorderLine();
                                line.Color = cell.Attributes.Border.RightColor;
                                line.Style = cell.Attributes.Border.PenStyle(2);
                                line.Thickness = cell.Attributes.Border.Margins.Right / m_layout.DpiX;
                                line.StartPoint = pointTmp;
                                line.EndPoint = pointLast;
                            }
                        }
                        else if (line != null)
                        {
                            int iTemp = m_borderLines.Add(line);

                            if (iLast == -1)
                                iLast = iTemp;

                            line = null;
                        }
                    }

                    if (line != null)
                    {
                        int iTemp = m_borderLines.Add(line);

                        if (iLast == -1)
                            iLast = iTemp;

                        line = null;
                    }

                    // added marks the end of this line's left-side segments before the second pass
                    // may append more.
                    int added = m_borderLines.Count;

                    for (ptr = 0; ptr < countAfter; ptr++)
                    {
                        cell = lv.RightCells[ptr] as ITableCell;

                        // For each right cell with a visible left border, only the first of this
                        // line's segments is checked. A contained cell adds nothing; a cell ending
                        // where the segment starts, or starting where it ends, stretches it; any
                        // other cell appends its own segment. For example, a segment from 0 to 2
                        // and a cell from 2 to 3 give one segment from 0 to 3. When the left side
                        // produced no segment, right borders add nothing.
                        if (BorderLineStyle.None != cell.Attributes.Border.LeftStyle
                            && iLast != -1)
                        {
                            int i;
                            for (i = iLast; i < added; ++i)
                            {
                                line = m_borderLines[i] as BorderLine;

                                if (cell.ContentBounds.Y >= line.StartPoint.Y && cell.ContentBounds.Bottom <= line.EndPoint.Y)
                                    break;
                                else if (cell.ContentBounds.Bottom == line.StartPoint.Y)
                                {
                                    pointTmp.Y = cell.ContentBounds.Y;
                                    line.StartPoint = pointTmp;
                                    break;
                                }
                                else if (cell.ContentBounds.Y == line.EndPoint.Y)
                                {
                                    pointLast.Y = cell.ContentBounds.Bottom;
                                    line.EndPoint = pointLast;
                                    break;
                                }
                                else
                                {
                                    line = new BorderLine();

                                    line.Color = cell.Attributes.Border.LeftColor;
                                    line.Style = cell.Attributes.Border.PenStyle(1);
                                    line.Thickness = cell.Attributes.Border.Margins.Left / m_layout.DpiX;

                                    pointTmp.Y = cell.ContentBounds.Y;
                                    line.StartPoint = pointTmp;

                                    pointLast.Y = cell.ContentBounds.Bottom;
                                    line.EndPoint = pointLast;

                                    m_borderLines.Add(line);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            #endregion

            #region  creating horizontal lines

            lineEnd = m_horizontalLines.Count;
            last = lineEnd - 1;
            for (lineStart = 0; lineStart < lineEnd; ++lineStart)
            {
                LayoutLine lHor = m_horizontalLines[lineStart];

                if (lineStart == 0)
                {
                    if (m_format.Border.TopStyle != BorderLineStyle.None && m_hasOuterBorder)
                    {
                        line = new BorderLine();

                        point.X = Bounds.X;
                        point.Y = Bounds.Y;
                        line.StartPoint = point;

                        point.X = Bounds.Right;
                        line.EndPoint = point;

                        line.Thickness = m_layout.BorderTop;
                        line.Style = m_format.Border.PenStyle(0);
                        line.Color = m_format.Border.TopColor;

                        m_borderLines.Add(line);
                    }
                }
                else if (lineStart == last)
                {
                    if (m_format.Border.BottomStyle != BorderLineStyle.None && m_hasOuterBorder)
                    {
                        line = new BorderLine();

                        point.X = Bounds.X;
                        point.Y = Bounds.Bottom;
                        line.StartPoint = point;

                        point.X = Bounds.Right;
                        line.EndPoint = point;

                        line.Thickness = m_layout.BorderBottom;
                        line.Style = m_format.Border.PenStyle(1);
                        line.Color = m_format.Border.BottomColor;

                        m_borderLines.Add(line);
                    }
                }
                else if (Height <= 0f)
                {
                    int iLast = -1;
                    line = null;

                    PointF pointTmp = PointF.Empty;
                    pointTmp.Y = lHor.Bounds.Y;
                    pointTmp.X = -1;

                    PointF pointLast = PointF.Empty;
                    pointLast.Y = lHor.Bounds.Y;
                    pointLast.X = -1;

                    int countBefore = lHor.UpperCells.Count;
                    int countAfter = lHor.LowerCells.Count;
                    int ptr;

                    #region creating lines before this line

                    // Mirrors the vertical case: bottom borders of the cells above the line form
                    // runs along x, joined by rounded edge comparison.
                    for (ptr = 0; ptr < countBefore; ptr++)
                    {
                        cell = lHor.UpperCells[ptr] as ITableCell;

                        if (BorderLineStyle.None != cell.Attributes.Border.BottomStyle)
                        {
                            pointTmp.X = cell.ContentBounds.X;
                            pointLast.X = cell.ContentBounds.Right;

                            if (line == null)
                            {
                                line = new BorderLine();
                                line.Color = cell.Attributes.Border.BottomColor;
                                line.Style = cell.Attributes.Border.PenStyle(3);
                                line.Thickness = cell.Attributes.Border.Margins.Bottom / m_layout.DpiY;
                                line.StartPoint = pointTmp;
                                line.EndPoint = pointLast;
                            }
                            else if (Math.Round(cell.ContentBounds.X, 2) == Math.Round(line.EndPoint.X, 2))
                            {
                                line.EndPoint = pointLast;
                            }
                            else
                            {
                                int iTemp = m_borderLines.Add(line);
                                if (iLast == -1)
                                    iLast = iTemp;

                                line = new BorderLine();
                                line.Color = cell.Attributes.Border.BottomColor;
                                line.Style = cell.Attributes.Border.PenStyle(3);
                                line.Thickness = cell.Attributes.Border.Margins.Bottom / m_layout.DpiY;
                                line.StartPoint = pointTmp;
                                line.EndPoint = pointLast;
                            }
                        }
                        else if (line != null)
                        {
                            int iTemp = m_borderLines.Add(line);

                            if (iLast == -1)
                                iLast = iTemp;

                            line = null;
                        }
                    }

                    if (line != null)
                    {
                        int iTemp = m_borderLines.Add(line);

                        if (iLast == -1)
                            iLast = iTemp;

                        line = null;
                    }

                    #endregion

                    int added = m_borderLines.Count;

                    #region creating lines after this line

                    // Top borders of the cells below the line are matched against the first run
                    // from this line only, with the same stretch or append rules as the vertical
                    // case.
                    for (ptr = 0; ptr < countAfter; ptr++)
                    {
                        cell = lHor.LowerCells[ptr] as ITableCell;

                        if (BorderLineStyle.None != cell.Attributes.Border.TopStyle
                            && iLast != -1)
                        {
                            int i;
                            for (i = iLast; i < added; ++i)
                            {
                                line = m_borderLines[i] as BorderLine;

                                if (cell.ContentBounds.X >= line.StartPoint.X && cell.ContentBounds.Right <= line.EndPoint.X)
                                {
                                    break;
                                }
                                else if ((cell.ContentBounds.Right) == line.StartPoint.X)
                                {
                                    pointTmp.X = cell.ContentBounds.X;
                                    line.StartPoint = pointTmp;
                                    break;
                                }
                                else if (cell.ContentBounds.X == line.EndPoint.X)
                                {
                                    pointLast.X = cell.ContentBounds.Right;
                                    line.EndPoint = pointLast;
                                    break;
                                }
                                else
                                {
                                    line = new BorderLine();

                                    line.Color = cell.Attributes.Border.TopColor;
                                    line.Style = cell.Attributes.Border.PenStyle(0);
                                    line.Thickness = cell.Attributes.Border.Margins.Top / m_layout.DpiX;

                                    pointTmp.X = cell.ContentBounds.X;
                                    line.StartPoint = pointTmp;

                                    pointLast.X = cell.ContentBounds.Right;
                                    line.EndPoint = pointLast;

                                    m_borderLines.Add(line);
                                    break;
                                }
                            }
                        }
                    }
                    #endregion
                }
            }

            #endregion

            // cell borders
            if (Height > 0f)
            {
                // With Height above zero, each visible cell renders its own border into the same
                // list from its content bounds, in place of the merged interior runs.
                foreach (TableRow row in m_rows)
                {
                    if (!row.DesignVisible)
                        continue;

                    foreach (ILayoutItem c in row.Cells)
                    {
                        #region create border lines for cell
                        ITableCell tableCell = c as ITableCell;
                        if (tableCell.IsVisible && null != tableCell.Attributes.Border)
                        {
                            tableCell.Attributes.Border.Render(m_borderLines, tableCell.ContentBounds, m_layout.DpiX, m_layout.DpiY);
                        }
                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// Sizes the layout collections for this pass. Returns false, which skips the whole layout,
        /// when there are no columns or no design-visible rows. Collections large enough are
        /// reused, with extra entries removed and the rest Reset; a larger need replaces them with
        /// fresh ones. For example, 3 columns and 2 layout rows give 4 vertical and 3 horizontal
        /// lines.
        /// </summary>
        private bool PrepareLayoutSlots()
        {
            #region calc rows/columns/lines

            m_layout.ColumnCount = GetMaxColumnCount();
            if (m_layout.ColumnCount < 1)
                return false;

            TableRow vRow;
            int i;
            int j = Rows.Count;
            m_layout.VisibleRows = new ArrayList(j);
            for (i = 0; i < j; i++)
            {
                vRow = m_rows[i];
                if (vRow.DesignVisible)
                {
                    // Visible rows are marked as not collapsed while they are collected in
                    // declared order.
                    vRow.IsCollapsed = false;
                    m_layout.VisibleRows.Add(vRow);
                }
            }
            m_layout.VisibleRowCount = m_layout.VisibleRows.Count;

            if (m_layout.VisibleRowCount < 1)
                return false;

            if ((m_cellSlots == null) || m_layout.ColumnCount > m_cellSlots.Count)
            {
                m_cellSlots = new LayoutColumnCollection(m_layout.ColumnCount);
                for (i = 0; i < m_layout.ColumnCount; i++)
                {
                    m_cellSlots.Add(new LayoutColumn());
                }
            }
            else
            {
                // A zero-count RemoveRange leaves a collection of exactly the right size
                // unchanged.
                m_cellSlots.RemoveRange(
                    m_layout.ColumnCount, m_cellSlots.Count - m_layout.ColumnCount);
                for (i = 0; i < m_layout.ColumnCount; i++)
                {
                    m_cellSlots[i].Reset();
                }
            }

            // RowCount can exceed VisibleRowCount when a RowSpan reaches past the last row; the
            // extra slots then exist without an owning row.
            m_layout.RowCount = GetVisibleRowCount(m_layout.VisibleRows);

            if ((null == m_rowSlots) || m_layout.RowCount > m_rowSlots.Count)
            {
                m_rowSlots = new LayoutRowCollection(m_layout.RowCount);
                for (i = 0; i < m_layout.RowCount; i++)
                {
                    m_rowSlots.Add(new LayoutRow());
                }
            }
            else
            {
                m_rowSlots.RemoveRange(
                    m_layout.RowCount, m_rowSlots.Count - m_layout.RowCount);
                for (i = 0; i < m_layout.RowCount; i++)
                {
                    m_rowSlots[i].Reset();
                }
            }

            // calc vertical lines
            if ((null == m_verticalLines) || m_layout.ColumnCount + 1 > m_verticalLines.Count)
            {
                // ColumnCount + 1 boundaries: line i forms the left edge of column i, and the last
                // line the right edge of the final column.
                m_verticalLines = new VerticalLineCollection(m_layout.ColumnCount + 1);
                for (i = 0; i < m_layout.ColumnCount + 1; i++)
                {
                    m_verticalLines.Add(new VerticalLine());
                }
            }
            else
            {
                if (m_verticalLines.Count > m_layout.ColumnCount + 1)
                {
                    m_verticalLines.RemoveRange(
                        m_layout.ColumnCount + 1, m_verticalLines.Count - (m_layout.ColumnCount + 1));
                }
                for (i = 0; i < m_layout.ColumnCount + 1; i++)
                {
                    m_verticalLines[i].Reset();
                }
            }

            // calc horizontal lines
            if ((null == m_horizontalLines) || m_layout.RowCount + 1 > m_horizontalLines.Count)
            {
                m_horizontalLines = new LineCollection(m_layout.RowCount + 1);
                for (i = 0; i < m_layout.RowCount + 1; i++)
                {
                    m_horizontalLines.Add(new LayoutLine());
                }
            }
            else
            {
                if (m_horizontalLines.Count > m_layout.RowCount + 1)
                {
                    m_horizontalLines.RemoveRange(
                        m_layout.RowCount + 1, m_horizontalLines.Count - (m_layout.RowCount + 1));
                }
                for (i = 0; i < m_layout.RowCount + 1; i++)
                {
                    m_horizontalLines[i].Reset();
                }
            }

            #endregion

            return true;
        }

        /// <summary>
        /// Calculate cell bounds and the table size.
        /// </summary>
        private void CalculateCellBounds()
        {
            LayoutRow rowSlot;
            RectangleF rect = RectangleF.Empty;
            float maxRight = 0, offsetX = 0;

            float totalY = m_layout.PaddingBottom;
            if (m_hasOuterBorder)
                totalY += m_layout.BorderLeft;

            if (BeforeCellSetBounds != null)
                BeforeCellSetBounds(this, EventArgs.Empty);

            for (int i = 0; i < m_layout.RowCount; ++i)
            {
                offsetX = m_layout.PaddingRight;
                if (m_hasOuterBorder)
                    offsetX += m_layout.BorderLeft;

                totalY += m_layout.PaddingTop;

                rowSlot = m_rowSlots[i];
                for (int k = 0; k < rowSlot.Count; k++)
                {
                    ILayoutItem c = rowSlot[k] as ILayoutItem;
                    if (!((ITableCell)c).IsVisible)
                        continue;

                    offsetX += m_layout.PaddingLeft;

                    // Only cells whose bounds are still empty get a rectangle, with width taken
                    // from Top and height from Left. A cell spanning several rows is therefore
                    // placed in the first row where it appears and is only stepped over in later
                    // ones.
                    if (c.Bounds.IsEmpty)
                    {
                        rect = RectangleF.Empty;

                        // set position
                        rect.X = offsetX;
                        rect.Y = totalY;

                        // set width and height
                        rect.Width = c.Top;
                        rect.Height = c.Left;

                        // save the actual rect bound
                        c.Bounds = rect;
                    }

                    // x still advances by a cell's width in every row slot it occupies, so cells
                    // spanning down from above push later cells of that row to the right.
                    offsetX += c.Bounds.Width + m_layout.PaddingRight;

                    if (offsetX > maxRight)
                        maxRight = offsetX;
                }
                // Each layout row advances y by its height plus the bottom spacing.
                totalY += m_rowSlots[i].ActualHeight + m_layout.PaddingBottom;
            }

            if (m_hasOuterBorder)
            {
                maxRight += m_layout.BorderRight;
                totalY += m_layout.BorderBottom;
            }

            // Size is the rightmost edge and the final y, each with one more spacing amount added;
            // Bounds and the strips for lines without cells on one side take their extent from it.
            m_size = SizeF.Empty;
            m_size.Width = maxRight + m_layout.PaddingLeft;
            m_size.Height = totalY + m_layout.PaddingTop;
        }

        /// <summary>
        /// Calculate row box boundary.
        /// </summary>
        private void CalculateRowBounds()
        {
            RectangleF rect = RectangleF.Empty;
            // Row rectangles get a fixed width of 0.25; only their y position and height come from
            // the layout.
            rect.Width = 0.25f;
            if (m_hasOuterBorder)
                rect.Y += m_layout.BorderTop;
            rect.Y += m_layout.PaddingBottom;

            // Walks VisibleRowCount slots, so extra slots created by long row spans get no bounds.
            // y advances by each height, with top spacing before rows flagged IsLastRow and bottom
            // spacing after rows flagged CanGrow.
            for (int i = 0; i < m_layout.VisibleRowCount; ++i)
            {
                LayoutRow row = m_rowSlots[i];
                if (row.IsLastRow)
                    rect.Y += m_layout.PaddingTop;

                rect.Height = row.ActualHeight;
                row.AssignBounds = rect;

                rect.Y += row.ActualHeight;
                if (row.CanGrow)
                    rect.Y += m_layout.PaddingBottom;
            }
        }

        /// <summary>
        /// Calculate column widths from the cell contents and the row heights.
        /// </summary>
        protected void PerformAutoLayout()
        {
            // Every exception in this pass is caught and discarded below, so a failure leaves
            // whatever slots, bounds and lines the earlier steps had already set.
            try
            {
                // When PrepareLayoutSlots returns false, the pass ends with the earlier cell
                // bounds, border segments and Size left as they were.
                m_layout.Reset();

                if (!PrepareLayoutSlots())
                    return;

                LayoutColumn col;

                #region prepare graphics context

                Control temp = null;
                bool tempCreated = false;

                // Without a Canvas, a temporary control supplies a graphics for measuring; both
                // are released once the row heights are known.
                if (m_graphics == null)
                {
                    temp = new Control("Temp");
                    if (temp == null)
                    {
                        throw (new ApplicationException("Failed to create a control object."));
                    }
                    tempCreated = true;
                    m_graphics = temp.CreateGraphics();
                    if (m_graphics == null)
                    {
                        throw (new ApplicationException("Failed to create a graphics object."));
                    }
                }

                #endregion

                // LoadMetrics reads the format field directly, so Format must already exist.
                m_layout.LoadMetrics(m_graphics, this);

                DistributeCells();

                if (BeforeCellCalculateWidth != null)
                    this.BeforeCellCalculateWidth(this, EventArgs.Empty);

                #region step 1: cell widths

                TableRow row;
                ITableCell cell;
                float widthIn = 0;
                float minWidth = 0;
                float maxWidth = 0;
                float cellMin = 0;
                float cellMax = 0;
                float offset = 0;
                int iRow;

                for (iRow = 0; iRow < m_layout.VisibleRowCount; iRow++)
                {
                    row = m_layout.VisibleRows[iRow] as TableRow;
                    if (!row.DesignVisible)
                        continue;

                    foreach (ILayoutItem c in row.Cells)
                    {
                        cell = c as ITableCell;
                        if (!cell.IsVisible)
                            continue;

                        // Each cell's minimum and preferred widths receive the horizontal inset,
                        // then padding (the cell's own or the table's MarginWidth), then the inset
                        // again. The results are stored in the cell's Width (minimum) and Height
                        // (preferred) for the column steps. For example, a minimum of 1.0, an
                        // inset of 0.05 and a MarginWidth of 0.1 give 1.2.
                        minWidth = c.CalculateMinWidth(m_graphics, false) + cell.Attributes.HorizontalInset;
                        maxWidth = c.CalculateMaxWidth(m_graphics, false) + cell.Attributes.HorizontalInset;

                        if (!cell.Attributes.Padding.SameAsWholeTable)
                        {
                            cell.Attributes.Padding.CalculateUnits(m_graphics, m_availableWidth);
                            offset = cell.Attributes.Padding.CalculatedLeft + cell.Attributes.Padding.CalculatedRight;
                            minWidth += offset;
                            maxWidth += offset;
                        }
                        else
                        {
                            minWidth += m_layout.MarginWidth;
                            maxWidth += m_layout.MarginWidth;
                        }

                        minWidth += cell.Attributes.HorizontalInset;
                        maxWidth += cell.Attributes.HorizontalInset;

                        // A fixed cell width raises both values to at least that width and never
                        // lowers them.
                        if (UnitType.Auto != cell.Attributes.Width.Type)
                        {
                            widthIn = cell.Attributes.Width.GetWidth(m_graphics, m_availableWidth);
                            cellMin = Math.Max(minWidth, widthIn);
                            cellMax = Math.Max(maxWidth, widthIn);
                        }
                        else
                        {
                            cellMin = minWidth;
                            cellMax = maxWidth;
                        }

                        c.Width = cellMin;
                        c.Height = cellMax;
                    }
                }

                #region step 1.1
                // calculate min and max width of columns
                ColumnElement columnElement;
                int iCol;
                int colCount = m_cellSlots.Count;
                int definedCount = Columns.Count;
                float maxWid = 0, preWid = 0;

                // A column's minimum is the largest of its fixed definition width and the minimums
                // of its single-column cells; its preferred width is the largest preferred width
                // among those cells. Spanning cells are handled in the next step.
                for (iCol = 0; iCol < colCount; iCol++)
                {
                    col = m_cellSlots[iCol];

                    if (iCol < definedCount)
                    {
                        columnElement = m_columns[iCol];
                    }
                    else
                    {
                        columnElement = null;
                    }

                    maxWid = 0;
                    preWid = 0;

                    if (columnElement != null && UnitType.Auto != columnElement.Style.Width.Type)
                    {
                        maxWid = columnElement.Style.Width.GetWidth(m_graphics, m_availableWidth);
                    }

                    foreach (ILayoutItem c in col)
                    {
                        cell = c as ITableCell;
                        if (cell.IsVisible && cell.Attributes.ColSpan <= 1)
                        {
                            maxWid = Math.Max(c.Width, maxWid);
                            preWid = Math.Max(c.Height, preWid);
                        }
                    }
                    col.MinWidth = maxWid;
                    col.MaxWidth = preWid;
                }
                #endregion

                #region step 1.2
                // spread spanned cells over their columns
                float exWidth = 0.0f;
                int first, nextH;
                float num1, num2;
                LayoutRow rowSlot;

                // A spanning cell wider than its columns combined spreads the excess equally over
                // them. For example, a minimum of 3.0 across two columns with minimums 1.0 and 1.0
                // adds 0.5 to each. Preferred widths are treated the same way.
                for (iRow = 0; iRow < m_layout.RowCount; iRow++)
                {
                    rowSlot = m_rowSlots[iRow];

                    foreach (ILayoutItem c in rowSlot)
                    {
                        cell = c as ITableCell;
                        if (!cell.IsVisible || cell.Attributes.ColSpan < 2)
                            continue;

                        first = c.RowIndex;
                        nextH = first + cell.Attributes.ColSpan;

                        num1 = 0;
                        num2 = 0;
                        for (iCol = first; iCol < nextH; iCol++)
                        {
                            col = m_cellSlots[iCol];
                            num1 += col.MinWidth;
                            num2 += col.MaxWidth;
                        }

                        if (c.Width > num1)
                        {
                            exWidth = (c.Width - num1) / cell.Attributes.ColSpan;
                            for (iCol = first; iCol < nextH; iCol++)
                            {
                                col = m_cellSlots[iCol];
                                col.MinWidth += exWidth;
                            }
                        }

                        if (c.Height > num2)
                        {
                            exWidth = (c.Height - num2) / cell.Attributes.ColSpan;
                            for (iCol = first; iCol < nextH; iCol++)
                            {
                                col = m_cellSlots[iCol];
                                col.MaxWidth += exWidth;
                            }
                        }
                    }
                }
                #endregion

                #region step 1.3
                // calc column widths
                float spWid = 0;
                float xWid = 0;
                // offKW totals the spacing and border around the columns: a right amount to start,
                // left amounts where a cell begins (CanGrow), right amounts where one ends
                // (IsLastColumn), then PaddingWidth. spWid and xWid total the minimum and
                // preferred widths.
                float offKW = m_layout.PaddingRight + m_layout.BorderRight;
                for (iCol = 0; iCol < m_layout.ColumnCount; iCol++)
                {
                    col = m_cellSlots[iCol];
                    if (col.CanGrow)
                        offKW += m_layout.PaddingLeft + m_layout.BorderLeft;
                    if (col.IsLastColumn)
                        offKW += m_layout.PaddingRight + m_layout.BorderRight;
                    spWid += col.MinWidth;
                    xWid += col.MaxWidth;
                }

                offKW += m_layout.PaddingWidth;

                // A forced table width spreads any surplus over the minimums equally. For example,
                // TableWidth 6, minimums 1 + 1 + 1 and offKW 0.6 give (6 − 3.6) / 3 = 0.8 extra,
                // so each column is 1.8 wide. Without a surplus, each column gets its minimum.
                if (UnitType.Auto != m_format.Width.Type)
                {
                    // width is forced
                    if (m_layout.TableWidth > spWid + offKW)
                    {
                        exWidth = (m_layout.TableWidth - (spWid + offKW)) / m_layout.ColumnCount;
                        for (iCol = 0; iCol < m_layout.ColumnCount; iCol++)
                        {
                            col = m_cellSlots[iCol];
                            col.ActualWidth = col.MinWidth + exWidth;
                        }
                    }
                    else
                    {
                        for (iCol = 0; iCol < m_layout.ColumnCount; iCol++)
                        {
                            col = m_cellSlots[iCol];
                            col.ActualWidth = col.MinWidth;
                        }
                    }
                }
                else if (xWid + offKW < m_availableWidth)
                {
                    // preferred widths fit into the available width
                    for (iCol = 0; iCol < m_layout.ColumnCount; iCol++)
                    {
                        // Reached only when the preferred total plus offKW is below
                        // AvailableWidth. With AvailableWidth still -1 this never holds, and the
                        // branch below gives the minimum widths.
                        col = m_cellSlots[iCol];
                        col.ActualWidth = col.MaxWidth;
                    }
                }
                else
                {
                    // width is limited to the available width
                    if (m_availableWidth > spWid + offKW)
                    {
                        exWidth = (m_availableWidth - (spWid + offKW)) / m_layout.ColumnCount;
                        for (iCol = 0; iCol < m_layout.ColumnCount; iCol++)
                        {
                            col = m_cellSlots[iCol];
                            col.ActualWidth = col.MinWidth + exWidth;
                        }
                    }
                    else
                    {
                        for (iCol = 0; iCol < m_layout.ColumnCount; iCol++)
                        {
                            col = m_cellSlots[iCol];
                            col.ActualWidth = col.MinWidth;
                        }
                    }
                }

                // calc horizontal positions
                int hMarkLast;
                // Column rectangles: x starts after the left border when one is shown,
                // PaddingWidth is added before each column flagged CanGrow, and then the column's
                // width. The height is fixed at 0.25.
                RectangleF rect = RectangleF.Empty;
                rect.Height = 0.25f;
                if (m_hasOuterBorder)
                    rect.X += m_layout.BorderLeft;
                for (iCol = 0; iCol < m_layout.ColumnCount; iCol++)
                {
                    col = m_cellSlots[iCol];
                    rect.Width = col.ActualWidth;
                    if (col.CanGrow)
                        rect.X += m_layout.PaddingWidth;

                    col.AssignBounds = rect;
                    rect.X += col.ActualWidth;
                }

                // Cells whose Top is still 0 receive their assigned width: the sum of the columns
                // they cover plus PaddingWidth after each covered column flagged IsLastColumn,
                // except the last. A spanning cell listed in several row slots is set only once.
                for (iRow = 0; iRow < m_layout.VisibleRowCount; iRow++)
                {
                    rowSlot = m_rowSlots[iRow];
                    foreach (ILayoutItem c in rowSlot)
                    {
                        if (0f != c.Top)
                            continue;
                        cell = c as ITableCell;
                        if (!cell.IsVisible)
                            continue;

                        offset = 0;
                        hMarkLast = c.RowIndex + cell.Attributes.ColSpan;
                        for (iCol = c.RowIndex; iCol < hMarkLast; iCol++)
                        {
                            offset += m_cellSlots[iCol].ActualWidth;
                            if (iCol != hMarkLast - 1 && m_cellSlots[iCol].IsLastColumn)
                                offset += m_layout.PaddingWidth;
                        }
                        c.Top = offset;
                    }
                }
                #endregion

                #endregion

                #region step 2: row heights

                // Row heights are measured at the widths now held in Top, so this step must follow
                // the width step. The return value is the accumulated spacing.
                float hmarkPosition = CalculateRowHeights(m_graphics);

                // An Auto table height equals the sum of the rows. A larger fixed height adds an
                // equal share to each visible row, and that share includes the spacing total. For
                // example, fixed 4.0, rows totalling 3.0 over 2 rows and spacing 0.4 give each row
                // (4.0 − 3.0 + 0.4) / 2 = 0.7 more.
                if (UnitType.Auto == Format.Height.Type)
                {
                    m_layout.TableHeight = m_layout.RowsTotalHeight;
                }
                else
                {
                    widthIn = Format.Height.GetHeight(m_graphics, m_availableHeight);
                    if (widthIn > m_layout.RowsTotalHeight)
                    {
                        exWidth = (widthIn - m_layout.RowsTotalHeight + hmarkPosition) / m_layout.VisibleRowCount;
                        for (iRow = 0; iRow < m_layout.VisibleRowCount; iRow++)
                        {
                            rowSlot = m_rowSlots[iRow];
                            rowSlot.ActualHeight += exWidth;
                        }
                    }
                }

                CalculateRowBounds();

                int nextV;
                int r;
                // Cells whose Left is still 0 receive their height: the heights of the rows they
                // cover, starting at ColumnIndex, plus PaddingHeight between rows flagged CanGrow.
                // A RowSpan of -1 covers one row.
                for (iRow = 0; iRow < m_layout.VisibleRowCount; iRow++)
                {
                    rowSlot = m_rowSlots[iRow];
                    for (int k = 0; k < rowSlot.Count; k++)
                    {
                        ILayoutItem c = rowSlot[k] as ILayoutItem;
                        cell = c as ITableCell;
                        if (cell.IsVisible && 0f == c.Left)
                        {
                            offset = 0f;
                            r = c.ColumnIndex;

                            for (nextV = cell.Attributes.RowSpan == -1 ? r + 1 : r + cell.Attributes.RowSpan; r < nextV; r++)
                            {
                                offset += m_rowSlots[r].ActualHeight;
                                if (cell.Attributes.RowSpan > 1 && r != nextV - 1 && m_rowSlots[r].CanGrow)
                                {
                                    offset += m_layout.PaddingHeight;
                                }
                            }
                            c.Left = offset;
                        }
                    }
                }

                // release temp graphics object
                if (tempCreated)
                {
                    // Only a graphics this pass created is disposed, and the field is cleared so
                    // the next pass creates a new one; a graphics supplied through Canvas is left
                    // open.
                    if (m_graphics != null)
                    {
                        m_graphics.Dispose();
                        m_graphics = null;
                    }

                    temp.Dispose();
                    temp = null;
                }

                // Cell bounds come first, then line strips, then border segments: the strips read
                // cell bounds and Size, and both segment builders read the strips.
                CalculateCellBounds();

                // With suppressEvents set and Height above zero, the line strips are not
                // recomputed in this pass.
                if (!suppressEvents || Height <= 0f)
                    CalculateLineBounds();

                if (!suppressEvents)
                    BuildInnerBorderLines();

                BuildBorderLines();

                #endregion
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Calc each row and column size for a fixed table width.
        /// </summary>
        protected void PerformFixedLayout()
        {
            try
            {
                // Prepares slots, graphics, metrics and cell distribution exactly as the auto
                // layout does; only the width and height rules differ.
                m_layout.Reset();

                if (!PrepareLayoutSlots())
                    return;

                ILayoutItem item;

                #region prepare graphics context

                Control temp = null;
                bool tempCreated = false;

                if (m_graphics == null)
                {
                    temp = new Control("Temp");
                    if (temp == null)
                    {
                        throw (new ApplicationException("Failed to create a control object."));
                    }
                    tempCreated = true;
                    m_graphics = temp.CreateGraphics();
                    if (m_graphics == null)
                    {
                        throw (new ApplicationException("Failed to create a graphics object."));
                    }
                }

                #endregion

                m_layout.LoadMetrics(m_graphics, this);
                DistributeCells();

                LayoutColumn col;
                ITableCell cellIn;
                ColumnElement columnElement;
                TableRow rowFirst;
                int iHeader = 0;
                // Fixed widths come first from the column definitions. A column without one takes
                // its width from the first visible row's cell covering it, divided by that cell's
                // ColSpan; for example, a 3.0-wide cell with ColSpan 2 gives 1.5 to each of its
                // columns. iHeader counts the columns sized this way and preLen totals their
                // widths.
                int actualCount = Columns.Count;
                int ptr;
                float preLen = 0;
                int iCell;

                for (ptr = 0; ptr < m_layout.ColumnCount; ++ptr)
                {
                    col = m_cellSlots[ptr];

                    if (ptr < actualCount)
                    {
                        columnElement = m_columns[ptr];
                        col.AssignOwner = columnElement;
                    }
                    else
                    {
                        columnElement = null;
                    }
                    if (columnElement != null && UnitType.Auto != columnElement.Style.Width.Type)
                    {
                        col.MaxWidth = col.MinWidth = columnElement.Style.Width.GetWidth(m_graphics, m_availableWidth);
                        iHeader++;
                        preLen += col.MaxWidth;
                    }
                    else
                    {
                        rowFirst = m_layout.VisibleRows[0] as TableRow;
                        for (iCell = 0; iCell < rowFirst.Cells.Count; iCell++)
                        {
                            item = rowFirst.Cells[iCell] as ILayoutItem;
                            cellIn = item as ITableCell;

                            if (cellIn.IsVisible && ptr >= item.RowIndex && ptr < item.RowIndex + cellIn.Attributes.ColSpan &&
                                UnitType.Auto != cellIn.Attributes.Width.Type)
                            {
                                col.MaxWidth = col.MinWidth = cellIn.Attributes.Width.GetWidth(m_graphics, m_availableWidth) / cellIn.Attributes.ColSpan;
                                iHeader++;
                                preLen += col.MaxWidth;

                                break;
                            }
                        }
                    }
                }

                // extCalc totals the spacing around the columns as in the auto layout, plus the
                // full border width when the outer border is shown.
                float extCalc = m_layout.PaddingRight;
                for (ptr = 0; ptr < m_layout.ColumnCount; ptr++)
                {
                    col = m_cellSlots[ptr];
                    if (col.CanGrow)
                        extCalc += m_layout.PaddingLeft;
                    if (col.IsLastColumn)
                        extCalc += m_layout.PaddingRight;
                }

                extCalc += m_layout.PaddingLeft;

                if (m_hasOuterBorder)
                    extCalc += m_layout.BorderWidth;

                // calc the final size
                float partSpace = 0.0f;
                float dfWidth = MinColumnWidth;
                // forceLen2 is the width left for unsized columns and nX their count. If
                // forceLen2, rounded to two decimals, is less than MinColumnWidth per column, the
                // widths are replaced. For example, TableWidth 4, extCalc 0.5, preLen 3.4 and nX 1
                // give 0.1 − 0.25 < 0, so the fallback applies.
                float forceLen2 = m_layout.TableWidth - extCalc - preLen;
                int nX = m_layout.ColumnCount - iHeader;
                float fWidth2;

                if (Math.Round(forceLen2, 2) - (nX * dfWidth) < 0)
                {
                    if (m_autoSizeColumns)
                    {
                        // share the whole width among the columns
                        partSpace = (m_layout.TableWidth - extCalc) / m_layout.ColumnCount;
                        for (ptr = 0; ptr < m_layout.ColumnCount; ptr++)
                        {
                            col = m_cellSlots[ptr];
                            col.ActualWidth = col.MinWidth = col.MaxWidth = partSpace;
                        }
                    }
                    else
                    {
                        for (ptr = 0; ptr < m_layout.ColumnCount; ptr++)
                        {
                            col = m_cellSlots[ptr];
                            if (!col.HasWidthOverride)
                                col.ActualWidth = col.MinWidth = col.MaxWidth = dfWidth;
                            else
                                col.ActualWidth = col.MinWidth;
                        }
                    }
                }
                else if (nX > 0)
                {
                    // The remainder is split evenly over columns without HasWidthOverride. For
                    // example, TableWidth 6, extCalc 0.5, preLen 2, and 4 columns of which 1 is
                    // sized give 3.5 / 3 ≈ 1.17 each.
                    fWidth2 = forceLen2 / nX;

                    // share the remaining width among the columns without a width
                    for (ptr = 0; ptr < m_layout.ColumnCount; ++ptr)
                    {
                        col = m_cellSlots[ptr];
                        if (!col.HasWidthOverride)
                        {
                            col.MinWidth = col.MaxWidth = fWidth2;
                        }
                        col.ActualWidth = col.MinWidth;
                    }
                }
                else
                {
                    // every column has a width, spread the rest
                    partSpace = forceLen2 / m_layout.ColumnCount;
                    // Every column already has a width, so the remainder is added equally to each
                    // one.
                    for (ptr = 0; ptr < m_layout.ColumnCount; ptr++)
                    {
                        col = m_cellSlots[ptr];
                        col.MinWidth += partSpace;
                        col.MaxWidth += partSpace;
                        col.ActualWidth = col.MinWidth;
                    }
                }

                // calc horizontal positions
                float horPosition = m_layout.PaddingWidth;
                // Column rectangles are placed as in the auto layout, with PaddingWidth before
                // columns flagged CanGrow.
                RectangleF r = RectangleF.Empty;
                r.X = 0.0f;
                r.Height = 0.25f;
                if (m_hasOuterBorder)
                {
                    r.X += m_layout.BorderLeft;
                }
                for (ptr = 0; ptr < m_layout.ColumnCount; ptr++)
                {
                    col = m_cellSlots[ptr];
                    r.Width = col.ActualWidth;
                    if (col.CanGrow)
                    {
                        r.X += horPosition;
                    }
                    col.AssignBounds = r;
                    r.X += col.ActualWidth;
                }

                int row;
                int rowStart;
                int rowEnd;
                int rowte;
                LayoutRow hor;
                float j;

                for (row = 0; row < m_layout.VisibleRowCount; row++)
                {
                    hor = m_rowSlots[row];
                    for (rowEnd = 0; rowEnd < hor.Count; rowEnd++)
                    {
                        item = hor[rowEnd] as ILayoutItem;
                        cellIn = item as ITableCell;
                        if (cellIn.IsVisible && 0f == item.Top)
                        {
                            j = 0f;

                            // Cells whose Top is still 0 receive the summed widths of their
                            // columns as in the auto layout; ColSpan 1 covers only the cell's own
                            // column.
                            rowStart = cellIn.Attributes.ColSpan == 1 ? item.RowIndex + 1 : item.RowIndex + cellIn.Attributes.ColSpan;

                            for (ptr = item.RowIndex; ptr < rowStart; ptr++)
                            {
                                j += m_cellSlots[ptr].ActualWidth;
                                if (cellIn.Attributes.ColSpan > 1 && ptr != rowStart - 1 && m_cellSlots[ptr].IsLastColumn)
                                    j += m_layout.PaddingWidth;
                            }

                            item.Top = j;
                        }
                    }
                }

                // For an Auto height, the spacing total is added to the rows' sum to give
                // TableHeight. A larger fixed TableHeight is shared equally; for example,
                // TableHeight 5, rows 3.6 and spacing 0.4 over 2 rows add 0.5 to each.
                float rowClc = CalculateRowHeights(m_graphics);
                float rowSp = 0;
                if (UnitType.Auto == Format.Height.Type)
                {
                    m_layout.TableHeight = m_layout.RowsTotalHeight + rowClc;
                }
                else if (m_layout.TableHeight > m_layout.RowsTotalHeight + rowClc)
                {
                    rowSp = (m_layout.TableHeight - m_layout.RowsTotalHeight - rowClc) / m_layout.VisibleRowCount;
                    for (row = 0; row < m_layout.VisibleRowCount; row++)
                    {
                        hor = m_rowSlots[row];
                        hor.ActualHeight += rowSp;
                    }
                }

                CalculateRowBounds();

                // release temp graphics object
                if (tempCreated)
                {
                    if (m_graphics != null)
                    {
                        m_graphics.Dispose();
                        m_graphics = null;
                    }

                    temp.Dispose();
                    temp = null;
                }

                float offset;
                // Cell heights sum the covered rows as in the auto layout, then add the item's
                // Size.Height on top.
                for (row = 0; row < m_layout.VisibleRowCount; row++)
                {
                    hor = m_rowSlots[row];
                    for (rowEnd = 0; rowEnd < hor.Count; rowEnd++)
                    {
                        item = hor[rowEnd] as ILayoutItem;
                        cellIn = item as ITableCell;
                        if (cellIn.IsVisible && 0f == item.Left)
                        {
                            offset = 0f;
                            rowStart = item.ColumnIndex;
                            for (rowte = rowStart + cellIn.Attributes.RowSpan; rowStart < rowte; rowStart++)
                            {
                                offset += m_rowSlots[rowStart].ActualHeight;
                                if (cellIn.Attributes.RowSpan > 1 && rowStart != rowte - 1 && m_rowSlots[rowStart].CanGrow)
                                {
                                    offset += m_layout.PaddingHeight;
                                }
                            }
                            offset += item.Size.Height;
                            item.Left = offset;
                        }
                    }
                }

                // The same closing sequence as the auto layout: bounds, line strips, inner runs,
                // then border segments.
                CalculateCellBounds();

                if (!suppressEvents || Height <= 0f)
                    CalculateLineBounds();

                if (!suppressEvents)
                    BuildInnerBorderLines();

                BuildBorderLines();
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #endregion

        #region GridLayout structure

        /// <summary>
        /// Scratch metrics for one layout pass, in table units once LoadMetrics has run. The Margin
        /// values hold the table's CellPadding and the Padding values its CellSpacing, as
        /// LoadMetrics assigns them.
        /// </summary>
        private struct GridLayout
        {
            /// <summary>
            /// Design-visible rows in declared order; PrepareLayoutSlots replaces this list with a
            /// new one each pass.
            /// </summary>
            public ArrayList VisibleRows;
            public int VisibleRowCount;
            public int ColumnCount;
            public int RowCount;
            public float DpiX;
            public float DpiY;
            public float TableWidth;
            public float TableHeight;
            public float BorderLeft;
            public float BorderTop;
            public float BorderRight;
            public float BorderBottom;
            public float BorderWidth;
            public float BorderHeight;
            public float MarginLeft;
            public float MarginTop;
            public float MarginRight;
            public float MarginBottom;
            public float MarginWidth;
            public float MarginHeight;
            public float PaddingLeft;
            public float PaddingTop;
            public float PaddingRight;
            public float PaddingBottom;
            public float PaddingWidth;
            public float PaddingHeight;
            /// <summary>
            /// Zeroed by Reset and accumulated by CalculateRowHeights; the height steps compare the
            /// table height against it.
            /// </summary>
            public float RowsTotalHeight;

            /// <summary>
            /// Keeps an existing VisibleRows list and only clears it; every other field returns to
            /// zero.
            /// </summary>
            public void Reset()
            {
                DpiX = DpiY = 0;
                if (VisibleRows == null) VisibleRows = new ArrayList();
                else VisibleRows.Clear();

                VisibleRowCount = ColumnCount = RowCount = 0;
                TableWidth = TableHeight = 0;
                BorderLeft = BorderTop = BorderRight = BorderBottom = 0;
                BorderWidth = BorderHeight = 0;
                MarginLeft = MarginTop = MarginRight = MarginBottom = 0;
                MarginWidth = MarginHeight = 0;
                PaddingLeft = PaddingTop = PaddingRight = PaddingBottom = 0;
                PaddingWidth = PaddingHeight = 0;
                RowsTotalHeight = 0;
            }

            /// <summary>
            /// Converts the format's sizes with the given graphics, using AvailableWidth and
            /// AvailableHeight as reference sizes. An Auto width or height takes the available
            /// value itself, which is -1 while unset. Border thicknesses are the border margins
            /// divided by DPI; for example, a margin of 2 at 96 DPI gives about 0.021.
            /// </summary>
            public void LoadMetrics(Graphics graphics, Table table)
            {
                DpiX = graphics.DpiX;
                DpiY = graphics.DpiY;

                TableWidth = table.m_format.Width.GetWidth(graphics, table.m_availableWidth);
                if (table.m_format.Width.Type == UnitType.Auto)
                {
                    TableWidth = table.m_availableWidth;
                }

                TableHeight = table.m_format.Height.GetWidth(graphics, table.m_availableHeight);
                if (table.m_format.Height.Type == UnitType.Auto)
                {
                    TableHeight = table.m_availableHeight;
                }

                Border.BorderMargins borderMargins = table.Format.Border.Margins;
                BorderLeft = borderMargins.Left / DpiX;
                BorderTop = borderMargins.Top / DpiY;
                BorderRight = borderMargins.Right / DpiX;
                BorderBottom = borderMargins.Bottom / DpiY;
                BorderWidth = BorderLeft + BorderRight;
                BorderHeight = BorderTop + BorderBottom;

                // Every cell padding and cell spacing side, vertical ones included, is converted
                // against AvailableWidth.
                MarginLeft = table.m_format.CellPadding.Left.GetWidth(graphics, table.m_availableWidth);
                MarginTop = table.m_format.CellPadding.Top.GetWidth(graphics, table.m_availableWidth);
                MarginRight = table.m_format.CellPadding.Right.GetWidth(graphics, table.m_availableWidth);
                MarginBottom = table.m_format.CellPadding.Bottom.GetWidth(graphics, table.m_availableWidth);
                MarginWidth = MarginLeft + MarginRight;
                MarginHeight = MarginTop + MarginBottom;

                PaddingLeft = table.m_format.CellSpacing.Left.GetWidth(graphics, table.m_availableWidth);
                PaddingTop = table.m_format.CellSpacing.Top.GetWidth(graphics, table.m_availableWidth);
                PaddingRight = table.m_format.CellSpacing.Right.GetWidth(graphics, table.m_availableWidth);
                PaddingBottom = table.m_format.CellSpacing.Bottom.GetWidth(graphics, table.m_availableWidth);
                PaddingWidth = PaddingLeft + PaddingRight;
                PaddingHeight = PaddingTop + PaddingBottom;
            }
        }

        #endregion
    }
}
