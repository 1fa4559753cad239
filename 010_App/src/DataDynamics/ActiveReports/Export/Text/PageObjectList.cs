/*
 * Wraps an ArrayList of PageObject items with a typed accessor and a tallest-first sort; the index
 * fields and NoValue are left for callers.
 */
namespace DataDynamics.ActiveReports.Export.Text
{
	using System;
	using System.Collections;

	internal class PageObjectList
	{
		#region | Public Constructors |

		public PageObjectList()
		{
			this.Items = new System.Collections.ArrayList();
		}

		#endregion

		#region | Public Methods |

		public PageObject GetObject(int index)
		{
			// The as cast returns null for a non-PageObject entry.
			return this.Items[index] as PageObject;
		}

		public void SortByHeight()
		{
			this.Items.Sort(PageObject.HeightDescComparer.Instance);
		}

		#endregion

		#region | Public Fields |

		public int LastIndex;

		public int CurrentIndex;

		public System.Collections.ArrayList Items;

		public const int NoValue = -66;
		#endregion
	}
}
