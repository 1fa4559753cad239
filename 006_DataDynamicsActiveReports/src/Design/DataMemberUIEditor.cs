/*
 * A drop-down type editor that picks a table name from an ActiveReport3's DataSet data source.
 * EditValue returns the incoming value unchanged if there is no editor service, the instance is
 * not an ActiveReport3, or the data source is not a DataSet. Otherwise it shows
 * DataMemberEditorControl and returns the chosen name.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DataDynamics.ActiveReports;

namespace DataDynamics.ActiveReports.Design
{
	public class DataMemberUIEditor:UITypeEditor
	{
		private IWindowsFormsEditorService _edSvc;

		public DataMemberUIEditor()
		{

		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			_edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			if(null==_edSvc)
			{
				return value;
			}
			
			ActiveReport3 ar = context.Instance as ActiveReport3;
			if (null== ar)
			{
				return value;
			}

			object ds = ar.DataSource;

			if (!(ds is DataSet))
			{
				return value;
			}

			DataMemberEditorControl ctl = new DataMemberEditorControl();
			ctl.PopulateTables(context,_edSvc, ds as DataSet,value as string);

			if(ctl.SelectedItem!=null)
			{
				string none = Resources.DesignerSettings.GetString("DESIGNNONE","(None)");
				string ret = ctl.SelectedItem.ToString();
				// Choosing the none row, or having no selection, clears the data member to an
				// empty string instead of storing the display text.
				if (ret.CompareTo(none)==0)
				{
					return string.Empty;
				}
				return ret;
			}
			else
			{
				return string.Empty;
			}
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

	}
}
