/*
 * A popup form that shows an annotation toolbar and also serves as the designer's IToolboxService.
 * The constructor fills the form with an AnnotationsToolbar and adds six annotation types through
 * AddToolboxItem. Each type becomes a CheckButton whose Tag holds the ToolboxItem, whose Id is its
 * position and whose ImageIndex points into a shared ImageList. ShowPopup sizes the form at a
 * point in the parent and captures the mouse; OnDeactivate hides it and releases the toolbar
 * button that opened it. The service members set and read the selected item in m_toolboxItem,
 * while many other service members are empty or return null or false.
 */
#region Using directives

using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Collections;
using System.Windows.Forms;

#endregion

namespace DataDynamics.ActiveReports.Viewer
{
	internal class AnnotationsToolboxService : Toolbar.ToolPopupForm, IToolboxService
	{
		/// <summary>
		/// These hold the button and toolbar that opened the popup. ShowPopup sets them and
		/// OnDeactivate uses them, casting m_wndOrigin to Toolbar.Toolbar. Deactivation therefore
		/// needs a prior ShowPopup whose parent is a Toolbar.Toolbar.
		/// </summary>
		Toolbar.FlatToolButton m_toolOrigin;
		Control m_wndOrigin;

		/// <summary>
		/// Selected toolbox item, where null means none; onToolClick does not change it.
		/// </summary>
		private ToolboxItem m_toolboxItem;

		private AnnotationsToolbar m_Toolbar;
		/// <summary>
		/// Images are appended in the same order as buttons, so an image's index equals its
		/// button's Id.
		/// </summary>
		private ImageList m_imglst;

		public AnnotationsToolboxService()
		{
			SetStyle(
				ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer,
				true);

			SuspendLayout();
			m_Toolbar = new AnnotationsToolbar(this);
			m_Toolbar.ToolClick += new DataDynamics.ActiveReports.Toolbar.ToolClickEventHandler(onToolClick);
			m_Toolbar.Dock = DockStyle.Fill;

			m_imglst = new ImageList();
			// The list is assigned before any item is added, so each ImageIndex set in
			// AddToolboxItem refers into it.
			m_Toolbar.Images = m_imglst;

			ToolboxItem[] annotationAdd =
				new ToolboxItem[]
				{
					new ToolboxItem(typeof(Annotations.AnnotationText)),
					new ToolboxItem(typeof(Annotations.AnnotationCircle)),
					new ToolboxItem(typeof(Annotations.AnnotationRectangle)),
					new ToolboxItem(typeof(Annotations.AnnotationArrow)),
					new ToolboxItem(typeof(Annotations.AnnotationBalloon)),
					new ToolboxItem(typeof(Annotations.AnnotationLine))
				};

			ToolboxItem itemType;
			foreach (ToolboxItem ti in annotationAdd)
			{
				itemType = ti;
				// The "Main" category is accepted but not stored.
				AddToolboxItem(itemType, "Main");
			}

			Controls.Add(m_Toolbar);
			// Width allows 26 pixels per button plus both frame borders and one pixel. With six
			// items and a 4-pixel border that is 156 + 8 + 1 = 165. Height is one 26-pixel row
			// plus the tool-window caption and both borders.
			Size = new Size(annotationAdd.Length * 26  + SystemInformation.FrameBorderSize.Width * 2 + 1, 26 + SystemInformation.ToolWindowCaptionHeight + SystemInformation.FrameBorderSize.Height * 2);
			ResumeLayout();
		}

		public ToolboxItem SelectedToolboxItem
		{
			get { return m_toolboxItem; }
			set { m_toolboxItem = value; }
		}

		#region overrides
		/// <summary>
		/// Starts from an 81×56 rectangle at pt in parent coordinates and measures the tools as one
		/// column. The column's width is the widest tool plus 5, and its height is 4 plus each
		/// tool's height plus 1. The column replaces the rectangle's whole size only when it is
		/// wider than 81. For example, two 100×22 tools give 105×50, so the height shrinks too.
		/// </summary>
		public override void ShowPopup(Control theParent, Toolbar.FlatToolButton tool, Rectangle rcToolButton, Point pt)
		{
			m_wndOrigin = theParent;
			m_toolOrigin = tool;
			Rectangle rc = new Rectangle(pt.X, pt.Y, 81, 56);
			// Tools that show their names are wider than icons: they stand in one column.
			Size column = new Size(0, 4);
			foreach (Toolbar.Tool t in m_Toolbar.Tools)
			{
				Size size = t.CalcSize();
				column = new Size(Math.Max(column.Width, size.Width + 5), column.Height + size.Height + 1);
			}
			if (column.Width > rc.Width)
				rc.Size = column;

			// SetDesktopBounds takes screen coordinates. The Manual start position stops Show from
			// choosing its own location first.
			rc = theParent.RectangleToScreen(rc);
			StartPosition = FormStartPosition.Manual;
			Show();
			SetDesktopBounds(rc.Left, rc.Top, rc.Width, rc.Height);
			// With the mouse captured, clicks outside the form are also sent to this form.
			Capture = true;
		}

