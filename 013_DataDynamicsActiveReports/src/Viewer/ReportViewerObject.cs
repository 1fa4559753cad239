/*
 * Wraps one TabbedPageView, docked to fill its parent, and forwards each public property straight
 * to it. Reading or setting the zoom, current page, page grid size, units or splitter therefore
 * acts on the view at once. Control hands the view itself to the hosting viewer.
 */
using System;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Viewer
{
	/// <summary>
	/// Manages the viewer's page view properties.
	/// </summary>
	[TypeConverter(typeof(ReportViewerConverter))]
	[ToolboxItem(false), Description("Manages the viewer's report viewer properties.")]
	public class ReportViewerObject : IDisposable
	{
		private TabbedPageView m_view = new TabbedPageView();

		public ReportViewerObject()
		{
			m_view.Dock = System.Windows.Forms.DockStyle.Fill;
		}

		public void Dispose()
		{
			// Clearing the field after disposing makes a second Dispose call do nothing.
			if (m_view != null)
			{
				m_view.Dispose();
				m_view = null;
			}
		}

		[Category("Behavior"), DefaultValue(1f)]
		public float Zoom
		{
			get { return m_view.Zoom; }
			set { m_view.Zoom = value; }
		}

		[Category("Behavior"), DefaultValue(0)]
		public int CurrentPage
		{
			// CurrentPage reads and writes the view's PageNumber.
			get { return m_view.PageNumber; }
			set { m_view.PageNumber = value; }
		}

		[Category("Behavior")]
		public int MultiplePageCols
		{
			get { return m_view.MultiplePageCols; }
			set { m_view.MultiplePageCols = value; }
		}

		[Category("Behavior")]
		public int MultiplePageRows
		{
			get { return m_view.MultiplePageRows; }
			set { m_view.MultiplePageRows = value; }
		}

		[Category("Appearance"), DefaultValue(DisplayUnits.Inches)]
		public DisplayUnits DisplayUnits
		{
			get { return m_view.DisplayUnits; }
			set { m_view.DisplayUnits = value; }
		}

		[Category("Behavior"), DefaultValue(true)]
		public bool AllowSplitter
		{
			get { return m_view.AllowSplitter; }
			set { m_view.AllowSplitter = value; }
		}

		internal TabbedPageView Control
		{
			get { return m_view; }
		}
	}
}
