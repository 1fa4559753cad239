using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Design.Dialogs;
using DataDynamics.ActiveReports.Document;
using NUnit.Framework;

namespace Tests
{
	[TestFixture, Apartment(ApartmentState.STA)]
	public class DesignerPartsTests
	{
		static object Field(object owner, string name)
		{
			return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		// The export dialog offers the formats built here; OK asks where to save (the save dialog is
		// accepted as it opens, with the name the dialog proposes) and the chosen exporter writes the document.
		[Test]
		public void ExportDialogWritesTheDocumentInTheChosenFormat()
		{
			Document document = HtmlExportTests.Rows(2);
			string folder = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				foreach (Form open in Application.OpenForms)
				{
					if (open.Modal && open.AcceptButton != null)
					{
						timer.Stop();
						open.AcceptButton.PerformClick();
						return;
					}
				}
			};
			using (ExportPopUp dialog = new ExportPopUp(document))
			{
				ComboBox formats = (ComboBox)Field(dialog, "cboExportFormat");
				Assert.AreEqual(6, formats.Items.Count);
				formats.SelectedValue = "PdfExport";
				((SaveFileDialog)Field(dialog, "dlgSaveFile")).InitialDirectory = folder;
				dialog.Show();
				timer.Start();
				((Button)Field(dialog, "btnOK")).PerformClick();
			}
			timer.Dispose();
			byte[] bytes = File.ReadAllBytes(Path.Combine(folder, "ReportExport.pdf"));
			Assert.AreEqual("%PDF", System.Text.Encoding.ASCII.GetString(bytes, 0, 4));
		}
	}
}
