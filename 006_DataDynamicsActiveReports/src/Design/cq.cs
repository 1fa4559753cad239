using DataDynamics;
using DataDynamics.ActiveReports;
using System.Windows.Forms;
using System.CodeDom.Compiler;

namespace DataDynamics.ActiveReports.Design
{
}
