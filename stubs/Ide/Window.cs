// IDE stand-in: a window open on a project item (EnvDTE.Window): its code view, or its designer
// view, whose Object is the designer host holding the item's component. Closing the designer view
// with its changes saved writes the component back (DesignerHost.Save).
using EnvDTE;

namespace Ide
{
	public partial class Window : IdeObject<EnvDTE.Window>
	{
		public ProjectItem ProjectItem { get; }
		public Document Document { get; }
		public DesignerHost Host { get; }

		internal Window(ProjectItem item, bool designer)
		{
			ProjectItem = item;
			Document = new Document(this);
			if (designer)
				Host = new DesignerHost(item);
			item.DTE.OpenWindows.Add(this);
		}

		public object Object { get { return Host; } }
		public string Caption { get { return ProjectItem.Name; } }

		public void Activate() { }

		public void Close(vsSaveChanges SaveChanges)
		{
			if (Host != null && SaveChanges == vsSaveChanges.vsSaveChangesYes)
				Host.Save();
			if (ProjectItem.Window == this)
				ProjectItem.Window = null;
			ProjectItem.DTE.OpenWindows.Remove(this);
		}
	}
}
