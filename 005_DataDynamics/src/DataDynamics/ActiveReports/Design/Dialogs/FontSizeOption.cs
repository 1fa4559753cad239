/*
 * Enumerates font size choices, with Auto at -1 followed by fourteen sizes from 0 to 13, and
 * declares a callback that receives a picked Color.
 */
using System.Drawing;

namespace DataDynamics.ActiveReports.Design.Dialogs
{
	internal enum FontSizeOption
	{
		Auto = -1,
		Size0 = 0,
		Size1 = 1,
		Size2 = 2,
		Size3 = 3,
		Size4 = 4,
		Size5 = 5,
		Size6 = 6,
		Size7 = 7,
		Size8 = 8,
		Size9 = 9,
		Size10 = 10,
		Size11 = 11,
		Size12 = 12,
		Size13 = 13
	}
    
	
    
	internal delegate void ColorPickedHandler(Color theColor);
}
