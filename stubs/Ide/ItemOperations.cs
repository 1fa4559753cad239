// IDE stand-in: the IDE's item operations (EnvDTE.ItemOperations): adding a new item from an item
// template runs that template's wizard (Dte.ItemWizards) in the add-item context, as the IDE's Add
// New Item dialog does.
using System;
using System.IO;
using EnvDTE;

namespace Ide
{
	public partial class ItemOperations : IdeObject<EnvDTE.ItemOperations>
	{
		private readonly Dte dte;

		internal ItemOperations(Dte dte) { this.dte = dte; }

		/// <summary>Item is the template's name; an empty Name takes the template's with a free number, as the dialog proposes.</summary>
		public ProjectItem AddNewItem(string Item, string Name)
		{
			Project project = dte.Solution.Projects[0];
			string extension = project.IsVB ? ".vb" : ".cs";
			for (int n = 1; string.IsNullOrEmpty(Name) || File.Exists(Path.Combine(project.Folder, Name)); n++)
				Name = Path.GetFileName(Item.Replace('\\', '/')).Replace(" ", "") + n + extension;
			RunWizard(dte.ItemWizards[Item], project.ProjectItems, project.Folder, Name);
			return null;
		}

		/// <summary>Runs an item wizard as the IDE does: the add-item context names the project, its items, the new item's folder and name.</summary>
		public wizardResult RunWizard(IDTWizard wizard, ProjectItems items, string location, string name)
		{
			object[] context = { Constants.vsWizardAddItem, items.ContainingProject.Name, items.Com, location, name, AppDomain.CurrentDomain.BaseDirectory, dte.SuppressUI };
			object[] custom = new object[0];
			wizardResult result = wizardResult.wizardResultFailure;
			wizard.Execute(dte.Com, IntPtr.Zero, ref context, ref custom, ref result);
			return result;
		}
	}
}
