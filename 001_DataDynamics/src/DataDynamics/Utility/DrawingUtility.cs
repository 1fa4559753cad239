using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace DataDynamics.Utility {
	public class DrawingUtility {
		/// <summary>
		/// Converts an integer to .NET color value.
		/// </summary>
		/// <param name="val">Integer value</param>
		internal static Color ToColor(int val) {
			// Reads the int as red in the low byte, green next, blue in the third; the top byte is
			// ignored and alpha is always 255. Example: 0x0000FF gives pure red.
			return Color.FromArgb(val & 0xFF, (val >> 8) & 0xFF, (val >> 0x10) & 0xFF);
		}
		/// <summary>
		/// Converts a color to its interal integer representation.
		/// </summary>
		/// <param name="color">Color value to convert</param>
		/// <returns>Interal color representation.</returns>
		internal static int ToArgbInt(Color color) {
			// Empty and transparent both store as 0xFFFFFF, so they load back as opaque white.
			if (color == Color.Empty || color == Color.Transparent) {
				return 0xFFFFFF;
			}
			return color.R + (color.G << 8) + (color.B << 16);
		}
	}
}
