using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DataDynamics.ActiveReports.Toolbar;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports.Viewer
{
    /// <summary>
    /// Manages the viewer's toolbar properties.
    /// </summary>
    [TypeConverter(typeof(ToolbarConverter))]
	[ToolboxItem(false), Description("Manages the viewer's toolbar properties.")]
	public class ToolbarObject : IDisposable 
	{
		public ToolbarObject()
		{
			// The wrapper owns the toolbar it creates and disposes it.
			this.m_toolbar = new ViewerToolbar();
            // Visibility is cached so the getter still answers after the toolbar is disposed and
            // the field nulled.
            this.m_visible = this.m_toolbar.Visible;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Dispose is idempotent; the flag is set only on the disposing path, so a
			// finalizer-style call leaves it unset.
			if (!this.m_disposed)
			{
				if (disposing)
				{
					if (this.m_toolbar != null)
					{
						this.m_toolbar.Dispose();
						this.m_toolbar = null;
					}
					m_disposed = true;
				}
			}
		}

		private ViewerToolbar m_toolbar;
        private bool m_visible = true;
		private bool m_disposed = false;

		/// <summary>
		/// Gets or sets a value indicating whether the toolbar and it's items are enabled.
		/// </summary>
		[Category("Behavior"), DefaultValue(true)]
		public bool Enabled
		{
			// Pass-through members throw NullReferenceException once the wrapper is disposed.
			get {	return this.m_toolbar.Enabled;}
			set	{ this.m_toolbar.Enabled = value;}
		}

		/// <summary>
		/// Gets or sets the ContextMenu associated with the toolbar.
		/// </summary>
		[Category("Behavior"), DefaultValue(null)]
		public ContextMenu ContextMenu
		{
			get {	return this.m_toolbar.ContextMenu;}
			set	{ this.m_toolbar.ContextMenu = value;}
		}

		/// <summary>
		/// Gets or sets a value indicating the Viewer toolbar's visibility.
		/// </summary>
		[Category("Appearance"), DefaultValue(true)]
		public bool Visible
		{
			get 
            {
                return this.m_visible;
			}
			set
			{
                // The cached value is updated even after disposal, when there is no toolbar left
                // to receive it.
                this.m_visible = value;
                if (m_toolbar != null)
                    this.m_toolbar.Visible = value;
			}
		}

        /// <summary>
        /// Gets or sets a value indicating whether toolbar is Wrappable.
        /// </summary>        
        [Category("Behavior"), DefaultValue(true)]
        public bool Wrappable
        {
            get { return this.m_toolbar.Wrappable; }
            set { this.m_toolbar.Wrappable = value; }
        }

		#region Control Jacking

        /// <summary>
        /// Gets or sets the font of the text displayed by the toolbar.
        /// </summary>
        [Category("Appearance"), DefaultValue(true)]
        public Font Font
        {
            get { return this.m_toolbar.Font; }
            set { this.m_toolbar.Font = value ; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether tooltips are displayed.
        /// </summary>        
        [Category("Behavior"), DefaultValue(true)]
        public bool DisplayToolTips
        {
            get { return this.m_toolbar.DisplayToolTips; }
            set { this.m_toolbar.DisplayToolTips = value; }
        }

		#endregion

        /// <summary>
        /// Gets a reference to the toolbar's tool.
        /// </summary>
        [Browsable (false), ReadOnly (true)]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Visible )]
		[Category("Tools"), Description("Gets a reference to the toolbar's tool.")]
		public ToolsCollection Tools 
		{
			get {	return(this.m_toolbar.Tools);}
		}

		/// <summary>
		/// Gets a reference to the toolbar's images.
		/// </summary>
		[Browsable(false),ReadOnly(true)]
		[Category("Images"), Description("Gets a reference to the toolbar's images.")]
		public ImageList Images 
		{
			get { return(this.m_toolbar.Images); }
		}

		#region internal properties

		internal ViewerToolbar Control 
		{
			get { return this.m_toolbar;}
		}

		#endregion
	}
}
