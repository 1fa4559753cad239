// IDE stand-in: a file or folder of a project (EnvDTE.ProjectItem). Open gives a window on it: the
// code view, or the designer view, whose designer host holds the component the file's class
// derives from (see DesignerHost.cs).
using System.IO;
using System.Linq;

namespace Ide
{
	public partial class ProjectItem : IdeObject<EnvDTE.ProjectItem>
	{
		public Project ContainingProject { get; }
		public string Path { get; }

		/// <summary>The window open on the item, null when none is.</summary>
		internal Window Window;

		internal ProjectItem(Project project, string path)
		{
			ContainingProject = project;
			Path = path;
		}

		public bool IsFolder { get { return Directory.Exists(Path); } }
		public string Name { get { return System.IO.Path.GetFileName(Path); } }
		public string get_FileNames(short index) { return Path; }
		public short FileCount { get { return 1; } }
		public Dte DTE { get { return ContainingProject.DTE; } }

		public string Kind
		{
			get { return IsFolder ? EnvDTE.Constants.vsProjectItemKindPhysicalFolder : EnvDTE.Constants.vsProjectItemKindPhysicalFile; }
		}

		public ProjectItems ProjectItems
		{
			get { return new ProjectItems(ContainingProject, this, IsFolder ? Path : null); }
		}

		/// <summary>FullPath (a folder's ends with a separator), FileName, LocalPath, and DefaultNamespace: the project's, with the folders below it.</summary>
		public Properties Properties
		{
			get
			{
				string folder = IsFolder ? Path : System.IO.Path.GetDirectoryName(Path);
				string space = (string)ContainingProject.Properties.Item("DefaultNamespace").Value;
				if (folder.Length > ContainingProject.Folder.Length)
					space += "." + string.Join(".", folder.Substring(ContainingProject.Folder.Length + 1).Split(System.IO.Path.DirectorySeparatorChar));
				string full = IsFolder ? Path + System.IO.Path.DirectorySeparatorChar : Path;
				return new Properties(("FullPath", full), ("FileName", Name), ("LocalPath", full), ("DefaultNamespace", space));
			}
		}

		/// <summary>Opens the view of ViewKind (EnvDTE.Constants.vsViewKind*); the designer view for vsViewKindDesigner.</summary>
		public Window Open(string ViewKind)
		{
			Window = new Window(this, ViewKind == EnvDTE.Constants.vsViewKindDesigner);
			return Window;
		}

		public Document Document { get { return Window?.Document; } }
	}
}
