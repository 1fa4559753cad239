using System;
using EnvDTE;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>Tells what kind of IDE project holds the reports.</summary>
	internal sealed class ProjectHelper
	{
		/// <summary>The project kind of a web site (the one whose reports have companion items).</summary>
		private const string WebSiteProjectKind = "{E24C65DC-7377-472B-9ABA-BC803B73C61A}";

		private ProjectHelper()
		{
		}

		/// <summary>A web site, or a project that holds a web.config (a web application).</summary>
		internal static bool IsWebProject(Project project)
		{
			return string.Compare(project.Kind, WebSiteProjectKind, StringComparison.OrdinalIgnoreCase) == 0
				|| DTEHelper.GetProjectItem(project.ProjectItems, "web.config") != null;
		}
	}
}
