namespace DataDynamics.ActiveReports.Interop
{
	using System;
	using System.Windows.Forms;
	using DataDynamics.ActiveReports.Design.Dialogs;
	using TextBox = System.Windows.Forms.TextBox;
	using Localizer = global::Resources.Localizer;

	/// <summary>
	/// The insert-object prompt the designer shows for a new OLE object (the interop library
	/// holds no such dialog). With no OLE class list to browse here, it asks for the object's
	/// ProgID, or for a file to create the object from; ClassID stays empty.
	/// </summary>
	internal class InsertOleObjectDialog
	{
		public string ProgID = string.Empty;
		public string ClassID = string.Empty;
		public string FileName = string.Empty;

		public bool Show(string title, IntPtr owner)
		{
			using (Form form = new Form())
			{
				TextBox progID = new TextBox();
				TextBox fileName = new TextBox();
				DialogLayout.Init(form, title, 360, 100);
				DialogLayout.AddRow(form, Localizer.GetString("OleObjectType", "Object type:"), progID, 8);
				DialogLayout.AddRow(form, Localizer.GetString("OleObjectFile", "From file:"), fileName, 36);
				if (form.ShowDialog(Control.FromHandle(owner)) != DialogResult.OK)
					return false;
				ProgID = progID.Text.Trim();
				FileName = fileName.Text.Trim();
				return ProgID.Length != 0 || FileName.Length != 0;
			}
		}
	}
}
