/*
 * Designer for an ActiveReport component that keeps its data source through initialization and
 * offers an Edit Data Source verb, which opens the design window's data source dialog.
 */
namespace DataDynamics.ActiveReports.Design.InternalC
{
	using System;
	using System.ComponentModel.Design;
	using DataDynamics.ActiveReports.Design;

	internal class ReportDesigner : ComponentDesigner
	{
		#region Override Initialization methody 

		private DataDynamics.ActiveReports.ActiveReport ActiveReport = null;

		/// <summary>
		/// DataSource is cleared while base.Initialize runs and restored afterwards; if restoring
		/// it throws, the exception is swallowed and the report is left with a null DataSource.
		/// </summary>
		public override void Initialize(System.ComponentModel.IComponent c)
		{
			ActiveReport = c as DataDynamics.ActiveReports.ActiveReport;
			object save = ActiveReport.DataSource;
			ActiveReport.DataSource = null;

			base.Initialize (c);
			try 
			{
				ActiveReport.DataSource = save;
			} 
			catch(Exception) 
			{
			}

			if (ActiveReport == null)
			{
				throw new ArgumentException();
			}
		}

		#endregion

		#region Define Verb Command

		public DataDynamics.ActiveReports.Design.DesignerHost DesignHost = null;

		public override System.ComponentModel.Design.DesignerVerbCollection Verbs 
		{
			get 
			{
				// When the host's hideDataSourceVerb is set, only the base verbs are offered, without
				// "Edit Data Source...".
				if (DesignHost != null && DesignHost.hideDataSourceVerb == true)
					return base.Verbs;

				// The returned collection holds only this one verb; the base verbs are not
				// included.
				DesignerVerb cmd = new DesignerVerb(Resources.Localizer.GetString("editDataSource","Edit Data Source..."), new EventHandler(mMenuEditDataSource));
				return new DesignerVerbCollection(new DesignerVerb[]{cmd});
			}
		}

		/// <summary>
		/// Does nothing unless the report is sited in a ReportDesignSite that has a design window.
		/// </summary>
		private void mMenuEditDataSource(object sender, EventArgs e)
		{
			DataDynamics.ActiveReports.Design.ReportDesignSite cnt = ((System.ComponentModel.IComponent)ActiveReport).Site.Container as DataDynamics.ActiveReports.Design.ReportDesignSite;
			if (cnt != null && cnt.DesignWindow != null)
				cnt.DesignWindow.ShowDataSourceDialog();
		}

		#endregion
	}
}
