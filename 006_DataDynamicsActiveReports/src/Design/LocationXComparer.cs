using System.Collections;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Orders report controls by their horizontal location.
	/// </summary>
	internal class LocationXComparer : IComparer
	{
		int IComparer.Compare(object obj1, object obj2)
		{
			// Controls sharing an X compare as equal, so their relative order depends on the sort.
			float diff = ((ARControl)obj1).Location.X - ((ARControl)obj2).Location.X;
			if (diff < 0f) return -1;
			if (diff > 0f) return 1;
			return 0;
		}
	}
}
