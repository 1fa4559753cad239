using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Collections;
using System.Security.Permissions;
using ReportTable = DataDynamics.ActiveReports.Table;

namespace DataDynamics.ActiveReports.Document
{
  public abstract partial class CanvasItem
  {
    static partial void ReadTable(BinaryReader reader, short fileVersion, CanvasItemCollection canvasItems)
    {
      canvasItems.Add(Table.ReadTable(reader, fileVersion));
    }
  }

  internal class RenderContextWrapper : DataDynamics.ActiveReports.RenderContext
  {
    internal RenderContext renderContext;

    internal RenderContextWrapper(RenderContext context)
    {
      renderContext = context;
    }

    internal RenderContext Context { get { return renderContext; } }
  }

  /// <summary>
  /// Represents visual table object in the report.  
  /// Tables are also used in the underlying report definition 
  /// language to encapsulate other objects like the cell, 
  /// margins, and its content.
  /// </summary>
  public class Table : CanvasItem
  {
    private System.Drawing.RectangleF bounds;
    private ReportTable baseTable = new ReportTable();

    #region ctor
    /// <summary>
    /// Default Constructor
    /// </summary>
    internal Table() : base(CanvasType.Table)
    {
      baseTable.suppressEvents = true;
      baseTable.HasOuterBorder = true;
      baseTable.LayoutMode = SplitMode.Fixed;
    }
    #endregion

    /// <summary>
    /// Allows canvas item to be cloned
    /// </summary>
    /// <returns>a clone of same object</returns>
    public override CanvasItem Clone()
    {
      MemoryStream ms = new MemoryStream();
      BinaryWriter writer = new BinaryWriter(ms, Encoding.Unicode);
      Write(writer, 8);
      Table output = new Table();

      ms.Position = 0;
      BinaryReader reader = new BinaryReader(ms, Encoding.Unicode);
      // Write puts the item's type tag first; Read takes only what follows it.
      reader.ReadInt16();
      output.Read(reader, 8);

      return output;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        baseTable.Dispose();
        baseTable = null;
      }
      base.Dispose(disposing);
    }

    #region canvasitem implementation

    /// <summary>
    /// Gets or sets the rectangle bounding the table on the canvas panel.  
    /// location.x= left of the table.  
    /// location.y = top of the table.  
    /// size.width = Sum of the column widths.  
    /// size.Height = amount of height spanning all the rows.
    /// </summary>
    public System.Drawing.RectangleF Bounds
    {
      get { return bounds; }
      set
      {
        baseTable.AvailableWidth = value.Width;
        baseTable.AvailableHeight = value.Height;
        bounds = value;
      }
    }

    /// <summary>
    /// Lines on the border of a table.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public ArrayList BorderLines
    {
      get { return baseTable.BorderLines; }
      set { baseTable.BorderLines = value; }
    }

    /// <summary>
    /// Represents the columns in the table, but does not contain the cells in those columns.  
    /// </summary>
    internal LayoutColumnCollection LayoutColumns
    {
      get { return baseTable.CellSlots; }
    }

    /// <summary>
    /// Represents the rows in the table, but does not contain the cells in those rows.  
    /// </summary>
    internal LayoutRowCollection LayoutRows
    {
      get { return baseTable.RowSlots; }
    }
    internal ReportTable BaseTable { get { return baseTable; } }

    /// <summary>
    /// Returns a collection of Row objects.  
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    internal RowCollection Rows
    {
      get { return baseTable.Rows; }
    }

    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    internal TableAttributes Attributes
    {
      get { return baseTable.Format; }
    }

    #endregion

    /// <summary>
    /// Prints a string representation of the Table object
    /// </summary>
    public override string ToString()
    {
      return string.Format("Table CanvasItem\r\n{0}", baseTable.ToString());
    }

    internal static Table ReadTable(BinaryReader reader, short fileVersion)
    {
      Table table = new Table();
      table.Read(reader, fileVersion);
      return table;
    }

