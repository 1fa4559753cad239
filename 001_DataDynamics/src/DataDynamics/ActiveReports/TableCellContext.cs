/*
 * Defines two helpers for a table's columns. TableCellContext pairs a Table with one ITableCell
 * and exposes both through ICellHost. ColumnElement is a column definition that reports itself as
 * its own ISite and forwards Container, DesignMode and services to an optional outer site. Its
 * appearance and width properties and its persistence all go through one lazily created CellStyle
 * linked back to the column and its table, so style changes reach that column's cells.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Xml;
using DataDynamics.Utility;

namespace DataDynamics.ActiveReports
{
	internal class TableCellContext : ICellHost, IDisposable
	{
		#region ctor/dtor
		public TableCellContext(Table table, ITableCell tableCell)
		{
			CurrentTable = table;
			mm_tableCell = tableCell;
		}

		~TableCellContext()
		{
			Dispose(true);
		}

		#endregion

		#region IDisposable

		/// <summary>
		/// Only drops the references to the table and cell; neither object is disposed here.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing && !disposed)
			{
				CurrentTable = null;
				mm_tableCell = null;
				disposed = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		#region Paint

		public Table Table
		{
			get{return CurrentTable;}
			set{CurrentTable = value;}
		}

		public ITableCell TableCell
		{
			get{return mm_tableCell;}
		}

		ITableCell ICellHost.Cell { get { return mm_tableCell; } }

		Table ICellHost.Grid { get { return CurrentTable; } }

		#endregion
		
		protected bool disposed = false;
		internal Table CurrentTable;
		private ITableCell mm_tableCell;
	}

	/// <summary>
	/// Constructing a column already creates its CellStyle, because the constructor reads Style.
	/// </summary>
	[ToolboxItem(false)]
	internal class ColumnElement : IDisposable, IComponent, ISite
	{
		#region Events

		[Browsable(false)]
		public event EventHandler Disposed;
		/// <summary>
		/// Not raised anywhere in this class.
		/// </summary>
		internal PropertyChangedEventHandler ChangeHandler;

		#endregion

	    #region Fields

		private bool mm_isCast = false;
		private bool mm_isDisposed = false;
		private string mm_name = "Column";
		private Table mm_owner;
		private CellStyle mm_paintHelper;
		private ISite mm_site;

		#endregion

		#region Constructor
   
		public ColumnElement()
		{
			// The first access creates the style with Owner set to this and Table still null,
			// because mm_owner is unset at construction.
			Style.Width.Type = UnitType.Inches;
			Style.PropertyChanged += new PropertyChangedEventHandler(PropertyChanged);
		}

		~ColumnElement()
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

		/// <summary>
		/// A shallow copy shares its source's style, so it only drops its reference; the owning
		/// column unsubscribes and disposes it. Disposed is raised once, before the flag is set.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing && !mm_isDisposed)
			{
				if (mm_paintHelper != null)
				{
					if (!mm_isCast)
					{
						mm_paintHelper.PropertyChanged -= new PropertyChangedEventHandler(PropertyChanged);
						mm_paintHelper.Dispose();
					}
					mm_paintHelper = null;
				}

				if (Disposed != null)
				{
					Disposed(this, EventArgs.Empty);
				}
				mm_isDisposed = true;
			}
		}

		#endregion

		#region IComponent Members
		internal virtual ISite ComponentSite
		{
			get {return mm_site;}
			set
			{mm_site = value;}
		}
		#endregion

		#region ISite Members
		IComponent ISite.Component
		{
			get {return this;}
		}

		IContainer ISite.Container
		{
			get
			{
				return mm_site == null ? null : mm_site.Container;
			}
		}

		bool ISite.DesignMode
		{
			get
			{
				return mm_site == null ? false : mm_site.DesignMode;
			}
		}

		string ISite.Name
		{
			get {return mm_name;}
			set {mm_name = value;}
		}

		object IServiceProvider.GetService(Type serviceType)
		{
			return mm_site == null ? null : mm_site.GetService(serviceType);
		}

		/// <summary>
		/// The component reports itself as its site and ignores assignment; the outer site is held
		/// separately in ComponentSite.
		/// </summary>
		ISite IComponent.Site
		{
			get {return this;}
			set {}
		}
		#endregion

		#region Font

		[DefaultValue(typeof(Font), "Arial")]
		[Category("Appearance")]
		public Font TextFont
		{
			get{return Style.TextFont;}
			set{Style.TextFont = value;}
		}
		#endregion

		#region BackColor

		[Category("Appearance")]
		[DefaultValue(typeof(Color), "Transparent")]
		public Color BackColor
		{
			get{return Style.BackColor;}
			set
			{
			    Style.BackColor = value;
			}
		}

		#endregion

		#region ForeColor

		[DefaultValue(typeof(Color), "Black")]
		[Category("Appearance")]
		public Color ForeColor
		{
			get{return Style.ForeColor;}
			set
			{
			    Style.ForeColor = value;
			}
		}

		#endregion

		#region Width
		[Category("Layout"), DefaultValueAttribute(0.25f)]
		public float Width
		{
			// Returns the raw value whatever the unit type, so an auto width reads back as -1.
			get{return Style.Width.Value;}
			set
			{
                // -1 selects auto width; any other value, such as 1.5, is stored as 1.5 inches.
                if (value == -1f)
                {
                    Style.Width.Type = UnitType.Auto;
                    Style.Width.Value = -1f;
                }
                else
                {
                    Style.Width.Type = UnitType.Inches;
                    Style.Width.Value = value;
                }
			}
		}
		#endregion

		#region Border

		[Category("Appearance")]
		public Border CellBorder
		{
            get { return Style.CellBorder; }
            set
            {
                Style.CellBorder = value;
            }
		}

		#endregion
       
		#region Helper

		/// <summary>
		/// Write-only; updates an existing style's Table, otherwise Style picks up mm_owner when it
		/// first creates the style.
		/// </summary>
		internal Table Table
		{
			set
			{
				mm_owner = value;
				if (mm_paintHelper != null)
				{
					mm_paintHelper.Table = mm_owner;
				}
			}
		}

		[Browsable(false)]
		public CellStyle Style
		{
			get
			{
				if (mm_paintHelper == null)
				{
					mm_paintHelper = new CellStyle();
					mm_paintHelper.Owner = this;
					mm_paintHelper.Table = mm_owner;
				}
				return mm_paintHelper;
			}
		}
		#endregion

		#region Persist

		internal void SaveState(BinaryWriter writer, short fileVersion)
		{
			Style.SaveState(writer, fileVersion);
		}

		internal void LoadState(BinaryReader reader, short fileVersion)
		{
			Style.LoadState(reader, fileVersion);
		}

		internal bool WriteXmlElement(XmlElement rowNode)
		{
			Style.WriteXmlElement(rowNode);
			return true;
		}

		internal bool ReadXmlNode(XmlNode rowNode)
		{
			Style.ReadXmlNode(rowNode);
			return true;
		}

		#endregion

		#region Copy

		internal ColumnElement ShallowCopy()
		{
			// The new column's constructor creates its own style, which is then replaced by this
			// column's shared style; that style's Owner remains this column.
			ColumnElement c = new ColumnElement();
			if (mm_paintHelper != null)
				c.mm_paintHelper = mm_paintHelper;
			c.mm_owner = mm_owner;
			c.mm_isCast = true;
			return c;
		}

        internal ColumnElement DeepCopy()
        {
            // The deep-copied style gets no Owner or Table, so until those are set its color and
            // font changes are not pushed into table cells.
            ColumnElement c = new ColumnElement();
            if (mm_paintHelper != null)
                c.mm_paintHelper = mm_paintHelper.DeepCopy();
            c.mm_owner = mm_owner;
            return c;
        }
        #endregion

		private void PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		}
    }
}
