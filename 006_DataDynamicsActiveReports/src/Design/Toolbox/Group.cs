/*
 * Models the groups of a collapsible toolbox list bar. Group holds its tools and header settings,
 * and it measures and paints its header and visible tools; GroupCollection holds groups for a
 * GroupListbar. When a group is inserted into the collection, the collection hands it the list bar
 * reference, and most Group setters then use that reference to relayout or repaint; before that
 * they only store values. EditCaption is the in-place text box a group or tool uses to rename
 * itself, and the two event-args types carry a tool or group to handlers. CalcChilds must run
 * before PaintTools draws anything, and the binary Serialize and Deserialize methods must keep the
 * same field order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DataDynamics.ActiveReports.Design.Toolbox
{
	/// <summary>
	/// In-place caption editor. It targets one group or one tool at a time, and it writes its text
	/// back when Enter is pressed, when it loses focus, or when the user clicks outside it.
	/// </summary>
	internal class EditCaption : System.Windows.Forms.TextBox
	{
		/// <summary>
		/// SetTool and SetGroup each clear the other field, so at most one of these is non-null.
		/// </summary>
		private Group m_group;
		private Tool m_tool;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Starts hidden and parented to the list bar; Edit later positions and shows it over the
		/// caption being renamed.
		/// </summary>
		public EditCaption(Control controlParent)
		{
			InitializeComponent();
			Visible = false;
			this.Parent = controlParent;
		}

		internal void SetTool(Tool tool)
		{
			m_tool = tool;
			m_group = null;
		}

		internal void SetGroup(Group group)
		{
			m_group = group;
			m_tool = null;
		}

		#region Disposable member
		/// <summary>
		///  Clean up any resources being used.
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
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.AutoSize = false;
			this.BorderStyle = BorderStyle.FixedSingle;
			this.Multiline = true;
		}
		#endregion

		/// <summary>
		/// The new text is written back only if it differs. Hide or Parent.Focus in the Enter and
		/// click paths can also raise this handler, and the check makes that second commit do
		/// nothing.
		/// </summary>
		protected override void OnLostFocus(System.EventArgs e)
		{
			Capture = false;
			Hide();
			this.Parent.Focus();

			if (m_group != null)
			{
				if (Text != m_group.Text)
					m_group.Text = Text;
			}
			else if (m_tool != null)
			{
				if (Text != m_tool.Text)
					m_tool.Text = Text;
			}
		}

		/// <summary>
		/// Only Enter is handled, so Escape leaves the editor open. Because base.OnKeyDown is not
		/// called, KeyDown subscribers get no event.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
			case Keys.Enter:
				Capture = false;
				Hide();
				this.Parent.Focus();

				if (m_group != null)
				{
					if (Text != m_group.Text)
						m_group.Text = Text;
				}
				else if (m_tool != null)
				{
					if (Text != m_tool.Text)
						m_tool.Text = Text;
				}
				break;
			}
		}

		/// <summary>
		/// Retakes mouse capture when the pointer leaves, so a click elsewhere on screen still
		/// reaches OnMouseDown and closes the editor.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			if (Visible && !Capture)
			{
				Capture = true;
			}
		}

		/// <summary>
		/// While the editor holds capture, clicks anywhere arrive here in client coordinates. For a
		/// 100x20 editor, a click at (150, 5) falls outside ClientRectangle and commits the text; a
		/// click at (50, 5) is ordinary editing.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (!ClientRectangle.Contains(e.X, e.Y))
			{
				Capture = false;
				Hide();
				this.Parent.Focus();

				if (m_group != null)
				{
					if (Text != m_group.Text)
						m_group.Text = Text;
				}
				else if (m_tool != null)
				{
					if (Text != m_tool.Text)
						m_tool.Text = Text;
				}
			}
		}

		/// <summary>
		/// Covers the target with its rounded bounds: the whole header for a group, only TextBounds
		/// for a tool. It copies the target's text and font, then shows, focuses and captures. With
		/// no target set, it opens at its current bounds with its current text.
		/// </summary>
		internal void Edit()
		{
			Rectangle rc;

			if (m_group != null)
			{
				rc = Rectangle.Round(m_group.Bounds);

				this.Bounds = rc;
				this.Text = m_group.Text;
				this.Font = m_group.Font;
			}			
			else if (m_tool != null)
			{
				rc = Rectangle.Round(m_tool.TextBounds);

				this.Bounds = rc;
				this.Text = m_tool.Text;
				this.Font = m_tool.Font;
			}

			Show();
			Focus();

			Capture = true;
		}
	}

	public class ToolClickEventArgs : System.EventArgs
	{
		private Tool m_tool;

		/// <summary>
		/// Leaves Tool null; handlers must allow for that.
		/// </summary>
		public ToolClickEventArgs()
			: base()
		{
		}
		
		public Tool Tool
		{
			get
			{
				return m_tool;
			}
		}

		public ToolClickEventArgs(Tool tool)
			: base()
		{
			m_tool = tool;
		}
	}

	public class GroupChangedEventArgs : System.EventArgs
	{
		private Group m_group;

		/// <summary>
		/// Leaves Group null; handlers must allow for that.
		/// </summary>
		public GroupChangedEventArgs()
			: base()
		{
		}
		
		public Group Group
		{
			get
			{
				return m_group;
			}
		}

		public GroupChangedEventArgs(Group group)
			: base()
		{
			m_group = group;
		}
	}

	/// <summary>
	/// A toolbox group with a clickable header. ForeColor, BackColor and Font fall back to the list
	/// bar's values when unset. m_control stays null until a GroupCollection built with a list bar
	/// inserts the group.
	/// </summary>
	[Serializable]
	[DesignTimeVisible(false), ToolboxItem(false)]
	public class Group : System.ComponentModel.Component, System.Runtime.Serialization.ISerializable
	{
		private GroupListbar m_control;
		private PointF m_location;
		private Tool m_selectedTool;
		/// <summary>
		/// Initial caption, matching the DefaultValue on Text.
		/// </summary>
		private string m_text = "Group";
		private Color m_foreColor = Color.Empty;
		private Color m_backColor = Color.Empty;
		private ToolCollection m_tools = null;
		/// <summary>
		/// Holds the visible subset of m_tools in Tools order. It stays empty until CalcChilds
		/// fills it.
		/// </summary>
		private ToolCollection m_visibleTools = null;
		/// <summary>
		/// Written by CalcSize; until then Bounds has zero size.
		/// </summary>
		private SizeF m_size = SizeF.Empty;
		private Font m_font = null;
		private bool m_pressed = false;
		private bool m_enabled = true;
		private bool m_visible = true;
		private bool m_useSmallImages = true;
		/// <summary>
		/// Stored and round-tripped by the binary Serialize and Deserialize; nothing else in this
		/// class reads it.
		/// </summary>
		private short m_iconRow = 4;
		private short m_iconColumn = 3;
		private bool m_hover = false;
		private bool m_reorder = true;
		private StringAlignment m_textAlignment = StringAlignment.Center;

		public Group()
		{
		}

		#region ISerializable Members

		/// <summary>
		/// Only the text and tools are restored here. The visible-tool list is left null and is
		/// rebuilt on demand by VisibleTools or CalcChilds.
		/// </summary>
		protected Group(SerializationInfo info, StreamingContext context)
		{
			// Only the keys "text" and "Tools" are read. Colors, font, flags and alignment come
			// back at their field defaults.
			m_text = info.GetString("text");
			m_tools = (ToolCollection)info.GetValue("Tools", typeof(ToolCollection));

			m_visibleTools = null;
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("text", m_text);
			info.AddValue("Tools", m_tools);
		}

		#endregion

		#region Public properties

		[DefaultValue("Group")]
		[Category("Appearance")]
		public string Text
		{
			get
			{
				return m_text;
			}

			set
			{
				// Text and Font changes request layout as well as a repaint, because header height
				// and tool layout depend on them. The color and flag setters only repaint the
				// header rectangle.
				if (m_text != value)
				{
					m_text = value;

					if (m_control != null)
					{
						m_control.PerformLayout();
						m_control.Invalidate(Rectangle.Round(Bounds));
					}
				}
			}
		}

		[DefaultValue(typeof(Color), "Empty")]
		[Category("Behavior")]
		public Color ForeColor
		{
			get
			{
				// Color.Empty in the field means "inherit": the own color wins, then the list
				// bar's, and an unattached group returns Empty.
				if (Color.Empty != m_foreColor) return m_foreColor;
				if (m_control != null) return m_control.ForeColor;
				return Color.Empty;
			}

			set
			{
				if (m_foreColor != value)
				{
					m_foreColor = value;

					if (m_control != null)
						m_control.Invalidate(Rectangle.Round(Bounds));
				}
			}
		}

		[DefaultValue(typeof(Color), "Empty")]
		[Category("Behavior")]
		public Color BackColor
		{
			get
			{
				if (Color.Empty != m_backColor) return m_backColor;
				if (m_control != null) return m_control.BackColor;
				return Color.Empty;
			}

			set
			{
				if (m_backColor != value)
				{
					m_backColor = value;

					if (m_control != null)
						m_control.Invalidate(Rectangle.Round(Bounds));
				}
			}
		}

		[DefaultValue(typeof(Font), "Default")]
		[Category("Appearance")]
		public Font Font
		{
			get
			{
				// Returns null when the group has no font of its own and is not attached to a list
				// bar.
				if (m_font != null) return m_font;
				if (m_control != null) return m_control.Font;
				return null;
			}

			set
			{
				if (m_font != value)
				{
					m_font = value;

					if (m_control != null)
					{
						m_control.PerformLayout();
						m_control.Invalidate(Rectangle.Round(Bounds));
					}
				}
			}
		}

		[DefaultValue(true), Category("Image")]
		public bool SmallImages
		{
			get
			{
				return m_useSmallImages;
			}

			set
			{
				if (m_useSmallImages != value)
				{
					m_useSmallImages = value;

					if (m_control != null)
					{
						m_control.PerformLayout();
						m_control.Invalidate();
					}
				}
			}
		}

		[
		ReadOnly(true), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
		Category("Data")]
		public ToolCollection Tools
		{
			// Created on first access with whatever list bar reference the group holds at that
			// moment.
			get
			{
				if (m_tools == null)
				{
					m_tools = new ToolCollection(m_control);
				}

				return m_tools;
			}
		}

		public Tool SelectedTool
		{
			get
			{
				return m_selectedTool;
			}

			// Assigning a Button also checks it. Check changes only the reference and
			// leaves the Checked state alone.
			set
			{
				m_selectedTool = value;
				if (value is Button) 
					((Button)value).Checked = true;
			}
		}

		internal void Check(Tool tool)
		{
			m_selectedTool = tool;
		}

		[DefaultValue(true), Category("Behavior")]
		public bool Enabled
		{
			get
			{
				return m_enabled;
			}

			set
			{
				if (m_enabled != value)
				{
					m_enabled = value;

					if (m_control != null)
						m_control.Invalidate(Rectangle.Round(Bounds));
				}
			}
		}

		[DefaultValue(true), Category("Behavior")]
		public bool Visible
		{
			get
			{
				return m_visible;
			}

			set
			{
				if (m_visible != value)
				{
					m_visible = value;

					if (m_control != null)
					{
						m_control.PerformLayout();
						m_control.Invalidate();
					}
				}
			}
		}

		/// <summary>
		/// Location is set by the list bar's layout, and Size comes from the last CalcSize call.
		/// </summary>
		[DefaultValue(true), Category("Behavior")]
		internal RectangleF Bounds
		{
			get
			{
				RectangleF rc = Rectangle.Empty;
				rc.Location = m_location;
				rc.Size = m_size;

				return rc;
			}
		}

		internal GroupListbar ListControl
		{
			set
			{
				this.m_control = value;
			}
		}

		internal bool Pressed
		{
			get
			{
				return m_pressed;
			}

			set
			{
				if (m_pressed != value)
				{
					m_pressed = value;

					if (m_control != null)
						m_control.Invalidate(Rectangle.Round(Bounds));
				}
			}
		}

		internal bool Hover
		{
			get
			{
				return m_hover;
			}

			set
			{
				if (m_hover != value)
				{
					m_hover = value;

					if (m_control != null)
						m_control.Invalidate(Rectangle.Round(Bounds));
				}
			}
		}

		/// <summary>
		/// Needs an attached list bar, since it calls SuspendLayout on it. Hidden tools are
		/// skipped, so indexes shift: tools A, hidden B and C give visible list [A, C], where index
		/// 1 is C.
		/// </summary>
		internal void CalcChilds()
		{
			m_control.SuspendLayout();

			if (m_visibleTools == null)
				m_visibleTools = new ToolCollection(m_control);

			this.m_visibleTools.Clear();

			foreach (Tool tool in this.Tools)
			{
				if (!tool.Visible) continue;
				m_visibleTools.Add(tool);
			}

			m_control.ResumeLayout();
		}

		internal ToolCollection VisibleTools
		{
			get
			{
				// Only creates an empty list; filling it is CalcChilds' job.
				if (m_visibleTools == null)
					m_visibleTools = new ToolCollection(m_control);
				return this.m_visibleTools;
			}
		}

		[ReadOnly(true), Category("Layout")]
		internal PointF Location
		{
			get
			{
				return this.m_location;
			}

			set
			{
				this.m_location = value;
			}
		}

		[Category("Layout")]
		internal SizeF Size
		{
			get
			{
				return m_size;
			}
		}

		#endregion

		/// <summary>
		/// Assigning null to SelectedTool checks nothing, because null is not a Button. Only
		/// buttons with the Check style are reset here; other tools keep their state.
		/// </summary>
		internal void ClearChecks()
		{
			SelectedTool = null;

			foreach (Tool item in Tools)
			{
				if (!(item is Button)) continue;
				Button btn = item as Button;
				if (btn.ButtonStyle != ButtonStyle.Check) continue;
				btn.Checked = false;
				btn.Pressed = false;
				btn.Hover = false;
			}
		}

		/// <summary>
		/// The header's size: the client width less the border, and the font's line height with
		/// 4 px above and below. It is kept as Size, which the list bar lays the headers out by.
		/// </summary>
		internal SizeF CalcSize(Graphics graphics, Rectangle rcClient)
		{
			m_size = new SizeF(rcClient.Width - 2, Font.GetHeight(graphics) + 8);
			return m_size;
		}

		/// <summary>
		/// Hands each tool the list bar before measuring it. The width is the widest tool and the
		/// height is the sum: tools of 80x20 and 120x24 give 120x44.
		/// </summary>
		internal SizeF CalcBarSize(Graphics graphics, Rectangle rcClient)
		{
			SizeF szTool = SizeF.Empty;
			SizeF szTotal = SizeF.Empty;

			foreach (Tool tool in Tools)
			{
				tool.ListControl = m_control;
				szTool = tool.CalcSize(graphics, rcClient);
				if (szTool.Width > szTotal.Width)
				{
					szTotal.Width = szTool.Width;
				}

				szTotal.Height += szTool.Height;
			}

			return szTotal;
		}

		[DefaultValue(true), Category("Behavior")]
		public bool Reorder
		{
			get
			{
				return m_reorder;
			}

			set
			{
				m_reorder = value;
			}
		}

		[DefaultValue(typeof(StringAlignment), "Near"), Category("Behavior")]
		public StringAlignment TextAlignment
		{
			get
			{
				return m_textAlignment;
			}

			set
			{
				if (m_textAlignment != value)
				{
					m_textAlignment = value;

					if (m_control != null)
						m_control.Invalidate(Rectangle.Round(Bounds));
				}
			}
		}

		/// <summary>
		/// Requires an attached list bar, whose shared EditCaption does the editing.
		/// </summary>
		public void Edit()
		{
			m_control.EditCaption.SetGroup(this);
			m_control.EditCaption.Edit();
		}

		/// <summary>
		/// Draws nothing when the header lies outside the clip region. The hover border is shown
		/// only while the header is not pressed, and disabled text is drawn in GrayText.
		/// </summary>
		internal void PaintGroupList(Graphics theGraphics, PointF ptLocation)
		{
			RectangleF rcTab = Bounds;

			if (!theGraphics.IsVisible(rcTab))
				return;

			DrawHelper.DrawBorder(theGraphics, rcTab, m_pressed ? ButtonState.Pushed : ButtonState.Normal);

			if (m_hover && !m_pressed)
				DrawTabBorder(theGraphics, rcTab);

			StringFormat strformat = StringFormat.GenericDefault;
			strformat.LineAlignment = StringAlignment.Center;
			strformat.Alignment = m_textAlignment;
			strformat.FormatFlags = StringFormatFlags.NoWrap;
			strformat.Trimming = StringTrimming.EllipsisCharacter;

			SolidBrush br = new SolidBrush(m_enabled ? ForeColor : SystemColors.GrayText);
			theGraphics.DrawString(m_text, Font, br, rcTab, strformat);
			br.Dispose();
		}

		internal void DrawTabBorder(Graphics theGraphics)
		{
			DrawTabBorder(theGraphics, Bounds);
		}

		/// <summary>
		/// Shades the right and bottom edges with two lines each, the outer line darker, giving a
		/// raised-tab look.
		/// </summary>
		internal void DrawTabBorder(Graphics theGraphics, RectangleF rcTab)
		{
			Pen darkPen1 = new Pen(SystemColors.ControlDarkDark, 1f); 
			
			theGraphics.DrawLine(darkPen1, rcTab.Right - 1, rcTab.Top, rcTab.Right - 1, rcTab.Bottom - 1); 

			Pen darkPen2 = new Pen(SystemColors.ControlDark, 1f); 
			theGraphics.DrawLine(darkPen2, rcTab.Right - 2f, rcTab.Top + 1, rcTab.Right - 2f, rcTab.Bottom - 1); 

			darkPen1.Color = SystemColors.ControlDarkDark;
			theGraphics.DrawLine(darkPen1, rcTab.Left, rcTab.Bottom - 1, rcTab.Right - 1, rcTab.Bottom - 1); 
			theGraphics.DrawLine(darkPen2, rcTab.Left + 2, rcTab.Bottom - 2, rcTab.Right - 2, rcTab.Bottom - 2); 

			darkPen1.Dispose();
			darkPen2.Dispose();
		}

		/// <summary>
		/// The range is inclusive at both ends and indexes VisibleTools, not Tools. If
		/// CalcChilds has never run, nothing is drawn.
		/// </summary>
		internal void PaintTools(Graphics graphics, int nFirstTool, int nLastTool)
		{
			// Catches and ignores any exception from the loop, such as an out-of-range index.
			// Tools drawn before the failure stay drawn.
			try
			{
				if (m_visibleTools == null)
					return;

				Tool tool;

				for (int nIndex = nFirstTool; nIndex <= nLastTool; nIndex++)
				{
					tool = m_visibleTools[nIndex];

					if (tool != null && tool.Visible)
					{
						tool.Draw(graphics, PointF.Empty);						
					}
				}
			}
			catch (Exception)
			{
			}
		}
		
		/// <summary>
		/// Not stored on the group; each current tool receives the value.
		/// </summary>
		internal bool FlatLook
		{
			set
			{
				foreach (Tool tool in this.Tools)
					tool.FlatLook = value;
			}
		}

		/// <summary>
		/// Deserialize reads fields in exactly this order, so any change must be made in both. An
		/// Empty color is written as ARGB 0, and the font is preceded by a flag telling whether one
		/// follows.
		/// </summary>
		internal void Serialize(BinaryWriter writer)
		{
			writer.Write(m_text);

			writer.Write(m_foreColor.ToArgb());
			writer.Write(m_backColor.ToArgb());

			writer.Write(m_enabled);
			writer.Write(m_visible);

			writer.Write(m_iconRow);
			writer.Write(m_iconColumn);

			writer.Write(m_useSmallImages);

			writer.Write(m_reorder);
			writer.Write((int)m_textAlignment);

			bool serializeFont = (m_font != null);
			writer.Write(serializeFont);

			if (serializeFont)
				SerializeFont.Write(writer, m_font);

			//Write Tools
			writer.Write(Tools.Count);

			// Each tool record is an int type code followed by that tool's own Save data.
			foreach (Tool tool in Tools)
			{
				if (tool is Button)
				{
					int toolType = (int)ToolType.Button;
					writer.Write(toolType);
					((Button)tool).Save(writer);
				}
				else if (tool is LinkButton)
				{
					int toolType = (int)ToolType.LinkButton;
					writer.Write(toolType);
					((LinkButton)tool).Save(writer);
				}
			}
		}

		internal void Deserialize(BinaryReader reader)
		{
			m_text = reader.ReadString();

			int argb = reader.ReadInt32();
			// 0 is read back as Color.Empty, so an inherited color stays inherited after a round
			// trip.
			m_foreColor = (argb == 0) ? Color.Empty : Color.FromArgb(argb);
			argb = reader.ReadInt32();
			m_backColor = (argb == 0) ? Color.Empty : Color.FromArgb(argb);

			m_enabled = reader.ReadBoolean();
			m_visible = reader.ReadBoolean();

			m_iconRow = reader.ReadInt16();
			m_iconColumn = reader.ReadInt16();

			m_useSmallImages = reader.ReadBoolean();

			m_reorder = reader.ReadBoolean();
			m_textAlignment = (StringAlignment)reader.ReadInt32();

			// This flag tells whether a font record follows, as written by Serialize.
			bool deserializeFont = reader.ReadBoolean();

			if (deserializeFont)
				m_font = SerializeFont.Read(reader);

			//Read Tools
			int count = reader.ReadInt32();

			Button button;
			LinkButton linkButton;
			int type;

			// Loaded tools are appended to whatever Tools already holds.
			for (int i = 0; i < count; i++)
			{
				type = reader.ReadInt32();

				switch ((ToolType)type)
				{
					case ToolType.Button:
						button = new Button();
						button.Load(reader);
						Tools.Add(button);
						break;
					case ToolType.LinkButton:
						linkButton = new LinkButton();
						linkButton.Load(reader);
						Tools.Add(linkButton);
						break;
				}
			}
		}
	}

	/// <summary>
	/// Typed list of groups that ties each inserted group to the list bar given to its constructor.
	/// </summary>
	[Serializable]
	public class GroupCollection : System.Collections.CollectionBase
	{
		private GroupListbar m_control;

		public GroupCollection()
		{
		}

		public GroupCollection(GroupListbar listBar)
		{
			m_control = listBar;
		}

		/// <summary>
		/// Passes the value through each group to all of its tools.
		/// </summary>
		internal bool FlatLook
		{
			set
			{
				foreach (Group group in this.List)
					group.FlatLook = value;
			}
		}

		public Group this[int index] 
		{
			get {return (Group)(List[index]);}
		}

		public bool Contains(Group value)
		{
			return List.Contains(value);
		}

		public void CopyTo(Group[] groups, int index)
		{
			List.CopyTo(groups, index);
		}

		public int IndexOf(Group value)
		{
			return List.IndexOf(value);
		}

		public int Add(Group value)
		{
			return List.Add(value);
		}

		/// <summary>
		/// A null array throws before anything is added. Each element is added one at a time, so
		/// the insert hooks run per group.
		/// </summary>
		public void AddRange(Group[] values)
		{
			if (values == null)
			{
				throw new ArgumentNullException();
			}            
			
			foreach (Group group in values)
			{
				List.Add(group);
			}
		}

		public void Insert(int index, Group value)
		{
			List.Insert(index, value);
		}

		public void Remove(Group value)
		{
			List.Remove(value);
		}

		#region Protected Members
		/// <summary>
		/// Runs before the group enters the list, so the group is attached by the time the
		/// completion hook relayouts.
		/// </summary>
		protected override void OnInsert(int index,Object value)
		{
			((Group)value).ListControl = m_control;
		}

		/// <summary>
		/// Insert, remove and clear each trigger a full relayout and repaint of an attached list
		/// bar.
		/// </summary>
		protected override void OnInsertComplete(int index, Object value)
		{
			if (m_control != null)
			{
				m_control.PerformLayout();
				m_control.Invalidate();
			}
		}

		protected override void OnRemoveComplete(int index, Object value)
		{
			if (m_control != null)
			{
				m_control.PerformLayout();
				m_control.Invalidate();
			}
		}

		protected override void OnClearComplete()
		{
			if (m_control != null)
			{
				m_control.PerformLayout();
				m_control.Invalidate();
			}
		}
		#endregion

		internal void Serialize(BinaryWriter writer)
		{
			writer.Write(Count);

			foreach (Group group in this)
			{
				group.Serialize(writer);
			}
		}

		/// <summary>
		/// Each group is added before its data is read. OnInsert therefore attaches it first, and
		/// the ToolCollection its Tools getter creates during loading receives the list bar
		/// reference.
		/// </summary>
		internal void Deserialize(BinaryReader reader)
		{
			Clear();

			int count = reader.ReadInt32();

			Group group;

			for (int i = 0; i < count; i++)
			{
				group = new Group();
				this.List.Add(group);
				group.Deserialize(reader);
			}
		}
	}
}
