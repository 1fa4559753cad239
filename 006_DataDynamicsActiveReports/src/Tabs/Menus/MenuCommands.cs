namespace DataDynamics.ActiveReports.Tabs.Menus
{
}
