/*
 * A table row keeps a lazily created cell collection and a RowAttributes object, and relays the
 * change events of both. When a property of the row's border changes, the row copies it to every
 * cell border. The row acts as its own ISite and forwards container, design mode and service
 * requests to a parent site when one is set. Save/Load write the tag name, then the attributes,
 * then the cells in a versioned binary form. QuickSave/QuickLoad fix the version at 4 and add the
 * clone and last-row flags. WriteXml/ReadXml put the attributes on the row node and the cells in a
 * child element. HeaderRow and FooterRow add a repeat flag, which they write after the base data.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Text;

namespace DataDynamics.ActiveReports.Document
{

	/// <summary>
	/// Row implements IComponent and ISite together, so that it can serve as its own site.
	/// </summary>
	[TypeConverterAttribute("DataDynamics.ActiveReports.TableRowConverter, ActiveReports.Design")]
	[ToolboxItem(false)]
	public class Row:ICacheable, IComponent, ISite
	{
		#region Fields

		/// <summary>
		/// Created on the first read of Cells and set back to null by Dispose.
		/// </summary>
		private CellCollection m_cells;

		private int m_rowIndex;
		private int m_sectionIndex;
		
		/// <summary>
		/// This is the owning table. Render reads its document for the RowRender hook, and
		/// attributeChanged uses it to batch updates and to decide whether to relay events. The
		/// Table setter also passes it on to the cells, but the clone methods assign this field
		/// directly.
		/// </summary>
		internal Table m_table;

		//the attributes of this row
		private RowAttributes m_attributes;

		/// <summary>
		/// AttributeChanged is raised when an attribute of the row changes.
		/// </summary>
		internal PropertyChangedEventHandler AttributeChanged;

		// Flag: Has Dispose already been called?
		bool disposed = false;

		// Flag: Is this an internal shallow clone?
		bool shallow = false;
		/// <summary>
		/// Set only by the Row(int) constructor or by InternalType, and exposed read-only through
		/// Type.
		/// </summary>
		private int m_type;

		/// <summary>
		/// This event is raised when the row is disposed.
		/// </summary>
		public event EventHandler Disposed;

		/// <summary>
		/// Set to true by Clone and ShallowClone, and stored by QuickSave.
		/// </summary>
		internal bool isCloned=false;
		/// <summary>
		/// This value backs only ISite.Name. The separate tagName below is the element name that
		/// Save and QuickSave write and that Render uses as the HTML tag.
		/// </summary>
		private string m_tagName = "Row";
		private string tagName = "TR";
		private bool visible=true;
		/// <summary>
		/// Stored and restored only by QuickSave/QuickLoad, not by Save/Load or XML.
		/// </summary>
		internal bool m_lastRowToRender=false;
		/// <summary>
		/// The ISite members forward here. While it is null, Container and GetService return null
		/// and DesignMode returns false.
		/// </summary>
		private ISite parentSite;

		#endregion Fields 

		#region Constructors

		/// <summary>
		/// Reading Attributes here creates the RowAttributes and links it back to this row, so
		/// every row starts with attributes whose changes reach attributeChanged.
		/// </summary>
		public Row()
		{
			Attributes.Height.Type=UnitType.Inches;
			Attributes.AttributeChanged+=new PropertyChangedEventHandler(attributeChanged);
		}

		/// <summary>
		/// Same as the default constructor, except that it also records the type.
		/// </summary>
		public Row(int type)
		{
			m_type=type;
			Attributes.Height.Type=UnitType.Inches;
			Attributes.AttributeChanged+=new PropertyChangedEventHandler(attributeChanged);
		}
  
		/// <summary>
		/// Passes false, and Dispose(bool) does nothing unless disposing is true, so finalization
		/// releases nothing.
		/// </summary>
		~Row()
		{
			Dispose(false);
		}

		public void Dispose() 
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		// Protected implementation of Dispose pattern.
		protected virtual void Dispose(bool disposing)
		{
			// Runs once, and only from an explicit Dispose. A shallow clone drops its references
			// without unsubscribing or disposing the attributes and cells it shares with its
			// source row.
			if(disposing && !disposed)
			{
				if(m_attributes!=null)
				{
					if(!shallow)
					{
						// A new delegate for the same instance method compares equal, so this
						// removes the subscription that the constructor or the Attributes setter
						// added.
						m_attributes.AttributeChanged-=new PropertyChangedEventHandler(attributeChanged);
						m_attributes.Dispose();
					}
					m_attributes=null;						
				}
				if(m_cells!=null)
				{
					if(!shallow)
					{
						m_cells.Dispose();
					}
					m_cells=null;
				}				
				// Raised only on the first explicit Dispose, after the attributes and cells have
				// been released.
				if(Disposed!=null)
				{
					Disposed(this,EventArgs.Empty);
				}
				
				disposed=true;
			}
		}
	
		internal bool LastRowToRender
		{
			get
			{
				return m_lastRowToRender;
			}
			set
			{
				m_lastRowToRender=value;
			}
		}

		/// <summary>
		/// [Internal]Determines if this row was created as a clone.
		/// </summary>
		internal bool Cloned
		{
			get
			{
				return isCloned;
			}
		}


		/// <summary>
		/// Determines if this is a shallow clone.
		/// </summary>
		internal bool InternalShallowClone
		{
			get
			{
				return shallow;
			}
			// The HeaderRow and FooterRow shallow clones set this before assigning Attributes, so
			// the setter leaves the shared attributes linked to the source row.
			set
			{
				shallow=value;
			}
		}
		#endregion Constructors 

		#region Properties

		/// <summary>
		/// Returns the element name read by Load or QuickLoad, which is the same value Render uses
		/// as the HTML tag.
		/// </summary>
		[Category("Data")]
		[Browsable(false)]
		public string TagName
		{
			get
			{
				return tagName;
			}
		}

		[DesignOnly(true)]
		[Browsable(false)]		
		public int Type
		{
			get
			{
				return m_type;
			}
		}

		[DesignOnly(true)]
		[Browsable(false)]		
		public bool Visible
		{
			get
			{
				return visible;
			}
			set
			{
				visible=value;
			}
		}

		/// <summary>
		/// Determines the Height of the row in inches. If set to -1 it has the height of its contents.
		/// </summary>
		[Category("Layout")]
		public float Height
		{
			get
			{
				return Attributes.Height.Value;
			}
			// Only exactly -1 switches the unit to Auto. Any other value, including 0 or other
			// negatives, is stored as inches. For example, Height=-1 gives Auto with value -1, and
			// Height=0.25 gives Inches with value 0.25.
			set
			{
				if(value==-1f)
				{
					Attributes.Height.Type=UnitType.Auto;
					Attributes.Height.Value=-1f;
				}
				else
				{
					Attributes.Height.Type=UnitType.Inches;
					Attributes.Height.Value=value;
				}
			}
		}


		#region Appearance

		/// <summary>
		/// Setting the font, BackColor or ForeColor goes through RowAttributes, which also copies
		/// the new value into each cell's attributes.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(typeof(Font), "Arial")]
		public Font Font
		{
			get
			{				
				return Attributes.Font;
			}
			set
			{
				Attributes.Font=value;
			}
		}

		[Category("Appearance")]
		[DefaultValue(typeof(Color), "Transparent")]
		public Color BackColor
		{
			get
			{
				return Attributes.BackColor;
			}
			set
			{
				Attributes.BackColor=value;
			}
		}

		[Category("Appearance")]
		[DefaultValue(typeof(Color), "Black")]
		public Color ForeColor
		{
			get
			{
				return Attributes.ForeColor;
			}
			set
			{
				Attributes.ForeColor=value;
			}
		}

		/// <summary>
		/// Replacing the border does not touch the cells. Only later property changes on the
		/// current border reach attributeChanged, which then copies them to the cell borders.
		/// </summary>
		[Category("Appearance")]
		public Border Border
		{
			get
			{
				return Attributes.Border;
			}
			set
			{
				Attributes.Border=value;
			}
		}
		#endregion
		
		#region Behavior
		[Browsable(false)]
		public CellCollection Cells
		{
			// Creates the collection on first use, links it back to this row and relays its
			// property changes through attributeChanged.
			get
			{
				if(m_cells==null)
				{
					m_cells = new CellCollection();					
					m_cells.Row=this;
					m_cells.PropertyChangedEvent+=new PropertyChangedEventHandler(attributeChanged);
				}
				return m_cells;
			}
			// Moves the attributeChanged subscription to the new collection. Unlike the getter, it
			// does not set the collection's Row.
			set
			{
				if(m_cells!=null)
				{
					m_cells.PropertyChangedEvent-=new PropertyChangedEventHandler(attributeChanged);
				}
				m_cells=value;
				if(m_cells!=null)
				{
					m_cells.PropertyChangedEvent+=new PropertyChangedEventHandler(attributeChanged);
				}

			}
		}
		#endregion
		
		#region ISite Implementation
		internal virtual ISite ParentSite
		{
			get
			{
				return parentSite;
			}
			set
			{
				parentSite=value;
			}
		}

		/// <summary>
		/// The assigned value is ignored, and the getter always returns the row itself.
		/// </summary>
		ISite IComponent.Site
		{
			set
			{
			}
			get
			{
				return this;
			}
		}

		//ISite Members
		IComponent ISite.Component
		{
			get
			{
				return this;
			}
		}

		IContainer ISite.Container
		{
			get
			{
				if(parentSite==null)
					return null;
				return parentSite.Container;
			}
		}

		bool ISite.DesignMode
		{
			get
			{
				if(parentSite==null)
					return false;
				return parentSite.DesignMode;
			}
		}

		string ISite.Name
		{
			get
			{
				return m_tagName;
			}
			set
			{
				m_tagName=value;
			}
		}

		object IServiceProvider.GetService(Type serviceType)
		{
			if(parentSite==null)
				return null;
			return parentSite.GetService(serviceType);
		}
		#endregion
		#endregion Properties 

		#region Methods

		internal RowAttributes Attributes
		{
			get
			{		
				// Lazily creates the attributes and links them back to this row. The subscription
				// comes from the constructor or the setter, not from here.
				if(m_attributes==null)
				{
					m_attributes = new RowAttributes();
					m_attributes.m_row=this;
				}
				return m_attributes;
			}
			// Except on a shallow clone, this links the attributes back to this row and moves the
			// AttributeChanged subscription to them, as the getter and constructor do.
			set
			{
				if(!shallow && m_attributes!=null)
				{
					m_attributes.AttributeChanged-=new PropertyChangedEventHandler(attributeChanged);
				}
				m_attributes=value;
				if(!shallow && m_attributes!=null)
				{
					m_attributes.m_row=this;
					m_attributes.AttributeChanged+=new PropertyChangedEventHandler(attributeChanged);
				}
			}
		}
		
		internal int SectionRowIndex
		{
			get
			{
				return m_sectionIndex;
			}
			set
			{
				m_sectionIndex=value;
			}
		}
		internal int RowIndex
		{
			get
			{
				return m_rowIndex;
			}
			set
			{
				m_rowIndex=value;
			}
		}


		internal Table Table
		{
			get
			{
				return m_table;
			}
			set
			{
				// Passing the table to the cells reads Cells, so it creates an empty collection if
				// there was none.
				m_table=value;
				Cells.Table = m_table;
			}
		}

		internal int InternalType
		{
			set
			{
				m_type=value;
			}
		}

		/// <summary>
		/// The order is tag name, attributes, cells. Load reads in the same order, and subclasses
		/// append their own data after this.
		/// </summary>
		internal virtual void Save(BinaryWriter writer, short fileVersion)
		{
			writer.Write(tagName);
			//attributes
			Attributes.Write(writer, fileVersion);
			//the cells
			Cells.WriteData(writer, fileVersion);

		}
		internal virtual void Load(BinaryReader reader, short fileVersion)
		{
			tagName = reader.ReadString();
			//attributes
			Attributes.Read(reader, fileVersion);
			//the cells
			Cells.ReadData(reader, fileVersion);
		}

		void ICacheable.QuickSave(BinaryWriter writer)
		{
			QuickSave(writer);
		}


		/// <summary>
		/// Saves the whole row to a binary file.
		/// NO Version controll should be applied here.
		/// </summary>
		/// <param name="writer"></param>
		protected internal virtual void QuickSave(BinaryWriter writer)
		{
			//save the tagname
			writer.Write(tagName);
			//save if it is a cloned row
			writer.Write(isCloned);
			//save if it is the last row in the table
			writer.Write(m_lastRowToRender);

			// The version is fixed at 4 here and in QuickLoad, so cached rows write and read the
			// attributes with the same layout whatever the document's file version.
			short fileVersion = 4;
			//Write the attributes
			Attributes.Write(writer, fileVersion);
			
			//cells
			((ICacheable)Cells).QuickSave(writer);
			return;			
		}
		void ICacheable.QuickLoad(BinaryReader reader)
		{
			QuickLoad(reader);
		}

		/// <summary>
		/// Loads all values from a saved file.
		/// No Version controll should be applied here
		/// </summary>
		/// <param name="reader"></param>
		protected internal virtual void QuickLoad(BinaryReader reader)
		{
			// Reads the fields in exactly the order QuickSave wrote them.
			tagName = reader.ReadString();
			isCloned = reader.ReadBoolean();
			m_lastRowToRender = reader.ReadBoolean();
			
			short fileVersion = 4;
			//Reads the attributes
			Attributes.Read(reader, fileVersion);
			//Reads the cells
			((ICacheable)Cells).QuickLoad(reader);
		}

		internal virtual bool WriteXml(XmlElement rowNode)
		{
			// The attributes go onto rowNode itself, and the cells go into an appended "Cells"
			// child.
			Attributes.WriteXml(rowNode);
			XmlElement cells = rowNode.OwnerDocument.CreateElement("Cells");
			rowNode.AppendChild(cells);
			Cells.WriteXml(cells);				
			return true;
		}

		internal virtual bool ReadXml(XmlNode rowNode)
		{
			Attributes.ReadXml(rowNode);
			// Takes the first child of the row node as the Cells element that WriteXml appended.
			XmlNode cellNode = rowNode.FirstChild;
			Cells.ReadXml(cellNode);			
			return true;
		}

		internal void Render(IContext context)
		{
			//Fire the Row Start Event
			if(m_table!=null && m_table.m_doc!=null)
			{
				// A true result from the document's RowRender ends rendering before any tag or
				// cell is written.
				if(m_table.m_doc.RowRender(this,context))
				{
					return;
				}
			}
			//Call the BeginTag Method
			if(context is HTMLContext)
			{	
				HTMLContext cont = context as HTMLContext;
				cont.Writer.RenderBeginTag(tagName);
			}
			CellCollection cells = Cells;
			int count=cells.Count;
			Cell c;
			ITableCell itc;
			for(int i=0;i<count;i++)
			{
				// Each cell is used as a Cell for rendering and as an ITableCell for visibility.
				// Hidden cells are skipped, but the begin and end tags are still written even when
				// every cell is hidden.
				c=cells[i] as Cell;
				itc = c as ITableCell;
				if(itc.Visible)
				{
					c.Render(context);
				}
			}
			//Call the EndTag method
			if(context is HTMLContext)
			{
				HTMLContext cont = context as HTMLContext;
				cont.Writer.RenderEndTag();
			}
		}
		public override string ToString()
		{
			StringBuilder buffer = new StringBuilder();
			// Lists the cell count, then each cell's text, indented with tabs. Reading Cells
			// creates an empty collection if none exists.
			buffer.AppendFormat("\tRow - Number of Cells: {0}\r\n",Cells.Count);
			foreach(ITableCell c in Cells)
			{
				buffer.AppendFormat("\t\t{0}",c.ToString());
			}
			return buffer.ToString();
		}

		/// <summary>
		/// This method will be invoked when an attribute of the cell changes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void attributeChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only changes raised by this row's own border are pushed down. The changed property
			// is looked up by name, and its new value is set on every cell border that is not
			// null, with OverrideInheritance raised around each set and reset even if the set
			// throws. For example, if property X changes to v, each of three cells with a border
			// gets X = v inside one Begin/EndUpdate.
			if(sender is Border && this.Border==sender)
			{
				if(m_table!=null)
					m_table.BeginUpdate();
				PropertyDescriptor p = TypeDescriptor.GetProperties(sender.GetType())[e.PropertyName];

				object value = p.GetValue(sender);
				Border border;
				ITableCell cell;
				int count = Cells.Count;

				for(int i=0;i<count;i++)
				{
					// Reads m_cells directly. The Cells.Count call above has already created it.
					cell=m_cells[i];
					
					border=cell.Attributes.Border;
					if(border!=null)
					{
						cell.Attributes.OverrideInheritance=true;
						try
						{
							p.SetValue(cell.Attributes.Border,value);
						}
						finally
						{
							cell.Attributes.OverrideInheritance=false;
						}
					}
				}
				if(m_table!=null)
					m_table.EndUpdate();
			}
			// Events are relayed only while a table is attached and it is not suppressing them, so
			// a row without a table relays nothing.
			if(AttributeChanged!=null && m_table!=null && !m_table.m_dontRaiseAttributeChanged)
			{
				AttributeChanged(sender,e);
			}
		}
		
		#region Save/Load
		/// <summary>
		/// Shares the attributes and a shallow copy of the cells, and sets shallow so that Dispose
		/// leaves the shared objects alone. The fields are assigned directly, so the shared
		/// attributes stay linked to the source row and the clone does not subscribe to them.
		/// </summary>
		public virtual Row ShallowClone()
		{
			Row res = new Row();
			res.isCloned=true;
			res.m_table=m_table;

			res.m_cells=m_cells.ShallowClone();

			res.m_attributes=m_attributes;
			res.shallow=true;

			return res;
		}
		/// <summary>
		/// Deep copy: the cells and attributes are cloned, and assigning through Attributes links
		/// the copy to the clone and subscribes to it. Type, visibility, indices and tag name keep
		/// their defaults.
		/// </summary>
		public virtual Row Clone()
		{
			Row res = new Row();
			res.isCloned=true;
			res.m_table=m_table;
			res.m_cells=m_cells.Clone();
			if(m_attributes!=null)
			{
				res.Attributes = m_attributes.Clone();
			}
			return res;
		}
		#endregion //Save / Load
		#endregion Methods 
	}


	/// <summary>
	/// Adds a repeat-on-new-page flag, written after the base row data in both binary forms and as
	/// an XML attribute on the row node.
	/// </summary>
	public class HeaderRow : Row
	{
		private bool repeatOnEachPage=false;

		public HeaderRow()
		{
		}
		
		public HeaderRow(int type) : base(type)
		{
		}

		public bool RepeatOnNewPage
		{
			get
			{
				return repeatOnEachPage;
			}
			set
			{
				// Raises AttributeChanged only on a real change. Unlike the relay in
				// Row.attributeChanged, this does not check for an attached table.
				if(repeatOnEachPage!=value)
				{
					repeatOnEachPage=value;
					if(AttributeChanged!=null)
					{
						AttributeChanged(this,new PropertyChangedEventArgs("RepeatOnNewPage"));
					}
				}
			}
		}

		internal override void Save(BinaryWriter writer, short fileVersion)
		{
			base.Save (writer, fileVersion);
			// Written after all base data, so Load must call the base first and then read this
			// flag.
			writer.Write(repeatOnEachPage);
		}
		internal override void Load(BinaryReader reader, short fileVersion)
		{
			base.Load (reader, fileVersion);
			repeatOnEachPage = reader.ReadBoolean();
		}
		protected internal override void QuickSave(BinaryWriter writer)
		{
			base.QuickSave (writer);
			writer.Write(repeatOnEachPage);
		}
		protected internal override void QuickLoad(BinaryReader reader)
		{
			base.QuickLoad (reader);
			repeatOnEachPage = reader.ReadBoolean();
		}

		internal override bool WriteXml(XmlElement rowNode)
		{
			Attributes.WriteXml(rowNode);
			// The flag is written onto the row node before the Cells child is appended, so ReadXml
			// can still take the first child as the cells.
			Utility.XmlHelper.AddAttribute(rowNode,"RepeatOnNewPage",repeatOnEachPage);
			XmlElement cells = rowNode.OwnerDocument.CreateElement("Cells");
			rowNode.AppendChild(cells);
			Cells.WriteXml(cells);				
			return true;
		}

		internal override bool ReadXml(XmlNode rowNode)
		{
			Attributes.ReadXml(rowNode);
			Utility.XmlHelper.GetAttribute(rowNode,"RepeatOnNewPage",ref repeatOnEachPage);
			XmlNode cellNode = rowNode.FirstChild;
			Cells.ReadXml(cellNode);			
			return true;
		}
		/// <summary>
		/// Sets the shallow flag before assigning Attributes, so the setter leaves the shared
		/// attributes linked to the source row. The Cells setter subscribes the clone to the copied
		/// cell collection.
		/// </summary>
		public override Row ShallowClone()
		{
			HeaderRow res = new HeaderRow();
			res.isCloned=true;
			res.m_table=m_table;
			res.Cells=this.Cells.ShallowClone();
			res.InternalShallowClone=true;
			res.Attributes=Attributes;
			res.RepeatOnNewPage=repeatOnEachPage;
			return res;
		}

		 
		/// <summary>
		/// The flag is copied directly, so no change event is raised on the new row.
		/// </summary>
		public override Row Clone()
		{
			HeaderRow res = new HeaderRow();
			res.isCloned=true;
			res.m_table=m_table;
			res.Cells=this.Cells.Clone();
			if(Attributes!=null)
				res.Attributes=Attributes.Clone();
			res.repeatOnEachPage=repeatOnEachPage;
			return res;
		}

	}

	/// <summary>
	/// Mirrors HeaderRow: a repeat flag appended after the base data and written as an XML
	/// attribute.
	/// </summary>
	public class FooterRow : Row
	{
		private bool repeatOnEachPage=false;

		public FooterRow()
		{
		}
		
		public FooterRow(int type) : base(type)
		{
		}

		/// <summary>
		/// Raises AttributeChanged only when the value actually changes.
		/// </summary>
		public bool RepeatOnNewPage
		{
			get
			{
				return repeatOnEachPage;
			}
			set
			{
				if(repeatOnEachPage!=value)
				{
					repeatOnEachPage=value;
					if(AttributeChanged!=null)
					{
						AttributeChanged(this,new PropertyChangedEventArgs("RepeatOnNewPage"));
					}
				}
			}
		}

		internal override void Save(BinaryWriter writer, short fileVersion)
		{
			base.Save (writer, fileVersion);
			writer.Write(repeatOnEachPage);
		}
		internal override void Load(BinaryReader reader, short fileVersion)
		{
			base.Load (reader, fileVersion);
			repeatOnEachPage = reader.ReadBoolean();
		}
		protected internal override void QuickSave(BinaryWriter writer)
		{
			base.QuickSave (writer);
			writer.Write(repeatOnEachPage);
		}
		protected internal override void QuickLoad(BinaryReader reader)
		{
			base.QuickLoad (reader);
			repeatOnEachPage = reader.ReadBoolean();
		}
		internal override bool WriteXml(XmlElement rowNode)
		{
			Attributes.WriteXml(rowNode);
			Utility.XmlHelper.AddAttribute(rowNode,"RepeatOnNewPage",repeatOnEachPage);
			XmlElement cells = rowNode.OwnerDocument.CreateElement("Cells");
			rowNode.AppendChild(cells);
			Cells.WriteXml(cells);				
			return true;
		}

		internal override bool ReadXml(XmlNode rowNode)
		{
			Attributes.ReadXml(rowNode);
			Utility.XmlHelper.GetAttribute(rowNode,"RepeatOnNewPage",ref repeatOnEachPage);
			XmlNode cellNode = rowNode.FirstChild;
			Cells.ReadXml(cellNode);			
			return true;
		}
		public override Row ShallowClone()
		{
			FooterRow res = new FooterRow();
			res.isCloned=true;
			res.m_table=m_table;
			res.Cells=this.Cells.ShallowClone();
			// Set before Attributes is assigned, so the shared attributes are not relinked to this
			// clone.
			res.InternalShallowClone=true;
			res.Attributes=Attributes;
			res.RepeatOnNewPage=repeatOnEachPage;
			return res;
		}
		 
		public override Row Clone()
		{
			FooterRow res = new FooterRow();
			res.isCloned=true;
			res.m_table=m_table;
			res.Cells=this.Cells.Clone();
			if(Attributes!=null)
				res.Attributes=Attributes.Clone();
			res.repeatOnEachPage=repeatOnEachPage;
			return res;
		}

	}

}
