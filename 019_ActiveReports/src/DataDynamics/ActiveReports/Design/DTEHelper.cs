using System;
using EnvDTE;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>Looks up items of an IDE project.</summary>
	internal sealed class DTEHelper
	{
		private DTEHelper()
		{
		}

		/// <summary>The item of <paramref name="items"/> named <paramref name="name"/> (case-insensitive, as the IDE names files); null when there is none.</summary>
		internal static ProjectItem GetProjectItem(ProjectItems items, string name)
		{
			if (items == null)
				return null;
			foreach (ProjectItem item in items)
			{
				if (string.Compare(item.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
					return item;
			}
			return null;
		}
	}
}
