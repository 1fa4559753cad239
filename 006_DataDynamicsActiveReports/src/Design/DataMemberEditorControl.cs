/*
 * A borderless list box shown as a drop-down that lists a data set's table names followed by a
 * localized "none" entry. PopulateTables fills it, preselects the current value and then blocks in
 * DropDownControl. A left mouse button release, or Enter while an item is selected, closes the
 * drop-down, and the caller then reads SelectedItem.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DataDynamics.ActiveReports.Design
{
	[ToolboxItem(false)]
	internal class DataMemberEditorControl : ListBox
		
	{
		/// <summary>
		/// Win32 message sent when the left mouse button is released.
		/// </summary>
		private const int WM_LBUTTONUP = 0x0201;

		private IWindowsFormsEditorService _edSvc;
		private string _initialValue;
		private string _none;
		private System.ComponentModel.Container components = null;
	

		public DataMemberEditorControl()
		{
			InitializeComponent();
			// Resource text for the "none" row, falling back to "(None)"; DataMemberUIEditor looks
			// up the same key to recognise this row.
			_none = Resources.DesignerSettings.GetString("DESIGNNONE","(None)");
		}

		public void PopulateTables(
			ITypeDescriptorContext context,
			IWindowsFormsEditorService edSvc, 
			DataSet dataSet,
			string currentSelectedItem)
		{
			this._edSvc = edSvc;
			this._initialValue = currentSelectedItem;

			int count = dataSet.Tables.Count;

			for(int index=0;index<count;index++)
			{
				Items.Add(dataSet.Tables[index].TableName);
			}
			
			Items.Add(_none);

			// Sized to show every table plus the none row, e.g. three tables with an ItemHeight of
			// 13 give (3+1)*13 = 52 pixels.
			this.Height=(count+1)*this.ItemHeight;
			
			// A null current value, or one equal to the none text, preselects the none row.
			if ((null!=_initialValue)&&(_initialValue.CompareTo(_none)!=0))
			{
				this.SelectedItem = _initialValue;
			}
			else
			{
				this.SelectedItem = _none;
			}
			_edSvc.DropDownControl(this);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.BorderStyle = BorderStyle.None;
			this.Size=new Size(100,200);
		}

		protected override bool IsInputKey(Keys key)
		{
			// Enter is claimed as an input key so the list receives it in OnKeyUp instead of the
			// dialog handling it.
			if(key==Keys.Enter)
				return true;

			return base.IsInputKey(key);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp (e);
			if ((e.KeyData==Keys.Enter)&&(SelectedItem!=null))
			{
				_edSvc.CloseDropDown();
			}
		}

		protected override void WndProc(ref Message m) 
		{
			if(m.Msg==WM_LBUTTONUP)
			{
				// The base handler runs first so the click has already updated SelectedItem before
				// it is checked.
				base.WndProc(ref m);
				if( SelectedItem != null)
				{
					_edSvc.CloseDropDown();
					return;
				}
			}
			else
			{
				base.WndProc(ref m);
			}
		}
	}
}
