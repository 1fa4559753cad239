/*
 * Runs older report layouts through the converter and checks the results against the engine. Each
 * test gets its own temp folder of layout copies from CopyLayouts. Convert rewrites those copies
 * in place as one batch, and Pages runs a layout or report into a single string of pages, so
 * output from before and after conversion can be compared. The last test drives the whole
 * converter as the IDE would, clicking its dialog from a timer.
 */
using System.Collections;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.IO;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Converter;
using DataDynamics.ActiveReports.DataSources;
using DataDynamics.ActiveReports.Document;
using Microsoft.Win32;
using NUnit.Framework;
using System.Windows.Forms;

namespace Tests
{
	[TestFixture]
	public class ConverterTests
	{
		private string dir;
		private string data;

		[SetUp]
		public void CopyLayouts()
		{
			// The folder is named after the test so tests don't share files, and copies overwrite
			// so a rerun starts from the fixtures again.
			dir = Path.Combine(Path.GetTempPath(), "converter-" + TestContext.CurrentContext.Test.Name);
			Directory.CreateDirectory(dir);
			// The fixture data sits three folders above the test's output directory.
			data = Path.Combine(TestContext.CurrentContext.TestDirectory, "..", "..", "..", "data");
			foreach (string file in Directory.GetFiles(Path.Combine(data, "converter")))
				File.Copy(file, Path.Combine(dir, Path.GetFileName(file)), true);
			// orders.xml is copied beside the layouts, and Pages resolves a layout's XML data file
			// against this folder.
			File.Copy(Path.Combine(data, "engine", "orders.xml"), Path.Combine(dir, "orders.xml"), true);
		}

		private string Pages(string layout, ActiveReport report = null)
		{
			if (report == null)
				(report = new ActiveReport()).LoadLayout(Path.Combine(dir, layout));
			XMLDataSource source = report.DataSource as XMLDataSource;
			if (source != null)
				source.FileURL = Path.Combine(dir, source.FileURL);
			report.Run();
			List<string> pages = new List<string>();
			foreach (Page page in report.Document.Pages)
				pages.Add(page.ToString());
			// The pages are joined with a separator, so two runs compare as one string with their
			// page breaks included.
			return string.Join("\n--\n", pages);
		}

		private ArrayList Convert(params string[] files)
		{
			ArrayList reports = new ArrayList();
			foreach (string file in files)
				reports.Add(Report.GetReport(Path.Combine(dir, file), null, "7.1", null, null));
			// All reports are converted in one call, and a failure is recorded in that report's
			// Error rather than thrown, which FileThatIsNoLayoutKeepsItsErrorAndTheOthersConvert
			// relies on.
			ARReportConverter.Convert(reports);
			return reports;
		}

		[Test]
		public void OlderLayoutConvertsAndRunsToTheSamePages()
		{
			// The code-behind file must exist beside the layout before converting, because the
			// converted layout is expected to name it in CodeFile.
			File.WriteAllText(Path.Combine(dir, "old-orders.cs"), "public class Orders : DataDynamics.ActiveReports.ActiveReport {}");
			string before = Pages("old-orders.rpx");
			StringAssert.Contains("Fruit", before);
			Assert.IsNull(((Report)Convert("old-orders.rpx")[0]).Error);
			StringAssert.Contains("Version=\"3\"", File.ReadAllText(Path.Combine(dir, "old-orders.rpx")));
			StringAssert.Contains("CodeFile=\"old-orders.cs\"", File.ReadAllText(Path.Combine(dir, "old-orders.rpx")));
			Assert.AreEqual(before, Pages("old-orders.rpx"));
		}

