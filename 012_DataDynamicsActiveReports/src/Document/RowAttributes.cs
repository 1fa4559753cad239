/*
 * Holds a row's height, border, colors and font. Changes from the height and border objects, and
 * replacements of whole values, are relayed through AttributeChanged, which Row subscribes to.
 * Setting the font or a color while linked to a row copies the value into each cell's attributes
 * before the event is raised. The binary form is height, a border-present flag with the border,
 * the back and fore colors as ARGB ints, then the font. The XML form stores the same data as
 * attributes on the row node and restores defaults when an attribute is missing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Xml;

namespace DataDynamics.ActiveReports.Document
{
	public class RowAttributes:IDisposable
	{
		/// <summary>
		/// AttributeChanged is raised when an attribute of the row changes.
		/// </summary>
		internal PropertyChangedEventHandler AttributeChanged;

		/// <summary>
		/// Created lazily by Height. The constructor forces its creation so that its changes are
		/// relayed.
		/// </summary>
		private NumericUnit m_height;
		private Border m_border;

		/// <summary>
		/// Set by Row. While it is null, the font and color setters only store the value and raise
		/// the event.
		/// </summary>
		internal Row m_row=null;

		/// <summary>
		/// These defaults match the DefaultValue attributes and the fallbacks used by ReadXml.
		/// </summary>
		private Color m_backColor = Color.Transparent;
		private Color m_foreColor = Color.Black;
		private Font m_font = new Font("Arial", 10f);


		// Flag: Has Dispose already been called?
		bool disposed = false;

		// Flag: Is the Attribute Shared?
		bool shared = false;

		public RowAttributes()
		{
			this.Height.PropertyChanged+=new PropertyChangedEventHandler(RowAttributesChanged);
		}

		/// <summary>
		/// Passes true, so finalization runs the same cleanup as Dispose, including unsubscribing
		/// and disposing the height.
		/// </summary>
		~RowAttributes() 
		{
			Dispose(true);
		}

		// Protected implementation of Dispose pattern.
		protected virtual void Dispose(bool disposing)
		{
			// Runs once. When the object is shared, the height and border belong to the source and
			// are only dropped. The border is unsubscribed but never disposed.
			if(disposing && !disposed)
			{
				if(m_height!=null)
				{
					if(!shared)
					{
						m_height.PropertyChanged-=new PropertyChangedEventHandler(RowAttributesChanged);
						m_height.Dispose();
					}
					m_height=null;			
				}
				if(m_border!=null)
				{
					if(!shared)
					{
						m_border.PropertyChanged-=new PropertyChangedEventHandler(RowAttributesChanged);
					}
					m_border=null;
				}
				disposed=true;
			}
		}
  
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#region Properties
		#region Layout
		[Category("Layout")]
		public NumericUnit Height
		{
			get
			{
				if(m_height==null)
				{
					m_height = new NumericUnit();
				}
				return m_height;
			}
			set
			{
				// This compares references, so assigning a different NumericUnit with the same
				// value still raises the event. The handler moves from the old height to the
				// new one.
				if(m_height!=value)
				{
					if(m_height!=null)
					{
						m_height.PropertyChanged -=new PropertyChangedEventHandler(RowAttributesChanged);
					}
					m_height=value;
					if(m_height!=null)
					{
						m_height.PropertyChanged +=new PropertyChangedEventHandler(RowAttributesChanged);
					}
					if(AttributeChanged!=null)
					{
						AttributeChanged(this,new PropertyChangedEventArgs("Height"));
					}
				}
			}
		}
		#endregion
		
		#region Appearance
		[Category("Appearance")]
		public Border Border
		{
			get
			{
				// Reading Border always yields a border, creating and subscribing one on demand.
				// Write and WriteXml test the field instead, so a border that was never read is
				// saved as absent.
				if(m_border==null)
				{
					m_border = new Border();
					m_border.PropertyChanged +=new PropertyChangedEventHandler(RowAttributesChanged);
				}
				return m_border;
			}
			// Raises the Border event on every assignment, even of the same reference or null.
			set
			{
				if(m_border!=null)
				{
					m_border.PropertyChanged -=new PropertyChangedEventHandler(RowAttributesChanged);
				}
				m_border=value;
				if(m_border!=null)
				{
					m_border.PropertyChanged +=new PropertyChangedEventHandler(RowAttributesChanged);
				}
				if(AttributeChanged!=null)
				{
					AttributeChanged(this,new PropertyChangedEventArgs("Border"));
				}
			}
		}

		[Category("Appearance")]
		[DefaultValue(typeof(Font), "Arial")]
		public Font Font
		{
			get
			{
				return m_font;
			}
			set
			{
				if(m_font!=value)
				{
					// Cells are updated before the event fires, so listeners already see the new
					// font on every cell.
					m_font = value;
					if(m_row!=null)
					{
						// ...Update all cells
						ITableCell cell;
						int count = m_row.Cells.Count;
						for(int i=0;i<count;i++)
						{
							cell=m_row.Cells[i];
							cell.Attributes.Font=m_font;
						}
					}
					
					// ...Raise Event							
					if(AttributeChanged!=null)
					{
						AttributeChanged(this,new PropertyChangedEventArgs("Font"));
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
				return m_backColor;
			}
			set
			{
				// Same order as Font: first each cell of the linked row, then the event.
				if(m_backColor!=value)
				{
					m_backColor=value;
					if(m_row!=null)
					{
						// ...Update all cells
						ITableCell cell;
						int count = m_row.Cells.Count;
						for(int i=0;i<count;i++)
						{
							cell=m_row.Cells[i];
							cell.Attributes.BackColor=m_backColor;
						}
					}
					
					// ...Raise Event
					if(AttributeChanged!=null)
					{
						AttributeChanged(this,new PropertyChangedEventArgs("BackColor"));
					}
				}
			}
		}

		[DefaultValue(typeof(Color), "Black")]
		[Category("Appearance")]
		public Color ForeColor
		{
			get
			{
				return m_foreColor;
			}
			set
			{
				// Same order as Font: first each cell of the linked row, then the event.
				if(m_foreColor!=value)
				{
					m_foreColor=value;
					if(m_row!=null)
					{
						// ...Update all cells
						ITableCell cell;
						int count = m_row.Cells.Count;
						for(int i=0;i<count;i++)
						{
							cell=m_row.Cells[i];
							cell.Attributes.ForeColor=m_foreColor;
						}
					}
					
					// ...Raise Event
					if(AttributeChanged!=null)
					{
						AttributeChanged(this,new PropertyChangedEventArgs("ForeColor"));
					}
				}
			}
		}


		#endregion
		#endregion

		public RowAttributes ShallowClone()
		{
			// The constructor's own height is replaced directly, so the clone relays no events
			// from the shared height or border. The link to the row and the subscribers are not
			// copied.
			RowAttributes attributes = new RowAttributes();
			attributes.m_border = m_border;
			attributes.m_height = m_height;
			attributes.m_foreColor = m_foreColor;
			attributes.m_backColor = m_backColor;
			attributes.m_font = m_font;
			attributes.shared = true;
			return attributes;
		}

		/// <summary>
		/// The border and height copies go through the setters, so the copy subscribes to them. The
		/// font is shared by reference, and the link to the row is not copied.
		/// </summary>
		public RowAttributes Clone()
		{
			RowAttributes attributes = new RowAttributes();
			if(m_border!=null)
			{
				attributes.Border = m_border.Clone();
			}
			if(m_height!=null)
			{
				attributes.Height = m_height.Clone();
			}
			
			attributes.m_foreColor = m_foreColor;
			attributes.m_backColor = m_backColor;
			attributes.m_font = m_font;
			return attributes;
		}

		#region Save/Load
		internal void Write(BinaryWriter writer, short fileVersion)
		{
			// Reading Height here creates it if needed, so a height is always written. The border
			// alone is preceded by a presence flag.
			Height.Write(writer, fileVersion);
			if(m_border==null)
			{
				writer.Write((bool)false);
			}
			else
			{
				writer.Write((bool)true);
				m_border.Write(writer, fileVersion);
			}
			writer.Write(m_backColor.ToArgb());
			writer.Write(m_foreColor.ToArgb());
			PersistFont.Write(m_font, writer);
		}

		internal void Read(BinaryReader reader, short fileVersion)
		{
			Height.Read(reader, fileVersion);
			// A false flag clears the border. A true flag reuses the current border, or creates
			// and subscribes a new one, and then reads into it.
			if(reader.ReadBoolean())
			{
				if(m_border==null)
				{
					m_border = new Border();
					m_border.PropertyChanged+=new PropertyChangedEventHandler(RowAttributesChanged);
				}
				m_border.Read(reader, fileVersion);
			}
			else
			{
				m_border=null;
			}
			// Colors and font are read in the same order Write used, as ARGB ints and then the
			// font.
			m_backColor = Color.FromArgb(reader.ReadInt32());
			m_foreColor = Color.FromArgb(reader.ReadInt32());
			m_font = PersistFont.Read(reader);
		}
		internal bool WriteXml(XmlElement rowNode)
		{
			Height.WriteXml("height",rowNode);
			if(m_border==null)
			{
				Utility.XmlHelper.AddAttribute(rowNode,"BorderNull",true);
			}
			else
			{
				Utility.XmlHelper.AddAttribute(rowNode,"BorderNull",false);
				m_border.WriteXml(rowNode);
			}
			// Transparent or empty colors are left out. On reading, a missing BackColor becomes
			// transparent and a missing ForeColor becomes black, so a transparent fore color reads
			// back as black.
			if(m_backColor != Color.Transparent && m_backColor!=Color.Empty)
			{
				Utility.XmlHelper.AddAttribute(rowNode,"BackColor",m_backColor);
			}
			if(m_foreColor != Color.Transparent && m_foreColor!=Color.Empty)
			{
				Utility.XmlHelper.AddAttribute(rowNode,"ForeColor",m_foreColor);
			}
			if(m_font!=null)
			{
				Utility.XmlHelper.AddAttribute(rowNode,m_font);
			}
			return true;
		}
		internal bool ReadXml(XmlNode rowNode)
		{	
			Height.ReadXml("height",rowNode);
			// If BorderNull is missing, isNull stays false, so a border is created and read from
			// the node.
			bool isNull = false;
			Utility.XmlHelper.GetAttribute(rowNode,"BorderNull",ref isNull);
			if(!isNull)
			{
				if(m_border==null)
				{
					m_border = new Border();
					m_border.PropertyChanged+=new PropertyChangedEventHandler(RowAttributesChanged);
				}
				m_border.ReadXml(rowNode);
			}
			else
			{
				m_border=null;
			}
			
			int iBackColor=0;
			if(Utility.XmlHelper.GetAttribute(rowNode,"BackColor",ref iBackColor))
			{
				m_backColor=Color.FromArgb(iBackColor);
			}
			else
			{
				m_backColor=Color.Transparent;
			}

			int iForeColor=0;
			if(Utility.XmlHelper.GetAttribute(rowNode,"ForeColor",ref iForeColor))
			{
				m_foreColor=Color.FromArgb(iForeColor);
			}
			else
			{
				m_foreColor=Color.Black;
			}

			// Falls back to Arial at size 10 when the node has no font.
			if(!Utility.XmlHelper.GetAttribute(rowNode,ref m_font))
			{
				m_font=new Font("Arial",10);
			}
			return true;
		}
		#endregion

		/// <summary>
		/// Keeps the original sender, so Row.attributeChanged can tell a change raised by the
		/// Border from events raised by the attributes themselves.
		/// </summary>
		private void RowAttributesChanged(object sender, PropertyChangedEventArgs e)
		{
			if(AttributeChanged!=null)
			{
				AttributeChanged(sender, e);
			}
		}
	}
}
