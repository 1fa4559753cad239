using System;
using System.Text;
using System.Collections;
using System.IO;
using System.Drawing;
using DataDynamics.ActiveReports.Export;
using DataDynamics.ActiveReports.ExportProviders;
using DataDynamics.Windows.Forms;
#if VSPRINTER
using VsDataDynamics.Vsprinter;
#else
#if STDPRINTER
using StdDataDynamics.Stdprinter;
#else
using DataDynamics.Printing;
#endif
#endif

//===================================================================
namespace DataDynamics.ActiveReports.Document
{
	//===============================================================
	/// <summary>
	/// Summary description for PngLink.
	/// </summary>
	public class PngLink : LinkItem, IResourceItem
	{
		//===========================================================

		private const int kSizingFudge = 2;

		private Image	bmp		= null;
		private	int		resourceId = -1;

		//===========================================================

		#region Constructors
		//-----------------------------------------------------------
		/// <summary>
		/// Constructor.
		/// </summary>
		internal PngLink() : base(CanvasType.PINGLink)
		{
		}

		//-----------------------------------------------------------
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="resourceId"></param>
		/// <param name="image"></param>
		/// <param name="left"></param>
		/// <param name="top"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="strLink"></param>
		internal PngLink(int resourceId, Image image, float left, float top, float width, float height, string strLink) : base(CanvasType.PINGLink)
		{
			this.resourceId = resourceId;
			this.bmp = image;
			this.left = left;
			this.top = top;
			this.width = width;
			this.height = height;
			this.hyperLink = strLink;
		}

		//-----------------------------------------------------------
		#endregion

		#region CanvasItem Methods

		//-----------------------------------------------------------
		/// <summary>
		/// Create a clone of this canvas item.
		/// </summary>
		/// <returns></returns>
		public override CanvasItem Clone()
		{
			return new PngLink(this.resourceId, this.bmp, this.left, this.top, this.width, this.height, this.hyperLink);
		}

		//-----------------------------------------------------------
		/// <summary>
		/// Represent this object as a string.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return string.Format("PngLink");
		}

		//-----------------------------------------------------------

		internal void SerializeImage()
		{
			CanvasResource res = this.Document.Resources.FromImage((Image)this.bmp, true);
			if (res == null)
			{
				res = this.Document.Resources.AddImage((Image)this.bmp);
				Document.ReferencedResourceIds.Add(res.Id);
				Document.ContainedResourceIds.Add(res.Id);
				Document.CanvasItems.Add(res);
			}
			else
				Document.ReferencedResourceIds.Add(res.Id);

			res.SerializeImage();
			this.bmp = res.Resource as Image;
			this.resourceId = res.Id;
		}

        public int Id
        {
            get { return resourceId; }
            set { resourceId = value; }
        }