		/// <summary>
		/// Moves each channel toward 255 by value percent, capped at 100, using integer division. A
		/// red of 200 at 50 becomes 200 + 55 * 50 / 100 = 227. The result is opaque whatever the
		/// input's alpha.
		/// </summary>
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

		protected override void OnDeactivate(EventArgs e)
		{
			if(Capture == true)
			{
				Capture = false;
			}
			Capture = false;
			
			// The form is hidden rather than closed, so ShowPopup can show the same form and
			// toolbar again.
			Hide();
			m_toolOrigin.Highlighted = false;
			((Toolbar.Toolbar)m_wndOrigin).ActiveTool = null;
			m_toolOrigin.Pressed = false;

			// Repaints the toolbar so the origin button is drawn unpressed and unhighlighted.
			m_wndOrigin.Invalidate();
		}
		#endregion

		#region IToolboxService Members

		/// <summary>
		/// This method and the other linking, creator, removal and serialization members below,
		/// including their explicit twins, accept their arguments and ignore them.
		/// </summary>
		public void AddLinkedToolboxItem(ToolboxItem toolboxItem, string category, System.ComponentModel.Design.IDesignerHost host)
		{
		}

		void IToolboxService.AddLinkedToolboxItem(ToolboxItem toolboxItem, IDesignerHost host)
		{
		}

		public ToolboxItem DeserializeToolboxItem(object serializedObject, System.ComponentModel.Design.IDesignerHost host)
		{
			return null;
		}

		ToolboxItem IToolboxService.DeserializeToolboxItem(object serializedObject)
		{
			return null;
		}
		
		public object SerializeToolboxItem(ToolboxItem toolboxItem)
		{
			return null;
		}

		public void RemoveToolboxItem(ToolboxItem toolboxItem, string category)
		{
		}

		void IToolboxService.RemoveToolboxItem(ToolboxItem toolboxItem)
		{
		}

		/// <summary>
		/// Returning false reports that no cursor was set.
		/// </summary>
		public bool SetCursor()
		{
			return false;
		}

		/// <summary>
		/// Picks Text style when every pixel of the item's bitmap equals the top-left one, and Icon
		/// style otherwise. The bitmap is added either way, so ImageIndex stays equal to the
		/// button's Id. Bitmap must not be null, since its size is read.
		/// </summary>
		public void AddToolboxItem(ToolboxItem toolboxItem, string category)
		{
			Toolbar.CheckButton cb = new DataDynamics.ActiveReports.Toolbar.CheckButton();
			// Art of one colour throughout is a blank placeholder: the button shows its name.
			Bitmap art = toolboxItem.Bitmap;
			bool blank = true;
			// Walks the pixels row by row and stops at the first one that differs; in a 16-wide
			// image, i = 17 reads pixel (1, 1).
			for (int i = 0; blank && i < art.Width * art.Height; i++)
				blank = art.GetPixel(i % art.Width, i / art.Width) == art.GetPixel(0, 0);
			cb.ButtonStyle = blank ? DataDynamics.ActiveReports.Toolbar.ButtonStyle.Text : DataDynamics.ActiveReports.Toolbar.ButtonStyle.Icon;
			m_imglst.Images.Add(art);
			cb.ImageIndex = m_imglst.Images.Count - 1;
			// Caption and tooltip come from the localized description for the item's type name,
			// falling back to its display name.
			cb.ToolTip = cb.Caption = Localization.LocalizedStrings.GetDescriptionOrDefault(toolboxItem.TypeName, toolboxItem.DisplayName);
			// Id is the tool count before the add, so buttons are numbered 0, 1, 2 in the order
			// they are added.
			cb.Id = m_Toolbar.Tools.Count;
			cb.Tag = toolboxItem;
			m_Toolbar.Tools.Add(cb);
		}

		/// <summary>
		/// Unlike the public overload, this one always uses Icon style and the unlocalized display
		/// name.
		/// </summary>
		void IToolboxService.AddToolboxItem(ToolboxItem toolboxItem)
		{
			Toolbar.CheckButton cb = new DataDynamics.ActiveReports.Toolbar.CheckButton();
			cb.ButtonStyle = DataDynamics.ActiveReports.Toolbar.ButtonStyle.Icon;
			m_imglst.Images.Add(toolboxItem.Bitmap);
			cb.ImageIndex = m_imglst.Images.Count - 1;
			cb.ToolTip = cb.Caption = toolboxItem.DisplayName;
			cb.Id = m_Toolbar.Tools.Count;
			cb.Tag = toolboxItem;
			m_Toolbar.Tools.Add(cb);
		}

