/*
 * Typed list of ChartSeries. When built with a parent layer, it keeps each series' ParentLayer in
 * step with membership: inserting moves a series out of any other layer's collection, and removing
 * or clearing resets ParentLayer to null. When built without a layer, it does no bookkeeping.
 */
using System;
using System.Collections;

namespace ChartCore
{
	#region Class ChartSeriesCollection

	internal class ChartSeriesCollection : System.Collections.CollectionBase
	{
		#region Fields

		ChartLayer parentLayer = null;
		#endregion

		#region constructors 
		public ChartSeriesCollection(ChartLayer parentLayer)
		{
			this.parentLayer = parentLayer;
		}

		public ChartSeriesCollection(): this(null)
		{
		}

        #endregion
        
        #region CollectionBase descendant methods

        /// <summary>
        /// CollectionBase validation makes Add(null) throw ArgumentNullException, and Remove of a
        /// series not in the list throws ArgumentException.
        /// </summary>
        public int Add(ChartSeries anObject)
		{
			return this.List.Add(anObject);
		}

		public void Remove(ChartSeries anObject)
		{
			this.List.Remove(anObject);
		}

		public ChartSeries this[int index]
		{
			get{return (ChartSeries) this.List[index];}
		}

		public int IndexOf(ChartSeries value)
		{
			return (List.IndexOf(value));
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			ChartSeries layer = value as ChartSeries;
			if(parentLayer!=null && layer!=null)
			{
				// The removal from the old layer's collection runs before the assignment below, so
				// whatever that removal resets is then overwritten with this layer.
				if(layer.ParentLayer!=null && layer.ParentLayer!=parentLayer)
                    layer.ParentLayer.SeriesCollection.Remove(layer);
                layer.ParentLayer = parentLayer;
			}
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			ChartSeries layer = value as ChartSeries;
			if(parentLayer!=null && layer!=null)
                layer.ParentLayer = null;
        }

		/// <summary>
		/// CollectionBase.Clear does not call OnRemoveComplete for each item, so the links are
		/// reset here, while the items are still in the list.
		/// </summary>
		protected override void OnClear()
		{
			if(parentLayer!=null)
				foreach(ChartSeries layer in this)
					layer.ParentLayer = null;
			base.OnClear();
		}
		#endregion CollectionBase descendant methods 
    }

	#endregion
}
