/*
 * Hosts a report designer view that fills the page, with a component tray and splitter that are
 * docked in above it only when needed. The constructor builds these controls and then subscribes
 * to the design host's component change service. Added components that are not controls, sections,
 * reports, fields, parameters or database commands are passed to AddToTray, which shows the tray
 * the first time it is used. When a removed component passes a similar filter and the tray reports
 * no items, the tray is hidden again. Dispose unsubscribes from the service before disposing the
 * child controls.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using DataDynamics.ActiveReports.Tabs.Controls;
using DataDynamics.ActiveReports.Toolbar;

namespace DataDynamics.ActiveReports.Design
{
	sealed class DesignerTabPage : DataDynamics.ActiveReports.Tabs.Controls.TabPage
	{
		internal ColorTheme Theme
		{
			set
			{
				m_designerView.Theme = value;
			}
		}

		private ReportDesignerView m_designerView = null;
		private ReportDesigner m_designer;
		private Splitter m_splitter;
		private ReportComponentTray m_tray;
		private IComponentChangeService m_changeService = null;
		private bool m_bTrayVis = false;

		public DesignerTabPage(string title, ReportDesigner reportDesigner, int imageIndex)
			: base(title)
		{
			ImageIndex = imageIndex;
			m_designer = reportDesigner;
		
			InitializeComponent();
			// LayoutControls reads m_designer.Component.Site, so m_designer must be assigned
			// before this call.
			LayoutControls();

			ISite site = m_designer.Component.Site;
			// The service reports components added to or removed from the design surface; both
			// handlers are attached here and detached in Dispose.
			m_changeService = site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			m_changeService.ComponentAdded += new ComponentEventHandler(OnComponentAdded);
			m_changeService.ComponentRemoved += new ComponentEventHandler(OnComponentRemoved);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Detaching first means no handler runs against the tray after it is disposed and
				// set to null below.
				m_changeService.ComponentAdded -= new ComponentEventHandler(OnComponentAdded);
				m_changeService.ComponentRemoved -= new ComponentEventHandler(OnComponentRemoved);
				
				if (m_designerView != null)
				{
					m_designerView.Dispose();
					m_designerView = null;
				}

				if (m_splitter != null)
				{
					m_splitter.Dispose();
					m_splitter = null;
				}

				if (m_tray != null)
				{
					m_tray.Dispose();
					m_tray = null;
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Gets the ReportComponentTray for the docuemnt.
		/// </summary>
		public ReportComponentTray ComponentTray
		{
			get { return m_tray; }
		}

		/// <summary>
		/// Gets the ReportDesignerView for the document.
		/// </summary>
		public ReportDesignerView DesignerView
		{
			get { return m_designerView; }
		}

		private void InitializeComponent()
		{
			this.Name = "DesignerTabPage";
			Size = new Size(768, 472);
		}

		private void LayoutControls()
		{
			ISite site = m_designer.Component.Site;
			m_designerView = new ReportDesignerView(m_designer);
			m_splitter = new Splitter();
			m_tray = new ReportComponentTray(m_designer, site);
			this.SuspendLayout();
			m_designerView.Size = new Size(100, 100);
			m_designerView.Dock = DockStyle.Fill;
			m_designerView.DockPadding.Right = 2;
			m_splitter = new Splitter();
			m_splitter.Dock = DockStyle.Top;
			m_splitter.Height = 4;
			m_splitter.TabIndex = 1;
			m_splitter.BackColor = SystemColors.Control;
			m_tray.AutoArrange = true;
			m_tray.TabIndex = 2;
			// The tray is not added to Controls here. AddToTray later docks it to Top and adds it
			// together with the splitter.
			m_tray.Dock = DockStyle.Fill;
			Name = "DesignerTabPage";
			Size = new Size(768, 472);
			this.Controls.Add(m_designerView);
			this.ResumeLayout();
		}

		private void OnComponentAdded(object sender, ComponentEventArgs e)
		{
            // Components matching these types are not placed in the tray.
            if (e.Component is System.Windows.Forms.Control || e.Component is ARControl
                || e.Component is Section || e.Component is ActiveReport3
                || e.Component is Field || e.Component is Parameter || ((e.Component as System.Data.IDbCommand)!= null))
            {
		        return;
		    }

		    AddToTray(e.Component);
		}

		internal void AddToTray(IComponent component)
		{
            // m_bTrayVis records whether the tray and splitter are already in Controls, so they
            // are added only once.
            if (!m_bTrayVis)
            {
                this.SuspendLayout();
                m_tray.Dock = DockStyle.Top;

                const int MIN_TRAY_HEIGHT = 80;
                // For example, a tray 40 pixels high is raised to 80, while one 120 pixels high is
                // kept.
                if (m_tray.Height < MIN_TRAY_HEIGHT)
                    m_tray.Height = MIN_TRAY_HEIGHT;

                // The view is already docked with Fill, so the splitter and tray take space along
                // the top and the view fills the rest.
                Controls.Add(m_splitter);
                Controls.Add(m_tray);
                ResumeLayout();
                m_bTrayVis = true;
            }
            m_tray.AddComponent(component);
		}

		private void OnComponentRemoved(object sender, ComponentEventArgs e)
		{
            if (e.Component is System.Windows.Forms.Control || e.Component is ARControl
                || e.Component is Section || e.Component is ActiveReport3
                || e.Component is Field || ((e.Component as Parameter)!= null))
            {
		        return;
		    }

		    // The tray is hidden only when it reports zero items; otherwise it stays visible.
		    if (m_tray.ItemCount == 0)
            {
                //hide tray
                this.SuspendLayout();
                Controls.Remove(m_tray);
                Controls.Remove(m_splitter);
                ResumeLayout();
                m_bTrayVis = false;
            }
		}
	}
}
