// IDE stand-in: the collection a project item stands in (EnvDTE.ProjectItem.Collection), which the
// report converter (019) asks for the item a layout depends on: the items of the item's folder.
namespace Ide
{
	public partial class ProjectItem
	{
		public ProjectItems Collection
		{
			get
			{
				string folder = System.IO.Path.GetDirectoryName(Path);
				return new ProjectItems(ContainingProject, folder == ContainingProject.Folder ? null : ContainingProject.ItemAt(folder), folder);
			}
		}
	}
}
