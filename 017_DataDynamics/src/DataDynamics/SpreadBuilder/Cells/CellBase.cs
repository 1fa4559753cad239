/*
 * Writes single worksheet cells and merged ranges as BIFF records. Each concrete cell reports its
 * kind through CellType and serializes itself in WriteToBiff. A cell record holds a 2-byte ID, a
 * 2-byte length, the row index read from the parent row, the column, an XF index and then the data
 * for that cell type. WriteToBiff returns the same value it wrote as the length. The stored
 * XfIndex is never written as is: it selects an entry in iaPatchXFIndex, so that table must cover
 * every cell's XfIndex. LabelCell keeps only a code into the owning workbook's shared string
 * table. MergeAreaCollection gathers merged ranges and writes them in chunked records.
 */
using System;
using System.IO;

namespace DataDynamics.SpreadBuilder.Cells
{
	#region CellBase
	internal abstract class CellBase
	{
		public const int BlockSize = 15;

		/// <summary>
		/// Gets the type of the cell value.
		/// </summary>
		public abstract CellTypes CellType { get; }
		/// <summary>
		/// Writes the current instance to the <see cref="BinaryWriter"/> provided as a parameter.
		/// </summary>
		/// <param name="binWriter">The BinaryWriter to save the current instance to.</param>
		/// <param name="biffVer">The version of the BIFF format to use.</param>
		/// <param name="iaPatchXFIndex">An array containing the new XF indexes to use.</param>
		public abstract ushort WriteToBiff( BinaryWriter binWriter, BiffVersion biffVer, ushort[] iaPatchXFIndex );

		private BiffRow row = null;
		private int column = -1;
		private int xfIndex = -1;// index into the cell style xf list

		/// <summary>
		/// Stores the parent row, column and XF index without checking them. The row is only read
		/// later, when the record is written.
		/// </summary>
		public CellBase( BiffRow parent, int iColumn, int iXFIndex )
		{
			row = parent;
			column = iColumn;
			xfIndex = iXFIndex;
		}

		/// <summary>
		/// WriteToBiff reads Row.RowIndex on every write, and LabelCell reaches the workbook
		/// through Row, so Row must be set before either is used.
		/// </summary>
		public BiffRow Row
		{
			get
			{
				return row;
			}
			set
			{
				row = value;
			}
		}

		public int Column
		{
			get
			{
				return column;
			}
			set
			{
				column = value;
			}
		}

		public int XfIndex
		{
			get
			{
				return xfIndex;
			}
			set
			{
				xfIndex = value;
			}
		}
	}
	#endregion
	#region ExcelCellNumericValue
	/// <summary>
	/// Record 515 carries the value as an 8-byte IEEE double.
	/// </summary>
	internal class NumberCell : CellBase
	{
		double numberValue = 0;

		public NumberCell( BiffRow parent, int iColumn, int iXFIndex )
			:
			base( parent, iColumn, iXFIndex )
		{
		}

		public override CellTypes CellType
		{
			get
			{
				return CellTypes.Number;
			}
		}

		public double NumberValue
		{
			get
			{
				return numberValue;
			}
			set
			{
				numberValue = value;
			}
		}

		public override ushort WriteToBiff( BinaryWriter binWriter, BiffVersion biffVer, ushort[] iaPatchXFIndex )
		{
			binWriter.Write( (ushort)515 );//Identifier
			// 14 = row 2 + column 2 + XF 2 + double 8.
			binWriter.Write( (ushort)14 );//Length
			binWriter.Write( (ushort)Row.RowIndex );//Row
			binWriter.Write( (ushort)Column );//Column
			// Remaps the stored style index through the caller's table; an XfIndex of -1 or past
			// the table's end throws IndexOutOfRangeException.
			binWriter.Write( iaPatchXFIndex[XfIndex] );//XF
			binWriter.Write( NumberValue );//FPNumber
			return 14;
		}
	}
	#endregion
	#region ExcelCellString
	internal class LabelCell : CellBase
	{
		#region ExcelCellValue overrides

		public LabelCell( BiffRow parentRow, int iColumn, int iXFIndex )
			:
			base( parentRow, iColumn, iXFIndex )
		{
		}

		public override CellTypes CellType
		{
			get
			{
				return CellTypes.Label;
			}
		}

		#endregion
		/// <summary>
		/// -1 means no string has been assigned yet. Text then reads as "", and a V7 write emits a
		/// zero-length string.
		/// </summary>
		int stringIndex = -1;

		private int StringIndex
		{
			get { return stringIndex; }
		}

		public string Text
		{
			set
			{
				// The old code is released before a new one is requested, so every assignment
				// returns its previous code to the shared table.
				if( StringIndex != -1 )
				{
					// Release the old string
					OwnerWorkbook.SharedStrings.ReleaseStringCode( stringIndex );
				}
				stringIndex = OwnerWorkbook.SharedStrings.GetStringCode( value );
			}
			get
			{
				if( stringIndex != -1 )
				{
					return OwnerWorkbook.SharedStrings[stringIndex];
				}
				else
				{
					return "";
				}
			}
		}

