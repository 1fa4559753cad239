/*
 * Converts between Color and an int that packs red in the low byte, green in the next and blue in
 * the third, mapping empty or transparent to white.
 */
using System.Drawing;

namespace DataDynamics.Utility
{
	public class DrawingUtility
	{
		internal static Color DataDynamicsColorFromIntColor(int val)
		{
			return Color.FromArgb(val & 0xFF, (val >> 8) & 0xFF, (val >> 16) & 0xFF);
		}
		internal static int IntColorFromDataDynamicsColor(Color color)
		{
			if(color==Color.Empty || color==Color.Transparent)
			{
				return 0xFFFFFF;
			}
			else
			{
				return color.R + (color.G << 8) + (color.B << 16);
			}
		}
	}
}
