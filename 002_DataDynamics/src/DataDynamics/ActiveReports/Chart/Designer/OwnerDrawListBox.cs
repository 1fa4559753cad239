using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	/// <summary>
	/// Our List control.
	/// </summary>
	internal class OwnerDrawListBox : ListBox
	{
		/// <summary>
		/// Draws each row and is told when an item is picked; may be null, which turns off both.
		/// </summary>
		private IListItemPainter _managerDraw = null;

		
        /// <summary>
		/// Constructor
		/// </summary>
        public OwnerDrawListBox(IListItemPainter listDraw)
		{
			_managerDraw = listDraw;
			BorderStyle = BorderStyle.None;
		}


		/// <summary>
		/// Entries exposes the Items collection; it is hidden from the designer.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ObjectCollection Entries
		{
			get { return Items; }
		}


		#region Overrides


		/// <summary>
		/// OnDrawItem is called when an item needs to be drawn.
		/// </summary>
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			// Index -1 is raised for an empty list; drawing is skipped.
			if ((e.Index != -1) && (_managerDraw != null))
				_managerDraw.DrawItem(e.Graphics, e.Bounds, e.Index, ((e.State & DrawItemState.Selected) != 0));
		}


        /// <summary>
        /// Called when a key is pressed on the control.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
			base.OnKeyDown (e);
			// Enter picks the selected item just as a mouse click does.
			if (Keys.Enter == e.KeyCode)
				OnClick(EventArgs.Empty);
        }

		
		/// <summary>
		/// OnClick is called when an item is clicked; the item is picked.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			OnPicked(e);
		}


		/// <summary>
		/// Raise the OnPicked event and close the hosting form.
		/// </summary>
		protected virtual void OnPicked(EventArgs e)
		{
			// Notify the owner first so the choice is stored before the hosting form closes.
			if (_managerDraw != null)
				_managerDraw.Picked();
			
			if (Parent is IFormCloser)
				((IFormCloser) Parent).OnClose();
		}
		
		
		#endregion
	}		
}
