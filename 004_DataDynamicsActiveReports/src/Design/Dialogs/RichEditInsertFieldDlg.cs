namespace DataDynamics.ActiveReports.Design.Dialogs
{
	using System.Windows.Forms;
	using TextBox = System.Windows.Forms.TextBox;
	using Localizer = global::Resources.Localizer;

	/// <summary>
	/// Asks for the name of the data field the rich-text editor inserts as a field token.
	/// </summary>
	internal class RichEditInsertFieldDlg : Form
	{
		private TextBox txtField = new TextBox();

		public RichEditInsertFieldDlg()
		{
			DialogLayout.Init(this, Localizer.GetString("menuInsertField", "Insert Field"), 320, 72);
			DialogLayout.AddRow(this, Localizer.GetString("FieldName", "Field name:"), txtField, 8);
		}

		public string FieldName
		{
			get { return txtField.Text.Trim(); }
		}
	}
}
