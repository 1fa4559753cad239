/*
 * A popup grid of 23-pixel page cells with a 20-pixel status strip below them. Mouse events feed
 * GetPosition, which stores the row under the pointer in m_item_across and the column in
 * m_item_down, or -1 when there is none. It returns Grid, Cancel or Mouse into m_Hover, which
 * OnPaint reads. While the left button is held, moving past the right or bottom edge adds one
 * column or row per event, up to limits set in ShowPopup. Releasing over the grid hides the popup
 * and runs the tool through the parent toolbar's DoTool, and SelectedRows and SelectedColumns
 * report the chosen counts.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;

using DataDynamics.ActiveReports.Toolbar;

#endregion

namespace DataDynamics.ActiveReports.Viewer
{
	using Image = System.Drawing.Image;

	#region class MultiPagePopup

	internal class MultiPagePopup : ToolPopupForm
	{
		#region fields and constructor
		/// <summary>
		/// The last result of GetPosition, which is Grid, Cancel or Mouse; OnPaint chooses the
		/// status text from it.
		/// </summary>
		ViewerSide m_Hover;
		private FlatToolButton m_Tool;
		/// <summary>
		/// The tool button's rectangle in this form's client coordinates; pointer moves and
		/// releases inside it are ignored.
		/// </summary>
		private Rectangle m_ParentTrackRect;

		/// <summary>
		/// Grid size in cells: m_icons_across columns and m_icons_down rows.
		/// </summary>
		private int m_icons_across = 3;
		private int m_icons_down = 2;
		/// <summary>
		/// Static, so the page image is loaded once and shared by every popup.
		/// </summary>
		private static Image m_icon;

		/// <summary>
		/// The selected cell: m_item_across holds the row index and m_item_down the column index,
		/// each -1 when GetPosition finds none.
		/// </summary>
		private int m_item_across = 1;
		private int m_item_down = 2;
		private Control m_Parent;

		private Color m_shadow;
		/// <summary>
		/// The largest column and row counts, fixed in ShowPopup from the constraint sizes.
		/// </summary>
		private int m_max_across;
		private int m_max_down;

		/// <summary>
		/// Becomes true once a move arrives with the left button down, and stays true until a
		/// closing path clears it. While true, GetPosition works in drag mode.
		/// </summary>
		private bool click;

		public MultiPagePopup()
		{
			this.SetStyle(
				ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer,
				true);

			if(m_icon == null)
			{
				m_icon = Images.MultiPageViewPage;
			}

			// The control colour moved 86 percent toward white; a channel of 240 becomes 240 + 15
			// * 86 / 100 = 252.
			m_shadow = Lighten(SystemColors.Control, 86);
			click = false;
		}

		#endregion

		#region Key Tracking Functions

		/// <summary>
		/// Pixel limits for the grid, changed through PopupWidth and PopupHeight. ShowPopup reads
		/// them, so they must be set before it is called.
		/// </summary>
		private int m_constraint_across = 300;
		private int m_constraint_down = 200;
		/// <summary>
		/// Opens the grid below the tool button; the largest grid fits the page view's size.
		/// </summary>
		public override void ShowPopup(Control parent, FlatToolButton tool, Rectangle toolButton, Point pt)
		{
			m_Parent = parent;
			m_Tool = tool;
			ResetGrid();
			// Limits are counted in 23-pixel cells and never fall below the starting grid: 300 /
			// 23 gives 13 columns and 200 / 23 gives 8 rows.
			m_max_across = Math.Max(m_icons_across, m_constraint_across / 23);
			m_max_down = Math.Max(m_icons_down, m_constraint_down / 23);
			click = false;
			m_Hover = ViewerSide.Mouse;
			// The starting size is 3 × 23 + 4 = 73 wide, for a 2-pixel margin on each side, and 2
			// × 23 + 24 = 70 tall, for the margins plus the status strip.
			Size = new Size(m_icons_across * 23 + 4, m_icons_down * 23 + 24);
			Location = parent.PointToScreen(pt);
			Show();
			// Computed after Show, so the conversion uses the form's new screen position.
			m_ParentTrackRect = RectangleToClient(parent.RectangleToScreen(toolButton));
			Capture = true;
		}

		public void ResetGrid()
		{
			// Rows 0 to 2 and columns 0 to 1 count as selected, so the first paint highlights the
			// first two columns of every row.
			m_item_across = 2;
			m_item_down = 1;
			m_icons_across = 3;
			m_icons_down = 2;
		}
		public int PopupWidth
		{
			set
			{
				m_constraint_across = value;
			}
		}

		public int PopupHeight
		{
			set
			{
				m_constraint_down = value;
			}
		}

		public int SelectedRows
		{
			get
			{
				// The row index plus one, so it is 0 when no row was found.
				return m_item_across + 1;
			}
		}

		public int SelectedColumns
		{
			get
			{
				return m_item_down + 1;
			}
		}

		#endregion

		private Color Lighten(Color color, int value)
		{
			if(value > 100)
			{
				value = 100;
			}

			int red = color.R;
			int green = color.G;
			int blue = color.B;

			red += (255 - red) * value / 100;
			green += (255 - green) * value / 100;
			blue += (255 - blue) * value / 100;

			return Color.FromArgb(red, green, blue);
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint (pe);
			
			Brush b = new SolidBrush(m_shadow);
			if(b!=null)
			{
				pe.Graphics.FillRectangle(b, ClientRectangle);
				b.Dispose();
			}
			// The top edge starts at the tool button's width, leaving the part under the button
			// open; the other three lines close the frame.
			pe.Graphics.DrawLine(SystemPens.Highlight, ClientRectangle.X + m_Tool.Size.Width - 1, ClientRectangle.Y, ClientRectangle.Right, ClientRectangle.Y);
			
			pe.Graphics.DrawLine(SystemPens.Highlight, ClientRectangle.X, ClientRectangle.Y, ClientRectangle.X, ClientRectangle.Bottom - 1);
			pe.Graphics.DrawLine(SystemPens.Highlight, ClientRectangle.Right - 1, ClientRectangle.Y , ClientRectangle.Right - 1, ClientRectangle.Bottom - 1);
			pe.Graphics.DrawLine(SystemPens.Highlight, ClientRectangle.X, ClientRectangle.Bottom - 1, ClientRectangle.Right - 1 , ClientRectangle.Bottom - 1);
			
			Rectangle client_rect = ClientRectangle;
			// Cells start 2 pixels in from the frame.
			client_rect.Inflate(-2, -2);
			
			Rectangle rout;
			Rectangle rin;

			for (int col = 0; col < m_icons_across; col++ )
			{
				rout = client_rect;
				rout.Height = 23;
				rout.Width = 23;
				rout.Offset(col * 23, 0);

				for (int row = 0; row < m_icons_down; row++)
				{
					rin = rout;
					// Each cell is drawn 21 pixels square inside its 23-pixel slot, with the icon
					// 3 pixels further in; column 1, row 0 draws its icon at (29, 6).
					rin.Inflate(-1, -1);

					// A cell is highlighted when its row is at most m_item_across and its column
					// at most m_item_down, so the highlight always grows from the top-left cell.
					if (row <= m_item_across && col <= m_item_down)
					{
						pe.Graphics.FillRectangle(SystemBrushes.Highlight, rin);
					}
					else
					{
						pe.Graphics.FillRectangle(SystemBrushes.Window, rin);
					}

					ControlPaint.DrawBorder(pe.Graphics, rin, SystemColors.Highlight, ButtonBorderStyle.Solid);
					rin.Inflate(-3, -3);
					pe.Graphics.DrawImage(m_icon, rin.Location);

					rout.Offset(0, 23);
				}
			}

			// The top of the status text box lands 19 pixels above the form's bottom edge, for
			// example at y 51 on a 70-pixel form.
			rout = client_rect;
			rout.Y = rout.Bottom - 20;
			rout.Inflate(-2, -2);
			rout.Offset(0, 1);


			StringFormat format = (StringFormat)(StringFormat.GenericDefault.Clone());
			format.Alignment = StringAlignment.Center;

			// Over the grid the text reads rows by columns, for example "2 x 3 Pages". Otherwise
			// Cancel is drawn: outside Grid at least one index is -1, so the below-1 test holds
			// while dragging too.
			if (m_Hover == ViewerSide.Grid)
			{
				System.Text.StringBuilder str = new System.Text.StringBuilder();
				if (str != null)
				{
					str.AppendFormat(Localization.LocalizedStrings.GetStringOrDefault("MultPagePopupPageStatus", "{0} x {1} Pages"), (m_item_across + 1), (m_item_down + 1));
					pe.Graphics.DrawString(str.ToString(), SystemInformation.MenuFont, SystemBrushes.ControlText, rout, format);
				}
			}
			else if(!click || (click && (m_item_across<1 || m_item_down<1)))
			{
				pe.Graphics.DrawString(Localization.LocalizedStrings.GetStringOrDefault("Cancel", "Cancel"), SystemInformation.MenuFont, SystemBrushes.ControlText, rout, format);
			}

			format.Dispose();
		}

		/// <summary>
		/// Resets the selection to -1 and then fills it from pt. When mouseDown is true, it may
		/// also grow the grid and resize the form.
		/// </summary>
		private ViewerSide GetPosition(Point pt, Rectangle client, bool mouseDown)
		{
			m_item_down = -1;
			m_item_across = -1;
			Rectangle rout = client;
			rout.Inflate(-2, -2);

			Rectangle rin = rout;
			rin.Y = rin.Bottom - 20;
			rin.Inflate(-2, -2);

			// Without the button held, the status strip acts as a cancel area and both indices
			// stay -1.
			if (mouseDown == false && rin.Contains(pt) == true)
			{
				return ViewerSide.Cancel;
			}

			rin = rout;
			rin.Height -= 20;
			// Dragging past the cell area adds at most one column and one row per call, up to
			// m_max_across and m_max_down, and the form grows by 23 pixels in each direction to
			// match.
			if(mouseDown == true) 
			{
				if (pt.X > rin.Right || pt.Y > rin.Bottom)
				{
					if (pt.X >= rin.Right && m_icons_across < m_max_across)
					{
						rout.Width += 23;
						client.Width +=23;
						m_icons_across++;
					}

					if (pt.Y >= rin.Bottom && m_icons_down < m_max_down)
					{
						rout.Height += 23;
						client.Height += 23;
						m_icons_down++;
					}

					Size = client.Size;
				}
			}

			
			rin = rout;
			rin.Width = 23;
			rin.Height = 23;
			
			// Rows are matched on Y with inclusive edges. A Y on a shared edge, such as 25,
			// matches the upper row because the loop breaks first.
			for (int row = 0; row < m_icons_down; row++)
			{
				if (pt.Y >= rin.Top && pt.Y <= rin.Bottom)
				{
					m_item_across = row;
					break;
				}
				rin.Offset(0, 23);
			}

			if (mouseDown == true)
			{
				// While dragging, a pointer within 22 pixels of the bottom selects the last row.
				if (pt.Y >= ClientRectangle.Bottom - 20 - 2)
				{
					m_item_across = m_icons_down - 1;
				}
			}

			
			// rin keeps the first column's X after the row search, so columns are matched on X
			// alone.
			for (int col = 0; col < m_icons_across; col++)
			{
				if (pt.X >= rin.Left && pt.X <= rin.Right)
				{
					m_item_down = col;
					break;
				}
				rin.Offset(23, 0);
			}

			if (mouseDown == true)
			{
				// While dragging, a pointer within 2 pixels of the right edge, or beyond it,
				// selects the last column.
				if (pt.X >= ClientRectangle.Right - 2)
				{
					m_item_down = m_icons_across - 1;
				}
			}

			// Example on the 73×70 form without dragging: pt (30, 10) lies in row 0 (Y 2 to 25)
			// and column 1 (X 25 to 48). The result is Grid and the status reads "1 x 2 Pages".
			if (m_item_across != -1 && m_item_down != -1)
			{
				return ViewerSide.Grid;
			}
			else if (mouseDown == true)
			{
				// While dragging, a pointer outside the cells in either direction returns Cancel,
				// so releasing there runs no tool.
				if (m_item_across == -1 || m_item_down == -1)
				{
					return ViewerSide.Cancel;
				}
				else if (m_item_across != -1 || m_item_down != -1)
				{
					return ViewerSide.Grid;
				}
			}

			// Without dragging, a pointer off the cells returns Mouse.
			return ViewerSide.Mouse;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// ignore movments over the deactivate area.
			if (m_ParentTrackRect.Contains(e.X, e.Y) == true)
			{
				return;
			}


			if (click == false)
			{
				// Only a move with the left button down turns drag mode on.
				click = (e.Button == MouseButtons.Left);
			}

			Point pt = new Point(e.X, e.Y);
			m_Hover = GetPosition(pt, ClientRectangle, click);
			Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			switch (e.Button)
			{
				case MouseButtons.Left:
					// A left press outside the form closes it without running the tool; the
					// capture set in ShowPopup is what sends such presses here.
					if (!ClientRectangle.Contains(e.X, e.Y))
					{
						Capture = false;
						Hide();
						m_Tool.Highlighted = false;

						click=false;
						((Toolbar.Toolbar)m_Parent).ActiveTool = null;
						m_Tool.Pressed = false;

						m_Parent.Invalidate();
						return;
					}
					Point pt = new Point(e.X, e.Y);
					m_Hover = GetPosition(pt, ClientRectangle, click);
					Invalidate();
					break;

				// A right press always closes the popup without running the tool.
				case MouseButtons.Right:
					Capture = false;
					m_Tool.Highlighted = false;

					Hide();
					click = false;
					((Toolbar.Toolbar)m_Parent).ActiveTool = null;
					m_Tool.Pressed = false;

					m_Parent.Invalidate();

					break;
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			switch (e.Button)
			{
				case MouseButtons.Left:
					// ignore movments over the deactivate area. A release outside the popup is taken
					// where the pointer is: the release of the press that opened the popup comes in
					// the toolbar's coordinates (Mono hands the capture over with the button down).
					Point pt = ClientRectangle.Contains(e.X, e.Y) ? new Point(e.X, e.Y) : PointToClient(MousePosition);
					if (m_ParentTrackRect.Contains(pt) == true)
					{
						return;
					}


					m_Hover = GetPosition(pt, ClientRectangle, click);
					Capture = false;
					Hide();
					m_Tool.Highlighted = false;

					// DoTool runs while m_item_across and m_item_down still hold the released
					// cell, so SelectedRows and SelectedColumns describe it during that call.
					if(m_Hover == ViewerSide.Grid)
						((Toolbar.Toolbar)m_Parent).DoTool(m_Tool);

					click=false;
					((Toolbar.Toolbar)m_Parent).ActiveTool = null;
					m_Tool.Pressed = false;

					m_Parent.Invalidate();

					break;
			}
		}

		/// <summary>
		/// Follows the same closing steps as a cancelled press: release capture, hide, unhighlight
		/// and unpress the tool, clear drag mode and repaint the toolbar. m_Parent must be a
		/// Toolbar.Toolbar.
		/// </summary>
		protected override void OnDeactivate(EventArgs e)
		{
			if(Capture == true)
			{
				Capture = false;
			}
			Capture = false;
			Hide();
			m_Tool.Highlighted = false;
				
			click=false;
			((Toolbar.Toolbar)m_Parent).ActiveTool = null;
			m_Tool.Pressed = false;

			m_Parent.Invalidate();
		}
	}

	#endregion	
}
