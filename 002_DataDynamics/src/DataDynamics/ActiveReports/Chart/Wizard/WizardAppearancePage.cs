using System.ComponentModel;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Chart.Designer;

namespace DataDynamics.ActiveReports.Chart.Wizard
{
	/// <summary>
	/// Summary description for AppearancePage.
	/// </summary>
	internal class WizardAppearancePage : DataDynamics.ActiveReports.Chart.Designer.AppearancePage , IWizardPage
	{
		public WizardAppearancePage()
		{
			// The wizard shows its own preview beside the page, so the page keeps only its tabs.
			Collapse();
		}

		#region IWizardPage Members

		WizardForm IWizardPage.Host
		{
			set
			{
				// The page edits the wizard's preview chart; a null wizard clears it.
				Chart = value==null?null:value.PreviewControl;
			}
		}
		
		void IWizardPage.OnDatasourceChanged()
		{
		}


		#endregion

	}
}
