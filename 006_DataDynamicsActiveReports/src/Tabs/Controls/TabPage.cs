using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Tabs.Controls
{
	/// <summary>
	/// Defines a page of the tab.
	/// </summary>
	[ToolboxItem(false), DefaultProperty("Title"), DefaultEvent("PropertyChanged")]
	internal class TabPage : System.Windows.Forms.Panel
	{
		internal enum TabPageProperty
		{
			Title,
			Control,
			ImageIndex,
			ImageList,
			Icon,
			Selected
		}

		/// <summary>
		/// Handlers get the value from before the change. The new value is read from the page,
		/// which already holds it when the event fires.
		/// </summary>
		internal delegate void PropertyChangedHandler(TabPage page, TabPageProperty prop, object oldValue);

		private PropertyChangedHandler propertyChanged;

		internal event PropertyChangedHandler PropertyChanged
		{
			// These accessors lock on the page instance, so adding and removing handlers from
			// several threads does not lose any.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { propertyChanged += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { propertyChanged -= value; }
		}

		/// <summary>
		/// Initializes a new instance of the TabPage class. 
		/// </summary>
		public TabPage()
		{
			// Same title and image index -1 as the DefaultValue attributes on Title and
			// ImageIndex.
			SetPageValues("Page", null, null, -1, null);
		}

		/// <summary>
		/// Initializes a new instance of the TabPage class. 
		/// </summary>
		/// <param name="title">the title of the page</param>
		public TabPage(string title)
		{
			SetPageValues(title, null, null, -1, null);
		}

		/// <summary>
		/// Initializes a new instance of the TabPage class. 
		/// </summary>
		/// <param name="title">the title of the page</param>
		/// <param name="control">the control to display</param>
		public TabPage(string title, Control control)
		{
			SetPageValues(title, control, null, -1, null);
		}

		/// <summary>
		/// Initializes a new instance of the TabPage class. 
		/// </summary>
		/// <param name="title">the title of the page</param>
		/// <param name="icon">the icon</param>
		/// <param name="control">the control</param>
		public TabPage(string title, Control control, Icon icon)
		{
			SetPageValues(title, control, null, -1, icon);
		}

		/// <summary>
		/// Initializes a new instance of the TabPage class. 
		/// </summary>
		/// <param name="title">the title of the page</param>
		/// <param name="control">the control</param>
		/// <param name="imageIndex">the image index</param>
		public TabPage(string title, Control control, int imageIndex)
		{
			SetPageValues(title, control, null, imageIndex, null);
		}

		/// <summary>
		/// Initializes a new instance of the TabPage class. 
		/// </summary>
		/// <param name="title">the title of the page</param>
		/// <param name="control">the control to display</param>
		/// <param name="imageList">the image list</param>
		/// <param name="imageIndex">the image index in the image list</param>
		public TabPage(string title, Control control, ImageList imageList, int imageIndex)
		{
			SetPageValues(title, control, imageList, imageIndex, null);
		}

		/// <summary>
		/// Writes the stores directly, so no PropertyChanged is raised. It also clears Selected and
		/// ContentControl.
		/// </summary>
		internal void SetPageValues(string title, Control control, ImageList imageList, int imageIndex, Icon icon)
		{
			TitleStore = title;
			ControlStore = control;
			ImageIndexStore = imageIndex;
			ImageListStore = imageList;
			IconStore = icon;
			SelectedStore = false;
			ContentControlStore = null;
		}

		/// <summary>
		/// Every setter calls this only after its store is updated and only when the value differs.
		/// </summary>
		internal virtual void OnPropertyChanged(TabPageProperty prop, object oldValue)
		{
			if (propertyChanged != null)
				propertyChanged(this, prop, oldValue);
		}

		/// <summary>
		/// Gets or sets the control of the tab page.
		/// </summary>
		[DefaultValue(null)]
		internal Control PageControl
		{
			get { return ControlStore; }
			set
			{
				// This is a reference comparison, so assigning the same control again raises
				// nothing.
				if (ControlStore != value)
				{
					Control oldValue = ControlStore;
					ControlStore = value;
					OnPropertyChanged(TabPageProperty.Control, oldValue);
				}
			}
		}

		/// <summary>
		/// Gets or sets the icon of the tab page.
		/// </summary>
		[DefaultValue(null)]
		internal Icon PageIcon
		{
			get { return IconStore; }
			set
			{
				if (IconStore != value)
				{
					Icon oldValue = IconStore;
					IconStore = value;
					OnPropertyChanged(TabPageProperty.Icon, oldValue);
				}
			}
		}

		/// <summary>
		/// Gets or sets the image index of the iamge in the ImageList property 
		/// which defines the icon of the tab page.
		/// </summary>
		[DefaultValue(-1)]
		public int ImageIndex
		{
			get { return ImageIndexStore; }
			set
			{
				if (ImageIndexStore != value)
				{
					// Any int is accepted here, including -1 and indexes outside the image list.
					int oldValue = ImageIndexStore;
					ImageIndexStore = value;
					OnPropertyChanged(TabPageProperty.ImageIndex, oldValue);
				}
			}
		}

		/// <summary>
		/// Gets or sets the image list.
		/// </summary>
		[DefaultValue(null)]
		internal ImageList PageImageList
		{
			get { return ImageListStore; }
			set
			{
				if (ImageListStore != value)
				{
					ImageList oldValue = ImageListStore;
					ImageListStore = value;
					OnPropertyChanged(TabPageProperty.ImageList, oldValue);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the tab page is selected.
		/// </summary>
		[DefaultValue(true)]
		public bool Selected
		{
			get { return SelectedStore; }
			set
			{
				if (SelectedStore != value)
				{
					bool oldValue = SelectedStore;
					SelectedStore = value;
					OnPropertyChanged(TabPageProperty.Selected, oldValue);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the tab page is highlighted.
		/// </summary>
		public bool Highlighted
		{
			get { return HighlightedStore; }
			// Unlike Title, Selected and the others, this setter raises no PropertyChanged.
			set { HighlightedStore = value; }
		}

		/// <summary>
		/// Gets or sets the content control of the page.
		/// </summary>
		[DefaultValue(null)]
		internal Control ContentControl
		{
			get { return ContentControlStore; }
			// No PropertyChanged is raised for the content control.
			set { ContentControlStore = value; }
		}

		/// <summary>
		/// Gets or sets the title of the tab page.
		/// </summary>
		[Localizable(true), DefaultValue("Page")]
		public string Title
		{
			get { return TitleStore; }
			set
			{
				// String != compares content, so setting an equal title raises nothing.
				if (TitleStore != value)
				{
					string oldValue = TitleStore;
					TitleStore = value;
					OnPropertyChanged(TabPageProperty.Title, oldValue);
				}
			}
		}

		/// <summary>
		/// Releases any resources that are being used.
		/// </summary>
		/// <param name="disposing">pass true to release managed resources</param>
		protected override void Dispose(bool disposing)
		{
			// The page owns the control, image list and icon it holds. They are disposed with it,
			// so they must not still be used elsewhere.
			if (disposing)
			{
				if (ControlStore != null)
				{
					ControlStore.Dispose();
					ControlStore = null;
				}

				if (ImageListStore != null)
				{
					ImageListStore.Dispose();
					ImageListStore = null;
				}

				if (IconStore != null)
				{
					IconStore.Dispose();
					IconStore = null;
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Because these stores are internal, code in the assembly can change values without
		/// raising PropertyChanged.
		/// </summary>
		internal System.Windows.Forms.Control ControlStore;
		internal Icon IconStore;
		internal int ImageIndexStore;
		internal System.Windows.Forms.ImageList ImageListStore;
		internal bool SelectedStore;
		internal bool HighlightedStore;
		internal System.Windows.Forms.Control ContentControlStore;
		internal string TitleStore;
	}
}
