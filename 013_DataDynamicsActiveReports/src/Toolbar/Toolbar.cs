/*
 * Toolbar lays out, paints and runs a set of Tool items. OnLayout places each visible tool left to
 * right using its CalcSize, wraps to new rows when Wrappable, and fits the control's height when
 * docked top or bottom. Tools report back through their owner: caption and visibility changes
 * re-layout the bar, while image and enabled changes repaint only the tool's rectangle. Mouse
 * movement tracks ActiveTool, which DrawBackground highlights; a left press either opens a
 * FlatToolButton's popup or hands the tool to a ToolbarOverlay. DoTool raises ToolClick for an
 * enabled tool and is reached from keyboard accelerators and the accessible default action too.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Toolbar
{
	public enum ColorTheme { Normal, SystemTheme, Default, Gradient, Office2k3, Office2007 }

	public class ToolClickEventArgs : EventArgs
	{
		private Tool tool;

		public ToolClickEventArgs(Tool tool)
		{
			this.tool = tool;
		}

		public Tool Tool
		{
			get { return tool; }
		}
	}

	/// <summary>
	/// One item of a toolbar: the toolbar places it at Location with the size CalcSize gives and
	/// calls Draw to paint it.
	/// </summary>
	[ToolboxItem(false), DesignTimeVisible(false)]
	public abstract class Tool : Component
	{
		private int id;
		private string caption;
		private string toolTip;
		private int imageIndex = -1;
		private bool enabled = true;
		private bool visible = true;
		private bool pressed;
		private Point location;
		private Size size;
		private object tag;
		private Toolbar owner;
		/// <summary>
		/// Pixel size of the caption without ampersands in the owner's Font, set by MeasureCaption;
		/// zero with no owner or caption.
		/// </summary>
		internal int CaptionWidth;
		internal int CaptionHeight;

		public int Id
		{
			get { return id; }
			set { id = value; }
		}

		[DefaultValue(null)]
		public string Caption
		{
			get { return caption; }
			// The caption decides the tool's size, so it is measured again and the bar re-laid
			// out.
			set { caption = value; MeasureCaption(); Relayout(); }
		}

		public virtual string ToolTip
		{
			get { return toolTip; }
			set { toolTip = value; }
		}

		[DefaultValue(-1)]
		public int ImageIndex
		{
			get { return imageIndex; }
			set { imageIndex = value; Invalidate(); }
		}

		public virtual bool Enabled
		{
			get { return enabled; }
			set { enabled = value; Invalidate(); }
		}

		public virtual bool Visible
		{
			get { return visible; }
			// Re-layout only on a real change, since layout skips hidden tools.
			set { if (visible != value) { visible = value; Relayout(); } }
		}

		public virtual char Accelerator
		{
			get { return '\0'; }
		}

		[DefaultValue(null)]
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		[Browsable(false)]
		public bool Pressed
		{
			get { return pressed; }
			// Only a flag: setting it repaints nothing, so callers invalidate themselves.
			set { pressed = value; }
		}

		[Browsable(false)]
		public Point Location
		{
			get { return location; }
			set { location = value; }
		}

		[Browsable(false)]
		public Size Size
		{
			get { return size; }
			set { size = value; }
		}

		[Browsable(false)]
		public Toolbar Owner
		{
			get { return owner; }
		}

		internal Toolbar Parent
		{
			// Setting the owner remeasures the caption, since measuring needs the owner's Font.
			set { owner = value; MeasureCaption(); }
		}

		public abstract Size CalcSize();

		public abstract void Draw(Graphics theGraphics);

		internal void MeasureCaption()
		{
			CaptionWidth = CaptionHeight = 0;
			if (owner == null || string.IsNullOrEmpty(caption))
				return;
			// Ampersands are removed so accelerator markers take no width.
			Size size = TextRenderer.MeasureText(caption.Replace("&", ""), owner.Font);
			CaptionWidth = size.Width;
			CaptionHeight = size.Height;
		}

		internal void Relayout()
		{
			if (owner != null)
			{
				owner.PerformLayout();
				owner.Invalidate();
			}
		}

		public void Invalidate()
		{
			if (owner != null)
				owner.Invalidate(new Rectangle(location, size));
		}

		/// <summary>
		/// The frame and fill of a button that is the toolbar's active tool.
		/// </summary>
		internal void DrawBackground(Graphics g, Rectangle rect)
		{
			// Only the owner's ActiveTool gets a frame and fill; other tools draw nothing here.
			if (owner == null || owner.ActiveTool != this)
				return;
			ControlPaint.DrawBorder(g, rect, SystemColors.Highlight, ButtonBorderStyle.Solid);
			rect.Inflate(-1, -1);
			// Inset by 1 px so the fill keeps the border; a pressed tool uses the darker Light of
			// Highlight instead of LightLight.
			using (Brush brush = new SolidBrush(pressed ? owner.Pressed : owner.Selected))
				g.FillRectangle(brush, rect);
		}

		internal void DrawIcon(Graphics g, Point pt)
		{
			// Precondition: an owner with Images set and an imageIndex valid for that list;
			// nothing is checked here.
			System.Drawing.Image image = owner.Images.Images[imageIndex];
			if (enabled)
				g.DrawImage(image, pt.X, pt.Y, image.Width, image.Height);
			else
				ControlPaint.DrawImageDisabled(g, image, pt.X, pt.Y, owner.BackColor);
		}
	}

	/// <summary>
	/// A strip of tools laid out from left to right, wrapping to new rows when Wrappable.
	/// </summary>
	[ToolboxItem(false)]
	public class Toolbar : Control
	{
		private ToolsCollection tools = new ToolsCollection();
		private ImageList images;
		private Tool activeTool;
		private ColorTheme colorTheme = ColorTheme.Normal;
		private bool wrappable = true;
		private bool displayToolTips = true;
		private ToolTip toolTip = new ToolTip();
		private ToolbarOverlay overlay;
		private ToolClickEventHandler toolClick;

		public Toolbar()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
			tools.Parent = this;
			Dock = DockStyle.Top;
			// Starting height only; OnLayout replaces it with the laid-out height when docked Top
			// or Bottom.
			Height = 26;
		}

		public event ToolClickEventHandler ToolClick
		{
			add { toolClick += value; }
			remove { toolClick -= value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ToolsCollection Tools
		{
			get { return tools; }
		}

		[DefaultValue(null)]
		public ImageList Images
		{
			get { return images; }
			set { images = value; Invalidate(); }
		}

		[Browsable(false)]
		public Tool ActiveTool
		{
			get { return activeTool; }
			set { activeTool = value; }
		}

		[DefaultValue(true)]
		public bool Wrappable
		{
			get { return wrappable; }
			set { wrappable = value; PerformLayout(); }
		}

		[DefaultValue(true)]
		public bool DisplayToolTips
		{
			get { return displayToolTips; }
			// Switching Active turns the tips off without clearing their texts.
			set { displayToolTips = value; toolTip.Active = value; }
		}

		[DefaultValue(typeof(ColorTheme), "Normal")]
		public ColorTheme ColorTheme
		{
			get { return colorTheme; }
			set { colorTheme = value; Invalidate(); }
		}

		internal Color Background
		{
			// Only SystemTheme changes the background; every other theme uses BackColor.
			get { return colorTheme == ColorTheme.SystemTheme ? ControlPaint.LightLight(SystemColors.ActiveCaption) : BackColor; }
		}

		internal Color Selected
		{
			get { return ControlPaint.LightLight(SystemColors.Highlight); }
		}

		internal Color Pressed
		{
			get { return ControlPaint.Light(SystemColors.Highlight); }
		}

		public Tool GetToolFromPoint(int x, int y)
		{
			foreach (Tool tool in tools)
			{
				// Hidden tools and separators are never hit; the first match in collection order
				// wins.
				if (tool.Visible && !(tool is Separator) && new Rectangle(tool.Location, tool.Size).Contains(x, y))
					return tool;
			}
			return null;
		}

		/// <summary>
		/// Runs a tool: raises ToolClick for it when it is enabled.
		/// </summary>
		public void DoTool(Tool tool)
		{
			// Nothing happens for a null or disabled tool or when no handler is attached.
			if (tool != null && tool.Enabled && toolClick != null)
				toolClick(this, new ToolClickEventArgs(tool));
		}

		/// <summary>
		/// Alt and a caption's accelerator letter run that tool.
		/// </summary>
		public bool ProcessCommandKey(Message msg, Keys keyData)
		{
			if ((keyData & Keys.Alt) == 0)
				return false;
			// For letters the key code equals the uppercase character code, so Alt+F gives 'F'.
			char key = char.ToUpperInvariant((char)(keyData & Keys.KeyCode));
			foreach (Tool tool in tools)
			{
				// The first visible, enabled, captioned tool with that accelerator runs, and true
				// marks the key handled.
				if (tool.Visible && tool.Enabled && tool.Caption != null && char.ToUpperInvariant(tool.Accelerator) == key)
				{
					DoTool(tool);
					return true;
				}
			}
			return false;
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			foreach (Tool tool in tools)
				tool.MeasureCaption();
			PerformLayout();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			// 2 px margin at the left and top, and a 1 px gap between tools and between rows.
			int x = 2, y = 2, rowHeight = 0;
			foreach (Tool tool in tools)
			{
				if (!tool.Visible)
					continue;
				Size size = tool.CalcSize();
				// Wraps only when the row already holds a tool (x > 2), so a tool wider than the
				// bar gets a row of its own: in a 100 px bar, 40 px tools sit at x=2 and x=43, and
				// the third (84+40>100) starts a new row at x=2.
				if (wrappable && x > 2 && x + size.Width > ClientSize.Width)
				{
					x = 2;
					y += rowHeight + 1;
					rowHeight = 0;
				}
				tool.Location = new Point(x, y);
				x += size.Width + 1;
				rowHeight = Math.Max(rowHeight, size.Height);
			}
			// Bottom of the last row plus a 2 px margin: one row of 22 px tools gives 2+22+2 = 26.
			int height = y + rowHeight + 2;
			if (Dock == DockStyle.Top || Dock == DockStyle.Bottom)
			{
				// Height is written only when it differs, since a resize lays the bar out again.
				if (Height != height)
					Height = height;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			using (Brush brush = new SolidBrush(Background))
				e.Graphics.FillRectangle(brush, ClientRectangle);
			foreach (Tool tool in tools)
			{
				// Only tools that meet the clip rectangle are drawn again.
				if (tool.Visible && e.ClipRectangle.IntersectsWith(new Rectangle(tool.Location, tool.Size)))
					tool.Draw(e.Graphics);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left)
				return;
			Tool tool = GetToolFromPoint(e.X, e.Y);
			if (tool == null || !tool.Enabled || tool is PlaceHolder)
				return;
			FlatToolButton button = tool as FlatToolButton;
			// A popup button becomes the active tool, shows pressed and opens its popup below its
			// rectangle; the overlay is not used then.
			if (button != null && button.Popup != null)
			{
				activeTool = tool;
				button.Highlighted = true;
				button.Pressed = true;
				Invalidate();
				Rectangle rect = new Rectangle(tool.Location, tool.Size);
				button.Popup.ShowPopup(this, button, rect, new Point(rect.Left, rect.Bottom));
				return;
			}
			// The overlay is made once and reused, covering the whole client area on top of the
			// tools before it takes the pressed tool.
			if (overlay == null)
			{
				overlay = new ToolbarOverlay(this);
				Controls.Add(overlay);
			}
			overlay.Bounds = ClientRectangle;
			overlay.Show();
			overlay.BringToFront();
			overlay.PressTool(tool);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Tool tool = GetToolFromPoint(e.X, e.Y);
			// While the active tool is pressed, for example with its popup open, hovering does not
			// move the highlight.
			if (tool != activeTool && (activeTool == null || !activeTool.Pressed))
			{
				Tool old = activeTool;
				// A disabled tool under the mouse gets no highlight, but its tooltip still shows.
				activeTool = tool != null && tool.Enabled ? tool : null;
				if (old != null)
					old.Invalidate();
				if (activeTool != null)
					activeTool.Invalidate();
				toolTip.SetToolTip(this, tool == null ? null : tool.ToolTip);
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			// A pressed tool likewise keeps its highlight when the mouse leaves.
			if (activeTool != null && !activeTool.Pressed)
			{
				Tool old = activeTool;
				activeTool = null;
				old.Invalidate();
			}
		}

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new ToolbarAccessible(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The toolbar disposes every tool in its collection along with itself.
				foreach (Tool tool in tools)
					tool.Dispose();
				toolTip.Dispose();
			}
			base.Dispose(disposing);
		}
	}

	internal class AccessibleToolbarButton : AccessibleObject
	{
		private Tool tool;

		internal AccessibleToolbarButton(Tool tool)
		{
			this.tool = tool;
		}

		public override string Name
		{
			// The tool's ToolTip is preferred to its caption as the accessible name.
			get { return tool.ToolTip != null ? tool.ToolTip : tool.Caption; }
		}

		public override AccessibleRole Role
		{
			get { return tool is Separator ? AccessibleRole.Separator : AccessibleRole.PushButton; }
		}

		public override Rectangle Bounds
		{
			get { return tool.Owner.RectangleToScreen(new Rectangle(tool.Location, tool.Size)); }
		}

		public override void DoDefaultAction()
		{
			// Goes through DoTool, so a disabled tool does nothing.
			tool.Owner.DoTool(tool);
		}
	}
}
