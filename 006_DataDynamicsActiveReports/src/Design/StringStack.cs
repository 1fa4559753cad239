/*
 * A Stack with a lookup that returns the first non-empty string found searching from the oldest
 * pushed item, or "" when there is none.
 */
using System;
using System.Collections;

namespace DataDynamics.ActiveReports.Design
{
	internal class StringStack  :  Stack
	{
		internal StringStack():base()
		{}

		internal string PeekString()
		{
			int count = this.Count;
			object item;
			// ToArray lists items top-first, so walking from count-1 down to 0 runs from the
			// bottom of the stack upward.
			object[] stackArray = this.ToArray();
			for (int i = count-1; i>=0;i--)
			{
				item = stackArray[i];
				if ((null!=item)&&(item is string)&&(((string)item).Length>0))
				{
					return (String)item;
				}
			}
			return "";
		}
	}
}
