/*
 * Designer grid options: snapping and display on, with 16-unit spacing on each axis.
 */
namespace DataDynamics.ActiveReports.Design
{
	class GridSettings
	{
		public bool snapTo = true;

		public int snapX = 16;
		public int snapY = 16;

		public bool show = true;
		
		public GridSettings()
		{
		}
	}
}
