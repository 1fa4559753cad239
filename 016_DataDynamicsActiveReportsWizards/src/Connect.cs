/*
 * Exposes the database wizard to a host as an add-in: a fixed name and description, an icon read
 * from an embedded resource, and Run, which hands the host to a new wizard form and returns its
 * reports.
 */
using System.IO;

namespace DataDynamics.ActiveReports.Wizards.DataBaseWizard
{
    public class Connect : IAddIn
    {
        public Connect()
        {
        }
        public string Description
        {
            get
            {
                return "Creates an ActiveReport Design File (.RPX) from selected DataBase Information";
            }
        }
        public string Name
        {
            get
            {
                return "ActiveReports for .NET DataBase Wizard";
            }
        }
        public System.Drawing.Icon Icon
        {
            get
            {
                return new System.Drawing.Icon(GetType().Module.Assembly.GetManifestResourceStream("DataDynamics.ActiveReports.Wizards.DataBaseWizard.tFNewReportWizard.ico"));
            }
        }
        public ActiveReport[] Run(IPlugInHost host)
        {
            // Each call builds a fresh form, so no wizard state carries over between runs.
            ARDBWizardForm wizform = new ARDBWizardForm();
            return wizform.RunWizard(host);
         }
    }
}
