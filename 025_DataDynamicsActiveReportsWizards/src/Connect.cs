/*
 * Exposes the Access import wizard as an add-in: fixed name and description strings, an icon read
 * from an embedded resource, and Run, which opens a fresh wizard dialog on each call and returns
 * its converted reports.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Wizards.AccessImport
{
	public class Connect:IAddIn
	{
		public Connect()
		{

		}		

		public string Description
		{
			get
			{
				return "Imports Access Reports for .NET to ActiveReports for .NET";			
			}
		}


		public string Name
		{			
			get
			{			
				return "ActiveReports for .NET Access Import Wizard";			
			}
		}

		
		public Icon Icon
		{			
			get
			{			
				return new Icon(this.GetType().Module.Assembly.GetManifestResourceStream("DataDynamics.ActiveReports.Wizards.AccessImport.tFNewImportAccessReport.ico"));
			}
		}


		public ActiveReport[] Run(IPlugInHost host)
		{
			AccessStartupForm form = new AccessStartupForm();
			return form.RunWizard(host);

		}
	}
}
