// IDE stand-in: the solution's projects (EnvDTE.Projects).
using System.Collections;
using System.Linq;

namespace Ide
{
	public partial class ProjectList : IdeObject<EnvDTE.Projects>
	{
		private readonly Solution solution;

		internal ProjectList(Solution solution) { this.solution = solution; }

		public int Count { get { return solution.Projects.Count; } }

		/// <summary>By 1-based position or by name.</summary>
		public Project Item(object index)
		{
			return index is int i ? solution.Projects[i - 1] : solution.Projects.First(p => p.Name == (string)index || p.UniqueName == (string)index);
		}

		public IEnumerator GetEnumerator()
		{
			return solution.Projects.Select(p => p.Com).GetEnumerator();
		}
	}
}
