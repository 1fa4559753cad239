/*
 * Lets the user pick a border width from 0 to 7 pixels through a toolbar drop-down list. The
 * hosted list holds the strings "0" to "7". Each row's index is also its pixel width, so DrawItem
 * paints each row as a framed box with a bottom and right line of that width. Row 0 shows
 * localized "none" text instead. Picked copies the list selection into SelectedIndex, which Draw
 * then uses to paint the button face. The three setters only store colors and the frame pen width,
 * which both painters read.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing;

using DataDynamics.ActiveReports.Chart.Globalization;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	using Graphics = System.Drawing.Graphics;

	#region BorderStyleEditor

	internal class BorderStyleEditor : HostedToolBarButton, IListItemPainter, IItemPainter
	{
		/// <summary>
		/// Width kept free to the right of the face marker. In DrawItem it is also the number
		/// formatted into "7 px  -" to measure the label column, and 7 is the widest entry.
		/// </summary>
		public const int BoxOffset = 7;
		/// <summary>
		/// Sets the row height: 14 + 9 = 23 px per row.
		/// </summary>
		public const int MaxBoxHeight = 14;

		public int BorderWidth
		{
            set { _MarkerSize = value; }
		}

		public Color ArrowColor
		{
            set { _MarkerColor = value; }
		}

		public Color BorderColor
		{
            set { _MarkerBorderColor = value; }
		}

		protected override Control createHostedControl()
		{
			// Create list control
            OwnerDrawListBox lb = new OwnerDrawListBox( this );
			lb.Visible = false;
			lb.IntegralHeight = false;
			// Rows are painted by code at one fixed height rather than drawn by the list box.
			lb.DrawMode = DrawMode.OwnerDrawFixed;
			// Resolve item height
			lb.ItemHeight = MaxBoxHeight + 9;
			
			// Resolve item list
			lb.Entries.Clear();
			
			// Eight entries, so the list is 8 * 23 + 4 = 188 px tall; the width of 10 is only a
			// starting size.
			for( int i = 0; i <= 7; i++ )
				lb.Entries.Add( i.ToString() );

			// Try to give some visual stimuli symbolizing the size
			lb.Size = new Size( 10, lb.Entries.Count * lb.ItemHeight + 4 );

			return lb;
		}

		void IItemPainter.Draw( System.Drawing.Graphics g, Rectangle bounds, bool enabled, bool pressed, bool hot )
		{
			if( null == Parent )
				return;

			if( SelectedIndex >= 0 )
			{
				// Height also shrinks by SelectedIndex so the thicker lines below stay inside the
				// button. Example: bounds 40x20 with SelectedIndex 3 give a 29x13 box at Left+2,
				// Top+2.
				Rectangle markerBounds = new Rectangle( bounds.Left + 2, bounds.Top + 2, bounds.Width - BoxOffset - 4, bounds.Height - SelectedIndex - 4 );
				using( Pen pen = new Pen( _MarkerBorderColor, 1.0f ) )
				{
					if( hot )
					{
						using( Brush brush = new SolidBrush( _MarkerPressedColor ) )
							g.FillRectangle( brush, markerBounds );
					}
					g.DrawRectangle( pen, markerBounds );
				}

				if( SelectedIndex > 0 )
				{
					using( Pen pen = new Pen( _MarkerColor, SelectedIndex ) )
					{
						// The line sits SelectedIndex/2 + 1 below the box so a pen of that width
						// clears the frame. For 3, it runs at Bottom+2 from Left+3 to Right+3.
						g.DrawLine( pen, markerBounds.Left + SelectedIndex, markerBounds.Bottom + SelectedIndex / 2 + 1, markerBounds.Right + SelectedIndex, markerBounds.Bottom + SelectedIndex / 2 + 1 );
						// The vertical counterpart at Right + SelectedIndex/2 + 1; widths above 1
						// extend one extra pixel down to meet the horizontal line.
						g.DrawLine( pen, markerBounds.Right + SelectedIndex / 2 + 1, markerBounds.Top + SelectedIndex, markerBounds.Right + SelectedIndex / 2 + 1, markerBounds.Bottom + SelectedIndex + ( SelectedIndex <= 1 ? 0 : 1 ) );
					}
				}

				// The disabled hatch is only drawn when SelectedIndex is not negative.
				if( enabled )
					return;

				// Draw disabled..
				FillHatchedBackground( g, bounds );
			}
		}

		void IListItemPainter.DrawItem( System.Drawing.Graphics g, Rectangle bounds, int index, bool selected )
		{
			if( -1 == index )
				return;

		    OwnerDrawListBox lb = hostedControl as OwnerDrawListBox;
			if( null == lb )
				return;

			using( Brush brush = new SolidBrush( selected ? SystemColors.Highlight : lb.BackColor ) )
				g.FillRectangle( brush, bounds.Left, bounds.Top, bounds.Width, bounds.Height );

			if( index > 0 )
			{
				// Measures the widest label text so every row reserves the same right-hand column
				// for its "n px" text.
				SizeF sz = g.MeasureString( (BoxOffset).ToString() + " px  -", SystemInformation.MenuFont );
				int iTextX = (int)sz.Width;

				int width = index;
				// Box height is 14 minus half the frame pen width, e.g. 14 for the default width
				// of 1.
				Rectangle markerBounds = new Rectangle( bounds.Left + 4, bounds.Top + 2, bounds.Width - BoxOffset - iTextX - 4, MaxBoxHeight - _MarkerSize / 2 );
				using( Pen pen = new Pen( _MarkerBorderColor, (float)_MarkerSize ) )
				{
					g.FillRectangle( new SolidBrush( _MarkerPressedColor ), markerBounds );
					g.DrawRectangle( pen, markerBounds );
				}

				using( Pen pen = new Pen( _MarkerColor, width ) )
				{
					// Same shape as the face lines, but pushed out by (_MarkerSize + 1) / 2 to
					// clear the thicker frame. For width 2 and frame 1, the line runs at Bottom +
					// 2.
					g.DrawLine( pen, markerBounds.Left + width, markerBounds.Bottom + width / 2 + ( _MarkerSize + 1 ) / 2, markerBounds.Right + width + ( _MarkerSize - 1 ) / 2, markerBounds.Bottom + width / 2 + ( _MarkerSize + 1 ) / 2 );
					g.DrawLine( pen, markerBounds.Right + width / 2 + ( 1 + _MarkerSize ) / 2, markerBounds.Top + width, markerBounds.Right + width / 2 + ( 1 + _MarkerSize ) / 2, markerBounds.Bottom + width + ( _MarkerSize + 1 ) / 2 + ( width > 1 ? 0 : -1 ) );
				}

				// The label starts inside the reserved column, 4 px right of its left edge.
				g.DrawString( width.ToString() + " px", SystemInformation.MenuFont, SystemBrushes.ControlText, new Point( bounds.Right - iTextX + 4, bounds.Top + _MarkerSize ) );
			}
			else
			{
				// Row 0 means no border, so it shows text instead of a sample.
				String s = ResourceLoader.GetString( "DropDownList_NoneListItem" );
				g.DrawString( s, SystemInformation.MenuFont, SystemBrushes.ControlText, new Point( bounds.Left + 2, bounds.Top ) );
			}
		}

		/// <summary>
		/// Max maps "no selection" (-1) to 0, so the face falls back to the "none" width.
		/// </summary>
		void IListItemPainter.Picked()
		{
		    OwnerDrawListBox lb = hostedControl as OwnerDrawListBox;
			if( null != lb )
				SelectedIndex =Math.Max( 0, lb.SelectedIndex );
		}

		#region Fields

		/// <summary>
		/// Holds both the chosen row and the border width in pixels, since the two are equal.
		/// </summary>
		public int SelectedIndex = 0; // pixels
		/// <summary>
		/// Frame pen width for list rows, set through BorderWidth.
		/// </summary>
		private int _MarkerSize = 1; // pixels
		private Color _MarkerBorderColor = Color.Black;
		private Color _MarkerColor = Color.DarkGray;
		private Color _MarkerPressedColor = Color.White;

		#endregion
	}

	#endregion
}
