using DataDynamics.ActiveReports.Viewer;

namespace DataDynamics.ActiveReports.Design
{
}
