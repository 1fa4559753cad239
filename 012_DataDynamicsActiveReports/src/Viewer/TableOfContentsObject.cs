using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Viewer
{
	/// <summary>
    /// Manages the viewer's Table of Contents properties.
    /// </summary>
    [TypeConverter(typeof(TableOfContentsConverter))]
	[ToolboxItem(false), Description("Manages the viewer's Table of Contents properties.")]
	public class TableOfContentsObject : IDisposable
	{
		public TableOfContentsObject()
		{
			this.m_toc = new TableOfContents();
            // Visibility is cached so reading it still works after the inner panel is disposed.
            m_visible = this.m_toc.Visible;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Repeated Dispose calls do nothing once the flag is set.
			if (!m_disposed)
			{
				if (disposing)
				{
					if (this.m_toc != null)
					{
						this.m_toc.Dispose();
						this.m_toc = null;
					}
					m_disposed = true;
				}
			}
		}

		private TableOfContents m_toc;
        private bool m_visible = false;
		bool m_disposed = false;

		/// <summary>
		/// Gets or sets a value indicating the Table of Contents visibility.
		/// </summary>
		[Category("Appearance"), DefaultValue(false)]
		public bool Visible
		{
			get 
            {
                return m_visible;
			}

			set { 
                // The cached flag changes even when the panel is gone, keeping the getter
                // consistent with the last value set.
                m_visible = value;
                if (m_toc != null)
                    this.m_toc.Visible = value;
			}
		}

		/// <summary>
		/// Gets or sets the ContextMenu associated with the Table of Contents.
		/// </summary>
		[Category("Behavior"), DefaultValue(null)]
		public ContextMenu ContextMenu
		{
			get {	return this.m_toc.ContextMenu;}
			set	{ this.m_toc.ContextMenu = value;}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the Table of Contents is enabled.
		/// </summary>
		[Category("Behavior"), DefaultValue(true)]
		public bool Enabled
		{
			get {	return this.m_toc.Enabled;}
			set	{ m_toc.Enabled = value;}
		}

		/// <summary>
		/// Gets or sets the caption text of the Table of Contents.
		/// </summary>
		[Category("Behavior"), DefaultValue(120)]
		public string Text
		{
			// Caption and width live on the panel's Desktop, not on the panel itself.
			get	{	return this.m_toc.Desktop.Text;}
			set	{	this.m_toc.Desktop.Text = value;}
		}

		/// <summary>
		/// Gets or sets the index of the selected Table of Contents tab.
		/// </summary>
		[Category("Behavior"), DefaultValue(0)]
        public int SelectedIndex
        {
			get	{	return this.m_toc.SelectedTab;}
			set	{	this.m_toc.SelectedTab = value;}
        }

		public void Clear()
		{
			this.m_toc.ClearTOC();
		}

		public void Refresh()
		{
			m_toc.Refresh();
		}
		
		/// <summary>
		/// Gets or sets the width in pixels.
		/// </summary>
		[Category("Behavior"), DefaultValue(120)]
		public int Width
		{
			get { return this.m_toc.Desktop.Width; }
			set { this.m_toc.Desktop.Width = value; }
		}

		#region Properties

		internal TableOfContents Control 
		{
			get { return this.m_toc;}
		}

		#endregion
	}
}