		//-----------------------------------------------------------
		/// <summary>
		/// Called by the disposing methods. Disposes of the image.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if( !this.InPageCollection && this.bmp != null)
				{
					this.bmp = null;
				}
				base.Dispose(disposing);
			}
		}

		//-----------------------------------------------------------
		/// <summary>
		/// Creates a PngLink object from the data stored in the
		/// reader.
		/// </summary>
		/// <param name="reader">A previously opened reader positioned to
		/// the image link data.</param>
		/// <param name="fileVersion"></param>
		/// <returns>A PngLink object.</returns>
		public static PngLink CreateRead( BinaryReader reader, short fileVersion )
		{
			PngLink link = new PngLink();
			link.Read( reader, fileVersion );
			return link;
		}

		//-----------------------------------------------------------
		/// <summary>
		/// Load the ItemData from the supplied reader.
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="fileVersion"></param>
		internal override void Read( BinaryReader reader, short fileVersion )
		{
			if(fileVersion < 3)
			{
				left = DpiX.DpiConvert.Unpack(reader.ReadInt32());
				top = DpiY.DpiConvert.Unpack(reader.ReadInt32());
				width = DpiX.DpiConvert.Unpack(reader.ReadInt32());
				height = DpiY.DpiConvert.Unpack(reader.ReadInt32());
			}
			else
			{
				left = reader.ReadSingle();
				top = reader.ReadSingle();
				width = reader.ReadSingle();
				height = reader.ReadSingle();
			}

            short nLen = 0;
			if(fileVersion < 4)
			{
				int nBytes = reader.ReadInt32();

				if (fileVersion < 3)
				{
					nLen = reader.ReadInt16();
				}

				// Read the bitmap.
				byte[] data = reader.ReadBytes( nBytes );

				System.IO.Stream stream = new System.IO.MemoryStream( data );

				if( stream != null )
				{
					try
					{
						// Create the bitmap.
						bmp = Image.FromStream( stream );
						stream = null;
					}
					catch(System.Exception)
					{
					}
				}
			}
			else
			{
				resourceId = reader.ReadInt32();
			}

			if(fileVersion < 3)
			{
				// Finally the string.
				char [] charArray = reader.ReadChars( nLen - 1 );
				this.hyperLink = new string( charArray );
				reader.ReadChar();
			}
			else
			{
				hyperLink = reader.ReadString();
			}
		}

		//-----------------------------------------------------------
		/// <summary>
		/// Store the ItemData in the supplied writer.
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="fileVersion"></param>
		internal override void Write( BinaryWriter writer, short fileVersion )
		{
            base.Write(writer, fileVersion);

			if(fileVersion < 3)
			{
				writer.Write(DpiX.DpiConvert.Pack(left));
				writer.Write(DpiY.DpiConvert.Pack(top));
				writer.Write(DpiX.DpiConvert.Pack(width));
				writer.Write(DpiY.DpiConvert.Pack(height));
			}
			else
			{
				writer.Write(left);
				writer.Write(top);
				writer.Write(width);
				writer.Write(height);
			}

			if(fileVersion < 4)
			{
				// Store the image.
				MemoryStream ms = new MemoryStream();

				if( ms != null )
				{
					if( this.Image != null )
						bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);

					int nBytes = (int) ms.Length;
					writer.Write( nBytes );

					if(fileVersion < 3)
					{
						short nLen = (short)(this.hyperLink.Length+1);
						writer.Write( nLen );
					}

					// Remember to reset the position to 0.
					ms.Position = 0;

					writer.Write( ms.GetBuffer(), 0, nBytes );
					ms = null;
				}
			}
			else
			{
				writer.Write(this.resourceId);
			}

			if(fileVersion < 3)
			{
				// Store the string.
				writer.Write( this.hyperLink.ToCharArray() );

				// terminated with a unicode char of value 0
				short notChar = 0;
				writer.Write( notChar );
			}
			else
			{
				writer.Write( this.hyperLink);
			}
		}

		//-----------------------------------------------------------
		/// <summary>
		/// Draw the image.
		/// </summary>
		/// <param name="context"></param>
		internal override void Render(RenderContext context)
		{
			try
			{
				if (context.Printing)
				{
					CanvasItem.rec.X = 100 * ((float)(context.origin.X + this.left));
					CanvasItem.rec.Y = 100 * ((float)(context.origin.Y + this.top));
					CanvasItem.rec.Width = 100 * this.width;
					CanvasItem.rec.Height = 100 * this.height;
				}
				else
				{
					CanvasItem.rec.X = context.Graphics.DpiX * ((float)(context.origin.X + this.left));
					CanvasItem.rec.Y = context.Graphics.DpiY * ((float)(context.origin.Y + this.top));
					CanvasItem.rec.Width = context.Graphics.DpiX * this.width;
					CanvasItem.rec.Height = context.Graphics.DpiY * this.height;
				}

				if (this.Image != null)
					context.Graphics.DrawImage(this.bmp, CanvasItem.rec.X, CanvasItem.rec.Y, CanvasItem.rec.Width, CanvasItem.rec.Height);
			}
			catch(ArgumentException)
			{
				// eat parameter exceptions
			}
		}

		//-----------------------------------------------------------
		#endregion

		#region Properties
		/// <summary>
		/// Provides the bounds of this CanvasItem.
		/// </summary>
		public RectangleF Bounds
		{
			get
			{
				return RectangleF.FromLTRB( 
					left,
					top,
					left + width,
					top + height );
			}
		}

		/// <summary>
		/// Gets the image contained by this PNGLink instance.
		/// </summary>
		public Image Image
		{
			get
			{
				if (this.bmp == null)
				{
					CanvasResource res = this.Document.Resources.GetResourceById(resourceId);
					if (res != null)
						this.bmp = res.Resource as Image;
				}
				return bmp; 
			}
		}
		//-----------------------------------------------------------
		#endregion

	}
}


