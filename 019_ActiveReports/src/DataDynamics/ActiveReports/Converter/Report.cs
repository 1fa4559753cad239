using System;
using System.ComponentModel.Design;
using System.IO;
using System.Windows.Forms.Design;
using System.Xml;
using EnvDTE;

namespace DataDynamics.ActiveReports.Converter
{
	/// <summary>
	/// One report layout to convert. The engine reads an older layout (one without this version's
	/// Version="3") and writes it back in this version's format; the layout names its code-behind
	/// in CodeFile, as the IDE designer saves a layout, whose class keeps deriving from ActiveReport,
	/// the engine's report class (ActiveReport3 is only the parts' source name for it).
	/// </summary>
	public class Report : IDisposable
	{
		private string rpxFileName;
		private ProjectItem item;
		private ProjectItem layoutItem;
		private string error;

		private Report(string rpxFileName, ProjectItem item, ProjectItem layoutItem)
		{
			this.rpxFileName = rpxFileName;
			this.item = item;
			this.layoutItem = layoutItem;
		}

		/// <summary>A report of the project item <paramref name="item"/>, or of a file outside the IDE when it is null.</summary>
		public static Report GetReport(string rpxFileName, ProjectItem item, string version, ServiceContainer services, IUIService uiService)
		{
			return new Report(rpxFileName, item, null);
		}

		/// <summary>A web site's report, whose code-behind is the companion item (Report1.rpx.cs beside Report1.rpx).</summary>
		public static Report GetReport(string rpxFileName, ProjectItem item, ProjectItem layoutItem, string version, ServiceContainer services, IUIService uiService)
		{
			return new Report(rpxFileName, item, layoutItem);
		}

		public string RpxFileName
		{
			get { return rpxFileName; }
		}

		/// <summary>Why the conversion failed; null when it did not.</summary>
		public string Error
		{
			get { return error; }
			set { error = value; }
		}

		/// <summary>
		/// Converts a report of the IDE's project: the code-behind is the companion item, else the
		/// item the layout depends on (Report1.rpx under Report1.cs), else a file beside the layout.
		/// </summary>
		internal void Modify()
		{
			string codeFile = null;
			if (layoutItem != null)
				codeFile = layoutItem.get_FileNames(0);
			else if (item != null && item.Collection != null && item.Collection.Parent is ProjectItem)
				codeFile = ((ProjectItem)item.Collection.Parent).get_FileNames(0);
			Convert(codeFile != null && File.Exists(codeFile) ? codeFile : FindCodeFile());
		}

		/// <summary>Converts a layout file outside the IDE; its code-behind is a file beside it.</summary>
		public void ModifyNonVS()
		{
			Convert(FindCodeFile());
		}

		private string FindCodeFile()
		{
			foreach (string name in new string[] { rpxFileName + ".cs", rpxFileName + ".vb", Path.ChangeExtension(rpxFileName, ".cs"), Path.ChangeExtension(rpxFileName, ".vb") })
			{
				if (File.Exists(name))
					return name;
			}
			return null;
		}

		private void Convert(string codeFile)
		{
			// The engine reads whatever XML it is given as a layout, so a file whose root is not a
			// layout is refused before it could be overwritten by an empty one.
			using (XmlReader reader = XmlReader.Create(rpxFileName, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
			{
				if (reader.MoveToContent() != XmlNodeType.Element || reader.Name != "ActiveReportsLayout")
					throw new ReportException(string.Format("{0} is not a report layout.", rpxFileName));
			}
			using (ActiveReport report = new ActiveReport())
			{
				report.LoadLayout(rpxFileName);
				report.SaveLayout(rpxFileName);
			}
			if (codeFile == null)
				return;

			XmlDocument layout = new XmlDocument();
			layout.XmlResolver = null;
			layout.Load(rpxFileName);
			layout.DocumentElement.SetAttribute("CodeFile", Path.GetFileName(codeFile));
			layout.Save(rpxFileName);
		}

		public void Dispose()
		{
			item = null;
			layoutItem = null;
		}
	}
}
