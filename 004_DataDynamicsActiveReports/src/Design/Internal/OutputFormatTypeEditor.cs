/*
 * Lets a property grid edit an output format string through a modal OutputFormatDialog.
 * GetEditStyle asks for a modal editor only when a context with an instance is supplied. EditValue
 * gets IWindowsFormsEditorService from the provider, preloads the dialog with the current value,
 * and returns the dialog's result only if the dialog closes with OK. In every other case the
 * incoming value comes back unchanged.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DataDynamics.ActiveReports.Design.Dialogs;

namespace DataDynamics.ActiveReports.Design.Internal
{
	/// <summary>
	/// Edits the output format in a modal dialog.
	/// </summary>
	public class OutputFormatTypeEditor : UITypeEditor
	{
		private IWindowsFormsEditorService _service = null;

		public string ResValue = "";

		public OutputFormatTypeEditor()
		{
		}

		// Indicates whether the UITypeEditor provides a form-based (modal) dialog, drop down dialog, or no UI dialog.
		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.Modal;
			}
			return base.GetEditStyle (context);
		}

		private void OnShowDialog(object sender, EventArgs e)
		{
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object val)
		{
			if (context == null || context.Instance == null || provider == null)
			{
				return val;
			}

			_service = (IWindowsFormsEditorService) provider.GetService(typeof (IWindowsFormsEditorService));
			
			if (_service != null)
			{
				OutputFormatDialog dlg = new OutputFormatDialog();
			
				// The cast requires the edited value to be a string or null; any other type throws
				// InvalidCastException.
				dlg.OutputFormat = (string)val;

				if ((_service.ShowDialog(dlg)) == DialogResult.OK)
				{
					val = dlg.OutputFormat;
				}
			}
			
			return val;
		}
	}//class OutputFormatTypeEditor
}
