using System;
using System.ComponentModel;
using System.IO;
using DataDynamics.ActiveReports;

namespace DataDynamics.ActiveReports.Document
{
  /// <summary>
  /// Attributes for the table Cell.  
  /// </summary>
  public class CellAttributes : IDisposable
  {
    private AlignmentTypes align = AlignmentTypes.Near;
    private AlignmentTypes vAlign = AlignmentTypes.Near;
    /// <summary>
    /// A span of 1 means the cell covers only its own column or row. Neither the setters nor
    /// ReadAttributes check the range, so zero or negative spans are kept as given.
    /// </summary>
    private int colSpan = 1;
    private int rowSpan = 1;
    /// <summary>
    /// Has no public accessor. It is only carried through ReadAttributes and WriteAttributes so
    /// that it round-trips.
    /// </summary>
    private bool cellFlag = false;
    private NumericUnit firstUnit = new NumericUnit();
    private NumericUnit secondUnit = new NumericUnit();

    /// <summary>
    /// Create an Instance
    /// </summary>
    public CellAttributes()
    {
    }

    #region IDisposable implementation
    public void Dispose()
    {
      if (firstUnit != null) firstUnit.Dispose();

      if (secondUnit != null) secondUnit.Dispose();

      GC.SuppressFinalize(this);
    }
    #endregion

    /// <summary>
    /// Gets or sets the horizontal alignment within the cell
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public AlignmentTypes Align
    {
      get
      {
        return align;
      }
      set
      {
        align = value;
      }
    }

    /// <summary>
    /// Gets or sets the vertical alignment within the cell.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public AlignmentTypes VAlign
    {
      get
      {
        return vAlign;
      }
      set
      {
        vAlign = value;
      }
    }

    /// <summary>
    /// Gets or sets the number of columns spanned by the cell.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public int ColSpan
    {
      get
      {
        return colSpan;
      }
      set
      {
        colSpan = value;
      }
    }

    /// <summary>
    /// Gets or sets the number of rows spanned by the cell.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public int RowSpan
    {
      get
      {
        return rowSpan;
      }
      set
      {
        rowSpan = value;
      }
    }

    /// <summary>
    /// Order must match WriteAttributes exactly: two Int16 alignments, two Int32 spans, the flag,
    /// then firstUnit and secondUnit in NumericUnit's own format.
    /// </summary>
    internal void ReadAttributes(BinaryReader reader, short fileVersion)
    {
      align = (AlignmentTypes)reader.ReadInt16();
      vAlign = (AlignmentTypes)reader.ReadInt16();
      colSpan = reader.ReadInt32();
      rowSpan = reader.ReadInt32();
      cellFlag = reader.ReadBoolean();
      firstUnit.Load(reader, fileVersion);
      secondUnit.Load(reader, fileVersion);
    }

    internal void WriteAttributes(System.IO.BinaryWriter writer, short fileVersion)
    {
      writer.Write((Int16)align);
      writer.Write((Int16)vAlign);
      writer.Write(colSpan);
      writer.Write(rowSpan);
      writer.Write(cellFlag);
      firstUnit.Save(writer, fileVersion);
      secondUnit.Save(writer, fileVersion);
    }
  }
}
