// IDE stand-in: the language project of a project (VSLangProj.VSProject), the object that
// Project.Object gives: its references.
namespace Ide
{
	public partial class VsProject : IdeObject<VSLangProj.VSProject>
	{
		public Project Project { get; }
		public References References { get; }

		internal VsProject(Project project)
		{
			Project = project;
			References = new References(project);
		}

		public Dte DTE { get { return Project.DTE; } }
	}
}
