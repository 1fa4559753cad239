/*
 * Holds one table column's cell appearance: width, border, back and fore colors and font. It
 * shares its Width and border objects with shallow copies. Color and font setters push the new
 * value into every cell of the column's slot in the owning Table, but only when Owner and Table
 * have been set, which ColumnElement.Style does. Changes to Width, the border and the colors or
 * font are reported through PropertyChanged, and border events are forwarded with this style as
 * sender. State is saved and restored either as a binary stream or as XML attributes, and each
 * reader must mirror its writer's order and defaults.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;
using DataDynamics.Utility;

namespace DataDynamics.ActiveReports
{
	internal class CellStyle : IDisposable
	{
		#region ctor/dtor

		public CellStyle()
		{
		}
         
		~CellStyle()
		{
			Dispose(true);
		}

		#endregion

        #region Fields

		/// <summary>
		/// Set by ColumnElement.Style; Owner is looked up in Table.Columns to find which CellSlots
		/// entry the color and font setters update.
		/// </summary>
		internal Table Table;
		internal ColumnElement Owner;
		/// <summary>
		/// Created on first read of Width, so it is null only until something touches Width or a
		/// copy assigns it.
		/// </summary>
		private NumericUnit mm_nu;
		private Border mm_border;
		private Color mm_backColor = Color.Transparent;
		private Color mm_foreColor = Color.Black;
		private Font mm_font = new Font("Arial", 10);
		protected bool disposed = false;
        /// <summary>
        /// True when mm_nu and mm_border are shared with the style this one was shallow-copied
        /// from; Dispose then leaves mm_nu undisposed.
        /// </summary>
        private bool mm_isCast = false;
        #endregion

        #region Propertychanged

        private PropertyChangedEventHandler PropertyChangedField;
        /// <summary>
        /// Add and remove are synchronized on the instance, so subscribing from several threads
        /// does not lose handlers.
        /// </summary>
        internal event PropertyChangedEventHandler PropertyChanged
        {
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add { this.PropertyChangedField += value; }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove { this.PropertyChangedField -= value; }
        }

        /// <summary>
        /// Re-raises the border's own event args with this style as sender, so listeners see the
        /// border's property name rather than "Border".
        /// </summary>
        private void OnBorderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (PropertyChangedField != null)
            {
                PropertyChangedField(this, e);
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Runs once; later calls see disposed set and do nothing. The border is only unsubscribed,
        /// not disposed, and the font is left alone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
		{
			if (disposing && !disposed)
			{
                if (mm_nu != null)
                {
                    if (!mm_isCast)
                        mm_nu.Dispose();
                    mm_nu = null;
                }

			    if(mm_border != null)
			    {
			        mm_border.PropertyChanged -= new PropertyChangedEventHandler(OnBorderPropertyChanged); mm_border = null;
			    }

                disposed = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

        #endregion

        #region Properties


        #region NumericUnit
        
        [Category("Layout")]
        public NumericUnit Width
        {
            get
            {
                // Lazy creation means reading Width never returns null; SaveState, WriteXmlElement
                // and LoadState rely on this.
                if (mm_nu == null)
                    mm_nu = new DataDynamics.ActiveReports.NumericUnit();
                return mm_nu;
            }
            set
            {
                // Only a different unit raises "Width"; assigning the current object again is
                // silent.
                if (mm_nu != value)
                {
                    mm_nu = value;
                    if (PropertyChangedField != null)
                    {
                        PropertyChangedField(this, new PropertyChangedEventArgs("Width"));
                    }
                }
                
            }
        }
        #endregion


        #region border
        [Category("Appearance")]
		public Border CellBorder
		{
			get
			{
				// A border created here is subscribed at once so its changes reach this style's
				// listeners.
				if (mm_border == null)
				{
					mm_border = new Border();
					mm_border.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnBorderPropertyChanged);
				}
				return mm_border;
			}
			set
			{
                // Moving the subscription from the old border to the new one keeps only the
                // current border forwarding events; null is allowed and leaves none subscribed.
                if (mm_border != null)
                {
                    mm_border.PropertyChanged -= new PropertyChangedEventHandler(OnBorderPropertyChanged); 
                }

                mm_border = value;

                if (mm_border != null)
                {
                    mm_border.PropertyChanged += new PropertyChangedEventHandler(OnBorderPropertyChanged);
                }

                // "Border" is raised on every assignment, even when the same border is set again.
                if (PropertyChangedField != null)
                {
                    PropertyChangedField(this, new PropertyChangedEventArgs("Border"));
                }
	
			}
		}
		#endregion
        
		#region BackColor

		[DefaultValue( typeof(Color), "Transparent" )]
		[Category("Appearance")]
		public Color BackColor
		{
			get{return mm_backColor;}
			set 
			{
				if (mm_backColor != value)
				{
					mm_backColor = value;

                    // The column's position in Table.Columns selects its LayoutColumn in
                    // CellSlots; the setter proceeds only when IndexOf finds it and the index is
                    // below CellSlots.Count - 1. For example, with 4 slots, columns at index 0 to
                    // 2 are updated.
                    if (Owner != null && Table != null)
                    {
                        int gridindex = Table.Columns.IndexOf(Owner);
                        // if valid index
                        if (gridindex != -1 && gridindex < Table.CellSlots.Count - 1)
                        {
                            LayoutColumn grdcol = Table.CellSlots[gridindex];
                            // Every cell in the slot gets the same color, overwriting any color
                            // set on a single cell.
                            for (int i = 0; i < grdcol.Count; i++)
                            {
                                ITableCell col = grdcol[i] as ITableCell;
                                col.Attributes.BackColor = mm_backColor;
                            }
                        }
                    }

                    if (PropertyChangedField != null)
                    {
                        PropertyChangedField(this, new PropertyChangedEventArgs("BackColor"));
                    }
	
                }
			}
		}
		#endregion

		#region ForeColor

		[DefaultValue( typeof(Color), "Black" )]
		[Category("Appearance")]
		public Color ForeColor
		{
			get {return mm_foreColor;}
			set 
            {
                if (mm_foreColor != value)
                {
                    mm_foreColor = value;

                    // Same column lookup as BackColor; the new fore color is copied into each
                    // cell's attributes before the event is raised.
                    if (Owner != null && Table != null)
                    {
                        int gridindex = Table.Columns.IndexOf(Owner);
                        // if valid index
                        if (gridindex != -1 && gridindex < Table.CellSlots.Count - 1)
                        {
                            LayoutColumn grdcol = Table.CellSlots[gridindex];
                            for (int i = 0; i < grdcol.Count; i++)
                            {
                                ITableCell col = grdcol[i] as ITableCell;
                                col.Attributes.ForeColor = mm_foreColor;
                            }
                        }
                    }

                    if (PropertyChangedField != null)
                    {
                        PropertyChangedField(this, new PropertyChangedEventArgs("ForeColor"));
                    }
	
                }
            }
		}
		#endregion

		#region Font

		[Category("Appearance")]
		[DefaultValue( typeof(Font), "Arial" )]
		public Font TextFont
		{
			get{return mm_font;}
			set 
            {
                if (mm_font != value) 
                { 
                    mm_font = value;

                    // Same column lookup as BackColor; each cell receives the same Font instance,
                    // not a copy.
                    if (Owner != null && Table != null)
                    {
                        int gridindex = Table.Columns.IndexOf(Owner);
                        // if valid index
                        if (gridindex != -1 && gridindex < Table.CellSlots.Count - 1)
                        {
                            LayoutColumn grdcol = Table.CellSlots[gridindex];
                            for (int i = 0; i < grdcol.Count; i++)
                            {
                                ITableCell col = grdcol[i] as ITableCell;
                                col.Attributes.Font = mm_font;
                            }
                        }
                    }

                    if (PropertyChangedField != null)
                    {
                        PropertyChangedField(this, new PropertyChangedEventArgs("Font"));
                    }
	
                }
            }
		}
		#endregion

        #endregion

        #region Persist

        /// <summary>
        /// Writes width, a border-present flag, the border at format 4, back and fore colors as
        /// ARGB ints, then the font; LoadState reads in exactly this order.
        /// </summary>
        internal void SaveState(BinaryWriter writer, short fileVersion)
		{
            Width.Save(writer, fileVersion);
			if (mm_border == null)
			{
				writer.Write(false);
			}
			else
			{
				writer.Write(true);
				mm_border.Write(writer, 4);
			}
			writer.Write(mm_backColor.ToArgb());
			writer.Write(mm_foreColor.ToArgb());

			PersistFont.WriteFont(mm_font, writer);
		}

		internal void LoadState(BinaryReader reader, short fileVersion)
		{
            Width.Load(reader, fileVersion);
			// When the flag is false an existing border is kept rather than cleared.
			if (reader.ReadBoolean())
			{
				if (mm_border == null)
				{
					mm_border = new Border();
					mm_border.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnBorderPropertyChanged);
				}
				mm_border.Read(reader, 4);
			}
			// Fields are assigned directly, bypassing the setters, so loading raises no
			// PropertyChanged and does not push colors or font into table cells.
			mm_backColor = Color.FromArgb(reader.ReadInt32());
			mm_foreColor = Color.FromArgb(reader.ReadInt32());
			mm_font = PersistFont.ReadFont(reader);
		}

		/// <summary>
		/// Writes onto the given element's attributes; a Transparent or Empty back or fore color is
		/// left out, and ReadXmlNode restores a missing one as Transparent or Black.
		/// </summary>
		internal bool WriteXmlElement(XmlElement collNode)
		{
            // Reading Width creates the unit if needed, so a width is always written.
            NumericUnit nu = Width;
            nu.WriteXml("width", collNode);
			
			if (mm_border == null)
				XmlAttributeHelper.SetBoolAttribute(collNode, "BorderNull", true);
			else
			{
				XmlAttributeHelper.SetBoolAttribute(collNode, "BorderNull", false);
				CellBorder.WriteXml(collNode);
			}
			
			Color c = BackColor;
			if (c != Color.Transparent && c != Color.Empty)
			{
				XmlAttributeHelper.SetArgbAttribute(collNode, "BackColor", c);
			}
			
			c = ForeColor;
			if (c != Color.Transparent && c != Color.Empty)
			{
				XmlAttributeHelper.SetArgbAttribute(collNode, "ForeColor", c);
			}
			
			if(mm_font != null)
			{
				XmlAttributeHelper.SetFontAttributes(collNode, this.mm_font);
			}
			
			return true;
		}

		internal bool ReadXmlNode(XmlNode collNode) 
		{
            Width.ReadXml("width", collNode);
			bool borderNull = true;
			// If the BorderNull attribute is absent it stays true and no border is read.
			XmlAttributeHelper.TryGetBoolAttribute(collNode, "BorderNull", ref borderNull);
			if (!borderNull)
			{
				if (mm_border == null)
				{
					mm_border = new Border();
					mm_border.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnBorderPropertyChanged);
				}
				mm_border.ReadXml(collNode);
			}
			
			int cl = 0;
			if (XmlAttributeHelper.TryGetIntAttribute(collNode, "BackColor", ref cl)) 
			{
				mm_backColor = Color.FromArgb(cl);
			} 
			else 
			{
				mm_backColor = Color.Transparent;
			}
			
			if (XmlAttributeHelper.TryGetIntAttribute(collNode, "ForeColor", ref cl)) 
			{
				mm_foreColor = Color.FromArgb(cl);
			} 
			else 
			{
				mm_foreColor = Color.Black;
			}
			
			// On failure the font reverts to Arial 10, the same as the field's initial value.
			if (!XmlAttributeHelper.TryGetFont(collNode, ref mm_font)) 
			{
				mm_font = new Font("Arial", 10);
			}
			
			return true;
		}

		#endregion

		#region Copy

		/// <summary>
		/// The copy shares the border and width objects with this style and marks itself as a cast
		/// so its Dispose does not dispose the shared unit. Colors and font are not copied and stay
		/// at their defaults.
		/// </summary>
		internal CellStyle ShallowCopy()
		{
			CellStyle c = new CellStyle();
			c.mm_border = mm_border;
			c.mm_nu = mm_nu;
			c.mm_isCast = true;
			return c;
		}

        /// <summary>
        /// Copies the border into a new one created through CellBorder, so it is subscribed, and
        /// clones the unit. Colors, font, Owner and Table are not copied.
        /// </summary>
        internal CellStyle DeepCopy()
        {
            CellStyle c = new CellStyle();
            // Base only cares about Border & NumericUnits
            if (mm_border!= null)
                mm_border.CopyTo(c.CellBorder);
            if (mm_nu != null)
                c.mm_nu = mm_nu.Clone();
            return c;
        }

		#endregion
    }
}
