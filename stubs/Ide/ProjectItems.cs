// IDE stand-in: the items of a project or of a folder in it (EnvDTE.ProjectItems): the files and
// folders on disk under that folder (bin, obj and the project file left out), by name, and files
// added from elsewhere. Adding from a template runs the template's wizard, as the IDE does for a
// .vsz file, or copies the template file in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Ide
{
	public partial class ProjectItems : IdeObject<EnvDTE.ProjectItems>
	{
		private readonly Project project;
		private readonly ProjectItem parent;
		private readonly string folder;
		private readonly List<string> links = new List<string>();

		/// <summary>A folder's items; a file's own items (folder null) are none.</summary>
		internal ProjectItems(Project project, ProjectItem parent, string folder)
		{
			this.project = project;
			this.parent = parent;
			this.folder = folder;
		}

		public Project ContainingProject { get { return project; } }

		/// <summary>The folder item, or the project for its top items.</summary>
		public object Parent { get { return parent != null ? (object)parent.Com : project.Com; } }

		public List<ProjectItem> List
		{
			get
			{
				if (folder == null || !Directory.Exists(folder))
					return new List<ProjectItem>();
				IEnumerable<string> paths = Directory.GetDirectories(folder).Where(d => !new[] { "bin", "obj" }.Contains(Path.GetFileName(d)) && !Path.GetFileName(d).StartsWith("."))
					.Concat(Directory.GetFiles(folder).Where(f => f != project.FullName));
				return paths.OrderBy(p => Path.GetFileName(p), StringComparer.OrdinalIgnoreCase).Concat(links).Select(project.ItemAt).ToList();
			}
		}

		public int Count { get { return List.Count; } }

		/// <summary>By 1-based position or by name.</summary>
		public ProjectItem Item(object index)
		{
			return index is int i ? List[i - 1] : List.FirstOrDefault(p => string.Equals(p.Name, (string)index, StringComparison.OrdinalIgnoreCase)) ?? throw new ArgumentException("no item " + index);
		}

		public IEnumerator GetEnumerator() { return List.Select(p => p.Com).GetEnumerator(); }

		public ProjectItem AddFromFile(string FileName)
		{
			string path = Path.GetFullPath(Project.Local(FileName));
			if (!File.Exists(path))
				throw new FileNotFoundException("no file " + path);
			if (!path.StartsWith(project.Folder + Path.DirectorySeparatorChar) && !links.Contains(path))
				links.Add(path);
			return project.ItemAt(path);
		}

		/// <summary>Runs the wizard of a template the IDE knows (a .vsz), giving no item; copies any other template file in as Name.</summary>
		public ProjectItem AddFromTemplate(string FileName, string Name)
		{
			if (project.DTE.ItemWizards.TryGetValue(FileName, out EnvDTE.IDTWizard wizard))
			{
				project.DTE.ItemOperations.RunWizard(wizard, this, folder, Name);
				return null;
			}
			string path = Path.Combine(folder, Name);
			File.Copy(Project.Local(FileName), path, true);
			return project.ItemAt(path);
		}

		/// <summary>A folder from elsewhere is copied in with its files.</summary>
		public ProjectItem AddFromDirectory(string Directory)
		{
			string source = Path.GetFullPath(Project.Local(Directory)).TrimEnd(Path.DirectorySeparatorChar);
			string target = Path.Combine(folder, Path.GetFileName(source));
			if (source != target)
				foreach (string file in System.IO.Directory.GetFiles(source, "*", SearchOption.AllDirectories))
				{
					string copy = target + file.Substring(source.Length);
					System.IO.Directory.CreateDirectory(Path.GetDirectoryName(copy));
					File.Copy(file, copy, true);
				}
			return project.ItemAt(target);
		}
	}
}
