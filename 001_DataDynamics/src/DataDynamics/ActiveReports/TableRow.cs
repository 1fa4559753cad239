using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;

namespace DataDynamics.ActiveReports
{
	#region Table Interior

	/// <summary>
	///		Represents a row of a <see cref="Table" />.
	/// </summary>
	[TypeConverter("DataDynamics.ActiveReports.TableRowConverter, ActiveReports.Design")]
	[ToolboxItem(false)]
	internal class TableRow : IQuickPersist, IComponent, IDisposable, ISite, IServiceProvider
	{
		#region Fields

		private string name = "Row";
		private string tagName = "TR";
		private bool visible = true;
		internal bool isCollapsed = false;
		internal bool isClone = false;
		private bool sharesChildren = false;
		private bool disposed = false;
		private CellCollection collection;
		private int rowIndex;
		private int rowOrder;
		internal Table OwnerTable;
		private RowAttributes attributes;
		internal PropertyChangedEventHandler ExternalPropertyChanged;
		private int _type;
		private ISite site;

		public event EventHandler Disposed;

		#endregion

		#region Constructors

		/// <OMIT/>
		public TableRow()
		{
			// Reading Style creates the row's RowAttributes and links it back to this row. The
			// handler is hooked before any property changes.
			this.Style.Height.Type = UnitType.Inches;
			this.Style.ChangeHandler += new PropertyChangedEventHandler(OnPropertyChanged);
		}

		/// <OMIT/>
		public TableRow(int type)
		{
			_type = type;
			this.Style.Height.Type = UnitType.Inches;
			this.Style.ChangeHandler += new PropertyChangedEventHandler(OnPropertyChanged);
		}

		~TableRow()
		{
			Dispose(true);
		}

		#endregion

