/*
 * Shows a toolbar button painted with the selected hatch style and, through its hosted owner-drawn
 * list, lets the user pick from the HatchStyle values. createHostedControl builds the list,
 * DrawItem paints each row as a swatch with the style's name, and Picked reads the list's selected
 * index back into selectedHatchStyle. The button face and the swatches use the same fore and back
 * colors, so setting them changes both.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	/// <summary>
	/// Toolbar button that picks a hatch style from a drop-down list.
	/// </summary>
	internal class HatchStylePicker : HostedToolBarButton, IItemPainter, IListItemPainter
	{
		private const int BORDER_WIDTH		= 2;

		/// <summary>
		/// Starts at HatchStyle.Min and changes through Picked or by direct assignment, since the
		/// field is public.
		/// </summary>
		public HatchStyle selectedHatchStyle	= HatchStyle.Min;
		private Color	backHatchColor	= Color.Transparent;
		private Color	foreHatchColor	= Color.Black;

		/// <summary>
		/// Write-only; read by the button face and by every list swatch.
		/// </summary>
		public Color BackHatchColor
		{
			set { backHatchColor = value; }
		}

		public Color ForeHatchColor
		{
			set { foreHatchColor = value; }
		}

		#region IItemPainter Members

		protected override System.Windows.Forms.Control createHostedControl()
		{
            OwnerDrawListBox dd = new OwnerDrawListBox(this);
            dd.Size = new Size(10, 180);
            dd.Visible = false;
            dd.BorderStyle		= BorderStyle.None;
            dd.DrawMode			= DrawMode.OwnerDrawFixed;
            // Rows are one pixel taller than the menu font, with a floor of 4, so a 13-pixel font
            // gives 14-pixel rows.
            dd.ItemHeight		= Math.Max(4, SystemInformation.MenuFont.Height) + 1;
            dd.Entries.Clear();
            // The entries are read back as NamedValue items, whose Name is drawn and whose Value
            // is cast to HatchStyle.
            dd.Entries.AddRange(EditorHelpers.GetEnumValues(typeof(HatchStyle)));
            return dd;
		}

		/// <summary>
		/// Paints the button face with the selected hatch style.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="bounds"></param>
		/// <param name="enabled"></param>
		/// <param name="pressed"></param>
		/// <param name="hot"></param>
		void IItemPainter.Draw(System.Drawing.Graphics g, Rectangle bounds, bool enabled, bool pressed, bool hot)
		{
            if(Parent == null)
                return;

            // match up with hatch style popup...
            bounds.Inflate(-3, -3);

            // Bounds were shrunk by 3 on each side to match the popup swatch; the disabled overlay
            // grows them back by 3 to cover the whole button.
            using(Brush brush = new System.Drawing.Drawing2D.HatchBrush(selectedHatchStyle, foreHatchColor, backHatchColor))
            {
                g.FillRectangle(brush, bounds);
                g.DrawRectangle(SystemPens.ControlText, bounds);
            }

            // show disabled...
            if(!enabled)
                FillHatchedBackground(g, Rectangle.Inflate(bounds, 3, 3));
		}

		#endregion

		#region IListItemPainter Members

		/// <summary>
		/// Paints one hatch style entry of the drop-down list.
		/// </summary>
		/// <param name="g"></param>
        /// <param name="bounds"></param>
        /// <param name="index"></param>
        /// <param name="selected"></param>
        void IListItemPainter.DrawItem(System.Drawing.Graphics g, Rectangle bounds, int index, bool selected)
        {
            // get the parent...
            OwnerDrawListBox style	= hostedControl as OwnerDrawListBox;
            if(style == null) return;

            // background
            if(index != -1)
            {
                // Selected rows get the system highlight behind the swatch and text; other rows
                // use the list's back color.
                using(Brush background = new SolidBrush(selected 
                                                        ? SystemColors.Highlight 
                                                        : style.BackColor))
                {
                    g.FillRectangle(background, bounds.Left, bounds.Top, bounds.Width, bounds.Height);
                }

                // box...
                NamedValue item		= (NamedValue)style.Entries[index];
                using(Brush brush		= new System.Drawing.Drawing2D.HatchBrush((HatchStyle)item.Value, foreHatchColor, backHatchColor))
                {
                    // The swatch is a square as tall as the row, inset by 1: a row at (0, 20)
                    // sized 150x16 gives a 14x14 swatch at (1, 21), and the name starts at x = 0 +
                    // 16 + 2 = 18.
                    Rectangle r	= bounds;
                    r.Width	= r.Height;
                    r.Inflate(-1, -1);
                    g.FillRectangle(brush, r);
                }

                // font...
                g.DrawString(item.Name, SystemInformation.MenuFont, SystemBrushes.ControlText, new Point(bounds.Left + bounds.Height + 2, bounds.Top));
            }
        }

		/// <summary>
		/// Takes over the hatch style picked in the list.
		/// </summary>
		void IListItemPainter.Picked()
        {
            // get the parent...
            OwnerDrawListBox style	= hostedControl as OwnerDrawListBox;
            if(style == null) return;
			// With nothing selected the index is -1, so GetHatchStyle returns Cross.
			selectedHatchStyle				= GetHatchStyle(style.SelectedIndex);
        }

		#endregion

		private HatchStyle GetHatchStyle(int index)
		{
			OwnerDrawListBox style		= hostedControl as OwnerDrawListBox;
			// Falls back to Cross when no list is hosted or the index is negative.
			if(style == null || index < 0 || index > style.Entries.Count)
				return HatchStyle.Cross;

			NamedValue item		= (NamedValue)style.Entries[index];
		    return (HatchStyle)item.Value;
		}
	}
}
