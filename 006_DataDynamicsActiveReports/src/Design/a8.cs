using DataDynamics.ActiveReports;
using System.CodeDom.Compiler;
using DataDynamics.ActiveReports.Export;
using DataDynamics.ActiveReports.Viewer;


namespace DataDynamics.ActiveReports.Design
{	
}
