// IDE stand-in: the IDE's top automation object (EnvDTE.DTE) over one solution of project files on
// disk (.csproj/.vbproj, see Project.cs); the first project is the one selected in the solution.
using System.Collections.Generic;
using System.IO;
using EnvDTE;

namespace Ide
{
	public partial class Dte : IdeObject<DTE>
	{
		public Solution Solution { get; }
		public ItemOperations ItemOperations { get; }

		/// <summary>Item templates whose wizard the IDE runs (what a .vsz file names), by template name or .vsz path.</summary>
		public readonly Dictionary<string, IDTWizard> ItemWizards = new Dictionary<string, IDTWizard>();

		/// <summary>The IDE's version, 7.1 for the IDE the item wizards were written for.</summary>
		public string Version { get; set; } = "7.1";

		public bool SuppressUI { get; set; }

		/// <summary>Where the IDE's messages (its output window, IUIService's message boxes) go.</summary>
		public TextWriter Output = System.Console.Out;

		public UIService UIService { get; }

		public Dte(params string[] projectFiles)
		{
			UIService = new UIService(this);
			Solution = new Solution(this, projectFiles);
			ItemOperations = new ItemOperations(this);
		}

		/// <summary>The windows open on project items.</summary>
		public readonly List<Window> OpenWindows = new List<Window>();

		/// <summary>Closes the IDE; the user answers Yes to saving the open documents.</summary>
		public void Quit()
		{
			foreach (Window window in OpenWindows.ToArray())
				window.Close(vsSaveChanges.vsSaveChangesYes);
		}

		public object ActiveSolutionProjects
		{
			get { return new object[] { Solution.Projects[0].Com }; }
		}
	}
}