		/// <summary>
		/// Walks Row, Sheet and ParentSheets to the workbook on every call, so it fails if Row is
		/// not set.
		/// </summary>
		public Workbook OwnerWorkbook
		{
			get
			{
				return Row.Sheet.ParentSheets.OwnerBook;
			}
		}

		public override ushort WriteToBiff( BinaryWriter binWriter, BiffVersion biffVer, ushort[] iaPatchXFIndex )
		{
			if( biffVer == BiffVersion.V8 )
			{
				binWriter.Write( (ushort)253 );//LabelSST
				// 10 = row 2 + column 2 + XF 2 + 4-byte string table index.
				ushort iRecordSize = ( 10 );
				binWriter.Write( iRecordSize ); //Length
				binWriter.Write( (ushort)Row.RowIndex ); //Row
				binWriter.Write( (ushort)Column ); //Column
				ushort iXF = iaPatchXFIndex[XfIndex];
				binWriter.Write( iXF ); //XF

				// The code kept by the cell goes through NormalizeCode before writing, and the
				// result is written as a 4-byte int.
				int	iSSTPos = OwnerWorkbook.SharedStrings.NormalizeCode( StringIndex );
				binWriter.Write( iSSTPos ); //the Index in the StringTable	
				return iRecordSize;
			}
			else if( biffVer == BiffVersion.V7 )
			{
				// 8 = row, column, XF and a 2-byte string length; the text bytes are added to it
				// below.
				ushort iRecordSize = 8;
				binWriter.Write( (short)0x204 );	// ID

				string szText = Text;
				// Encoding.ASCII turns every non-ASCII character into '?', one byte per character.
				byte[] caChars = System.Text.Encoding.ASCII.GetBytes( szText );

				// Text is cut to 255 bytes; a 300-character text writes 255 bytes and a length of
				// 8 + 255 = 263.
				int iBytesToWrite = Math.Min( caChars.Length, 255 );
				iRecordSize += (ushort)iBytesToWrite;

				binWriter.Write( iRecordSize ); 	// Length
				binWriter.Write( (ushort)Row.RowIndex ); 	// Row
				binWriter.Write( (ushort)Column );	// Column
				ushort iXF = iaPatchXFIndex[XfIndex];
				binWriter.Write( iXF );	// XF

				binWriter.Write( (ushort)iBytesToWrite );	// string length
				binWriter.Write( caChars, 0, iBytesToWrite );	// The actual string

				return iRecordSize;
			}
			else
			{
				// Any version other than V7 and V8 throws.
				throw new VersionNotImplementedException( Localizer.ResourceStrings.GetString( "VERSIONNOTIMPLBIFFCELLLABEL", "BiffCellLabel.WriteToBiff(..)." ) );
			}
		}
	}
	#endregion
	#region ExcelCellBlank
	internal class BlankCell : CellBase
	{
		public BlankCell( BiffRow parentRow, int iColumn, int iXFIndex )
			:
			base( parentRow, iColumn, iXFIndex )
		{
		}

		public override CellTypes CellType
		{
			get
			{
				return CellTypes.Blank;
			}
		}

		/// <summary>
		/// Only V7 and V8 are accepted; the record carries position and format with no value.
		/// </summary>
		public override ushort WriteToBiff( BinaryWriter binWriter, BiffVersion biffVer, ushort[] iaPatchXFIndex )
		{
			if( biffVer != BiffVersion.V8 && biffVer != BiffVersion.V7 )
			{
				throw new VersionNotImplementedException( Localizer.ResourceStrings.GetString( "VERSIONNOTIMPLBIFFCELLBLANK", "BiffCellBlank does not support the specified version." ) );
			}

			binWriter.Write( (ushort)513 ); //Identifier
			// 6 = row 2 + column 2 + XF 2.
			binWriter.Write( (ushort)6 ); //Length
			binWriter.Write( (ushort)Row.RowIndex ); //Row
			binWriter.Write( (ushort)Column ); //Column
			binWriter.Write( iaPatchXFIndex[XfIndex] ); //XF

			return 6;
		}
	}
	#endregion
	#region BiffCellBoolErr
	internal class BoolErrCell : CellBase
	{
		BiffCellBoolErrValues boolErrValue = BiffCellBoolErrValues.Null;
		bool isError = false;

		public BoolErrCell( BiffRow parentRow, int iColumn, int iXFIndex )
			:
			base( parentRow, iColumn, iXFIndex )
		{
		}

		public override CellTypes CellType
		{
			get
			{
				return CellTypes.BoolErr;
			}
		}

		public BiffCellBoolErrValues BoolErrValue
		{
			get
			{
				return boolErrValue;
			}
			// True and False mark the cell as boolean, and every other value marks it as an error.
			// IsError can still be set on its own after this.
			set
			{
				// If false/true here then the assumption is that the value is a Bool.
				//Otherwise we accept the values provided and expect them to be an error.
				if( BiffCellBoolErrValues.True == value || BiffCellBoolErrValues.False == value )
				{
					this.IsError = false;
				}
				else
				{
					this.IsError = true;
				}
				boolErrValue = value;
			}
		}

