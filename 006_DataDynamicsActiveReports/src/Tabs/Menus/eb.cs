using System.Windows.Forms;


namespace DataDynamics.ActiveReports.Tabs.Menus{	
}
