/*
 * Names seven basic swatch colors as an internal enum numbered zero to six.
 */
using System.Windows.Forms;


namespace DataDynamics.ActiveReports.Design.Dialogs
{	
	internal enum ColorSwatch
	{
		Black = 0,
		White = 1,
		Red = 2,
		Green = 3,
		Blue = 4,
		Yellow = 5,
		Gray = 6
	}

}