namespace DataDynamics.ActiveReports.Document
{
	public class CellAttributes : IDisposable
	{
		/// <summary>
		/// Dispose all of the borders.
		/// </summary>
		public void Dispose()
		{
			if (this.borderTopDesc != null)
				this.borderTopDesc.Dispose();
			if (this.borderBottomDesc != null)
				this.borderBottomDesc.Dispose();

			GC.SuppressFinalize(this);
		}

		private AlignmentTypes align = AlignmentTypes.Near;
		private AlignmentTypes vAlign = AlignmentTypes.Near;
		private int colSpan = 1;
		private int rowSpan = 1;
		private bool prop = false;
		private NumericUnit borderTopDesc = new NumericUnit();
		private NumericUnit borderBottomDesc = new NumericUnit();

		/// <summary>
		/// Get or set the horizontal alignment based on AlignmentTypes values.
		/// </summary>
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
		/// Get or set the vertical alignment based on AlignmentTypes values.
		/// </summary>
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
		/// Get or set the columns spanned
		/// </summary>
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
		/// Get or set the rows spanned
		/// </summary>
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
		
		internal void Read(BinaryReader reader, short fileVersion)
		{
			align = ( AlignmentTypes )reader.ReadInt16();
			vAlign = ( AlignmentTypes )reader.ReadInt16();

			colSpan = reader.ReadInt32();
			rowSpan = reader.ReadInt32();
			prop	= reader.ReadBoolean();
			borderTopDesc.Read(reader, fileVersion);
			borderBottomDesc.Read(reader, fileVersion);
		}