    internal override void Read(BinaryReader reader, short fileVersion)
    {
      if (fileVersion < 3)
        reader.ReadInt32();
      Attributes.Load(reader, fileVersion);
      Rows.Load(reader, fileVersion);

      if (fileVersion < 3)
      {
        bounds.X = UnitConverter.TwipsToInchesX(reader.ReadInt32());
        bounds.Y = UnitConverter.TwipsToInchesY(reader.ReadInt32());
        bounds.Width = UnitConverter.TwipsToInchesX(reader.ReadInt32());
        bounds.Height = UnitConverter.TwipsToInchesY(reader.ReadInt32());

      }
      else
      {
        bounds.X = reader.ReadSingle();
        bounds.Y = reader.ReadSingle();
        bounds.Width = reader.ReadSingle();
        bounds.Height = reader.ReadSingle();
      }

      baseTable.BorderLines.Clear();
      int count = reader.ReadInt32();
      for (int i = 0; i < count; i++)
      {
        BorderLine bline = new BorderLine();
        bline.ReadFrom(reader, fileVersion);
        baseTable.BorderLines.Add(bline);
      }
    }

    internal override void Write(System.IO.BinaryWriter writer, short fileVersion)
    {
      base.Write(writer, fileVersion);

      //reserves size for the size of entire canvas
      long pos = 0;
      int size = 0;
      if (fileVersion < 3)
      {
        pos = writer.BaseStream.Position;
        writer.Write(size);
      }

      Attributes.Save(writer, fileVersion);
      Rows.Save(writer, fileVersion);

      if (fileVersion < 3)
      {
        writer.Write(UnitConverter.ToTwipsX(bounds.X));
        writer.Write(UnitConverter.ToTwipsY(bounds.Y));
        writer.Write(UnitConverter.ToTwipsX(bounds.Width));
        writer.Write(UnitConverter.ToTwipsY(bounds.Height));
      }
      else
      {
        writer.Write(bounds.X);
        writer.Write(bounds.Y);
        writer.Write(bounds.Width);
        writer.Write(bounds.Height);

      }
      int cnt = baseTable.BorderLines.Count;
      writer.Write(cnt);
      BorderLine blineIn;
      for (int i = 0; i < cnt; i++)
      {
        blineIn = baseTable.BorderLines[i] as BorderLine;
        blineIn.WriteTo(writer, fileVersion);
      }

      if (fileVersion < 3)
      {
        long endPos = writer.BaseStream.Position;
        size = (int)(endPos - pos);
        writer.BaseStream.Position = pos;
        writer.Write(size);
        writer.BaseStream.Position = endPos;
      }

    }

    internal override void Render(RenderContext context)
    {
      RenderContextWrapper render = new RenderContextWrapper(context);

      RowCollection rows = baseTable.Rows;
      TableRow row;
      int rowsCount = rows.Count;
      try
      {
        context.origin.X += bounds.X;
        context.origin.Y += bounds.Y;

        RenderState savedState = context.state;
        //1st the rows (including cell text and images)
        for (int i = 0; i < rowsCount; i++)
        {
          row = rows[i];
          row.RenderRow(render);
        }
        context.state = savedState;

        //finally do the borders
        Graphics g = context.Graphics;

        float dpiX = g.DpiX;
        float dpiY = g.DpiY;

        PointF start = PointF.Empty;
        PointF end = PointF.Empty;

        float origx = context.origin.X * (context.Printing ? 100f : dpiX);
        float origy = context.origin.Y * (context.Printing ? 100f : dpiY);

        Pen pen = new Pen(Color.Black);
        SmoothingMode lastMode = g.SmoothingMode;

        try
        {
          pen.SetLineCap(LineCap.Flat, LineCap.Flat, DashCap.Flat);
          g.SmoothingMode = SmoothingMode.HighQuality;

          BorderLine bline;
          ArrayList arrlst = baseTable.BorderLines;
          rowsCount = arrlst.Count;
          for (int i = 0; i < rowsCount; i++)
          {
            bline = arrlst[i] as BorderLine;

            start.X = bline.StartPoint.X * (context.Printing ? 100f : dpiX);
            start.Y = bline.StartPoint.Y * (context.Printing ? 100f : dpiY);
            start.X += origx;
            start.Y += origy;

            end.X = bline.EndPoint.X * (context.Printing ? 100f : dpiX);
            end.Y = bline.EndPoint.Y * (context.Printing ? 100f : dpiY);
            end.X += origx;
            end.Y += origy;

            pen.Color = bline.Color;
            pen.Width = bline.Thickness * (context.Printing ? 100f : dpiX);
            pen.DashStyle = bline.Style;
            g.DrawLine(pen, start, end);

          }
        }
        catch (OverflowException)
        {
        }
        finally
        {
          g.SmoothingMode = lastMode;
          pen.Dispose();
        }
      }
      catch (OverflowException)
      {
      }
      finally
      {
        context.origin.X -= bounds.X;
        context.origin.Y -= bounds.Y;
      }
    }
  }
}
