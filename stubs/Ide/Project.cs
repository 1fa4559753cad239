// IDE stand-in: a project (EnvDTE.Project) over a folder on disk and its project file (.csproj or
// .vbproj, which also gives the language). Its items are the folder's files and folders (see
// ProjectItems.cs); its references and root namespace are kept in the project file.
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Ide
{
	public partial class Project : IdeObject<EnvDTE.Project>
	{
		public Dte DTE { get; }
		public string FullName { get; }
		public ProjectItems ProjectItems { get; }
		public VsProject VsProject { get; }

		/// <summary>A project file, or a folder: its .csproj/.vbproj, or a new C# project named after it.</summary>
		public Project(Dte dte, string path)
		{
			DTE = dte;
			path = Path.GetFullPath(path);
			if (!Path.HasExtension(path))
				Directory.CreateDirectory(path);
			if (Directory.Exists(path))
				path = Directory.GetFiles(path, "*.??proj").FirstOrDefault() ?? Path.Combine(path, Path.GetFileName(path) + ".csproj");
			FullName = path;
			ProjectItems = new ProjectItems(this, null, Folder);
			VsProject = new VsProject(this);
		}

		public string FileName { get { return FullName; } }
		public string Name { get { return Path.GetFileNameWithoutExtension(FullName); } }
		public string UniqueName { get { return Path.GetFileName(FullName); } }
		public string Folder { get { return Path.GetDirectoryName(FullName); } }
		public bool IsVB { get { return FullName.EndsWith(".vbproj"); } }

		public string Kind
		{
			get { return IsVB ? "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}" : "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}"; }
		}

		public object Object { get { return VsProject.Com; } }

		public CodeModel CodeModel { get { return new CodeModel(IsVB ? EnvDTE.CodeModelLanguageConstants.vsCMLanguageVB : EnvDTE.CodeModelLanguageConstants.vsCMLanguageCSharp); } }

		public Properties Properties
		{
			get
			{
				return new Properties(("DefaultNamespace", Load().Descendants().FirstOrDefault(e => e.Name.LocalName == "RootNamespace")?.Value ?? Name),
					("FullPath", Folder + Path.DirectorySeparatorChar), ("FileName", UniqueName), ("LocalPath", Folder + Path.DirectorySeparatorChar));
			}
		}

		private readonly System.Collections.Generic.Dictionary<string, ProjectItem> items = new System.Collections.Generic.Dictionary<string, ProjectItem>();

		/// <summary>The one item of a file or folder.</summary>
		internal ProjectItem ItemAt(string path)
		{
			if (!items.TryGetValue(path, out ProjectItem item))
				items[path] = item = new ProjectItem(this, path);
			return item;
		}

		/// <summary>A path as the IDE's callers give it, Windows separators taken.</summary>
		internal static string Local(string path)
		{
			return path.Replace('\\', Path.DirectorySeparatorChar);
		}

		/// <summary>The project file, or a new SDK-style one when it is not written yet.</summary>
		internal XDocument Load()
		{
			return File.Exists(FullName) ? XDocument.Load(FullName) : new XDocument(new XElement("Project", new XAttribute("Sdk", "Microsoft.NET.Sdk")));
		}
	}
}