		internal void Write(BinaryWriter writer, short fileVersion)
		{
			writer.Write((short) align);
			writer.Write((short) vAlign);

			writer.Write((int) colSpan);
			writer.Write((int) rowSpan);
			writer.Write((bool) prop);

			this.borderTopDesc.Write(writer, fileVersion);
			this.borderBottomDesc.Write(writer, fileVersion);
		}
	}
}

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Summary description for Table.
	/// </summary>
	public class Table : CanvasItem
	{

		RectangleF rec;
		TableBase baseTable = new TableBase();

		//=============================================================
		#region Constructors
		//-------------------------------------------------------------
		/// <summary>
		/// Constructor
		/// </summary>
		internal Table() : base( CanvasType.Table )
		{
			baseTable.isDirty = true;
			baseTable.hasBorders = true;
			baseTable.TableLayout = TableLayoutType.FixedLayout;
		}

		//-------------------------------------------------------------
		#endregion

		#region CanvasItem Methods
		//-------------------------------------------------------------
		/// <summary>
		/// Create a clone of the table.
		/// </summary>
		/// <returns></returns>
		public override CanvasItem Clone()
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, Encoding.Unicode );

			this.Write(bw, 4);
			Table table = new Table();
			ms.Position = 0;
			BinaryReader br = new BinaryReader( ms, Encoding.Unicode );
			table.Read(br, 4);

			return table;
		}

		//-------------------------------------------------------------
		/// <summary>
		/// Dispose of this object.
		/// </summary>
		/// <param name="disposing">Set true to dispose the managed items.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				this.baseTable.Dispose();
				this.baseTable = null;
			}
			base.Dispose(disposing);
		}

		//-------------------------------------------------------------
		#endregion

		#region Properties
		//-------------------------------------------------------------
		/// <summary>
		/// Get or Set the bounds for this object.
		/// </summary>
		public RectangleF Bounds
		{
			get
			{
				return this.rec;
			}
			set
			{
				baseTable.bWidth = value.Width;
				baseTable.bHeight = value.Height;

				rec = value;
			}
		}

        public ArrayList BorderLines
        {
            get
            {
                return this.baseTable.borderLines;
            }
            set
            {
                this.baseTable.borderLines = value;
            }
        }
		//-------------------------------------------------------------
		internal LayoutColumnCollection LayoutColumns
		{
			get
			{
				return this.baseTable.columns;
			}
		}

		internal LayoutRowCollection LayoutRows
		{
			get
			{
				return this.baseTable.rows;
			}
		}

		internal TableBase BaseTable
		{
			get
			{
				return this.baseTable;
			}
		}

		/// <summary>
		/// Get the Rows collection for this object.
		/// </summary>
		public RowCollection Rows
		{
			get
			{
				return this.baseTable.aRows;
			}
		}

		/// <summary>
		/// Get the Attributes for this table.
		/// </summary>
		public TableAttributes Attributes
		{
			get
			{
				return this.baseTable.tAttributes;
			}
		}

		//-------------------------------------------------------------
		#endregion

		/// <summary>
		/// Convert this object to a string.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return string.Format("Table CanvasItem\r\n{0}", this.baseTable.ToString());
		}

		internal static Table CreateRead( BinaryReader reader, short fileVersion )
		{
			Table table = new Table();
			table.Read( reader, fileVersion );
			return table;
		}

		//-------------------------------------------------------------
		internal override void Read( BinaryReader reader, short fileVersion )
		{
			int nSize = 0;
			if (fileVersion < 3)
				nSize = reader.ReadInt32();
			
			this.Attributes.Read( reader, fileVersion );
			this.Rows.Load( reader, fileVersion );

			if (fileVersion < 3)
			{
				rec.X = DpiX.DpiConvert.Unpack(reader.ReadInt32());
				rec.Y = DpiY.DpiConvert.Unpack(reader.ReadInt32());
				rec.Width = DpiX.DpiConvert.Unpack(reader.ReadInt32());
				rec.Height = DpiY.DpiConvert.Unpack(reader.ReadInt32());
			}
			else
			{
				rec.X = reader.ReadSingle();
				rec.Y = reader.ReadSingle();
				rec.Width = reader.ReadSingle();
				rec.Height = reader.ReadSingle();
			}

			baseTable.borderLines.Clear();
			int nLines = reader.ReadInt32();
			for (int i = 0; i < nLines; i++)
			{
				BorderLine line = new BorderLine();
				line.Read(reader, fileVersion);
				baseTable.borderLines.Add(line);
			}
		}

		//-------------------------------------------------------------
		internal override void Write( System.IO.BinaryWriter writer, short fileVersion )
		{
            base.Write(writer, fileVersion);

			// Place holder for the object's size
			long streamPosStart = 0;
			int nSize = 0;
			if (fileVersion < 3)
			{
				streamPosStart = writer.BaseStream.Position;
				writer.Write(nSize);
			}

			this.Attributes.Write( writer, fileVersion );
			this.Rows.Save( writer, fileVersion );

			if (fileVersion < 3)
			{
				// Convert the Bounds to Integers.
				writer.Write(DpiX.DpiConvert.Pack(rec.X));
				writer.Write(DpiY.DpiConvert.Pack(rec.Y));
				writer.Write(DpiX.DpiConvert.Pack(rec.Width));
				writer.Write(DpiY.DpiConvert.Pack(rec.Height));
			}
			else
			{
				// Write the Bounds to Floats.
				writer.Write(rec.X);
				writer.Write(rec.Y);
				writer.Write(rec.Width);
				writer.Write(rec.Height);
			}

			int nLines = baseTable.borderLines.Count;

			// Store the number of sub-objects.
			writer.Write(nLines);
			for (int i = 0; i < nLines; i++)
			{
				BorderLine  line = baseTable.borderLines[i] as BorderLine;
				line.Write(writer, fileVersion);
			}
		
			if (fileVersion < 3)
			{
				// Return the position to the start of the object.
				long streamPosEnd = writer.BaseStream.Position;  
				nSize = (int)(streamPosEnd - streamPosStart);
				writer.BaseStream.Position = streamPosStart;

				// Store our size in the placeHolderPos.
				writer.Write(nSize);

				// Go back to the end of the object.
				writer.BaseStream.Position = streamPosEnd;  
			}
		}

		//-------------------------------------------------------------
		internal override void Render(RenderContext context)
		{
            DX dx = new DX(context);
			RowCollection rows = this.baseTable.aRows;
			Row r;
			int rowsCount = rows.Count;
			try
			{
				try
				{
					context.origin.X += this.rec.X;
					context.origin.Y += this.rec.Y;
					Cell	priorCell = context.cell;
					for(int i = 0; i < rowsCount; i++)
					{
						r = rows[i];
						r.RenderRow(dx);
					}
					context.cell = priorCell;

					Graphics graphics = context.Graphics;
					float dpiX = graphics.DpiX;
					float dpiY = graphics.DpiY;
					PointF pointStart = PointF.Empty;
					PointF pointEnd = PointF.Empty;
					float offsetX = context.origin.X * (context.Printing ? 100 : dpiX);
					float offsetY = context.origin.Y * (context.Printing ? 100 : dpiY);

					Pen pen = new Pen(System.Drawing.Color.Black);
					System.Drawing.Drawing2D.SmoothingMode smoothingMode = graphics.SmoothingMode;
					try
					{ 
						pen.SetLineCap(System.Drawing.Drawing2D.LineCap.Square, System.Drawing.Drawing2D.LineCap.Square, System.Drawing.Drawing2D.DashCap.Flat);
						graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
						BorderLine line;
                        ArrayList arLines = this.baseTable.borderLines;
                        rowsCount = arLines.Count;
                        for (int nLine = 0; nLine < rowsCount; nLine++)
						{
							line = arLines[nLine] as BorderLine;

							pointStart.X = line.StartPoint.X * (context.Printing ? 100 : dpiX);
							pointStart.Y = line.StartPoint.Y * (context.Printing ? 100 : dpiY);
							pointStart.X += offsetX;
							pointStart.Y += offsetY;

							pointEnd.X = line.EndPoint.X * (context.Printing ? 100 : dpiX);
							pointEnd.Y = line.EndPoint.Y * (context.Printing ? 100 : dpiY);
							pointEnd.X += offsetX;
							pointEnd.Y += offsetY;

							pen.Color = line.Color;
							pen.Width = line.Thickness * (context.Printing ? 100 : dpiX);
							pen.DashStyle = line.Style;
							graphics.DrawLine(pen, pointStart, pointEnd);
						}
					}
					catch(OverflowException)
					{
						// eat the errors related to large pen width or floating point error
					}
					finally
					{
						graphics.SmoothingMode = smoothingMode;
						pen.Dispose();
					}
				}
				catch(OverflowException)
				{}
			}
			finally
			{
				context.origin.X -= this.rec.X;
				context.origin.Y -= this.rec.Y;
			}
		}
	}
}

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Summary description for ControlInfo.
	/// </summary>
	public class ControlInfo : CanvasItem
	{
		private ControlType _ctrlType = DataDynamics.ActiveReports.Document.ControlType.None;
		private RectangleF _bounds = RectangleF.Empty;
		private string _name = string.Empty;

		//internal constructors
		internal ControlInfo() : base(CanvasType.ControlInfo)
		{
			_ctrlType = DataDynamics.ActiveReports.Document.ControlType.Label;
		}

		internal ControlInfo(DataDynamics.ActiveReports.Document.ControlType type, string name, RectangleF bounds) : base(CanvasType.ControlInfo)
		{
			_ctrlType = type;
			_bounds = bounds;
			_name = name;
		}

		//published properties
		/// <summary>
		/// Gets the type of the control as an <see cref="ControlType"/> object.
		/// </summary>
		public ControlType ControlType
		{
			get
			{
				return _ctrlType;
			}
		}
		
		/// <summary>
		/// Gets the name of the control.
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
		}

		/// <summary>
		/// Gets the bounds of the control.
		/// </summary>
		public RectangleF Bounds
		{
			get
			{
				return _bounds;
			}
		}

		//overrides
		public override CanvasItem Clone()
		{
			return new ControlInfo(_ctrlType, _name, _bounds);
		}
	
		public override string ToString()
		{
			return string.Format("{0} Control Type: {1} Name: {2}", base.ToString(), _ctrlType.ToString(), _name);
		}

		internal static ControlInfo CreateRead(BinaryReader reader, short fileVersion)
		{
			ControlInfo ct = new ControlInfo();
			ct.Read(reader, fileVersion);
			return ct;
		}

		internal override void Read(BinaryReader reader, short fileVersion)
		{
			_ctrlType = (DataDynamics.ActiveReports.Document.ControlType) reader.ReadInt16();
			_name = reader.ReadString();
			_bounds.X = reader.ReadSingle();
			_bounds.Y = reader.ReadSingle();
			_bounds.Width = reader.ReadSingle();
			_bounds.Height = reader.ReadSingle();
		}

		internal override void Write(BinaryWriter writer, short fileVersion)
		{
            base.Write(writer, fileVersion);

			writer.Write((short) _ctrlType);
			writer.Write(_name);
			writer.Write(_bounds.X);
			writer.Write(_bounds.Y);
			writer.Write(_bounds.Width);
			writer.Write(_bounds.Height);
		}

		internal override void Render(RenderContext context)
		{
		}
	}

	/// <summary>
	/// Summary description for ControlInfoEnd.
	/// </summary>
	public class ControlInfoEnd : CanvasItem
	{
		//internal constructors
		internal ControlInfoEnd() : base(CanvasType.ControlInfoEnd)
		{
		}

		//overrides
		public override CanvasItem Clone()
		{
			return new ControlInfoEnd();
		}

		public override string ToString()
		{
			return string.Format("{0}", base.ToString());
		}

		internal static ControlInfoEnd CreateRead(BinaryReader reader, short fileVersion)
		{
			return new ControlInfoEnd();
		}

		internal override void Write(BinaryWriter writer, short fileVersion)
		{
            base.Write(writer, fileVersion);
		}

		internal override void Render(RenderContext context)
		{
			//do nothing since this is here strictly for clipping purposes
		}
	}
	
	/// <summary>
	/// Summary description for SectionInfoEnd.
	/// </summary>
	public class SectionInfoEnd : CanvasItem
	{
		//internal constructors
		internal SectionInfoEnd() : base(CanvasType.SectionInfoEnd)
		{
		}

		//overrides
		public override CanvasItem Clone()
		{
			return new SectionInfoEnd();
		}

		public override string ToString()
		{
			return string.Format("{0}", base.ToString());
		}

		internal static SectionInfoEnd CreateRead(BinaryReader reader, short fileVersion)
		{
			return new SectionInfoEnd();
		}

		internal override void Write(BinaryWriter writer, short fileVersion)
		{
            base.Write(writer, fileVersion);
		}

		internal override void Render(RenderContext context)
		{
			//do nothing since this is here strictly for clipping purposes
		}
		
	}

	/// <summary>
	/// Summary description for SectionInfo.
	/// </summary>
	public class SectionInfo : CanvasItem
	{
		private string _name = string.Empty;
		private SectionType _secType = DataDynamics.ActiveReports.Document.SectionType.Detail;
 
		//internal constructors
		internal SectionInfo() : base(CanvasType.SectionInfo)
		{
		}

		internal SectionInfo(DataDynamics.ActiveReports.Document.SectionType type, string name) : base(CanvasType.SectionInfo)
		{
			_secType = type;
			_name = name;
		}
	
		//published properties
		/// <summary>
		/// Gets the <see cref="SectionType"/> enum representing the type of this section.
		/// </summary>
		public SectionType SectionType
		{
			get
			{
				return _secType;
			}
		}

		/// <summary>
		/// Gets the string name which has been assigned to this section.
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
		}

		public override CanvasItem Clone()
		{
			return new SectionInfo(_secType, _name);
		}
	
		public override string ToString()
		{
			return string.Format("{0} Section Type: {1}", base.ToString(), _secType.ToString());
		}

		internal static SectionInfo CreateRead(BinaryReader reader, short fileVersion)
		{
			SectionInfo si = new SectionInfo();
			si.Read(reader, fileVersion);
			return si;
		}

		internal override void Read(BinaryReader reader, short fileVersion)
		{
			_secType = (DataDynamics.ActiveReports.Document.SectionType) reader.ReadInt16();
		}
     
		internal override void Write(BinaryWriter writer, short fileVersion)
		{
            base.Write(writer, fileVersion);

			writer.Write((short) _secType);
		}

		internal override void Render(RenderContext context)
		{
			//do nothing since this is here strictly for clipping purposes
		}
	}
}

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Summary description for FindOptions.
	/// </summary>
	public class FindOptions
	{
		private bool wwMatch;
		private bool matchCase;
		private bool bkwdSrch;

		public bool MatchWholeWord
		{
			get
			{
				return wwMatch;
			}
			set
			{
				wwMatch = value;
			}
		}

		public bool MatchCase
		{
			get
			{
				return matchCase;
			}
			set
			{
				matchCase = value;
			}
		}

		public bool Reverse
		{
			get
			{
				return bkwdSrch;
			}
			set
			{
				bkwdSrch = value;
			}
		}
	}

	/// <summary>
	/// Summary description for CompareInfo.
	/// </summary>
	public class CompareInfo
	{
		public bool equal = true;
		public int currentCount = 0;
		public int inputCount = 0;
		public int pageDiffIndex = -1;
		public int canvasDiffIndex = -1;
	}

	/// <summary>
	/// Summary description for CompareOptions.
	/// </summary>
	public class CompareOptions
	{
		public string		filenameInput = @"C:\DocumentCompareInput.txt";
		public string		filenameCurrent = @"C:\DocumentCompareCurrent.txt";
		public bool			displayWinDiff = false;
	}
	
	public class PrintingThreadErrorEventArgs : EventArgs
	{
		private Exception _exception;

		public Exception Exception
		{
			get
			{
				return _exception;
			}
		}

		public PrintingThreadErrorEventArgs(Exception exception)
		{
			_exception = exception;
		}
	}
}
