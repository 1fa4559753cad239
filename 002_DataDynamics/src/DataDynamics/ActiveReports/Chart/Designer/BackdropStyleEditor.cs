/*
 * A toolbar button that lets the user pick a BackdropStyle from a drop-down list and shows the
 * current style's localized name on its face. createHostedControl builds an OwnerDrawListBox with
 * this object as its painter, so the list calls back into DrawItem for each row and into Picked
 * when a row is clicked or Enter is pressed. Picked stores the chosen value in _style, which the
 * button's Draw then shows. The start and end colours set from outside only affect the sample
 * swatches made by CreateBrush.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Resources;
using DataDynamics.ActiveReports.Chart.Graphics;


namespace DataDynamics.ActiveReports.Chart.Designer
{
	/// <summary>
	/// The BackdropStyle gadget manager
	/// </summary>
	class BackdropStyleEditor : HostedToolBarButton, IItemPainter, IListItemPainter
	{
        /// <summary>
        /// Current selection shown on the button; replaced only by Picked.
        /// </summary>
        private BackdropStyle _style = BackdropStyle.Transparent;
		/// <summary>
		/// Fill colour for the Solid swatch, and the start colour for the Gradient and Pattern
		/// swatches; set through StartColor.
		/// </summary>
		private Color _backColor = Color.DarkBlue;
		/// <summary>
		/// End colour for the Gradient swatch and line colour for the Pattern hatch; set through
		/// EndColor.
		/// </summary>
		private Color _foreColor = Color.White;


        public Color StartColor
        {
            set { _backColor = value; }
        }


        public Color EndColor
        {
            set { _foreColor = value; }
        }


        public BackdropStyle Style
        {
            get { return _style; }
            set { _style = value; }
        }


		/// <summary>
		/// Passing this to the list makes it call DrawItem and Picked here, so both must read the
		/// same Entries built below.
		/// </summary>
		protected override Control createHostedControl()
		{
			// Create the listbox to host the style list
			OwnerDrawListBox list = new OwnerDrawListBox( this );
			list.Visible = false;
			list.IntegralHeight = false;
			list.DrawMode = DrawMode.OwnerDrawFixed;
			// Two pixels taller than the menu font, so the text drawn at bounds.Top in DrawItem
			// fits inside each row.
			list.ItemHeight = SystemInformation.MenuFont.Height + 2; 

			list.Entries.Clear();
			// Each enum value gets one LocalizedItem entry in declaration order; DrawItem and Item
			// cast item.Item back to BackdropStyle. The list height is then set to count *
			// ItemHeight + 4, so every row is visible without scrolling.
			BackdropStyle[] styles = (BackdropStyle[]) Enum.GetValues(typeof(BackdropStyle));			
			foreach (BackdropStyle color in styles)
			{
				list.Entries.Add(new EditorHelpers.LocalizedItem(color, typeof(BackdropStyle)));
			}

			// Adjust the height to be nice
			list.Size = new Size(10, list.Entries.Count * list.ItemHeight + 4);
			return list;
		}


		#region IItemPainter

		/// <summary>
		/// When enabled, bounds shrink by 1px on every side for the light border, then by another
		/// 1px vertically for the text. When disabled, only the greyed text is drawn, over the full
		/// bounds.
		/// </summary>
		void IItemPainter.Draw(System.Drawing.Graphics g, Rectangle bounds, bool enabled, bool pressed, bool hot)
		{
			// Bail if we don't have a Parent
			if (Parent == null)
				return;

			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Near;
			sf.LineAlignment = StringAlignment.Center;

			// Draw border and text
			string styleName = EditorHelpers.LocalizedItem.GetDisplayText(_style, typeof(BackdropStyle));
			if (enabled)
			{
				bounds.Inflate(-1,-1);
				g.DrawRectangle(SystemPens.ControlLight, bounds);

				bounds.Inflate(0,-1);
				g.DrawString(styleName, Parent.Font, SystemBrushes.ControlText, bounds, sf);
			}
			else
			{
				ControlPaint.DrawStringDisabled(g, styleName, Parent.Font, SystemColors.GrayText, bounds, sf);
			}						
		}
        		
		#endregion

		#region IListItemPainter

		/// <summary>
		/// The swatch is 1.5 times the row height wide, then inset 2px. For a 15px row: width 22,
		/// giving an 18x11 box at (+2,+2). The text then starts at Left + 18 + 4.
		/// </summary>
		void IListItemPainter.DrawItem(System.Drawing.Graphics g, Rectangle bounds, int index, bool selected)
		{
			if (index >= 0)
			{
				OwnerDrawListBox list = hostedControl as OwnerDrawListBox;

				// Draw background and border
				using (Brush brush = new SolidBrush(selected ? SystemColors.Highlight : list.BackColor))
					g.FillRectangle(brush, bounds.Left, bounds.Top, bounds.Width, bounds.Height);
				
				// Get the style
				EditorHelpers.LocalizedItem item = (EditorHelpers.LocalizedItem) list.Entries[index];
				BackdropStyle value = (BackdropStyle) item.Item;
				
				// Draw a sample block
				Rectangle rcItem = bounds;
				rcItem.Width = rcItem.Height * 3 / 2;
				rcItem.Inflate(-2, -2);

				// Picture has no brush from CreateBrush, so it is drawn as a small fixed-size red
				// box overlapped by a blue ellipse inside the swatch frame.
				if (value == BackdropStyle.Picture)
				{
					Rectangle rc = new Rectangle(rcItem.X + 4, rcItem.Y + 1, 10, 7);
					using (Brush brush = new SolidBrush(Color.Red))
						g.FillRectangle(brush, rc);
					g.DrawRectangle(Pens.Black, rc);

					rc.Offset(2, 3);
					rc.Size = new Size(12, 9);
					using (Brush brush = new SolidBrush(Color.Blue))
						g.FillEllipse(brush, rc);
					g.DrawRectangle(SystemPens.ControlText, rcItem);
				}
				else
				{
					// CreateBrush returns null for Transparent and any other style without a case.
					// No swatch or frame is drawn then, only the text, and the using block accepts
					// a null brush.
					using (Brush brush = CreateBrush(rcItem, value))
					{
						if (brush != null)
						{
							g.FillRectangle(brush, rcItem);
							g.DrawRectangle(SystemPens.ControlText, rcItem);
						}
					}
				}
                
				// Draw the text
                g.DrawString(item.ToString(), SystemInformation.MenuFont, SystemBrushes.ControlText, new Point(bounds.Left + rcItem.Width + 4, bounds.Top));
			}
		}

		/// <summary>
		/// Called by OwnerDrawListBox.OnPicked before it closes the host form, so _style is already
		/// updated when the drop-down goes away.
		/// </summary>
		void IListItemPainter.Picked()
		{
			OwnerDrawListBox list = hostedControl as OwnerDrawListBox;
			if (list != null)
				_style = Item(list.SelectedIndex);
		}

		/// <summary>
		/// Falls back to Transparent when there is no list or the index is negative, such as the -1
		/// of SelectedIndex when nothing is selected.
		/// </summary>
		private BackdropStyle Item(int index)
		{
			OwnerDrawListBox list = hostedControl as OwnerDrawListBox;
			if ((list == null) || (index < 0) || (index > list.Entries.Count))
				return BackdropStyle.Transparent;

			EditorHelpers.LocalizedItem item = (EditorHelpers.LocalizedItem) list.Entries[index];
			return (BackdropStyle) item.Item;
		}

		/// <summary>
		/// Create a Brush of the specified type inside of rect
		/// </summary>
		private Brush CreateBrush(Rectangle rect, BackdropStyle fs)
		{
			Brush brush = null;
			switch (fs)
			{
				case BackdropStyle.Solid:
					brush = new SolidBrush(_backColor);
					break;
				case BackdropStyle.Gradient:
					// Horizontal blend from _backColor on the left edge of rect to _foreColor on
					// the right.
					brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, _backColor, _foreColor, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
					break;
				case BackdropStyle.Pattern:
					// SmallGrid lines in _foreColor over a _backColor background.
					brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.SmallGrid, _foreColor, _backColor);
					break;
			}

			return brush;
		}
		
		#endregion
	}

}
