using System.Collections;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Orders report controls by their vertical location.
	/// </summary>
	internal class LocationYComparer : IComparer
	{
		int IComparer.Compare(object obj1, object obj2)
		{
			// Controls sharing a Y compare as equal, so their relative order depends on the sort.
			float diff = ((ARControl)obj1).Location.Y - ((ARControl)obj2).Location.Y;
			if (diff < 0f) return -1;
			if (diff > 0f) return 1;
			return 0;
		}
	}
}
