/*
 * Declares four internal delegates whose signatures match the ARNETDesignerEvents methods
 * ComponentChanged, UpdateToolbars, VSReferenceLookup and VSAddRF, so those events can be routed
 * through delegate instances.
 */
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using Microsoft.CSharp;
using System.CodeDom;
using System.Security;
using System.CodeDom.Compiler;
using System.Resources;
using System.Drawing.Design;
using DataDynamics.ActiveReports.Toolbox;
using DataDynamics.ActiveReports.Design.Dialogs;
using OldCodeDom = Microsoft.DotNet.CodeDomParser.OldCodeDom;

namespace DataDynamics.ActiveReports.Design
{
	internal delegate void ComponentChangedHandler(object component, string propertyName);
	internal delegate void UpdateToolbarsHandler(bool bSync);
    /// <summary>
    /// loc stays a ref parameter here too, which lets the handler return a location to the caller
    /// as the COM method does.
    /// </summary>
    internal delegate void VsReferenceLookupHandler(string name, string version, string key, ref string loc);
	internal delegate void VsAddRfHandler(string name);
}
