/*
 * Holds the alignment, spans, size, padding, border, font and colors of one table cell, and
 * reports changes through the single PropertyChangedHandler delegate that an owner assigns. The
 * property setters raise it only when a Site is set and not in design mode. Change events raised
 * inside the width, height, padding and border objects are forwarded through the private handlers
 * whether or not a Site is set. The same state is written and read in two formats: a binary stream
 * via Save/Load and XML attributes via SaveToXml/LoadFromXml. Each pair relies on matching field
 * order or attribute names. Render emits part of the state as HTML attributes, and UpdateInsets
 * turns border margins into per-DPI insets.
 */
using Utility = DataDynamics.Utility;

using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// Layout and appearance attributes of a table cell.
	/// </summary>
	[ToolboxItem(false)]
	public class TableCellAttributes : Component
	{
		#region Dispose
		/// <summary>
		/// Release the unmanaged resource
		/// </summary>
		~TableCellAttributes()
		{
		    Dispose(true);
		}
		/// <summary>
		/// Child objects are released only when disposing is true. For width, height and padding,
		/// the event hook is removed and the object disposed only when sharingWidthHeight is false.
		/// A shallow clone shares these objects with its source, so it only drops its references to
		/// them. The border is unhooked here but not disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(width != null)
				{
					if(sharingWidthHeight == false)
					{
						this.width.propertyChanged -= new PropertyChangedEventHandler(width_PropertyChanged);
						this.width.Dispose();
					}
					this.width = null;
				}

				if(height != null)
				{
                    if (sharingWidthHeight == false)
                    {
						this.height.propertyChanged -= new PropertyChangedEventHandler(height_PropertyChanged);
						this.height.Dispose();
					}
					this.height = null;
				}

				if(padding != null)
				{
					if(sharingWidthHeight == false)
					{
						this.padding.propertyChanged -= new PropertyChangedEventHandler(padding_PropertyChanged);
						this.padding.Dispose();
					}
					this.padding = null;
				}

				if(border != null)
				{
					border.PropertyChanged -=new PropertyChangedEventHandler(border_PropertyChanged);
					this.border = null;
				}
			}

			base.Dispose(disposing);
		}
		#endregion

		#region members
		private CellAlignmentTypes horzAlign = CellAlignmentTypes.Near;
		private CellAlignmentTypes vertAlign = CellAlignmentTypes.Near;
		private int colSpan = 1;
		private int rowSpan = 1;
		private Border border = null;
		private ISite site;
		/// <summary>
		/// Width, height and padding are created with the instance and hooked in the constructor,
		/// so their own change events reach PropertyChangedHandler.
		/// </summary>
		private NumericUnit width = new NumericUnit();
		private NumericUnit height = new NumericUnit();
		private bool noWrap = false;
		private CellPadding padding = new CellPadding();
		private Font font = new Font("Arial", 10);
		private Color foreColor = Color.Black;
		private Color backColor = Color.Transparent;

		/// <summary>
		/// This is a single owner-supplied delegate rather than an event. Every notification in the
		/// class goes through it, and each call site checks it for null first.
		/// </summary>
		internal System.ComponentModel.PropertyChangedEventHandler PropertyChangedHandler;

		/// <summary>
		/// Every public setter tests this flag before notifying, except ColSpan. The forwarded
		/// child events do not test it.
		/// </summary>
		internal bool SuppressNotify = false;

		/// <summary>
		/// These hold border margins divided by DPI and are filled in by UpdateInsets. They stay 0
		/// until it is called.
		/// </summary>
		internal float LeftInset = 0f;
		internal float RightInset = 0f;
		internal float TopInset = 0f;
		internal float BottomInset = 0f;
		internal float HorizontalInset = 0f;
		internal float VerticalInset = 0f;

        /// <summary>
        /// Only CloneShallow sets this. It tells Dispose that width, height and padding must not be
        /// unhooked or disposed by this instance.
        /// </summary>
        private bool sharingWidthHeight = false;
        # endregion

        #region properties
        /// <summary>
        /// The constructor hooks the three owned child objects. Any setter that replaces one of
        /// them must move the hook, as Width, Height and Padding do.
        /// </summary>
        public TableCellAttributes()
		{
			width.propertyChanged +=new PropertyChangedEventHandler(width_PropertyChanged);
			height.propertyChanged +=new PropertyChangedEventHandler(height_PropertyChanged);
			padding.propertyChanged +=new PropertyChangedEventHandler(padding_PropertyChanged);
		}

		/// <summary>
		/// Setter notifications need a non-null Site whose DesignMode is false. With no Site, new
		/// values are stored without any notification.
		/// </summary>
		internal ISite Site
		{
			// if site = null, can not update.
			get { return this.site; }
			set { this.site = value; }
		}

		/// <summary>
		/// Gets/sets the column's horizontal alignment.
		/// </summary>
		public CellAlignmentTypes Align
		{
			get { return horzAlign; }
			set
			{
				// The value is stored before notifying, so a handler reading Align sees the new
				// value. The event name "cellAlign" is the same string used as the XML attribute
				// name.
				if(this.horzAlign != value)
				{
				    this.horzAlign = value;
					if( SuppressNotify == false && this.PropertyChangedHandler != null  && this.site != null && !this.site.DesignMode )
						this.PropertyChangedHandler(this, new PropertyChangedEventArgs("cellAlign"));

				}
			}
		}

		/// <summary>
		/// Gets/sets the vertical alignment.
		/// </summary>
		public CellAlignmentTypes VAlign
		{
			get { return vertAlign; }
			set
			{
				if(this.vertAlign != value)
				{
				    this.vertAlign = value;
					if(SuppressNotify == false && this.PropertyChangedHandler != null && this.site != null && !this.site.DesignMode)
						this.PropertyChangedHandler(this, new PropertyChangedEventArgs("cellVAlign"));

				}
			}
		}

		/// <summary>
		/// Gets/sets the number of columns to span.
		/// </summary>
		public int ColSpan
		{
			get { return colSpan; }
			set
			{
				if(this.colSpan != value)
				{
				    this.colSpan = value;
					if(this.PropertyChangedHandler != null && this.site != null && !this.site.DesignMode)
						this.PropertyChangedHandler(this, new PropertyChangedEventArgs("colSpan"));

				}
			}
		}

		/// <summary>
		/// Gets/sets the number of rows to span.
		/// </summary>
		public int RowSpan
		{
			get { return rowSpan; }
			set
			{
				if(this.rowSpan != value)
				{
				    this.rowSpan = value;
					if(SuppressNotify == false && this.PropertyChangedHandler != null && this.site != null && !this.site.DesignMode)
						this.PropertyChangedHandler(this, new PropertyChangedEventArgs("rowSpan"));

				}
			}
		}

		/// <summary>
		/// Gets/sets the cell padding structure.
		/// </summary>
		/// <remarks>The Padding will determine the marginal space between the cell's borders and its content area (left, top, bottom, right).</remarks>
		public CellPadding Padding
		{
			get { return padding; }
			set
			{
				// This compares references, not values, so assigning a distinct CellPadding still
				// swaps the subscription and notifies. The old object is unhooked first so it
				// stops forwarding changes. Null is accepted and leaves nothing hooked.
				if((object)this.padding != (object)value)
				{
					if(this.padding != null)
						this.padding.propertyChanged -= new PropertyChangedEventHandler(padding_PropertyChanged);
				    this.padding = value;
					if(this.padding != null)
						this.padding.propertyChanged += new PropertyChangedEventHandler(padding_PropertyChanged);
					if(SuppressNotify == false && this.PropertyChangedHandler != null && this.site != null && !this.site.DesignMode)
						this.PropertyChangedHandler(this, new PropertyChangedEventArgs("Padding"));

				}
			}
		}

		/// <summary>
		/// Gets/sets the property to indicate no wordwapping.
		/// </summary>
		public bool NoWrap
		{
			get { return noWrap; }
			set
			{
				if(this.noWrap != value)
				{
				    this.noWrap = value;
					if(SuppressNotify == false && this.PropertyChangedHandler != null && this.site != null && !this.site.DesignMode)
						this.PropertyChangedHandler(this, new PropertyChangedEventArgs("nowrap"));

				}
			}
		}

		/// <summary>
		/// Gets/sets the width of the column.
		/// </summary>
		public NumericUnit Width
		{
			get { return width; }
			set
			{
				// This follows the same reference swap as Padding: unhook the old NumericUnit,
				// hook the new one, then notify "Width".
				if((object)this.width != (object)value)
				{
					if(this.width != null)
						this.width.propertyChanged -= new PropertyChangedEventHandler(width_PropertyChanged);
				    this.width = value;
					if(this.width != null)
						this.width.propertyChanged += new PropertyChangedEventHandler(width_PropertyChanged);
					if(SuppressNotify == false && this.PropertyChangedHandler != null && this.site != null && !this.site.DesignMode)
						this.PropertyChangedHandler(this, new PropertyChangedEventArgs("Width"));

				}
			}
		}

		/// <summary>
		/// Gets/sets the height of the column.
		/// </summary>
		public NumericUnit Height
		{
			get { return height; }
			set
			{
				if((object)this.height != (object)value)
				{
					if(this.height != null)
						this.height.propertyChanged -= new PropertyChangedEventHandler(height_PropertyChanged);
				    this.height = value;
					if(this.height != null)
						this.height.propertyChanged += new PropertyChangedEventHandler(height_PropertyChanged);
					if(SuppressNotify == false && this.PropertyChangedHandler != null && this.site != null && !this.site.DesignMode)
						this.PropertyChangedHandler(this, new PropertyChangedEventArgs("Height"));

				}
			}
		}

		/// <summary>
		/// Gets/sets the border for the cell.
		/// </summary>
		public Border Border
		{
			// The border is created lazily on first read and hooked, so reading Border never
			// returns null. Save, ToString and Dispose test the field instead, so they can tell
			// whether a border exists without creating one.
			get
			{
				if(border == null)
				{
					border = new Border();
					border.PropertyChanged +=new PropertyChangedEventHandler(border_PropertyChanged);
				}

				return border;
			}
			set
			{
				// Null may be assigned. The next read of Border then creates a fresh default
				// border.
				if((object)this.border != (object)value)
				{
					if(this.border != null)
						this.border.PropertyChanged -=new PropertyChangedEventHandler(border_PropertyChanged);

					this.border = value;

					if(this.border != null)
						this.border.PropertyChanged +=new PropertyChangedEventHandler(border_PropertyChanged);

					if(SuppressNotify == false && this.PropertyChangedHandler != null && this.site != null && !this.site.DesignMode)
						this.PropertyChangedHandler(this, new PropertyChangedEventArgs("Border"));

				}
			}
		}

		/// <summary>
		/// The font used to display text in the report item.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(typeof(Font), "Arial")]
		public Font Font
		{
			get { return font; }
			set
			{
				// Only references are compared, and the given Font object is stored as is.
				if((object)this.font != (object)value)
				{
				    this.font = value;
					if( SuppressNotify == false && this.PropertyChangedHandler != null && this.site != null && !this.site.DesignMode)
						this.PropertyChangedHandler(this, new PropertyChangedEventArgs("Font"));

				}
			}
		}

		/// <summary>
		/// Gets/sets the color used to paint the background of the control.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(typeof(Color), "Transparent")]
		public Color BackColor
		{
			get
			{
				return backColor;
			}
			set
			{
				if(this.backColor != value)
				{
					this.backColor = value;

					if( SuppressNotify == false && this.PropertyChangedHandler != null && this.site != null && !this.site.DesignMode)
						this.PropertyChangedHandler(this, new PropertyChangedEventArgs("BackColor"));
				}
			}
		}

		/// <summary>
		/// Gets/sets the color used to paint the foreground of the control which is used for text rendering.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(typeof(Color), "Black")]
		public Color ForeColor
		{
			get { return foreColor; }
			set
			{
				if(this.foreColor != value)
				{
				    this.foreColor = value;
					if(SuppressNotify == false && this.PropertyChangedHandler != null && this.site != null && !this.site.DesignMode)
						this.PropertyChangedHandler(this, new PropertyChangedEventArgs("ForeColor"));

				}
			}
		}
        # endregion

		/// <summary>
		/// Builds a tab-indented, multi-line dump of the cell. The border is printed only when the
		/// field is set, and padding, width and height are dereferenced without null checks.
		/// NoWrap, font and colors are not included.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("\t\t\t\tAlign: {0}\r\n", horzAlign);
			sb.AppendFormat("\t\t\t\tVAlign: {0}\r\n", vertAlign);
			sb.AppendFormat("\t\t\t\tCol Span: {0}\r\n", colSpan);
			sb.AppendFormat("\t\t\t\tRow Span: {0}\r\n", rowSpan);
			sb.AppendFormat("\t\t\t\tCellPadding: {0}\r\n", padding.ToString());
			sb.AppendFormat("\t\t\t\tWidth: {0}\r\n", width.ToString());
			sb.AppendFormat("\t\t\t\tHeight: {0}\r\n", height.ToString());
			if(border != null)
				sb.AppendFormat("\t\t\t\tBorder: {0}\r\n", border.ToString());
			return sb.ToString();
		}

		/// <summary>
		/// Border, width, height and font objects are shared with the source rather than copied,
		/// and the clone is marked as sharing so its Dispose leaves them alone. The fields are
		/// assigned directly, so the clone's handlers stay on the NumericUnits its constructor
		/// created. Changes to the shared width, height or border are therefore forwarded only by
		/// the source. Alignment, NoWrap and padding keep their defaults.
		/// </summary>
		internal TableCellAttributes CloneShallow()
		{
			TableCellAttributes cloned = new TableCellAttributes();
			if(border != null)
				cloned.border = border;
			cloned.colSpan = colSpan;
			cloned.rowSpan = rowSpan;
			if(height != null)
				cloned.height = height;
			if(width != null)
				cloned.width = width;
			cloned.font = font;
			cloned.backColor = backColor;
			cloned.foreColor = foreColor;
			cloned.sharingWidthHeight = true;
			return cloned;
		}

		/// <summary>
		/// Border, width, height and font are copied into new objects through the property setters,
		/// so the clone hooks its own children. Later edits to one instance do not reach the other.
		/// The clone is not marked as sharing, so its Dispose releases these objects. Alignment,
		/// NoWrap and padding are not copied and keep their defaults.
		/// </summary>
		internal TableCellAttributes CloneDeep()
		{
			TableCellAttributes cloned = new TableCellAttributes();
			// clone properties related to tableCell only.
			if(this.border != null)
			{
				cloned.Border = new Border();
				this.border.CopyTo(cloned.border);
			}
			cloned.colSpan = this.colSpan;
			cloned.rowSpan = this.rowSpan;
			if(height != null)
				cloned.Height = this.height.Clone();
			if(width != null)
				cloned.Width = this.width.Clone();
			cloned.font = new Font( this.font.Name, this.font.Size, this.Font.Style );
			cloned.backColor = this.backColor;
			cloned.foreColor = this.foreColor;
			return cloned;
		}

        /// <summary>
        /// Binary layout, in order: two Int16 alignments, two Int32 spans, a Boolean, width,
        /// height, padding, a Boolean border flag followed by the border when true, two Int32 ARGB
        /// colors, then the font. Load reads exactly this order, so any new field must be added at
        /// the same position in both. fileVersion is only passed on to the child objects.
        /// </summary>
        public void Save(BinaryWriter writer, short fileVersion)
        {
		    // Write TableCellAttribute members.
            writer.Write((short)horzAlign);
            writer.Write((short)vertAlign);
            writer.Write(colSpan);
            writer.Write(rowSpan);
            writer.Write(noWrap);
            width.Save(writer, fileVersion);
            height.Save(writer, fileVersion);
            padding.Save(writer, fileVersion);
			// The flag keeps "no border" distinct from a default border, which reading Border
			// would create.
			if(border == null)
				writer.Write(false);
			else
			{
				writer.Write(true);
				border.Write(writer, fileVersion);
			}
			writer.Write(backColor.ToArgb());
			writer.Write(foreColor.ToArgb());
            PersistFont.WriteFont(font, writer );
		}

		/// <summary>
		/// Fields are overwritten directly, so no notifications are raised. Width, height and
		/// padding are loaded into the existing objects, so they must be non-null. When the border
		/// flag is false, an existing border is kept unchanged.
		/// </summary>
		public void Load(BinaryReader reader, short fileVersion)
		{
            // Read TableCellAttribute members
            horzAlign = (CellAlignmentTypes)reader.ReadInt16();
            vertAlign = (CellAlignmentTypes)reader.ReadInt16();
            colSpan = reader.ReadInt32();
            rowSpan = reader.ReadInt32();
            noWrap = reader.ReadBoolean();
			width.Load( reader, fileVersion );
			height.Load( reader, fileVersion );
            padding.Load(reader, fileVersion);
            
			bool hasBorder = reader.ReadBoolean();
			if( hasBorder )
			{
				if(border == null)
				{
					border = new Border();
				    border.PropertyChanged +=new PropertyChangedEventHandler(border_PropertyChanged);
				}
				this.Border.Read( reader, fileVersion );
			}
			backColor = Color.FromArgb( reader.ReadInt32() );
			foreColor = Color.FromArgb( reader.ReadInt32() );
			this.font = PersistFont.ReadFont( reader );
		}

		/// <summary>
		/// Writes each value as an attribute on the given element, using the names LoadFromXml
		/// reads. It always returns true.
		/// </summary>
		internal bool SaveToXml(XmlElement cellNode)
		{
			//TableCellAttribute members.
			Utility.XmlAttributeHelper.SetIntAttribute(cellNode, "cellAlign", (Int32)horzAlign);
			Utility.XmlAttributeHelper.SetIntAttribute(cellNode, "cellVAlign", (Int32)vertAlign);
			Utility.XmlAttributeHelper.SetIntAttribute(cellNode, "colSpan", colSpan);
			Utility.XmlAttributeHelper.SetIntAttribute(cellNode, "rowSpan", rowSpan);
			Utility.XmlAttributeHelper.SetBoolAttribute(cellNode, "nowrap", noWrap);
			width.WriteXml("width", cellNode);
			height.WriteXml("height", cellNode);
            padding.WriteCellPaddingXml(cellNode);
            
			// "BorderNull" lets LoadFromXml tell an absent border from a default one.
			if(border == null)
				Utility.XmlAttributeHelper.SetBoolAttribute( cellNode, "BorderNull", true);
			else
			{
				Utility.XmlAttributeHelper.SetBoolAttribute( cellNode, "BorderNull", false);
				this.Border.WriteXml( cellNode );
			}
			// Transparent and empty colors are not written. LoadFromXml then falls back to
			// Transparent for BackColor and Black for ForeColor, so an omitted ForeColor reloads
			// as Black.
			if(backColor != Color.Transparent && backColor != Color.Empty)
				Utility.XmlAttributeHelper.SetArgbAttribute( cellNode, "BackColor", backColor);
			if(foreColor != Color.Transparent && foreColor != Color.Empty)
				Utility.XmlAttributeHelper.SetArgbAttribute( cellNode, "ForeColor", foreColor);

			if(font != null)
			{
				Utility.XmlAttributeHelper.SetFontAttributes( cellNode, font );
			}
			return true;
		}

		/// <summary>
		/// Attributes are read through helper methods that take ref targets and return a boolean.
		/// Only the BackColor, ForeColor and font reads test that result and fall back to defaults.
		/// No notifications are raised, and the method always returns true.
		/// </summary>
		internal bool LoadFromXml(XmlNode cellNode)
		{
			int enumInt = 0;
            //TableCellAttribute members.
			Utility.XmlAttributeHelper.TryGetIntAttribute( cellNode, "cellAlign", ref enumInt );
			this.horzAlign = (CellAlignmentTypes)enumInt;

			Utility.XmlAttributeHelper.TryGetIntAttribute( cellNode, "cellVAlign", ref enumInt );
			vertAlign = (CellAlignmentTypes)enumInt;

			Utility.XmlAttributeHelper.TryGetIntAttribute( cellNode, "colSpan", ref colSpan );

			Utility.XmlAttributeHelper.TryGetIntAttribute( cellNode, "rowSpan", ref rowSpan );

			Utility.XmlAttributeHelper.TryGetBoolAttribute( cellNode, "nowrap", ref noWrap );

			width.ReadXml("width", cellNode);
			height.ReadXml("height", cellNode);
            padding.ReadCellPaddingXml(cellNode);

            bool boderNull = false;
			Utility.XmlAttributeHelper.TryGetBoolAttribute( cellNode, "BorderNull", ref boderNull );
			// The border is read unless "BorderNull" is true. An existing border is reused and
			// read in place; otherwise a new one is created and hooked first.
			if(boderNull == false)
			{
				if(border == null)
				{
					border = new Border();
				    border.PropertyChanged +=new PropertyChangedEventHandler(border_PropertyChanged);
				}
				this.border.ReadXml( cellNode );
			}
			int tempNum = 0;
			if(Utility.XmlAttributeHelper.TryGetIntAttribute( cellNode,  "BackColor", ref tempNum) == true)
				this.backColor = Color.FromArgb(tempNum);
			else
				this.backColor = Color.Transparent;

			if(Utility.XmlAttributeHelper.TryGetIntAttribute( cellNode, "ForeColor", ref tempNum) == true)
				this.foreColor = Color.FromArgb(tempNum);
			else
				this.foreColor = Color.Black;
			// When the helper reports no font, the font falls back to Arial 10, matching the field
			// initializer.
			if(Utility.XmlAttributeHelper.TryGetFont( cellNode, ref font ) == false)
				this.font = new Font("Arial", 10);

			return true;
		}

		/// <summary>
		/// Render attributes to HtmlTextWriter.
		/// </summary>
		/// <param name="writer">The HtmlTextWriter.</param>
		public void Render(System.Web.UI.HtmlTextWriter writer)
		{
			//TableCellAttribute members
			if(this.horzAlign != CellAlignmentTypes.Near)
				writer.AddAttribute("align", horzAlign.ToString());

			// Alignments are emitted only when not Near, using the enum name as the attribute
			// value.
			if(this.vertAlign != CellAlignmentTypes.Near)
				writer.AddAttribute("valign", vertAlign.ToString());

			// Spans are written for any value other than -1, so the default 1 produces colspan="1"
			// and rowspan="1".
			if(-1 != colSpan)
				writer.AddAttribute("colspan", colSpan.ToString());

			if(-1 != rowSpan)
				writer.AddAttribute("rowspan", rowSpan.ToString());

			if(noWrap)
				writer.AddAttribute("nowrap", noWrap.ToString());
			// Width and Height are written with NumericUnit.ToString and omitted when their Type
			// is Auto.
			if(width.Type != UnitType.Auto)
				writer.AddAttribute("Width", width.ToString());
			if(height.Type != UnitType.Auto)
				writer.AddAttribute("Height", height.ToString());
		}

        # region EventHandler
		/// <summary>
		/// The four child handlers re-raise the child's event args with this instance as sender.
		/// They skip the Site, DesignMode and SuppressNotify checks the setters apply, and the
		/// owner sees the child's property name rather than "Border" or "Width".
		/// </summary>
		private void border_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if(this.PropertyChangedHandler != null)
				this.PropertyChangedHandler(this, e);
		}

		private void height_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if(this.PropertyChangedHandler != null)
				this.PropertyChangedHandler(this, e);
		}

		private void width_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if(this.PropertyChangedHandler != null)
				this.PropertyChangedHandler(this, e);
		}

		private void padding_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if(this.PropertyChangedHandler != null)
				this.PropertyChangedHandler(this, e);
		}
        # endregion

		/// <summary>
		/// Reading Border here creates a default border if none exists. Each margin is divided by
		/// the DPI of its own axis. For example, Left 4 and Right 2 at dpiX 96 give LeftInset
		/// 0.0417, RightInset 0.0208 and HorizontalInset 0.0625. A dpi of 0 yields infinity or NaN
		/// under float division rather than an exception.
		/// </summary>
		internal void UpdateInsets(float dpiX, float dpiY)
		{
			Border.BorderMargins m = Border.Margins;
			LeftInset = m.Left / dpiX;
			RightInset = m.Right/ dpiX;
			TopInset = m.Top / dpiY;
			BottomInset = m.Bottom / dpiY;
			HorizontalInset = LeftInset + RightInset;
			VerticalInset = TopInset + BottomInset;
		}
	}

	# region SortKeyComparer
	/// <summary>
	/// Orders layout items by ascending ColumnIndex; for example, indices 3 and 5 compare as -2. An
	/// argument that is not an ILayoutItem throws InvalidCastException, and a null argument throws
	/// NullReferenceException.
	/// </summary>
	internal class SortKeyComparer : IComparer
	{
		#region IComparer Members

		public int Compare(object x, object y)
		{
			return ((ILayoutItem)x).ColumnIndex - ((ILayoutItem)y).ColumnIndex;
		}

		#endregion
	}
	# endregion
}
