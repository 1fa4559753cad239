/*
 * Typed list of WallGridLine items for PlotWall's bands, with no parent bookkeeping.
 * CollectionBase rejects a null Add with ArgumentNullException, and Remove of an absent item
 * throws ArgumentException.
 */
using System;
using System.Collections;

namespace ChartCore
{
	#region Class WallGridLineCollection

	internal class WallGridLineCollection : System.Collections.CollectionBase
	{
		#region constructors 
		public WallGridLineCollection()
		{
		}
        #endregion
        
        #region CollectionBase descendant methods

        public int Add(WallGridLine anObject)
		{
			return this.List.Add(anObject);
		}

		public void Remove(WallGridLine anObject)
		{
			this.List.Remove(anObject);
		}

		public WallGridLine GetAt(int index)
		{
			return (WallGridLine) this.List[index];
		}

		public int IndexOf(WallGridLine value)
		{
			return (List.IndexOf(value));
		}
		#endregion CollectionBase descendant methods 

	}

	#endregion
}
