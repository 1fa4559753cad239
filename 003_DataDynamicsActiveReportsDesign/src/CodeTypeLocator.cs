/*
 * Finds class-kind code elements whose full name exactly matches a given name, searching either
 * one project item's file code model or a whole tree of project items. Both public search methods
 * first store the name in the static filterName, which isValidType reads during the recursive
 * walk, so that field must be set before any search starts. The walk goes from project items into
 * each file's code elements, then into namespace members and element children at every depth.
 * IsWebSiteProject tells callers whether the designer's current item belongs to a project of the
 * kind named by WebSiteProjectKindGuid.
 */
using System;
using System.Collections;
using EnvDTE;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Design
{
	class CodeTypeLocator
	{
		/// <summary>
		/// Matched against the containing project's Kind after that value is upper-cased, so this
		/// constant must stay in upper case to match.
		/// </summary>
		const string WebSiteProjectKindGuid = "{E24C65DC-7377-472B-9ABA-BC803B73C61A}";
		/// <summary>
		/// Shared by every call and overwritten at the start of each search; isValidType compares
		/// against whatever value was stored last.
		/// </summary>
		static string filterName = "";
		
		public static CodeType[] GetCodeTypesInItem(ProjectItem projectItem, string filterTypeName)
		{			
			filterName = filterTypeName;
			ArrayList elements = new ArrayList();
			FindProjectCodeElements(projectItem, elements);
			// The typed ToArray succeeds because searchCodeElements only adds elements that passed
			// the CodeType cast in isValidType.
			return (CodeType[])elements.ToArray(typeof(CodeType));
		}

		public static CodeType[] GetCodeTypesInProject(ProjectItems projectItems, string filterTypeName)
		{
			filterName = filterTypeName;
			ArrayList elements = new ArrayList();
			FindProjectCodeElements(projectItems, elements);

			CodeType[] codeTypes = new CodeType[elements.Count];

			for (int x = 0; x < elements.Count; x++)
				codeTypes[x] = elements[x] as CodeType;

			return codeTypes;
		}

		public static bool IsWebSiteProject(IServiceProvider provider)
		{
			if (provider == null)
				return false;

			ProjectItem projectItem = provider.GetService(typeof(ProjectItem)) as ProjectItem;
			if (projectItem == null)
				return false;

			// CompareTo returns 0 only on equal strings, so any other project kind gives false.
			if (projectItem.ContainingProject.Kind.ToUpper().CompareTo(WebSiteProjectKindGuid) == 0)
				return true;
			
			return false;
		}

		#region Helper Methods

		#region isValidType

		private static bool isValidType(CodeType codeType)
		{
			if (codeType == null)
				return false;

			if (codeType.Kind != vsCMElement.vsCMElementClass)
				return false;

			// The match is exact and case-sensitive, and only classes qualify, so a struct or
			// interface with the same full name is skipped.
			return object.Equals(codeType.FullName, filterName);
		}

		#endregion

		#region FindProjectCodeTypes

		private static void FindProjectCodeElements(ProjectItem projectItem, ArrayList elements)
		{

			// Any failure reading the code model of one item is swallowed, so that item adds
			// nothing and the search continues with the next item.
			try
			{
				if ((null != projectItem) && (null != projectItem.FileCodeModel)
					&& (null != projectItem.FileCodeModel.CodeElements))
					searchCodeElements(projectItem.FileCodeModel.CodeElements, elements);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Recursive method used to search for matching <see cref="CodeType"/>s in project.
		/// </summary>
		private static void FindProjectCodeElements(ProjectItems projectItems, ArrayList elements)
		{
			if (projectItems != null)
			{
				// DTE collections are indexed from 1, so the loop runs from 1 up to and including
				// Count.
				for (int i = 1; i <= projectItems.Count; i++)
				{
					ProjectItem item = projectItems.Item(i);
					FindProjectCodeElements(item, elements);
					// Also walks the item's own children, such as files nested under a folder, so
					// matches at any depth are found.
					FindProjectCodeElements(item.ProjectItems, elements);
				}
			}
		}

		private static void searchCodeElements(CodeElements codeElements, ArrayList itemList)
		{
			for (int i = 1; i <= codeElements.Count; i++)
			{
				CodeElement currentElement = codeElements.Item(i);

				// The element's children are still searched after a match, so nested classes with
				// the same full name are collected too.
				if (isValidType(currentElement as CodeType))
					itemList.Add(currentElement);
				
				// Now see if the element has children itself
				try
				{
					CodeNamespace namespaceCodeElement = currentElement as CodeNamespace;
					// Namespaces expose their contents through Members and other elements through
					// Children; if reading either throws, that branch is skipped.
					CodeElements children = 
						(namespaceCodeElement != null) ? 
						namespaceCodeElement.Members : currentElement.Children;
					if (children != null)
						searchCodeElements(children, itemList);
				}
				catch
				{
				}
			}
		}

		#endregion

		#endregion
	}
}
