/*
 * Declares the contracts and event delegate types that table layout uses, with no implementation.
 * ICellHost links a cell to the Table holding it. ILayoutItem and IBlockElement describe content
 * that is measured by minimum width, maximum width and height for a given width, drawn through a
 * RenderContext, and persisted both to a binary stream under a short file version and to XML.
 * IRenderer has one bool-returning draw method each for a table, a row and a cell, and
 * IQuickPersist pairs a binary save and load that take no version.
 */
using System;

namespace DataDynamics.ActiveReports
{
    internal interface ICellHost
    {
        ITableCell Cell
        {
            get;
        }

        Table Grid
        {
            get;
        }
    }

    internal delegate void PageEventHandler(object sender, PageEventArgs e);

    /// <summary>
    /// ChangeHandler, NotifyHandler and ActionHandler share one signature but are distinct types:
    /// one method fits any of them, yet an instance of one cannot be assigned to another without
    /// wrapping it.
    /// </summary>
    internal delegate void ChangeHandler(object sender, System.EventArgs e);
    /// <summary>
    /// Extends IComparable, so a list of items can be ordered by Sort through CompareTo. Right has
    /// only a getter, while Top, Left, Width, Height, Size and Bounds each have a setter.
    /// </summary>
    internal interface ILayoutItem : System.IComparable
    {
        ICellHost Container
        {
            get;
            set;
        }

        int RowIndex
        {
            get;
            set;
        }

        int ColumnIndex
        {
            get;
            set;
        }

        float Top
        {
            get;
            set;
        }

        float Left
        {
            get;
            set;
        }

        float Width
        {
            get;
            set;
        }

        float Height
        {
            get;
            set;
        }

        float Right
        {
            get;
        }

        System.Drawing.SizeF Size
        {
            get;
            set;
        }

        System.Drawing.RectangleF Bounds
        {
            get;
            set;
        }

        void ResetLayoutData();

        float CalculateMinWidth(System.Drawing.Graphics graphics, 
            bool noWrap);

        float CalculateMaxWidth(System.Drawing.Graphics graphics, 
            bool noWrap);

        float CalculateHeight(System.Drawing.Graphics graphics, 
            float width);

        void Render(RenderContext context);

        /// <summary>
        /// Load has to consume exactly the bytes Save wrote for the same fileVersion; the reader is
        /// passed in, so any mismatch shifts every later read from it.
        /// </summary>
        void Save(System.IO.BinaryWriter writer, short fileVersion);

        void Load(System.IO.BinaryReader reader, short fileVersion);

        bool ReadXml(System.Xml.XmlNode controlNode);

        bool WriteXml(System.Xml.XmlElement controlNode);

        ILayoutItem ShallowClone();
    }

    internal delegate void NotifyHandler(object sender, System.EventArgs e);
    /// <summary>
    /// The converter is named by an assembly-qualified string, so it resolves only where the named
    /// design assembly can be loaded; otherwise no converter applies.
    /// </summary>
    [System.ComponentModel.TypeConverter("DataDynamics.ActiveReports.TableCellConverter, ActiveReports.Design")]
    internal interface ITableCell : System.IDisposable
    {
        TableCellAttributes Attributes
        {
            get;
            set;
        }

        string Text
        {
            get;
        }
        /// <summary>
        /// Browsable(false) keeps this event off property grids.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        event System.ComponentModel.PropertyChangedEventHandler
            PropertyChanged;

        System.Drawing.RectangleF ContentBounds
        {
            get;
        }

        bool IsVisible
        {
            get;
            set;
        }

        ITableCell Clone();
    }

    /// <summary>
    /// CellStyleHandler and CellPaintHandler have the same shape, as do PageEventHandler with
    /// SectionEventHandler and RenderHandler with ExportHandler.
    /// </summary>
    internal delegate void CellStyleHandler(object sender, CellEventArgs e);

    internal delegate void CellPaintHandler(object sender, CellEventArgs e);

    internal delegate void SectionEventHandler(object sender, PageEventArgs e);

    internal delegate void RenderHandler(object sender, RenderEventArgs e);

    /// <summary>
    /// QuickSave and QuickLoad take no version, so the two sides must agree on the byte layout with
    /// no version check.
    /// </summary>
    internal interface IQuickPersist
    {
        void QuickSave(System.IO.BinaryWriter writer);

        void QuickLoad(System.IO.BinaryReader reader);
    }

    internal interface IRenderer
    {
        bool TableRender(Table table, RenderContext context);

        bool RowRender(TableRow row, RenderContext context); 

        bool CellRender(ITableCell cell, RenderContext context);
    }

    internal delegate void ExportHandler(object sender, RenderEventArgs e);

    /// <summary>
    /// Shares ILayoutItem's measuring, drawing and persistence members, but is positioned by
    /// OffsetX and OffsetY within an Owner host and has an object Data slot instead of row and
    /// column indices and bounds.
    /// </summary>
    internal interface IBlockElement
    {
        float OffsetX
        {
            get; 
            set;
        }

        float OffsetY
        {
            get; 
            set;
        }

        ICellHost Owner
        {
            get; 
            set;
        }

        object Data
        {
            get;
            set;
        }

        float CalculateMinWidth(
            System.Drawing.Graphics graphics, 
            bool nowrap);

        float CalculateMaxWidth(
            System.Drawing.Graphics graphics, 
            bool nowrap);

        float CalculateHeight(
            System.Drawing.Graphics graphics, 
            float width);

        void Render(RenderContext context);

        void Load(
            System.IO.BinaryReader reader, 
            short fileVersion);

        void Save(
            System.IO.BinaryWriter writer, 
            short fileVersion);

        bool ReadXml(System.Xml.XmlNode node);

        bool WriteXml(System.Xml.XmlElement element);
    }

    internal delegate void ActionHandler(object sender, System.EventArgs e);
}
