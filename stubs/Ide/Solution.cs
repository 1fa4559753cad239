// IDE stand-in: the open solution (EnvDTE.Solution).
using System.Collections.Generic;
using System.Linq;

namespace Ide
{
	public partial class Solution : IdeObject<EnvDTE.Solution>
	{
		public readonly List<Project> Projects;
		public Dte DTE { get; }

		internal Solution(Dte dte, string[] projectFiles)
		{
			DTE = dte;
			Projects = projectFiles.Select(f => new Project(dte, f)).ToList();
		}

		public EnvDTE.Projects get_Projects()
		{
			return new ProjectList(this).Com;
		}
	}
}
