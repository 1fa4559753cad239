// IDE stand-in: one assembly reference of a project (VSLangProj.Reference).
namespace Ide
{
	public partial class Reference : IdeObject<VSLangProj.Reference>
	{
		private readonly Project project;
		private readonly string include;

		/// <summary>The file referenced, empty for a reference by assembly name.</summary>
		public string Path { get; }

		internal Reference(Project project, string include, string path)
		{
			this.project = project;
			this.include = include;
			Path = path;
		}

		public string Name { get { return include.Split(',')[0].Trim(); } }

		public void Remove() { project.VsProject.References.Remove(include); }
	}
}