		public bool IsError
		{
			get
			{
				return isError;
			}
			set
			{
				isError = value;
			}
		}

		public override ushort WriteToBiff( BinaryWriter binWriter, BiffVersion biffVer, ushort[] iaPatchXFIndex )
		{
			binWriter.Write( (ushort)517 ); //Identifier
			// 8 = row, column, XF, value byte and type byte.
			binWriter.Write( (ushort)8 ); //Length
			binWriter.Write( (ushort)Row.RowIndex ); //Row
			binWriter.Write( (ushort)Column ); //Column
			binWriter.Write( iaPatchXFIndex[XfIndex] ); //XF
			byte bvalue = 0;
			// Error values are written as the enum's numeric value truncated to a byte. True and
			// False are forced to 1 and 0 whatever their enum values are.
			bvalue = (byte)BoolErrValue;
			if( BiffCellBoolErrValues.False == BoolErrValue )
			{
				bvalue = 0;
			}
			else if( BiffCellBoolErrValues.True == BoolErrValue )
			{
				bvalue = 1;
			}
			binWriter.Write( bvalue ); //Byte value ( false or true)
			bvalue = 0;
			if( IsError )
			{
				bvalue = 1;
			}
			else
			{
				bvalue = 0;
			}
			binWriter.Write( bvalue );//Type flag, 0 = boolean, 1 = error.
			return 8;
		}
	}
	#endregion

    class MergeAreaCollection : System.Collections.IEnumerable
	{
		private System.Collections.ArrayList mergeAreas;

		public static readonly short RecordSid = 0xE5;

		public MergeAreaCollection()
		{
			mergeAreas = new System.Collections.ArrayList();
		}

		public short Count
		{
			get
			{
				return (short)mergeAreas.Count;
			}
		}

		public int Add( short rowFrom, short rowTo, short columnFrom, short columnTo )
		{
			if( mergeAreas == null )
			{
				mergeAreas = new System.Collections.ArrayList();
			}
			// The cap of 0x7FFF (32767) keeps the short Count from overflowing.
			if( mergeAreas.Count == 0x7FFF )
			{
				throw new SpreadBuilderException( Localizer.ResourceStrings.GetString( "TOOMANYMERGEAREAS", "Too many MergeAreas." ) );
			}

			MergeArea mergeArea = new MergeArea( rowFrom, rowTo, columnFrom, columnTo );
			mergeAreas.Add( mergeArea );

			// Returns the new entry's position; RemoveAt shifts the positions of later entries.
			return mergeAreas.Count - 1;
		}

		public MergeArea this[int index]
		{
			get
			{
				return (MergeArea)mergeAreas[index];
			}
		}

		public void RemoveAt( int index )
		{
			mergeAreas.RemoveAt( index );
		}

		/// <summary>
		/// Writes nothing when the collection is empty.
		/// </summary>
		public void WriteRecords( System.IO.BinaryWriter biffWriter )
		{
			int index = 0;
			while( index < mergeAreas.Count )
			{
				// At most 1024 areas go into one record; 2500 areas produce records of 1024, 1024
				// and 452.
				short numMergeAreas = (short)System.Math.Min( mergeAreas.Count - index, 1024 );

				biffWriter.Write( (ushort)0xE5 );						// ID
				// The length is the 2-byte count plus one MergeArea.SizeOf for each area in this
				// chunk.
				biffWriter.Write( (ushort)( 2 + numMergeAreas * MergeArea.SizeOf ) );	// Length

				biffWriter.Write( (ushort)numMergeAreas );
				for( int i = index; i < index + numMergeAreas; i++ )
				{
					MergeArea curMergeArea = (MergeArea)mergeAreas[i];
					curMergeArea.Write( biffWriter );
				}
				index += numMergeAreas;
			}
		}

		#region Methods

		/// <summary>
		/// Produces a readable text dump for tracing, separate from the binary record output.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder str = new System.Text.StringBuilder();
			str.Append( "[MERGEDCELLS]" ).Append( '\n' );
			str.Append( "\t.sid=" ).Append( RecordSid ).Append( '\n' );
			str.Append( "\t.numregions=" ).Append( mergeAreas.Count ).Append( '\n' );
			for( int i = 0; i < mergeAreas.Count; i++ )
			{
				MergeArea mr = (MergeArea)mergeAreas[i];
				str.Append( "\t.rowfrom = " ).Append( mr.RowFrom ).Append( "\n" );
				str.Append( "\t.colfrom = " ).Append( mr.ColumnFrom ).Append( "\n" );
				str.Append( "\t.rowto = " ).Append( mr.RowTo ).Append( "\n" );
				str.Append( "\t.colto = " ).Append( mr.ColumnTo ).Append( "\n" );
			}
			str.Append( "[MERGEDCELLS]" ).Append( "\n" );
			return str.ToString();
		}

		#endregion

		#region IEnumerable Members

		public System.Collections.IEnumerator GetEnumerator()
		{
			return mergeAreas.GetEnumerator();
		}

		#endregion
	}
}
