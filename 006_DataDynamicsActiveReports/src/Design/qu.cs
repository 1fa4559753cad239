using DataDynamics.ActiveReports;

namespace DataDynamics.ActiveReports.Design{
}
