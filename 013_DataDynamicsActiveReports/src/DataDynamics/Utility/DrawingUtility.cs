using System.Drawing;

namespace DataDynamics.Utility
{
	/// <summary>
	/// Summary description for DrawingUtility.
	/// </summary>
	public class DrawingUtility
	{
		#region Internal Methods
		// used for internal color to/from int conversions
		internal static Color ColorFromInt(int val)
		{
			// Red is the low byte, green the next, blue the third; alpha is always 255. 0x00FFFFFF
			// gives white.
			return Color.FromArgb(((val & 0xFF)), ((val >> 8) & 0xFF), ((val >> 16) & 0xFF));
		}
		// used for internal color to/from int conversions
		internal static int ColorToInt(Color color)
		{
			// Empty and Transparent both map to 0x00FFFFFF, which reads back as opaque white, so
			// transparency is lost on a round trip.
			if (color == Color.Empty || color == Color.Transparent)
				return (0x00FFFFFF);
			else
				return (int)(color.R + (color.G<<8) + (color.B<<16));
		}
		#endregion
	}
}
