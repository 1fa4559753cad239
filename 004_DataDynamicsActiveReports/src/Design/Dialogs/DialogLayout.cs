namespace DataDynamics.ActiveReports.Design.Dialogs
{
	using System.Drawing;
	using System.Windows.Forms;
	using Label = System.Windows.Forms.Label;
	using Localizer = global::Resources.Localizer;

	/// <summary>
	/// The layout the designer's small dialogs share (ReOrderDialog, NewStyleDialog,
	/// RichEditInsertFieldDlg): a fixed dialog with OK and Cancel at its bottom right.
	/// </summary>
	internal sealed class DialogLayout
	{
		internal static Button Init(Form form, string caption, int width, int height)
		{
			form.Text = caption;
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
			form.StartPosition = FormStartPosition.CenterParent;
			form.ClientSize = new Size(width, height);
			Button ok = new Button();
			ok.Text = Localizer.GetString("OK", "OK");
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(width - 166, height - 31, 75, 23);
			Button cancel = new Button();
			cancel.Text = Localizer.GetString("Cancel", "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(width - 83, height - 31, 75, 23);
			form.Controls.AddRange(new Control[] { ok, cancel });
			form.AcceptButton = ok;
			form.CancelButton = cancel;
			return ok;
		}

		/// <summary>
		/// Adds a caption and an editor beside it on the row at top.
		/// </summary>
		internal static void AddRow(Form form, string caption, Control editor, int top)
		{
			Label label = new Label();
			label.Text = caption;
			label.SetBounds(8, top + 3, 96, 16);
			editor.SetBounds(108, top, form.ClientSize.Width - 116, 21);
			form.Controls.AddRange(new Control[] { label, editor });
		}
	}
}
