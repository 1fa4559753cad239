/*
 * ColorChangedEventArgs carries a chosen color to a picker's handler. ListDropDownEditor is the
 * base for toolbar drop-downs that show a list of named values. createHostedControl opens a
 * definition window by setting m_Definition and calls the subclass's defineItems, which must add
 * rows through AddItem2; outside that window AddItem2 throws. currentItem holds the name shown on
 * the button face and its value. Picked copies the selected entry's Name and Value into
 * currentItem rather than replacing the object.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	using Graphics = System.Drawing.Graphics;

	#region EventArgs for ColorPicker

	[ToolboxItem( false )]
	internal class ColorChangedEventArgs : EventArgs
	{
		public ColorChangedEventArgs( Color newColor )
		{
			_Color = newColor;
		}

		public Color Color
		{
			get { return _Color; }
		}

		private Color _Color;
	}

	#endregion

	/// <summary>
	/// Implement views with a simple or complex token list (drop down list).
	/// </summary>
	internal abstract class ListDropDownEditor : HostedToolBarButton, IItemPainter, IListItemPainter
	{
		#region Fields

		/// <summary>
		/// Starts with an empty name and value -1 until a row is picked or a subclass setter writes
		/// it.
		/// </summary>
		protected NamedValue currentItem = new NamedValue( String.Empty, -1 );
		/// <summary>
		/// Caps the list height at 16 rows; rows beyond that need scrolling.
		/// </summary>
		private const int DefaultDropDownItemCount = 16;

		#endregion

		#region Creation
        protected abstract void defineItems( OwnerDrawListBox lb );
		protected override Control createHostedControl()
		{
            OwnerDrawListBox lb = new OwnerDrawListBox( this );
			lb.Visible = false;
			lb.IntegralHeight = false;
			lb.DrawMode = DrawMode.OwnerDrawFixed;
			// Resolve item height
            lb.ItemHeight = SystemInformation.MenuFont.Height + 2;
			// Resolve item list
			lb.Entries.Clear();
			
			// AddItem2 checks this flag, so items can only be added during the defineItems call.
			m_Definition = true;
			defineItems( lb );
			m_Definition = false;

			// Try to give some visual stimuli symbolizing the size
			lb.Width = 10;
			// For 18 entries with 17 px rows: min(16, 18) * 17 + 4 = 276 px.
			lb.Height = Math.Min( DefaultDropDownItemCount, lb.Entries.Count ) * lb.ItemHeight + 4;

			return lb;
		}

		#endregion

		#region IItemPainter Members

		void IItemPainter.Draw( System.Drawing.Graphics g, Rectangle bounds, bool enabled, bool pressed, bool hot )
		{
			if( null == Parent )
				return;

			// Shrinks the area 1 px at the top and bottom, then moves its left edge 3 px left
			// while keeping the right edge in place.
			bounds.Inflate( 0, -1 );
			bounds.Offset( -3, 0 );
			bounds.Width += 3;
			
			g.FillRectangle( SystemBrushes.Window, bounds );
			
			// Simulated borders
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Near;
			sf.LineAlignment = StringAlignment.Center;
			sf.FormatFlags = StringFormatFlags.NoWrap;
			g.DrawString( currentItem.Name, Parent.Font, SystemBrushes.ControlText, bounds, sf );

			Rectangle rectBorder = bounds;
			// The frame extends 12 px to the right of the text area.
			rectBorder.Width += 12;
			using( Pen pen = new Pen( SystemColors.Window ) )
				g.DrawRectangle( pen, rectBorder );
			
			if( enabled )
				return;
					
			// Draw disabled..
			FillHatchedBackground( g, bounds );
		}

		#endregion

		#region IListItemPainter Members

		void IListItemPainter.DrawItem( System.Drawing.Graphics g, Rectangle bounds, int index, bool selected )
		{
			if( index < 0 )
				return;

		    OwnerDrawListBox lb = hostedControl as OwnerDrawListBox;
			if( null == lb )
				return;
			
			using( Brush bkgnd = new SolidBrush( selected ? SystemColors.Highlight : lb.BackColor ) )
				g.FillRectangle( bkgnd, bounds.Left, bounds.Top, bounds.Width, bounds.Height );

			// Every entry is added by AddItem2 as a NamedValue, so the cast finds one for each
			// row.
			NamedValue item = lb.Entries[index] as NamedValue;
			g.DrawString( item.Name, SystemInformation.MenuFont, SystemBrushes.ControlText, bounds.Location );
		}


		void IListItemPainter.Picked()
		{
		    OwnerDrawListBox lb = hostedControl as OwnerDrawListBox;
			// With no selection (-1), currentItem keeps its previous name and value.
			if( null != lb && lb.SelectedIndex >= 0 )
			{
                NamedValue item = lb.Entries[lb.SelectedIndex] as NamedValue;
				// Copying the fields keeps currentItem separate from the list entry, so later
				// setter writes never change the list.
				currentItem.Value = item.Value;
				currentItem.Name = item.Name;
			}
		}

		#endregion

		#region Append to list

		public void AddItem2( OwnerDrawListBox lb, string itemName, int itemIdx )
		{
			if( !m_Definition )
				throw new Exception( "Invalid AddItem() call location" );

			// The index is stored as the entry's Value; the row's position in the list is not
			// used.
			lb.Entries.Add( new NamedValue( itemName, itemIdx ) );
		}

		#endregion

		#region Properties
		private bool	m_Definition = false;	// setting this to true allows items to be setup..
		#endregion
	}	
}
