namespace DataDynamics.ActiveReports.Design.Dialogs
{
	using System;
	using System.Windows.Forms;
	using TextBox = System.Windows.Forms.TextBox;
	using Localizer = global::Resources.Localizer;

	/// <summary>
	/// Asks for the name of a new style and the style of the sheet it derives from, if any.
	/// StyleName stays null unless OK is pressed with a name; ParentStyleName is null for none.
	/// </summary>
	internal class NewStyleDialog : Form
	{
		private TextBox txtName = new TextBox();
		private ComboBox cbParent = new ComboBox();
		public string StyleName = null;
		public string ParentStyleName = null;

		public NewStyleDialog(StyleSheet styleSheet)
		{
			Button ok = DialogLayout.Init(this, Localizer.GetString("NewStyle", "New Style"), 320, 100);
			DialogLayout.AddRow(this, Localizer.GetString("StyleName", "Name:"), txtName, 8);
			DialogLayout.AddRow(this, Localizer.GetString("StyleParent", "Based on:"), cbParent, 36);
			cbParent.DropDownStyle = ComboBoxStyle.DropDownList;
			cbParent.Items.Add(Localizer.GetString("none", "(None)"));
			for (int i = 0; i < styleSheet.Count; i++)
			{
				cbParent.Items.Add(styleSheet[i].Name);
			}
			cbParent.SelectedIndex = 0;
			ok.Click += new EventHandler(OnOK);
		}

		private void OnOK(object sender, EventArgs e)
		{
			if (txtName.Text.Trim().Length == 0)
			{
				return;
			}
			StyleName = txtName.Text.Trim();
			ParentStyleName = (cbParent.SelectedIndex > 0) ? (string)cbParent.SelectedItem : null;
		}
	}
}
