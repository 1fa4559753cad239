// IDE stand-in: a project's assembly references (VSLangProj.References), kept in its project file
// as <Reference Include="name"><HintPath>file</HintPath></Reference>.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Ide
{
	public partial class References : IdeObject<VSLangProj.References>
	{
		private readonly Project project;

		internal References(Project project) { this.project = project; }

		public List<Reference> List
		{
			get
			{
				return project.Load().Descendants().Where(e => e.Name.LocalName == "Reference")
					.Select(e => new Reference(project, (string)e.Attribute("Include"), e.Elements().FirstOrDefault(h => h.Name.LocalName == "HintPath")?.Value ?? "")).ToList();
			}
		}

		public int Count { get { return List.Count; } }

		public Reference Item(object index) { return List[(int)index - 1]; }

		public IEnumerator GetEnumerator() { return List.Select(r => r.Com).GetEnumerator(); }

		/// <summary>An assembly file (Windows separators taken) or an assembly name; one already there is given back.</summary>
		public Reference Add(string bstrPath)
		{
			string file = Project.Local(bstrPath);
			bool isFile = file.IndexOf(Path.DirectorySeparatorChar) >= 0;
			string name = isFile ? Path.GetFileNameWithoutExtension(file) : bstrPath.Split(',')[0].Trim();
			Reference existing = List.FirstOrDefault(r => r.Name == name);
			if (existing != null)
				return existing;
			XDocument doc = project.Load();
			XNamespace ns = doc.Root.Name.Namespace;
			XElement reference = new XElement(ns + "Reference", new XAttribute("Include", isFile ? name : bstrPath));
			if (isFile)
				reference.Add(new XElement(ns + "HintPath", file));
			doc.Root.Add(new XElement(ns + "ItemGroup", reference));
			// This stub writes the project file to disk at once, whereas the IDE only marks the
			// project as changed and saves it later.
			doc.Save(project.FullName);
			return List.First(r => r.Name == name);
		}

		internal void Remove(string include)
		{
			XDocument doc = project.Load();
			doc.Descendants().Where(e => e.Name.LocalName == "Reference" && (string)e.Attribute("Include") == include).Remove();
			doc.Save(project.FullName);
		}
	}
}
