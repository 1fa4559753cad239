// The toolbox's own helper types that no part holds, written from their callers in
// GroupListbar, Group, Tool, Button and ScrollButton.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Design.Toolbox
{
	/// <summary>
	/// The tools of a group. Each tool added is bound to the group's list bar, which lays out
	/// again when the collection changes.
	/// </summary>
	[Serializable]
	public class ToolCollection : CollectionBase
	{
		private GroupListbar m_control;

		public ToolCollection(GroupListbar listBar)
		{
			m_control = listBar;
		}

		public Tool this[int index]
		{
			get { return (Tool)List[index]; }
		}

		/// <summary>
		/// The first tool with this text, or null.
		/// </summary>
		public Tool this[string text]
		{
			get
			{
				foreach (Tool tool in List)
				{
					if (tool.Text == text)
						return tool;
				}
				return null;
			}
		}

		public int Add(Tool value)
		{
			return List.Add(value);
		}

		public void Insert(int index, Tool value)
		{
			List.Insert(index, value);
		}

		public void Remove(Tool value)
		{
			List.Remove(value);
		}

		public int IndexOf(Tool value)
		{
			return List.IndexOf(value);
		}

		protected override void OnInsert(int index, object value)
		{
			if (m_control != null)
				((Tool)value).ListControl = m_control;
		}

		protected override void OnInsertComplete(int index, object value)
		{
			Relayout();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			Relayout();
		}

		private void Relayout()
		{
			if (m_control != null)
			{
				m_control.PerformLayout();
				m_control.Invalidate();
			}
		}
	}

	/// <summary>
	/// A mouse press on a group header opens that group.
	/// </summary>
	internal class GroupCapture
	{
		private GroupListbar m_control;

		internal GroupCapture(GroupListbar listBar)
		{
			m_control = listBar;
		}

		internal void HandleGroupMouseDown(Group group)
		{
			if (group.Enabled)
				m_control.HandleGroupSelect(group);
		}
	}

	/// <summary>
	/// A mouse press on a tool of a group that does not reorder clicks it at once, as a release
	/// does in a reordering group: the click is raised and a button toggles its check.
	/// </summary>
	internal class ToolCapture
	{
		private GroupListbar m_control;

		internal ToolCapture(GroupListbar listBar)
		{
			m_control = listBar;
		}

		internal void HandleToolMouseDown(Tool tool)
		{
			m_control.FireToolClick(tool);
			if (tool is Button)
				((Button)tool).Checked = !((Button)tool).Checked;
		}
	}

	/// <summary>
	/// A tool's appearance settings.
	/// </summary>
	[Serializable]
	internal struct ToolAppearance
	{
		internal bool flatLook;
		internal Color highLightColor;
		internal Color pressedColor;
	}

	/// <summary>
	/// Repeats a scroll button's click while the left mouse button is held on it: one click at
	/// the press, then one a timer tick while the pointer stays on the button, until release.
	/// </summary>
	internal class AutoScroller
	{
		private ScrollButton m_button;
		private Rectangle m_area;

		internal AutoScroller(ScrollButton button)
		{
			m_button = button;
			button.ComTimer.Interval = 100;
			button.ComTimer.Tick += new EventHandler(OnTick);
			button.MouseUp += new MouseEventHandler(OnMouseUp);
		}

		internal void OnStartAuctomaticScroll(Rectangle area)
		{
			m_area = area;
			m_button.OnButtonClick();
			m_button.ComTimer.Enabled = true;
		}

		private void OnTick(object sender, EventArgs e)
		{
			if (m_area.Contains(m_button.PointToClient(Control.MousePosition)))
				m_button.OnButtonClick();
		}

		private void OnMouseUp(object sender, MouseEventArgs e)
		{
			m_button.ComTimer.Enabled = false;
			m_button.DeActivate = false;
		}
	}

	/// <summary>
	/// Size and look of the list bar's scroll buttons.
	/// </summary>
	internal static class ScrollButtonPainter
	{
		internal static readonly SizeF ScrollButtonSize = new SizeF(16f, 16f);

		internal static void DrawScrollButton(Graphics graphics, Rectangle rect, ScrollDirection direction, bool pressed)
		{
			System.Windows.Forms.ScrollButton kind = direction == ScrollDirection.Top ? System.Windows.Forms.ScrollButton.Up
				: direction == ScrollDirection.Bottom ? System.Windows.Forms.ScrollButton.Down
				: direction == ScrollDirection.Left ? System.Windows.Forms.ScrollButton.Left : System.Windows.Forms.ScrollButton.Right;
			ControlPaint.DrawScrollButton(graphics, rect, kind, pressed ? ButtonState.Pushed : ButtonState.Normal);
		}
	}

	internal static class RelativePaint
	{
		/// <summary>
		/// A frame of one colour and width a side: top, left, bottom, right.
		/// </summary>
		internal static void BorderPaintUpDown(Graphics graphics, Rectangle rect, Color top, int topWidth, Color left, int leftWidth,
			Color bottom, int bottomWidth, Color right, int rightWidth)
		{
			ControlPaint.DrawBorder(graphics, rect, left, leftWidth, ButtonBorderStyle.Solid, top, topWidth, ButtonBorderStyle.Solid,
				right, rightWidth, ButtonBorderStyle.Solid, bottom, bottomWidth, ButtonBorderStyle.Solid);
		}
	}

	internal static class DrawHelper
	{
		/// <summary>
		/// A group header is drawn as a button face.
		/// </summary>
		internal static void DrawBorder(Graphics graphics, RectangleF rect, ButtonState state)
		{
			ControlPaint.DrawButton(graphics, Rectangle.Round(rect), state);
		}
	}

	/// <summary>
	/// A font in the list bar's binary layout: name, size, style and unit.
	/// </summary>
	internal static class SerializeFont
	{
		internal static void Write(BinaryWriter writer, Font font)
		{
			writer.Write(font.Name);
			writer.Write(font.Size);
			writer.Write((int)font.Style);
			writer.Write((int)font.Unit);
		}

		internal static Font Read(BinaryReader reader)
		{
			return new Font(reader.ReadString(), reader.ReadSingle(), (FontStyle)reader.ReadInt32(), (GraphicsUnit)reader.ReadInt32());
		}
	}
}
