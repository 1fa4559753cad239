/*
 * Lets a property grid edit an output format string through a modal dialog. If the edited instance
 * is a sited component whose designer is a ReportControlDesigner, that designer's currency culture
 * string is passed into the dialog. After OK, the culture string is written back to the designer
 * along with the new format string. Without a context instance or a service provider, the value
 * passes through unchanged.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Summary description for OutputFormatTypeEditor.
	/// </summary>
	public class OutputFormatTypeEditor : UITypeEditor
	{
		/// <summary>
		/// OutputFormatTypeEditor
		/// </summary>
		public OutputFormatTypeEditor()
		{
		
		}
		/// <summary>
		/// Gets the editor style
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
		{
			// A modal editor is offered only when there is an instance to edit; otherwise the base
			// style applies.
			if (context != null && context.Instance != null) 
			{
				return UITypeEditorEditStyle.Modal;
			}
			return base.GetEditStyle(context);
		}

		string _culture = string.Empty;
		/// <summary>
		/// EditValue
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
		{
			if (context == null || context.Instance == null || provider == null) 
			{
				return value;
			}

			// Any lookup step below can come back null. The dialog still runs in that case, with a
			// null culture string and no designer to update afterwards.
			string currencyCultureString = null;
			IDesignerHost host = null;
			ReportControlDesigner reportControlDesigner = null;
			IComponent component = context.Instance as IComponent;
			if (component != null && component.Site != null) 
			{
				host = component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
				if (host != null) 
				{
					reportControlDesigner = host.GetDesigner(component) as ReportControlDesigner;
					if (reportControlDesigner != null) 
					{
						currencyCultureString = reportControlDesigner.OutputFormatCurrencyCultureString;
					}
				}
			}
			// Without the editor service no dialog is shown, and the original value is returned.
			edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			if (edSvc != null) 
			{
				DataDynamics.ActiveReports.Design.Dialogs.OutputFormatDialog dlg = new DataDynamics.ActiveReports.Design.Dialogs.OutputFormatDialog();

				// The dialog gets the current value only if it is a string; any other value
				// arrives as null.
				dlg._txtOuputFormat=value as string;
				dlg._currencyCultureString=currencyCultureString;


				// Cancelling leaves both the value and the designer's culture string unchanged.
				if ( edSvc.ShowDialog( dlg ) == DialogResult.OK ) 
				{
					value=dlg._txtOuputFormat;
					if (reportControlDesigner != null) 
					{
						reportControlDesigner.OutputFormatCurrencyCultureString  = dlg._currencyCultureString;
					}
				}
				

			}
			return value;
		}


		IWindowsFormsEditorService edSvc = null;
	}
}
