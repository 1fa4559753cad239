/*
 * Shows the current page as "current/total" in a text box, marking an unfinished total with "+",
 * and turns keys and the mouse wheel into page navigation events. The viewer pushes state in
 * through SetPage. Gaining focus starts an edit mode: Enter ends it and raises Return with the
 * typed text left in place, while losing focus any other way puts back the text saved in PrevText.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
	
namespace DataDynamics.ActiveReports.Viewer
{
	[ToolboxItem(false)]
	public class PageNumber : System.Windows.Forms.TextBox
	{
		private Control PrevFocus = null;
		private string PrevText;
		private bool bEditMode = false;	

		[Category("Events")]
		[Description("Raised when a return Key is entered")]
		internal event PageNumberReturnEventHandler Return; 	

		[Category("Events")]
		[Description("Raised when the wheel moves pr up key is pressed")]
		internal event PageNumberNextPageEventHandler NextPage; 	

		[Category("Events")]
		[Description("Raised when the wheel moves pr down key is pressed")]
		internal event PageNumberPrevPageEventHandler PrevPage; 	


		public PageNumber() : base()
		{
		}

		/// <summary>
		/// Reports this box when it has focus, otherwise the active control of the top-level form
		/// if that form is a container, otherwise null.
		/// </summary>
		internal Control GetActiveControl()
		{
			if (this.Focused)
				return this;
			else if (TopLevelControl is ContainerControl)
				return ((ContainerControl)TopLevelControl).ActiveControl;
			else
				return null;
		}

		internal void ResetFromEditState()
		{
			this.Text = PrevText;
		}

		/// <summary>
		/// Example: curPage 3, numPages 10 and completed false give "3/10+". A curPage of -1 or
		/// fewer than one page clears and disables the box. If the update moved focus away from the
		/// control that held it, focus is given back.
		/// </summary>
		public void SetPage(int curPage, int numPages, bool completed)
		{
			Control wOldFocus = null; 
			if (IsHandleCreated)
				wOldFocus = GetActiveControl();
			
			if (-1 == curPage ||  numPages < 1)
			{
				this.Text = "";
				
				if (this.Enabled)
					this.Enabled = false;
			}
			else
			{
				this.Enabled = true;

				// compose the string that goes into the page number text box
				System.Text.StringBuilder t = new System.Text.StringBuilder ();
				if (t != null)
				{
					t.AppendFormat("{0}/{1}", curPage, numPages);
					if (!completed)
						t.Append("+");

					this.Text = t.ToString();
					// Saved so a later abandoned edit can restore this text.
					PrevText = this.Text;
				}

			}

			if (this.Visible && IsHandleCreated)
			{
				this.Invalidate();
	
				if (wOldFocus != null && wOldFocus != GetActiveControl())
					wOldFocus.Focus();
			}
				
		}

		private void DoNextPage()
		{
			if (NextPage != null)
				NextPage(this, System.EventArgs.Empty);
		}

		private void DoPrevPage()
		{
			if (PrevPage != null)
				PrevPage(this, System.EventArgs.Empty);
		}

		private void DoReturn()
		{
			if (Return != null)
				Return(this, System.EventArgs.Empty);
		}

		override protected void OnMouseWheel(System.Windows.Forms.MouseEventArgs e)
		{
			// A zero or negative delta moves forward a page and a positive delta moves back.
			if (e.Delta <= 0)
				DoNextPage();
			else
				DoPrevPage();
		}

		override protected void OnGotFocus(System.EventArgs e)
		{
			base.OnGotFocus(e);	
			PrevFocus = GetActiveControl();
			// Edit mode stays on until Enter, so OnLostFocus can tell an accepted entry from an
			// abandoned one.
			bEditMode = true;
			PrevText = this.Text;
			this.SelectionStart = 0;
			this.SelectionLength = PrevText.Length;
		}

		override protected void OnLostFocus(System.EventArgs e)
		{
			base.OnLostFocus(e);	
			if (bEditMode)
				this.Text = PrevText;
		}

		override protected void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			// Only digits, '/' and character code 8 reach the text; every other character is
			// swallowed.
			if (!char.IsDigit(e.KeyChar) && 8 != e.KeyChar && '/' != e.KeyChar)
				e.Handled = true;
		}

		override protected void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			base.OnKeyDown (e);

			switch(e.KeyCode)
			{
				case Keys.Enter:
					bEditMode = false;
					DoReturn(); 
					break;

				case Keys.Escape:
					// Moving focus to the parent triggers OnLostFocus, which restores the saved
					// text while edit mode is still on.
					Parent.Focus();
					break;

				case Keys.Down:
				case Keys.PageDown:
					DoNextPage();
					break;

				case Keys.Up:
				case Keys.PageUp:
					DoPrevPage();
					break;
			}
		}
	}
}
