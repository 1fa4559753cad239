/*
 * Holds the row-level formatting of a table row (height, border, font, back and fore color) and
 * relays changes to whoever set ChangeHandler. The row's NumericUnit height and Border are
 * subscribed to HandlePropertyChange, so their own edits are forwarded. Setting Font, BackColor or
 * ForeColor also copies the value onto every cell of the attached TableRow. The state can be
 * duplicated by ShallowCopy or DeepClone and persisted in binary form through Write and Read or as
 * XML attributes through WriteXml and ReadXml. Each pair relies on the same field order or
 * attribute names.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Drawing;
using DataDynamics.Utility;

namespace DataDynamics.ActiveReports
{
	internal class RowAttributes : IDisposable
	{
		/// <summary>
		/// This is the single outward notification. It is raised with this object as sender when
		/// Height, Border, Font, BackColor or ForeColor is assigned, and with the child as sender
		/// when the height or border changes internally.
		/// </summary>
		internal System.ComponentModel.PropertyChangedEventHandler ChangeHandler;
		private NumericUnit m_height;
		private Border m_border;
		/// <summary>
		/// This row's cells receive Font, BackColor and ForeColor assignments; when it is null,
		/// only this object's fields change.
		/// </summary>
		internal TableRow Cells;
		private System.Drawing.Color back_color = System.Drawing.Color.Transparent;
		private System.Drawing.Color fore_color = System.Drawing.Color.Black;
		private System.Drawing.Font fnt = new System.Drawing.Font("Arial", 10f);
		private bool m_disposed = false;
		/// <summary>
		/// ShallowCopy sets this to mark that height and border are shared with another instance,
		/// so Dispose only drops its references instead of unsubscribing or disposing them.
		/// </summary>
		private bool m_isDisposable = false;

		public RowAttributes()
		{
			// Reading Height creates the NumericUnit lazily, so each new instance starts with a
			// subscribed default height.
			Height.propertyChanged += new System.ComponentModel.PropertyChangedEventHandler(HandlePropertyChange);
		}

		~RowAttributes()
		{
			Dispose( true );
		}

		protected virtual void Dispose( bool disposing )
		{
			if ( disposing && !m_disposed )
			{
				if ( m_height != null )
				{
					if ( !m_isDisposable )
					{
						// Removing a freshly created delegate works because delegates compare
						// equal by target and method.
						m_height.propertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(HandlePropertyChange);
						m_height.Dispose();
					}
					m_height = null;
				}

				if ( m_border != null )
				{
					if ( !m_isDisposable )
					{
						m_border.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(HandlePropertyChange);
					}
					m_border = null;
				}
				m_disposed = true;
			}
		}

		public void Dispose()
		{
			this.Dispose( true );
			GC.SuppressFinalize(this);
		}

		[Category("Layout")]
		public NumericUnit Height
		{
			get
			{
				if (m_height == null)
				{
					m_height = new NumericUnit();
				}
				return m_height;
			}
			set
			{
				// On a different value, the old unit is unsubscribed before it is replaced, so it
				// stops forwarding changes. The new unit is subscribed before Height is announced.
				if ( m_height != value )
				{
					if ( m_height != null )
					{
						m_height.propertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(HandlePropertyChange);
					}
					m_height = value;
					if ( m_height != null )
					{
						m_height.propertyChanged += new System.ComponentModel.PropertyChangedEventHandler(HandlePropertyChange);
					}
					if ( ChangeHandler != null )
					{
						ChangeHandler( this, new PropertyChangedEventArgs( "Height" ) );
					}
				}
			}
		}

		[Category("Appearance")]
		public Border Border
		{
			get
			{
				if ( m_border == null )
				{
					m_border = new Border();
					m_border.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(HandlePropertyChange);					
				}
				return m_border;
			}
			// Unlike Height, there is no equality check, so reassigning the same Border still
			// raises a Border change. The handler is removed first so it is not attached twice.
			set
			{
				if ( m_border != null )
				{
					m_border.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(HandlePropertyChange);
				}
				m_border = value;
				if ( m_border != null )
				{
					m_border.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(HandlePropertyChange);
				}

				if ( ChangeHandler != null )
				{
					ChangeHandler( this, new PropertyChangedEventArgs( "Border" ) );
				}
			}
		}

		[DefaultValue(typeof(System.Drawing.Font), "Arial")]		
		[Category("Appearance")]
		public System.Drawing.Font Font
		{
			get
			{
				return fnt;
			}
			set
			{
				if (fnt != value)
				{
					fnt = value;
					if (Cells != null)
					{
						// Each cell's attributes receive the same Font instance; with zero cells
						// the loop is skipped and only this field changes.
						int count = Cells.Cells.Count;
						for (int i = 0; i < count; i++)
						{
							ITableCell cell = Cells.Cells[i];
							cell.Attributes.Font = fnt;
						}
					}
					if(ChangeHandler != null)
					{
						ChangeHandler(this, new System.ComponentModel.PropertyChangedEventArgs("Font"));
					}
				}
			}
		}

		[DefaultValue(typeof(Color), "Transparent")]
		[Category("Appearance")]
		public Color BackColor
		{
			get
			{
				return back_color;
			}
			set
			{
				if (back_color != value)
				{
					back_color = value;
					if (Cells != null)
					{
						int count = Cells.Cells.Count;
						for (int i = 0; i < count; i++)
						{
							ITableCell cell = Cells.Cells[i];
							cell.Attributes.BackColor = back_color;
						}
					}
					if(ChangeHandler != null)
					{
						ChangeHandler(this, new System.ComponentModel.PropertyChangedEventArgs("BackColor"));
					}
				}
			}
		}

		[Category("Appearance")]
		[DefaultValue(typeof(Color), "Black")]
		public Color ForeColor
		{
			get
			{
				return fore_color;
			}
			set
			{
				if (fore_color != value)
				{
					fore_color = value;
					if (Cells != null)
					{
						int count = Cells.Cells.Count;
						for (int i = 0; i < count; i++)
						{
							ITableCell cell = Cells.Cells[i];
							cell.Attributes.ForeColor = fore_color;
						}
					}
					if(ChangeHandler != null)
					{
						ChangeHandler(this, new System.ComponentModel.PropertyChangedEventArgs("ForeColor"));
					}
				}
			}
		}

		/// <summary>
		/// Field references are copied without going through the setters. The clone therefore
		/// shares this instance's Border, NumericUnit and Font, is not subscribed to the shared
		/// border or height, and gets no Cells or ChangeHandler.
		/// </summary>
		public RowAttributes ShallowCopy()
		{
			RowAttributes clone = new RowAttributes();
			clone.m_border = m_border;
			clone.m_height = m_height;
			clone.fore_color = fore_color;
			clone.back_color = back_color;
			clone.fnt = fnt;
			clone.m_isDisposable = true;
			return clone;
		}
		/// <summary>
		/// The border and height copies are assigned through the setters, so the clone subscribes
		/// to its own copies. The Font object is still shared, and Cells and ChangeHandler are not
		/// copied.
		/// </summary>
		public RowAttributes DeepClone()
		{
			RowAttributes clone = new RowAttributes();
			if ( m_border != null )
			{
				clone.Border = m_border.Clone();
			}
			if ( m_height != null )
			{
				clone.Height = m_height.Clone() as NumericUnit;
			}
			clone.fore_color = fore_color;
			clone.back_color = back_color;
			clone.fnt = fnt;
			return clone;
		}
		internal void Write(BinaryWriter writer, short fileVersion)
		{
			// The layout is: height, a bool telling whether a border follows, the border, back and
			// fore color as ARGB ints, then the font; Read consumes the same order. Height is
			// always written, because the getter creates a default unit when none exists.
			Height.Save(writer, fileVersion);
			if (m_border == null)
			{
				writer.Write(false);
			}
			else
			{
				writer.Write(true);
				m_border.Write(writer, fileVersion); 
			}
			writer.Write(back_color.ToArgb());
			writer.Write(fore_color.ToArgb());
			PersistFont.WriteFont(fnt, writer);
		}

		internal void Read(BinaryReader reader, short fileVersion)
		{
			// Fields are assigned directly, so reading raises no ChangeHandler events and does not
			// push colors or font to the cells. An existing border is reused and overwritten
			// rather than replaced.
			Height.Load(reader, fileVersion);
			if (reader.ReadBoolean())
			{
				if ( m_border == null)
				{
					m_border = new Border();
					m_border.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(HandlePropertyChange);
				}
				m_border.Read(reader, fileVersion);
			}
			else
			{
				m_border = null;
			}
			back_color = System.Drawing.Color.FromArgb( reader.ReadInt32() );
			fore_color = System.Drawing.Color.FromArgb( reader.ReadInt32() );
			fnt = PersistFont.ReadFont(reader);
		}

		internal bool WriteXml( System.Xml.XmlElement rowNode )
		{
			Height.WriteXml( "height", rowNode );
			if ( m_border == null )
			{
				XmlAttributeHelper.SetBoolAttribute( rowNode, "BorderNull", true );
			}
			else
			{
				XmlAttributeHelper.SetBoolAttribute( rowNode, "BorderNull", false );
				m_border.WriteXml( rowNode );
			}
			// Transparent or empty colors are not written. ReadXml then restores Transparent for a
			// missing BackColor and Black for a missing ForeColor.
			if (back_color != System.Drawing.Color.Transparent &&
				back_color != System.Drawing.Color.Empty)
			{
				XmlAttributeHelper.SetArgbAttribute( rowNode, "BackColor", back_color );
			}
			if (fore_color != System.Drawing.Color.Transparent &&
				fore_color != System.Drawing.Color.Empty)
			{
				XmlAttributeHelper.SetArgbAttribute( rowNode, "ForeColor", fore_color );
			}
			if ( fnt != null )
			{
				XmlAttributeHelper.SetFontAttributes( rowNode, fnt );
			}
			return true;
		}

		internal bool ReadXml( System.Xml.XmlNode rowNode )
		{
			Height.ReadXml( "height", rowNode );
			bool nullBorder = false;
			XmlAttributeHelper.TryGetBoolAttribute( rowNode, "BorderNull", ref nullBorder );
			if ( !nullBorder )
			{
				if ( m_border == null)
				{
					m_border = new Border();
					m_border.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(HandlePropertyChange);
				}
				m_border.ReadXml( rowNode );
			}
			else
			{
				m_border = null;
			}
			int colorValue = 0;
			if ( XmlAttributeHelper.TryGetIntAttribute( rowNode, "BackColor", ref colorValue ) )
			{
				back_color = System.Drawing.Color.FromArgb( colorValue );
			}
			else
			{
				back_color = System.Drawing.Color.Transparent;				
			}
			if ( XmlAttributeHelper.TryGetIntAttribute( rowNode, "ForeColor", ref colorValue ) )
			{
				fore_color = System.Drawing.Color.FromArgb( colorValue );
			}
			else
			{
				fore_color = System.Drawing.Color.Black;
			}
			// Falls back to the same Arial 10 font that the field initializer uses.
			if ( !XmlAttributeHelper.TryGetFont( rowNode, ref fnt ) )
			{
				fnt = new System.Drawing.Font( "Arial", 10f );
			}
			return true;
		}
		/// <summary>
		/// The child's original sender and arguments are passed on, so listeners see the
		/// NumericUnit or Border as sender rather than this row.
		/// </summary>
		private void HandlePropertyChange(object sender, PropertyChangedEventArgs e)
		{
			if (ChangeHandler != null)
			{
				ChangeHandler(sender, e);
			}
		}

	}
}