		public void AddCreator(ToolboxItemCreatorCallback creator, string format, System.ComponentModel.Design.IDesignerHost host)
		{
		}

		void IToolboxService.AddCreator(ToolboxItemCreatorCallback creator, string format)
		{
		}

		public void RemoveCreator(string format, System.ComponentModel.Design.IDesignerHost host)
		{
		}

		void IToolboxService.RemoveCreator(string format)
		{
		}

		/// <summary>
		/// Item and category queries return null, so callers get no collection.
		/// </summary>
		public ToolboxItemCollection GetToolboxItems(string category, System.ComponentModel.Design.IDesignerHost host)
		{
			return null;
		}

		ToolboxItemCollection IToolboxService.GetToolboxItems(string category)
		{
			return null;
		}

		ToolboxItemCollection IToolboxService.GetToolboxItems(IDesignerHost host)
		{
			return null;
		}

		ToolboxItemCollection IToolboxService.GetToolboxItems()
		{
			return null;
		}

		public CategoryNameCollection Categories
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Forwards to Categories, which returns null.
		/// </summary>
		CategoryNameCollection IToolboxService.CategoryNames
		{
			get
			{
				return Categories;
			}
		}

		public ToolboxItem GetSelectedToolboxItem(System.ComponentModel.Design.IDesignerHost host)
		{
			return m_toolboxItem;
		}

		ToolboxItem IToolboxService.GetSelectedToolboxItem()
		{
			return m_toolboxItem;
		}

		public void SetSelectedToolboxItem(ToolboxItem toolboxItem)
		{
			m_toolboxItem = toolboxItem;
		}

		/// <summary>
		/// Invalidate() without an argument does not include child controls in the repaint.
		/// </summary>
		public void Refresh()
		{
			Invalidate();
		}

		public bool IsSupported(object serializedObject, System.Collections.ICollection filterAttributes)
		{
			return false;
		}

		bool IToolboxService.IsSupported(object serializedObject, System.ComponentModel.Design.IDesignerHost host)
		{
			return false;
		}
		#endregion

		/// <summary>
		/// Clears every check mark and the selection. Every tool must be a CheckButton, as the ones
		/// added above are, or the cast throws.
		/// </summary>
		public void SelectedToolboxItemUsed()
		{
			foreach (DataDynamics.ActiveReports.Toolbar.Tool t in m_Toolbar.Tools)
			{
				Toolbar.CheckButton cb = (Toolbar.CheckButton)t;
				cb.CheckState = CheckState.Unchecked;
			}
			m_toolboxItem = null;
		}

		public bool IsToolboxItem(object serializedObject, System.ComponentModel.Design.IDesignerHost host)
		{
			return false;
		}

		bool IToolboxService.IsToolboxItem(object serializedObject)
		{
			return false;
		}

		/// <summary>
		/// Reading gives null and writes are dropped, so SelectedCategory below, which forwards
		/// here, never keeps a value.
		/// </summary>
		public string DefaultCategory
		{
			get
			{
				return null;
			}

			set
			{
			}
		}

		string IToolboxService.SelectedCategory
		{
			get
			{
				return DefaultCategory;
			}

			set
			{
				DefaultCategory = value;
			}
		}

		/// <summary>
		/// Unchecks every button except the clicked one, so at most one stays checked;
		/// m_toolboxItem is left as it is.
		/// </summary>
		private void onToolClick(object sender, Toolbar.ToolClickEventArgs e)
		{
			foreach (DataDynamics.ActiveReports.Toolbar.Tool t in m_Toolbar.Tools)
			{
				Toolbar.CheckButton cb = (Toolbar.CheckButton)t;
				if(e.Tool != cb)
					cb.CheckState = CheckState.Unchecked;
			}
		}

		/// <summary>
		/// Removes the toolbar from Controls before disposing it. The unsubscribe uses a new
		/// delegate to the same method, which matches the one that was added. Setting the fields to
		/// null makes a second call skip them.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				Controls.Clear();
				if(m_Toolbar != null)
				{
					m_Toolbar.ToolClick -= new DataDynamics.ActiveReports.Toolbar.ToolClickEventHandler(onToolClick);
					m_Toolbar.Dispose();
					m_Toolbar = null;
				}

				if(m_imglst != null)
				{
					m_imglst.Dispose();
					m_imglst = null;
				}
			}
			base.Dispose (disposing);
		}
	}
}