		#region Dispose

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing && !disposed)
			{
				if (this.attributes != null)
				{
					if (!sharesChildren)
					{
						// A row that shares children neither unhooks nor disposes the style or
						// cells, because they still belong to the row it was shallow-cloned from.
						// It only drops its own references.
						this.attributes.ChangeHandler -= new PropertyChangedEventHandler(OnPropertyChanged);
						this.attributes.Dispose();
					}
					this.attributes = null;
				}
				if (this.collection != null)
				{
					if (!sharesChildren)
					{
						this.collection.Dispose();
					}
					this.collection = null;
				}
				// Disposed is raised before the flag is set. After that, further Dispose calls do
				// nothing.
				if (Disposed != null)
				{
					Disposed(this, EventArgs.Empty);
				}
				disposed = true;
			}
		}
		internal bool IsCollapsed
		{
			get { return isCollapsed; }
			set { isCollapsed = value; }
		}
		internal bool IsClone
		{
			get { return isClone; }
		}
		internal bool SharesChildren
		{
			get { return sharesChildren; }
			set { sharesChildren = value; }
		}
		#endregion

		#region Properties

		/// <summary>
		///		The tag name used when the row is rendered.
		/// </summary>
		[Browsable(false), Category("Data")]
		public string TagName
		{
			get { return tagName; }
		}

		/// <summary>
		///		Design type of the row.
		/// </summary>
		[Browsable(false), DesignOnly(true)]
		public int DesignType
		{
			get { return _type; }
		}
		
		/// <summary>
		///		Indicates whether the row is visible.
		/// </summary>
		[DesignOnly(true), Browsable(false)]
		public bool DesignVisible
		{
			get { return visible; }
			set { visible = value; }
		}

		/// <summary>
		///		Height attribute of the TR element.
		///		-1 indicates height auto.
		/// </summary>
		[Category("Layout")]
        public float Height
		{
			get { return this.Style.Height.Value; }
			set
			{
				// -1 is the only marker for automatic height. Any other value, including 0, is
				// stored as inches.
				if (value == -1)
				{
					this.Style.Height.Type = UnitType.Auto;
					this.Style.Height.Value = -1;
				}
				else
				{
					this.Style.Height.Type = UnitType.Inches;
					this.Style.Height.Value = value;
				}
			}
		}

		[DefaultValue(typeof(System.Drawing.Font), "Arial"),
		Category("Appearance")]
		public Font TextFont
		{
			get { return this.Style.Font; }
			set { this.Style.Font = value; }
		}

		[DefaultValue(typeof(System.Drawing.Color), "Transparent"),
		Category("Appearance")]
		public Color BackgroundColor
		{
			get { return this.Style.BackColor; }
			set { this.Style.BackColor = value; }
		}

		[DefaultValue(typeof(System.Drawing.Color), "Black"),
		Category("Appearance")]
		public Color ForeColor
		{
			get { return this.Style.ForeColor; }
			set { this.Style.ForeColor = value; }
		}

		[Category("Appearance")]
		public Border RowBorder
		{
			get { return this.Style.Border; }
			set { this.Style.Border = value; }
		}

		[Browsable(false)]
		public CellCollection Cells
		{
			get
			{
				if (this.collection == null)
				{
					this.collection = new CellCollection();
					this.collection.OwnerRow = this;
					this.collection.CollectionChanged += new PropertyChangedEventHandler(OnPropertyChanged);
				}

				return this.collection;
			}
			set
			{
				if (this.collection != null)
				{
					this.collection.CollectionChanged -= new PropertyChangedEventHandler(OnPropertyChanged);
				}

				this.collection = value;
				if (this.collection != null)
				{
					this.collection.CollectionChanged += new PropertyChangedEventHandler(OnPropertyChanged);
				}
			}
		}

		internal virtual ISite ParentSite
		{
			get { return site; }
			set { site = value; }
		}

		#endregion

		#region IComponent Impl
		// needed to meet component requirements for Cells and styles in design view

		IComponent ISite.Component
		{
			get { return this; }
		}

		IContainer ISite.Container
		{
			get { return (site == null) ? null : site.Container; }
		}

		bool ISite.DesignMode
		{
			get { return (site == null) ? false : site.DesignMode; }
		}

		string ISite.Name
		{
			get { return name; }
			set { name = value; }
		}

		Object IServiceProvider.GetService(Type serviceType)
		{
			return (site == null) ? null : ((IServiceProvider)site).GetService(serviceType);
		}

		ISite IComponent.Site
		{
			// The row is its own site. Container, DesignMode and services come from ParentSite,
			// which yields null or false when no parent site is set. The setter ignores
			// assignments.
			get { return this; }
			set {}
		}
		#endregion

		#region Structure Properties

		internal RowAttributes Style
		{
			get
			{
				if (this.attributes == null)
				{
					this.attributes = new RowAttributes();
					this.attributes.Cells = this;
				}

				return this.attributes;
			}
			set { this.attributes = value; }
		}

		internal int RowIndex
		{
			get { return rowIndex; }
			set { rowIndex = value; }
		}

		internal int RowOrder
		{
			get { return rowOrder; }
			set { rowOrder = value; }
		}

		internal Table Table
		{
			get { return OwnerTable; }
			set
			{
				OwnerTable = value;
				// Setting Table also sets the owner on the cells, creating the collection if
				// needed. Clones assign OwnerTable directly, which skips this step.
				Cells.Owner = OwnerTable;
			}
		}
		
		internal int DesignTypeSetter
		{
			set { _type = value; }
		}
		
		#endregion

		#region Methods

		/// <summary>
		/// saves the tablerow
		/// </summary>
		/// <param name="writer">writer</param>
		/// <param name="fileVersion">file version of the rpx source</param>
		internal virtual void Save(System.IO.BinaryWriter writer, short fileVersion)
		{
			// Load must read in exactly this order: tag, style, cells.
			writer.Write(tagName);
			this.attributes.Write(writer, fileVersion);
			this.Cells.Save(writer, fileVersion);
		}

		/// <summary>
		/// loads the tablerow
		/// </summary>
		/// <param name="reader">reader</param>
		/// <param name="fileVersion">file version of the rpx source</param>		
		internal virtual void Load(System.IO.BinaryReader reader, short fileVersion)
		{
			tagName = reader.ReadString();
			this.attributes.Read(reader, fileVersion);
			this.Cells.Load(reader, fileVersion);
		}

		void IQuickPersist.QuickSave(BinaryWriter writer)
		{
			QuickSave(writer);
		}

		/// <summary>
		/// saves a tablerow
		/// </summary>
		/// <param name="writer">writer</param>		
		protected internal virtual void QuickSave(BinaryWriter writer)
		{
			writer.Write(tagName);
			writer.Write(isClone);
			writer.Write(isCollapsed);
			// QuickSave and QuickLoad both use a fixed style version of 4 and the same field
			// order: tag, isClone, isCollapsed, style, cells. Changing one side breaks the other.
			short fileVersion = 4;
			this.attributes.Write(writer, fileVersion);
			((IQuickPersist)this.Cells).QuickSave(writer);
		}

		void IQuickPersist.QuickLoad(BinaryReader reader)
		{
			QuickLoad(reader);
		}

		/// <summary>Loads a tablerow</summary>
		/// <param name="reader">reader</param>		
		protected internal virtual void QuickLoad(BinaryReader reader)
		{
			tagName = reader.ReadString();
			isClone = reader.ReadBoolean();
			isCollapsed = reader.ReadBoolean();

			short fileVersion = 4;
			this.attributes.Read(reader, fileVersion);
			((IQuickPersist)this.Cells).QuickLoad(reader);
		}

		/// <summary>
		/// writes a node
		/// </summary>
		/// <param name="rowNode">Node, in which the xml data is written</param>
		internal virtual bool WriteXml(XmlElement rowNode)
		{
			this.Style.WriteXml(rowNode);
			XmlElement cellNode = rowNode.OwnerDocument.CreateElement("Cells");
			rowNode.AppendChild(cellNode);
			this.Cells.WriteXml(cellNode);
			return true;
		}

		/// <summary>
		/// reads a node
		/// </summary>
		/// <param name="rowNode">Node, from which the xml data is read</param>		
		internal virtual bool ReadXml(System.Xml.XmlNode rowNode)
		{
			this.Style.ReadXml(rowNode);
			// Cells are read from the first child of the row node. This matches the Cells element
			// that WriteXml appends only if the style writes no child node before it.
			System.Xml.XmlNode subNode = rowNode.FirstChild;
			this.Cells.ReadXml(subNode);
			return true;
		}

		/// <OMIT />
		internal void RenderRow(RenderContext context)
		{
			// Let the table's renderer handle the row first.
			bool handled;
			if (OwnerTable != null && OwnerTable.Renderer != null)
			{
				handled = OwnerTable.Renderer.RowRender(this, context);
				// When the table's renderer reports the row as handled, no tag and no cells are
				// written.
				if (handled) return;
			}

			// add Tr node to Html
			HtmlRenderContext htmlContext = context as HtmlRenderContext;
			// Only HTML output gets the row tag. Other contexts render the visible cells without a
			// wrapper.
			if (htmlContext != null) 
				htmlContext.Writer.RenderBeginTag(tagName); // TR=Table Row

			// let Cells render themselves
			CellCollection cells = Cells;
			int count = cells.Count;
			for ( int i = 0 ; i < count ; i ++ )
			{
				ILayoutItem cell = cells[i] as ILayoutItem;
				ITableCell tableCell = cell as ITableCell;
				if (tableCell.IsVisible)
				{
					cell.Render(context);
				}
			}

			// add closing /Tr node to Html
			if (htmlContext != null) 
				htmlContext.Writer.RenderEndTag(); 
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("\tRow - Number of Cells: {0}\r\n", this.Cells.Count);
			foreach (ITableCell cell in this.Cells)
			{
				sb.AppendFormat("\t\t{0}", cell.ToString());
			}
			return sb.ToString();
		}

		#endregion

		#region Cell Styles

		/// <summary>
		///		Passes changes of the row border on to the borders of the cells and
		///		forwards the change to the external handler.
		/// </summary>
		/// <param name="sender">
		///		Source of the event.
		/// </param>
		/// <param name="e">
		///		A PropertyChangedEventArgs that contains the event data.
		///	</param>
		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (sender is Border && RowBorder == sender)
			{
				if (this.OwnerTable != null)
				{
					// Layout stays suspended while the value is copied into every cell, so
					// per-cell changes are not passed to ExternalPropertyChanged, which checks
					// IsLayoutSuspended below.
					this.OwnerTable.SuspendLayout();
				}
				// The changed Border property is looked up by name and its current value is copied
				// into each cell's border. Cells whose border is null are skipped.
				PropertyDescriptor prop = TypeDescriptor.GetProperties(sender.GetType())[e.PropertyName];
				object propertyValue = prop.GetValue(sender);
				ITableCell cell;
				int count = this.Cells.Count;
				for (int i=0; i < count; ++i)
				{
					cell = this.collection[i];
					if (cell.Attributes.Border != null)
					{
						// Each cell's own change handling is muted while the row pushes the value
						// in. The finally block clears the flag even when SetValue throws, so the
						// cell is never left muted.
						cell.Attributes.SuppressNotify = true;
						try
						{
							prop.SetValue(cell.Attributes.Border, propertyValue);
						}
						finally
						{
							cell.Attributes.SuppressNotify = false;
						}
					}
				}
				if (this.OwnerTable != null)
				{
					this.OwnerTable.EndLayoutSuspend();
				}
			}

			// chain up the style change to the user
			if (ExternalPropertyChanged != null && this.OwnerTable != null && !OwnerTable.IsLayoutSuspended)
			{
				ExternalPropertyChanged(sender, e);
			}

		}

		#endregion

	    #region ICloneable Members

	    /// <summary>
	    /// Returns a copy of this TableRow that shares its style with the original.
	    /// </summary>
	    /// <returns></returns>
	    public virtual TableRow ShallowClone()
	    {
	        // The style the constructor creates is replaced here. The shared style's change
	        // handler stays hooked to the original row, and sharesChildren keeps this clone's
	        // Dispose from touching it.
	        TableRow ri = new TableRow();
	        ri.isClone = true;
	        ri.OwnerTable = OwnerTable;
	        ri.collection = collection != null ? collection.ShallowClone() : null;
	        ri.attributes = attributes;
	        ri.sharesChildren = true;
	        return ri;
	    }
	    /// <summary>
	    /// Returns a completely copied TableRow.
	    /// </summary>
	    /// <returns></returns>
        public virtual TableRow Clone()
        {
            // sharesChildren stays false, so this clone disposes its own copies. If the original
            // has no style, the clone keeps the one its constructor created.
            TableRow ri = new TableRow();
            ri.isClone = true;
            ri.OwnerTable = OwnerTable;
            ri.Cells = collection != null ? collection.Clone() : null;
            if (attributes != null)
            {
                ri.attributes.ChangeHandler -= new PropertyChangedEventHandler(ri.OnPropertyChanged);
                ri.attributes = attributes.DeepClone();
                ri.attributes.ChangeHandler += new PropertyChangedEventHandler(ri.OnPropertyChanged);
            }
            return ri;
        }

        #endregion
	}
	#endregion
}
