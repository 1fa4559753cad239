/*
 * An owner-drawn list box whose items are Color values, each row showing a bordered color swatch
 * followed by the color's name. Row height tracks the font and is recomputed at construction and
 * on every font change. ColorValues clears and refills the whole list at once, while ColorItems
 * exposes the items themselves.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	internal class ColorListBox : ListBox
	{
		#region Constants

		const int ColorMargin = 2;
		const int ColorWidth = 24;

		#endregion

		#region Constructors

		public ColorListBox()
		{
			this.DrawMode = DrawMode.OwnerDrawFixed;
			setupFont();
		}

		private void setupFont()
		{
			// Adds the swatch margin to the font height, e.g. a 13px font gives 15px rows.
			this.ItemHeight = this.Font.Height + ColorMargin;
		}

		#endregion

		#region Overrides

		protected override void OnPaint(PaintEventArgs pe) {
			base.OnPaint (pe);
		}
 
		protected override void OnDrawItem(DrawItemEventArgs e) {
			bool selected = (e.State & DrawItemState.Selected) > 0;
            // Index is -1 when there is no item to draw, so nothing is painted.
            if(e.Index != -1) 
			{
                DrawColorItem(e.Graphics, e.Bounds, e.Index, selected);
			}
		}

		protected override void OnFontChanged(System.EventArgs e) 
		{
			base.OnFontChanged (e);
			setupFont();
		}

		#endregion

		#region Properties

		public ObjectCollection ColorItems
        {
			get { return this.Items; }
		}

		public object[] ColorValues
		{
			get { return null; }
			set
			{
				this.ColorItems.Clear();
				// Assigning null leaves the list empty.
				if (value != null)
					this.ColorItems.AddRange(value);
			}
		}

		#endregion

		#region Private Methods

		protected void DrawColorItem(System.Drawing.Graphics g, Rectangle bounds, int index, bool selected) 
		{
			if (index >= 0 && index < this.ColorItems.Count) 
			{
				if (selected) 
				{
					g.FillRectangle(SystemBrushes.Highlight, bounds.Left, bounds.Top, bounds.Width, bounds.Height);
				}
				else
				{
					g.FillRectangle(SystemBrushes.Window, bounds.Left, bounds.Top, bounds.Width, bounds.Height);
				}

				// Every item must be a Color; any other type makes this cast throw.
				Color color = (Color)this.ColorItems[index];

				using(Brush brush = new SolidBrush(color))
				{
					// The fill sits one pixel inside the outline drawn next, e.g. a 15px row gives
					// a 9px-high fill inside a 10px-high border.
					g.FillRectangle(brush, 
						bounds.Left + ColorMargin + 1, 
						bounds.Top + ColorMargin + 1, 
						ColorWidth - 6, 
						bounds.Height - 2*ColorMargin - 2);
				}

				g.DrawRectangle(Pens.Black,
					new Rectangle(bounds.Left+ColorMargin, 
								  bounds.Top+ColorMargin, 
								  ColorWidth - 5,
								  bounds.Height-2*ColorMargin-1));

				// The text starts 28px from the left edge, past the 24px swatch area, and uses the
				// system menu font rather than the control's Font.
				g.DrawString(color.Name, 
							 SystemInformation.MenuFont,
							 SystemBrushes.ControlText,
							 new Point(bounds.Left + ColorWidth + 4, bounds.Top));
			}
        }

		#endregion
	}
}
