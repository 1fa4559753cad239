/*
 * A list box whose item painting and picking are handed to a ListItemDrawer given at construction.
 * A click or the Enter key tells the drawer through Picked and then, when the list sits directly
 * in a DropDownForm, calls that form's OnClose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	internal class DropDownListBox : ListBox
	{
		#region Fields

		ListItemDrawer ListDrawMethod = null; 

		#endregion
		
		#region Properties
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public ObjectCollection Collection
		{
			get { return Items; }
		}				
		#endregion

		#region Constructor
		public DropDownListBox(ListItemDrawer listDraw)
		{
			ListDrawMethod = listDraw;
			BorderStyle = BorderStyle.None;
		}
		#endregion

		#region Methods
		/// <summary>
		/// The base drawing is not called, so without a drawer items stay unpainted; index -1 is
		/// skipped.
		/// </summary>
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if(e.Index!=-1 && ListDrawMethod!=null)
				ListDrawMethod.DrawItem(e.Graphics,e.Bounds,e.Index,((e.State & DrawItemState.Selected)!=0)?true:false);
		}

		/// <summary>
		/// Enter goes through OnClick, so keyboard and mouse picks take the same path into
		/// OnPicked.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);
			if (e.KeyCode == Keys.Enter) 
				OnClick(EventArgs.Empty);
		}
		
		protected override void OnClick(EventArgs e)
		{
			base.OnClick (e);
			OnPicked(e);
		}

		protected virtual void OnPicked(EventArgs e)
		{
			if(ListDrawMethod!=null)
				ListDrawMethod.Picked();
			if(Parent is DropDownForm)
				((DropDownForm)Parent).OnClose();
		}		
		#endregion
	}
}
