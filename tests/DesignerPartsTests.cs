using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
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

		class Context : ITypeDescriptorContext
		{
			public Context(object instance) { Instance = instance; }
			public object Instance { get; private set; }
			public IContainer Container { get { return null; } }
			public PropertyDescriptor PropertyDescriptor { get { return null; } }
			public bool OnComponentChanging() { return true; }
			public void OnComponentChanged() { }
			public object GetService(Type serviceType) { return null; }
		}

		// A text box's DataField offers the fields of its report: the converter the control names asks
		// the control's site for the field source the report serves.
		[Test]
		public void DataFieldOffersTheFieldsOfTheReport()
		{
			ActiveReport report = new ActiveReport();
			((IComponent)report).Site = null;
			DataDynamics.ActiveReports.TextBox box = new DataDynamics.ActiveReports.TextBox();
			report.Sections.Add(SectionType.Detail, "Detail").Controls.Add(box);
			report.DataBinding.Fields.Add("Price");
			report.DataBinding.Fields.Add("Product");
			TypeConverter converter = TypeDescriptor.GetProperties(box)["DataField"].Converter;
			Context context = new Context(box);
			Assert.IsTrue(converter.GetStandardValuesSupported(context));
			CollectionAssert.AreEqual(new[] { "Price", "Product" }, converter.GetStandardValues(context));
		}

		// A format that is no preset opens the format dialog on it as custom text; a preset date
		// other than the first is the entry the list shows.
		[Test]
		public void OutputFormatDialogShowsTheFormatItIsGiven()
		{
			using (OutputFormatDialog dialog = new OutputFormatDialog())
			{
				dialog.FormatString = "0.0 kg";
				Assert.AreEqual("0.0 kg", ((System.Windows.Forms.TextBox)Field(dialog, "txtCustomFormat")).Text);
				dialog.FormatString = "M/d/yy";
				Assert.AreEqual(1, ((ListBox)Field(dialog, "lstSpecial")).SelectedIndex);
			}
		}

		// A style whose parent leaves italic unset shows as not italic in the report's style sheet.
		[Test]
		public void StyleSheetShowsAStyleWhoseParentLeavesItalicUnset()
		{
			ActiveReport report = new ActiveReport();
			report.StyleSheet.Add("Child", "Heading1");
			using (StyleSettingsSheet sheet = new StyleSettingsSheet(report))
			{
				ListBox styles = (ListBox)Field(sheet, "styleListBox");
				styles.SelectedIndex = styles.Items.IndexOf("Child");
				Assert.AreEqual(1, ((ComboBox)Field(sheet, "cbItalic")).SelectedIndex);
			}
		}

		// A connection string's aliases (server, uid) give the standard properties.
		[Test]
		public void ConnectionStringReadsAliasKeys()
		{
			DataDynamics.ActiveReports.Design.ConnectionString connection = new DataDynamics.ActiveReports.Design.ConnectionString("server=db1;uid=sa");
			Assert.AreEqual("db1", connection.Source);
			Assert.AreEqual("sa", connection.UserName);
		}

		/// <summary>A C# provider whose parser gives the unit it is handed, as the IDE's parser would.</summary>
		class ParsedCode : Microsoft.CSharp.CSharpCodeProvider, System.CodeDom.Compiler.ICodeParser
		{
			public System.CodeDom.CodeCompileUnit Unit = new System.CodeDom.CodeCompileUnit();
			public System.CodeDom.Compiler.CodeDomProvider CodeDomProvider { get { return this; } }
#pragma warning disable 618, 672
			public override System.CodeDom.Compiler.ICodeParser CreateParser() { return this; }
#pragma warning restore 618, 672
			public System.CodeDom.CodeCompileUnit Parse(TextReader codeStream) { return Unit; }
		}

		// Code whose report class names its base as written (ActiveReport) has its event bindings
		// read from the text, and gives no code back in place of failing.
		[Test]
		public void EventCodeForCodeWithoutAFoundReportClassReadsTheBindingsFromTheText()
		{
			ParsedCode provider = new ParsedCode();
			System.CodeDom.CodeTypeDeclaration report = new System.CodeDom.CodeTypeDeclaration("Report1");
			report.BaseTypes.Add("ActiveReport");
			System.CodeDom.CodeNamespace space = new System.CodeDom.CodeNamespace("Reports");
			space.Types.Add(report);
			provider.Unit.Namespaces.Add(space);
			string code = "public class Report1 : ActiveReport\r\n{\r\n\tpublic void InitializeReport()\r\n\t{\r\n"
				+ "\t\t// Attach Report Events\r\n\t\tthis.ReportStart += new System.EventHandler(this.Report1_ReportStart);\r\n\t}\r\n}\r\n";
			DataDynamics.ActiveReports.Design.ReportCodeBuilder builder = new DataDynamics.ActiveReports.Design.ReportCodeBuilder();
			Assert.IsNull(builder.GenerateEventCode(new ActiveReport(), provider, code, null, "ReportEnd", "ReportEnd", 2, "N"));
			Assert.AreEqual("Report1_ReportStart", builder.GetEventBinding("$this", "ReportStart"));
		}

		// Two SQL logins to the same database as different users are not the same connection.
		[Test]
		public void ConnectionStringsOfDifferentSqlLoginsAreNotEquivalent()
		{
			Assert.IsFalse(DataDynamics.ActiveReports.Design.ConnectionString.Equivalent("server=db1;database=Sales;uid=sa", "server=db1;database=Sales;uid=guest"));
		}
	}
}