		[Test]
		public void ConvertedCodeBehindCompilesAgainstTheEngineAndItsClassRunsTheLayout()
		{
			string code = Path.Combine(dir, "old-orders.cs");
			// The constructor loads the layout from the resource embedded with its type, so the
			// compiled class runs without the file on disk.
			File.WriteAllText(code, "public class Orders : DataDynamics.ActiveReports.ActiveReport { public Orders() { LoadLayout(GetType(), \"old-orders.rpx\"); } }");
			string before = Pages("old-orders.rpx");
			Convert("old-orders.rpx");
			CompilerParameters options = new CompilerParameters(new string[] { typeof(ActiveReport).Assembly.Location, "System.dll", "System.Drawing.dll", "System.Windows.Forms.dll" });
			// The converted layout is embedded rather than the original, so the compiled class
			// runs what the converter wrote.
			options.EmbeddedResources.Add(Path.Combine(dir, "old-orders.rpx"));
			CompilerResults compiled = CodeDomProvider.CreateProvider("C#").CompileAssemblyFromFile(options, code);
			Assert.IsEmpty(compiled.Errors);
			// Because a report is passed in, Pages skips loading by name, since the Orders
			// constructor has already loaded its layout.
			Assert.AreEqual(before, Pages(null, (ActiveReport)compiled.CompiledAssembly.CreateInstance("Orders")));
		}

		[Test]
		public void FileThatIsNoLayoutKeepsItsErrorAndTheOthersConvert()
		{
			string xml = File.ReadAllText(Path.Combine(dir, "orders.xml"));
			// The order is a text file, then XML that is no layout, then a real layout, so the
			// last result shows that earlier failures don't stop the batch.
			ArrayList reports = Convert("notes.txt", "orders.xml", "old-letter.rpx");
			StringAssert.Contains("XmlException", ((Report)reports[0]).Error);
			StringAssert.Contains("is not a report layout", ((Report)reports[1]).Error);
			Assert.AreEqual(xml, File.ReadAllText(Path.Combine(dir, "orders.xml")), "a file that is no layout is left as it was");
			Assert.IsNull(((Report)reports[2]).Error);
			StringAssert.Contains("Version=\"3\"", File.ReadAllText(Path.Combine(dir, "old-letter.rpx")));
		}

		[Test]
		public void ConvertingAnIdeProjectUpdatesItsReferencesAndWebConfig()
		{
			string web = Path.Combine(dir, "web");
			Directory.CreateDirectory(web);
			foreach (string file in Directory.GetFiles(Path.Combine(data, "converter", "web")))
				File.Copy(file, Path.Combine(web, Path.GetFileName(file)), true);
			File.Copy(Path.Combine(dir, "old-letter.rpx"), Path.Combine(web, "Letter.rpx"), true);
			// the product's install folder, which the installer registers
			RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Data Dynamics\ActiveReports for .Net 3.0");
			// The path is set only when absent, so an installed product's path is left alone, and
			// writing under LocalMachine needs rights to create the key.
			if (key.GetValue("InstallPath") == null)
				key.SetValue("InstallPath", TestContext.CurrentContext.TestDirectory);
			Ide.Dte dte = new Ide.Dte(web) { SuppressUI = true };
			// the user's click on the converter's Convert button
			Timer click = new Timer { Interval = 100 };
			// RunConverter blocks in a modal dialog, and this Windows Forms timer ticks inside
			// that dialog's message loop, stopping before the click so the button is pressed once.
			click.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
					if (form.Modal && form.AcceptButton != null) { click.Stop(); form.AcceptButton.PerformClick(); return; }
			};
			click.Start();
			new ARReportConverter(dte.Com, dte.UIService).RunConverter();

			string project = File.ReadAllText(Path.Combine(web, "Web.vbproj"));
			StringAssert.Contains(Path.Combine((string)key.GetValue("InstallPath"), "ActiveReports3.dll"), project);
			// "ActiveReports3.dll" does not contain this text, so only a leftover old reference
			// fails here.
			StringAssert.DoesNotContain("ActiveReports.dll", project);
			StringAssert.Contains("\"ActiveReports3,Version=", File.ReadAllText(Path.Combine(web, "web.config")));
			StringAssert.Contains("\"ActiveReports.Viewer3,Version=", File.ReadAllText(Path.Combine(web, "web.config")));
			StringAssert.Contains("Version=\"3\"", File.ReadAllText(Path.Combine(web, "Letter.rpx")));
			Assert.AreEqual(File.ReadAllText(Path.Combine(data, "converter", "web", "Letter.vb")), File.ReadAllText(Path.Combine(web, "Letter.vb")), "its class still derives from the engine's ActiveReport");
		}
	}
}
