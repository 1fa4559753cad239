/*
 * Shows a list of group names as staggered, connected boxes and lets the user drag one box to a
 * new position with the left mouse button. OnMouseDown picks the box and opens a borderless popup
 * copy of it. OnMouseMove moves that copy with the pointer, scrolls the panel and works out the
 * drop row. OnMouseUp moves the item in the list and lays the boxes out again. GetGroupOrder then
 * maps the new order back to the indexes of the names given to SetGroups. ReOrderDialog hosts the
 * panel, while GroupItem does the measuring and drawing used by both the panel and the popup.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Security.Permissions;
using Microsoft.Win32;



using Resources;

namespace DataDynamics.ActiveReports.Design
{
	using Localizer = global::Resources.Localizer;
	internal partial class GroupReorderPanel : ScrollableControl
	{
		/// <summary>
		/// The names as given to SetGroups, kept in their original order so GetGroupOrder can map
		/// items back to them.
		/// </summary>
		private string[] groupNames;
		private int dragSourceIndex;

		///<summary>
		///Required designer variable.
		///</summary>
		private System.ComponentModel.Container components = null;

		private ArrayList items = new ArrayList();
		private readonly int horizontalSpacing = 12;
		private readonly int verticalSpacing = 8;
		private readonly int margin = 8;
		private int contentWidth = 0;

		/// <summary>
		/// Row the dragged box would land in; -1 means no drag is active, as does -1 in
		/// highlightIndex.
		/// </summary>
		private int dropIndex = -1;
		private int highlightIndex = -1;
		private bool isDragging = false;
		private ReorderDialog dragPopup = null;
		private GroupItem dragItem = null;
		private Point mouseDownPoint = Point.Empty;
		private bool needsScroll = false;
		/// <summary>
		/// Stays at int.MinValue until LayoutItems first runs, then holds the height of the tallest
		/// box.
		/// </summary>
		private int itemHeight = int.MinValue;
		/// <summary>
		/// The pointer position in screen coordinates at the press; the popup position and the drop
		/// row are both computed from the pointer's offset to this point.
		/// </summary>
		private Point dragStartScreen = Point.Empty;
		private Point lastMousePoint = Point.Empty;
		private Point dragOffset = Point.Empty;
		private Rectangle dragItemBounds = Rectangle.Empty;
		private Rectangle popupStartBounds = Rectangle.Empty;

		public GroupReorderPanel()
		{
			// These styles together make the control do all its own painting through an off-screen
			// buffer, which avoids flicker when it repaints on every mouse move during a drag.
			this.SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			this.SetStyle( ControlStyles.DoubleBuffer, true ); 
			this.SetStyle( ControlStyles.UserPaint, true );
			InitializeComponent();



		}


		public void SetGroups(string[] sGroups)
		{
			items.Clear();
			groupNames = sGroups;

			foreach (string s in sGroups)
			{
				AddGroup(s);
			}
		}

		/// <summary>
		/// SetGroups must have run first, or groupNames is null. Example: names {A,B,C} reordered
		/// to B,C,A give {1,2,0}. If two names are equal, the inner loop keeps the last match, so
		/// both positions get the higher index.
		/// </summary>
		public int[] GetGroupOrder()
		{
			int count = groupNames.Length;
			int[] i = new int[count];
			string s;

			for (int k = 0 ; k < count ; ++k)
			{
				s = ((GroupItem) items[k]).GroupName;

				for (int n = 0 ; n < count ; ++n)
				{
					if (s == groupNames[n])
					{
						i[k] = n;
					}
				}
			}

			return i;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScroll = true;
			this.BackColor = SystemColors.ControlDark;
			this.Name = "ReOrderGroupsPanel2";
			this.Size = new System.Drawing.Size(400, 264);
		}
		#endregion

		#region Event handlers
		protected override void OnMouseMove(MouseEventArgs args)
		{
			// When no drag is active, the cursor only signals whether a box is under the pointer.
			if (false == isDragging)
			{
				int i = HitTest(new Point(args.X, args.Y));

				if (-1 == i)
				{
					this.Cursor = Cursors.Default;
				}
				else
				{
					this.Cursor = Cursors.Hand;
				}

				return;
			}

			Point pt = new Point(args.X, args.Y);
			pt = PointToScreen(pt);

			// Work is skipped while the pointer has not moved, because the captured mouse can
			// report repeated moves.
			if (pt.X != lastMousePoint.X || pt.Y != lastMousePoint.Y)
			{
				needsScroll = false;
				Rectangle rect = ClientRectangle;
				Rectangle rectScreen = RectangleToScreen(rect);

				needsScroll = false;

				// The panel scrolls when the pointer passes the right or bottom edge, or passes
				// the left or top edge while already scrolled in that direction.
				if (pt.X > rectScreen.Right || pt.Y > rectScreen.Bottom)
				{
					needsScroll = true;
				}

				if (pt.X < rectScreen.Left)
				{
					if (AutoScrollPosition.X != 0)
					{
						needsScroll = true;
					}
				}

				if (pt.Y < rectScreen.Top)
				{
					if (AutoScrollPosition.Y != 0)
					{
						needsScroll = true;
					}
				}

				if (needsScroll)
				{
					// AutoScrollPosition reads back as negative offsets but is set with positive
					// ones. The new value is therefore the current offset plus how far the pointer
					// is past the right edge and, counting the popup height, past the bottom edge.
					// A pointer left of or above the client area gives a negative overshoot and
					// scrolls back.
					Point ptScroll = new Point(pt.X - rectScreen.Right - AutoScrollPosition.X, pt.Y + dragPopup.Height - rectScreen.Bottom - AutoScrollPosition.Y);
					AutoScrollPosition = ptScroll;
				}

				Rectangle rectTIP = popupStartBounds;
				// Shifting the starting bounds by the pointer's travel keeps the popup at the same
				// offset from the pointer as at the press.
				rectTIP.Offset(pt.X - dragStartScreen.X, pt.Y - dragStartScreen.Y);
				dragPopup.Location = rectTIP.Location;
				lastMousePoint = pt;
				// Gives the middle of the dragged box's original row in client coordinates, moved
				// by the vertical drag distance. Example with itemHeight 20: the box at row 1 has
				// top 36; dragged 30 px down, y = 36+30+10 = 76, and IndexFromY gives (76-8)/28 =
				// 2.
				int y = dragItem.Bounds.Top + AutoScrollPosition.Y;
				y += pt.Y - dragStartScreen.Y + itemHeight / 2;

				int n = IndexFromY(y);

				// Rows above the first or below the last clamp to the ends, so a drop always lands
				// on an existing row.
				if (n < 0)
					n = 0;

				if (n >= items.Count)
					n = items.Count - 1;

				if (dropIndex != n)
				{
					dropIndex = n;
				}

				this.Invalidate();
			}


		}

		protected override void OnMouseUp(MouseEventArgs args)
		{
			if (false == isDragging)
			{
				return;
			}

			dragPopup.Dispose();
			dragPopup.Visible = false;
			isDragging = false;

			// Removing first and then inserting gives the expected result in both directions.
			// Items A,B,C with A dropped at 2 become B,C,A; C dropped at 0 becomes C,A,B.
			if (dropIndex != -1 && dropIndex != dragSourceIndex)
			{
				items.RemoveAt(dragSourceIndex);
				dragItem.Index = dropIndex;
				items.Insert(dropIndex, dragItem);
			}

			highlightIndex = -1;
			dropIndex = -1;
			Capture = false;
			// Bounds follow list position, so the boxes must be laid out again after the move.
			LayoutItems();
		}

		/// <summary>
		/// A press on a box starts dragging it: a floating copy follows the pointer until OnMouseUp
		/// drops it at dropIndex.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs args)
		{
			base.OnMouseDown(args);
			int i = HitTest(new Point(args.X, args.Y));
			if (i == -1 || args.Button != MouseButtons.Left)
			{
				return;
			}
			dragSourceIndex = i;
			dragItem = (GroupItem) items[i];
			dropIndex = highlightIndex = i;
			mouseDownPoint = new Point(args.X, args.Y);
			dragStartScreen = lastMousePoint = PointToScreen(mouseDownPoint);
			Rectangle rect = dragItem.Bounds;
			// Bounds are stored in content coordinates; offsetting them by the non-positive
			// AutoScrollPosition turns them into client coordinates before converting to the
			// screen.
			rect.Offset(AutoScrollPosition);
			popupStartBounds = RectangleToScreen(rect);
			dragPopup = new ReorderDialog(dragItem);
			dragPopup.Bounds = popupStartBounds;
			dragPopup.ShowPopup();
			isDragging = true;
			Capture = true;
			Invalidate();
		}

		/// <summary>
		/// Lays the boxes out as steps: each one horizontalSpacing further right and one row
		/// (itemHeight + verticalSpacing) lower than the one before; the scroll area fits them.
		/// </summary>
		private void LayoutItems()
		{
			using (Graphics g = CreateGraphics())
			{
				itemHeight = 0;
				foreach (GroupItem grp in items)
				{
					itemHeight = System.Math.Max(itemHeight, GroupItem.MeasureItem(grp.GroupName, Font, g).Height);
				}
				contentWidth = 0;
				for (int i = 0 ; i < items.Count ; ++i)
				{
					GroupItem grp = (GroupItem) items[i];
					int width = GroupItem.MeasureItem(grp.GroupName, Font, g).Width;
					// Example with margin 8, spacing 12/8 and itemHeight 20: box 2 sits at x =
					// 8+24 = 32, y = 8+2*28 = 64.
					grp.Bounds = new Rectangle(margin + i * horizontalSpacing, verticalSpacing + i * (itemHeight + verticalSpacing), width, itemHeight);
					contentWidth = System.Math.Max(contentWidth, grp.Bounds.Right + margin);
				}
			}
			AutoScrollMinSize = new Size(contentWidth, verticalSpacing + items.Count * (itemHeight + verticalSpacing));
			Invalidate();
		}

		private void AddGroup(string sGroupName)
		{
			GroupItem grp = new GroupItem();
			// Every addition lays out all boxes again, so SetGroups with n names runs LayoutItems
			// n times.
			grp.Index = items.Count;
			grp.GroupName = sGroupName;
			items.Add(grp);
			LayoutItems();
		}

		/// <summary>
		/// Returns the list index of the first box whose scrolled bounds contain the client point,
		/// or -1. Rows are separated by verticalSpacing, so boxes never overlap.
		/// </summary>
		private int HitTest(Point p)
		{
			int n = items.Count;

			for (int i = 0 ; i < n ; ++i)
			{
				GroupItem grp = (GroupItem) items[i];
				Rectangle rect = grp.Bounds;
				rect.Offset(AutoScrollPosition);

				if (rect.Contains(p))
				{
					return i;
				}
			}

			return -1;
		}

		private int IndexFromY(int yPos)
		{
			// Converts a client y to a content y and divides by the row pitch. Integer division
			// truncates toward zero, so a y slightly above the first row still gives 0.
			return (yPos - verticalSpacing - AutoScrollPosition.Y) / (itemHeight + verticalSpacing);
		}

		private enum ArrowDirection
		{
			Left, Right
		};
		#endregion

		#region Painting
	
		protected override void OnPaint(PaintEventArgs args)
		{
			Graphics g = args.Graphics;
			Rectangle r = args.ClipRectangle;
			SolidBrush WhiteBrush = new SolidBrush(BackColor);
			g.FillRectangle(WhiteBrush, r);
			WhiteBrush.Dispose();

			int n = items.Count;
			int i;
			int x;
			int y;
			GroupItem grp;
			Rectangle rect;
			Point ptStart = Point.Empty;
			Point ptMid = Point.Empty;
			Point ptDest = Point.Empty;
			Point ptOrig = AutoScrollPosition;

					
			for (i = 0 ; i < n ; ++i)
			{
				grp = (GroupItem) items[i];

				rect = grp.Bounds;
				rect.Offset(ptOrig);
				y = (rect.Top + rect.Bottom) / 2;

				Color bgColor;

				if (i == highlightIndex)
				{
					bgColor = Color.FromKnownColor(KnownColor.ControlLightLight);
				}
				else
				{
					bgColor = Color.FromKnownColor(KnownColor.Control);
				}


				DrawGroup(grp.GroupName, g, rect, bgColor);

				if (0 != i)
				{
					Pen linePen = new Pen(Color.FromKnownColor(KnownColor.ControlText));
					y = (rect.Top + rect.Bottom)/2;
					ptStart.X = rect.Left - 1;
					ptStart.Y = y;
					// The connector runs left from the box's middle by half the spacing, then up
					// to one pixel above this row's gap. That point lies inside the bottom edge of
					// the previous box, 6 px right of its left side.
					ptMid.X = rect.Left - horizontalSpacing/2;
					ptMid.Y = y;
					ptDest.X = ptMid.X;
					ptDest.Y = rect.Top - verticalSpacing - 1;
					g.DrawLines(linePen, new Point[] { ptStart, ptMid, ptDest });
					linePen.Dispose();
				}

				if (dropIndex == i)
				{
					Pen linePen = new Pen(Color.Red, 10.0f);
					// The drop row is marked by two red triangles in the gaps on either side of
					// the box, both pointing inward at it.
					Rectangle rectLeft = new Rectangle(rect.Left - horizontalSpacing/2, rect.Top + rect.Height/4, horizontalSpacing/2, rect.Height/2);
					Rectangle rectRight = new Rectangle(rect.Right, rect.Top + rect.Height/4, horizontalSpacing/2, rect.Height/2);
					DrawArrow(g, rectLeft, Color.Red, GroupReorderPanel.ArrowDirection.Right);
					DrawArrow(g, rectRight, Color.Red, GroupReorderPanel.ArrowDirection.Left);
					linePen.Dispose();
				}
			}

			WhiteBrush.Dispose();
		}

		private void DrawArrow(Graphics g, Rectangle bounds, Color color, ArrowDirection dir)
		{
			PointF[] pt;
			PointF start = PointF.Empty;
			PointF next = PointF.Empty;
			PointF dest = PointF.Empty;
			int ymid = bounds.Top + bounds.Height/2;

			SolidBrush brush = new SolidBrush(color);

			// The triangle's tip is at the mid-height of the side named by the direction, and its
			// base lies along the opposite side.
			if (ArrowDirection.Left == dir)
			{
				start = new PointF(bounds.Left, ymid);
				next = new PointF(bounds.Right, bounds.Top);
				dest = new PointF(bounds.Right, bounds.Bottom);
			}
			else if (ArrowDirection.Right == dir)
			{
				start = new PointF(bounds.Right, ymid);
				next = new PointF(bounds.Left, bounds.Top);
				dest = new PointF(bounds.Left, bounds.Bottom);
			}

			pt = new PointF[] {start, next, dest};

			g.FillPolygon(brush, pt);
			brush.Dispose();
		}

		private void DrawGroup(string sText, Graphics g, Rectangle r, Color bgColor)
		{
			GroupItem.DrawItem(sText, g, r, Font, bgColor, false);
		}
		#endregion
	}

	/// <summary>
	/// The dialog that reorders a report's groups: their headers in a GroupReorderPanel, where the
	/// user drags them into the new order, with OK and Cancel.
	/// </summary>
	internal class ReOrderDialog : Form
	{
		private GroupReorderPanel panel = new GroupReorderPanel();

		public ReOrderDialog(string[] groups)
		{
			Dialogs.DialogLayout.Init(this, Localizer.GetString("REORDERGROUPS", "Reorder Groups"), 400, 304);
			panel.SetBounds(8, 8, 384, 256);
			Controls.Add(panel);
			panel.SetGroups(groups);
		}

		/// <summary>
		/// For each new position, the index of its group in the array the dialog was given.
		/// </summary>
		public int[] GetGroupOrder()
		{
			return panel.GetGroupOrder();
		}
	}

	internal class GroupItem
	{
		private const int TextMargin = 4;


		public int Index;
		public string GroupName;
		public Rectangle Bounds;

		public static void DrawItem(string text, Graphics g, Rectangle r, System.Drawing.Font font, Color bgColor, bool noBorder)
		{
			Rectangle rect = r;
			SolidBrush br = new SolidBrush(bgColor); 

			if (false == noBorder)
			{
				ControlPaint.DrawBorder3D(g, rect, Border3DStyle.Raised, Border3DSide.All);
			}

			// The fill is inset by the 3D border size so it does not cover the border; the text is
			// still placed relative to the outer rectangle.
			rect.Inflate(-SystemInformation.Border3DSize.Height, -SystemInformation.Border3DSize.Width);
			g.FillRectangle(br, rect);
			br.Dispose();

			SolidBrush bkgBrush = new SolidBrush(Color.FromKnownColor(KnownColor.ControlText));
			g.DrawString(text, font, bkgBrush, r.Left + TextMargin, r.Top + TextMargin);
			bkgBrush.Dispose();
		}

		public static Size MeasureItem(string sText, Font theFont, Graphics measureGraphics)
		{
			SizeF theSize = MeasureText(sText, theFont, measureGraphics);
			// Example: text measured at 50.3 x 13.2 is rounded up to 51 x 14, and with TextMargin
			// on every side becomes 59 x 22.
			Size t = Size.Ceiling(theSize);
			return new Size(t.Width + TextMargin*2, t.Height + TextMargin*2);
		}

		public static SizeF MeasureText(string sText, Font theFont, Graphics measureGraphics)
		{
			return measureGraphics.MeasureString(sText, theFont);
		}
	}

	internal abstract class PopupBase : Control
	{
		private const int CS_SAVEBITS = 0x0800;
		private const int WS_POPUP = unchecked((int) 0x80000000);
		private const int WS_VISIBLE = 0x10000000;

		public PopupBase()
		{
		}

		protected override CreateParams CreateParams
		{
			get
			{
				// The style is replaced, not combined, so the control becomes a top-level popup
				// window without caption or border, placed in screen coordinates. CS_SAVEBITS asks
				// the system to save the screen image beneath it for restoring when it moves or
				// hides.
				CreateParams cp = base.CreateParams;
				cp.ClassStyle |= CS_SAVEBITS;
				cp.Style = WS_POPUP | WS_VISIBLE;
				return cp;
			}
		}

		public abstract bool ShowPopup();
	}

	internal class ReorderDialog : PopupBase
	{
		///<summary>
		///Required designer variable.
		///</summary>
		private System.ComponentModel.Container components = null;

		public GroupItem Group;

		public ReorderDialog(GroupItem grp)
		{
			InitializeComponent();
			Group = grp;
		}


		public override bool ShowPopup()
		{
			// The first call creates the handle, and the window appears at once because its style
			// includes WS_VISIBLE; later calls only show it again.
			if (!IsHandleCreated)
			{
				CreateControl();
			}
			else
			{
				Show();
			}

			return false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ClientSize = new System.Drawing.Size(232, 72);
			this.Name = Localizer.GetString("REORDERDIALOGTITLE", "MoveWin");
		}
		#endregion

		protected override void OnPaint(PaintEventArgs ePaint)
		{
			// The box is drawn with the area being painted as its bounds, in the normal control
			// colour rather than the highlight.
			GroupItem.DrawItem(Group.GroupName, ePaint.Graphics, ePaint.ClipRectangle, Font, Color.FromKnownColor(KnownColor.Control), false);
		}
	}
}
