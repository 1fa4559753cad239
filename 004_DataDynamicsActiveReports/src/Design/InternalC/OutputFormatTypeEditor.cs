/*
 * Opens a modal OutputFormatDialog from the property grid so a format string can be edited.
 * GetEditStyle asks for a modal editor only when the grid supplies an instance. EditValue then
 * fetches the editor service, seeds the dialog with the current string, and returns the dialog's
 * string on OK or the unchanged value otherwise.
 */
using System;
using System.Resources;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DataDynamics.ActiveReports.Design.Dialogs;

namespace DataDynamics.ActiveReports.Design.InternalC
{
    public class OutputFormatTypeEditor : UITypeEditor
    {
        private IWindowsFormsEditorService _wfes = null;
        private string resValue = "";

        #region Construction
        public OutputFormatTypeEditor() 
        {
        }
        #endregion

        #region Methods
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
        {
            // Without a context or an instance, the base editor's style is used, which is None.
            if(context != null && context.Instance != null) 
            { 
                return UITypeEditorEditStyle.Modal; 
            }
            return base.GetEditStyle(context);
        }

        public string ResValue
        {
            get
            {
                return resValue;
            }
            set
            {
                resValue = value;
            }
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object val) 
        { 
            // If the context, instance, provider or editor service is missing, the value is
            // returned untouched. The current value must be a string or null for the cast into the
            // dialog.
            if( context != null && context.Instance != null && provider != null ) 
            { 
                _wfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if(_wfes != null) 
                { 
                    OutputFormatDialog dlg = new OutputFormatDialog();                    
                    // Set the current property value to the dialog...
                    dlg.FormatString = (string)val;
                    // Show the dialog...
            		if ( _wfes.ShowDialog(dlg) == DialogResult.OK)
                    {
                        // Set the value of the property...
                        val = dlg.FormatString;
                    }
                }
            }
            return val;
        }
        #endregion
    }
}
