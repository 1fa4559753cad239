/*
 * Supplies the design-time behavior for a chart control. Initialize ties the designer to its
 * component and rejects any other kind, and the Verbs list offers six commands. Four are passed
 * straight to the chart's ExecuteAction, the wizard also gets a host object, and the data source
 * verb opens a dialog and copies its result back. Every handler uses the chart field, so
 * Initialize must have run first.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using Localization;

namespace DataDynamics.ActiveReports.Design.InternalC
{
    #region ChartControlDesigner

    [ComVisible(false)]
    internal class ChartControlDesigner : ReportControlDesigner
    {
        #region Fields

        private ChartControl chart;

        #endregion

        #region Constructors

        public ChartControlDesigner()
        {
        }

        #endregion

        #region ReportControlDesigner bridge

        public override void
            Initialize(IComponent c)
        {
            base.Initialize(c);
            // The as cast gives null both for a null component and for one of another type, so the
            // check below rejects both.
            this.chart = c as ChartControl;
            if (this.chart == null)
            {
                // The base class has already been initialized with the component by this point;
                // only the chart field is left unset.
                throw new ArgumentException();
            }
        }

        #endregion

        #region ComponentDesigner overrides

        public override DesignerVerbCollection Verbs
        {
            get
            {
                // A new array, and so a new collection, is built on each read of Verbs, with each
                // label fetched by key from StringResources; the verbs are listed in array order.
                DesignerVerb[] verbs = new DesignerVerb[]
                    {
                        new DesignerVerb(StringResources.GetString("CHARTVERBCLEARCHART", "Clear Chart"), new EventHandler(onUIActionClear)),
                        new DesignerVerb(StringResources.GetString("CHARTVERBLOAD", "Load..."), new EventHandler(onUIActionLoad)),
                        new DesignerVerb(StringResources.GetString("CHARTVERBSAVEAS", "Save As..."), new EventHandler(onUIActionSave)),
                        new DesignerVerb(StringResources.GetString("CHARTVERBCUSTOMIZE", "Customize..."), new EventHandler(onUIActionConfigure)),
						new DesignerVerb(StringResources.GetString("CHARTVERBWIZARD", "Wizard..."), new EventHandler(onUIActionWizard)),
						new DesignerVerb(StringResources.GetString("CHARTVERBDATASOURCE", "Data Source..."), new EventHandler(onStandardActionDataSource)),
                    };

                return new DesignerVerbCollection(verbs);
            }
        }

        #endregion

        #region designer verb's event handler

        private void onUIActionLoad(object sender, EventArgs e)
        {
            chart.ExecuteAction(ChartControl.UIAction.Load);
        }

        private void onUIActionClear(object sender, EventArgs e)
        {
            chart.ExecuteAction(ChartControl.UIAction.ClearChart);
        }

        private void onUIActionSave(object sender, EventArgs e)
        {
            chart.ExecuteAction(ChartControl.UIAction.Save);
        }

        private void onUIActionConfigure(object sender, EventArgs e)
        {
            chart.ExecuteAction(ChartControl.UIAction.Customize);
        }

        private void onUIActionWizard(object sender, EventArgs e)
        {
            // The wizard receives the designer host when the service is available; otherwise this
            // designer is passed, so ExecuteAction never gets a null host.
            object host = GetService(typeof(IDesignerHost));
            if (host == null) host = this;
			chart.ExecuteAction(ChartControl.UIAction.Wizard, host);
        }

		private void onStandardActionDataSource(object sender, EventArgs e)
		{
			// The form is set up for chart use and seeded with the chart's current data source
			// before it is shown.
			DataDynamics.ActiveReports.DataSourceForm frm = new DataDynamics.ActiveReports.DataSourceForm();
			frm.InitializeChart();
            frm.Text = StringResources.GetString("CHARTDATASOURCETITLE", "Chart Data Source");
			frm.DataSource = chart.DataSource;
			// When the sender is not a window the cast yields null, and the dialog opens without
			// an explicit owner.
			DialogResult result = frm.ShowDialog(sender as IWin32Window);
			// The chart's source is replaced only when the user confirms and the form reports a
			// data binding; cancelling, or confirming without a binding, leaves it unchanged.
			if (result == DialogResult.OK && frm.IsDataBinding)
			{
				chart.DataSource = frm.DataSource;
			}
		}

        #endregion
    }

    #endregion
}
