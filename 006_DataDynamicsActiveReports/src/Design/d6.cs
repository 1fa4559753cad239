namespace DataDynamics.ActiveReports.Design
{
}
