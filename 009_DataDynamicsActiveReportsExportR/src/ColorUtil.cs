using System.Collections;
using System.Drawing;

namespace DataDynamics.ActiveReports.Export.Rtf
{
	/// <summary>
	/// Compares colours by their ARGB value, so a named colour equals the same colour given by its
	/// components.
	/// </summary>
	internal class ColorUtil
	{
		public static bool AreEqual(Color a, Color b)
		{
			return a.ToArgb() == b.ToArgb();
		}
	}

	/// <summary>
	/// Takes back the working lists of a page once it is written; they are empty afterwards.
	/// </summary>
	internal class CollectionRecycler
	{
		public static void Release(ArrayList list)
		{
			list.Clear();
		}
	}
}
