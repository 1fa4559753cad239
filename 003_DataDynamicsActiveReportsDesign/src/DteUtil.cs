/*
 * Thin wrappers over the DTE automation model that read string properties of projects and items
 * and find items by name. Reading a property from a null project or item, a missing property, or a
 * value that is not a string yields an empty string instead of an exception. Item lookups give
 * null when nothing is found.
 */
namespace DataDynamics.ActiveReports.Design
{
	class DteUtil
	{
#region Code element methods

		public static string GetFileName(EnvDTE.ProjectItem projectItem)
		{
			return GetItemProperty(projectItem, "FileName");
		}

		public static string GetProjectFullPath(EnvDTE.Project project)
		{
			return GetProjectProperty(project, "FullPath");
		}

		public static string GetItemFullPath(EnvDTE.ProjectItem projectItem)
		{
			return GetItemProperty(projectItem, "FullPath");
		}

		public static EnvDTE.ProjectItem FindProjectItem(
			EnvDTE.ProjectItems items, string name)
		{
			try
			{
				// Items.Item throws when no child has this name, and the catch turns that into a
				// null result.
				return items.Item(name) as EnvDTE.ProjectItem;
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// Checks the direct children first, then recurses into each child depth-first and returns
		/// the first match; a null item or a null child collection gives null.
		/// </summary>
		public static EnvDTE.ProjectItem FindProjectItemRecursive(
			EnvDTE.ProjectItem rootItem, string name)
		{
			if (rootItem == null)
				return null;
			if (rootItem.ProjectItems == null)
				return null;

			EnvDTE.ProjectItem resultItem = FindProjectItem(rootItem.ProjectItems, name);

			if (resultItem != null)
				return resultItem;

			foreach (EnvDTE.ProjectItem item in rootItem.ProjectItems)
			{
				resultItem = FindProjectItemRecursive(item, name);
				if (resultItem != null)
					return resultItem;
			}
			return null;
		}

		public static string GetProjectProperty(EnvDTE.Project project, string name)
		{
			if (project == null)
				return string.Empty;

			return GetProperty(project.Properties, name);
		}

		public static string GetItemProperty(EnvDTE.ProjectItem projectItem, string name)
		{
			if (projectItem == null)
				return string.Empty;

			return GetProperty(projectItem.Properties, name);
		}

		private static string GetProperty(EnvDTE.Properties properties, string name)
		{
			try
			{
				// Property lookup or the string cast can throw; both cases fall through to the
				// empty-string result below.
				return (string)properties.Item(name).Value;
			}
			catch
			{
			}
			return string.Empty;

		}

#endregion

	}
}
