using System.ComponentModel;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Chart.Designer;

namespace DataDynamics.ActiveReports.Chart.Wizard
{
	/// <summary>
	/// Summary description for AppearancePage.
	/// </summary>
	internal class AppearancePage : DataDynamics.ActiveReports.Chart.Designer.AppearancePage , IWizardPage
	{
		#region IWizardPage Members

		WizardForm IWizardPage.WizardForm
		{
			set
			{
				// VisualizeData runs before m_ChartPreview is replaced, so it still sees the
				// previous preview. A null wizard clears the preview.
				VisualizeData();
				m_ChartPreview = value==null?null:value.PreviewControl;
			}
		}
		
		void IWizardPage.OnDatasourceChanged()
		{
		}


		#endregion

	}
}
