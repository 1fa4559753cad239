/*
 * Base for series whose values are computed from another data series. A subclass implements
 * TransformData, which yields the new values together with the source index each one came from;
 * the result is produced on first use and cached. Two private IDataSeries views expose the values
 * and the source indexes. GetPointName maps a computed point back to its source point's name
 * through the original label provider, which is why the object itself serves as LabelSource.
 */
using System;


namespace ChartData
{
	#region Class ComputedSeriesData

	internal abstract class ComputedSeriesData: ChartCore.IPointNameProvider
    {
        #region Fields

        /// <summary>
        /// The source data, kept for the subclasses' TransformData.
        /// </summary>
        protected readonly IDataSeries seriesData;
        protected readonly ChartCore.IPointNameProvider labelProvider;

        /// <summary>
        /// Each view is created on first request and reused after that.
        /// </summary>
        private IDataSeries valuesProvider = null;
        private IDataSeries indexesProvider = null;
        /// <summary>
        /// The cache is tested against null, so a TransformData that outputs a null values array
        /// runs again on the next access.
        /// </summary>
        private double[] transformedValues = null;
        private int[] transformedIndexes = null;

        #endregion

        #region Constructor

        public ComputedSeriesData(ChartCore.IPointNameProvider labelProvider, IDataSeries seriesDataProvider)
        {
            seriesData = seriesDataProvider;
            this.labelProvider = labelProvider;
        }

        #endregion

        #region Properties

        public IDataSeries SeriesDataProvider
        {
            get 
            { 
                if(valuesProvider==null)
                    valuesProvider=CreateSeriesDataProvider();
				return valuesProvider;
			}
        }

        public IDataSeries SeriesDataIndexProvider
        {
            get
            {
                if (indexesProvider == null)
                    indexesProvider = CreateSeriesDataIndexProvider();
                return indexesProvider;
            }
        }

        public ChartCore.IPointNameProvider LabelSource
        {
			get {return this;}
        }

        protected double[] TransformedValues
        {
            get 
            { 
                if(transformedValues==null)
                    TransformData(out transformedValues, out transformedIndexes);
				return transformedValues;
			}
		}

        protected int[] TransformedIndexes
        {
            get 
            { 
                // TransformedValues is read only for its side effect, since one TransformData call
                // fills both arrays; the length is discarded. If TransformData leaves the indexes
                // null while setting the values, this getter keeps returning null.
                if(transformedIndexes==null)
                    TransformedValues.GetLength(0);
				return transformedIndexes;
			}
        }
        #endregion

        #region Methods

        /// <summary>
        /// Should set both outputs to arrays of equal length, because IndexesProvider takes its
        /// Count from the values array.
        /// </summary>
        protected abstract void TransformData(out Double[] data, out Int32[] indexes);
		
		/// <summary>
		/// Overridable, so a subclass can supply its own view instead.
		/// </summary>
		protected virtual IDataSeries CreateSeriesDataProvider()
        {
            return new ValuesProvider(this);
        }

        protected virtual IDataSeries CreateSeriesDataIndexProvider()
        {
            return new IndexesProvider(this);
        }

        public virtual object GetPointName(int pointIndex)
        {
            // Falls back to the index as text when there are no indexes or the index is out of
            // range; with 5 points, index 7 gives "7".
            if (TransformedIndexes == null || pointIndex < 0 || pointIndex >= TransformedIndexes.Length)
                return pointIndex.ToString();
            // With indexes {0, 2, 4}, point 1 takes the name of source point 2.
            return labelProvider.GetPointName(TransformedIndexes[pointIndex]);
        }

        #endregion
        
        #region Providers

        /// <summary>
        /// Reads the owner's cache on each access, so the view stays in step with it. Every value
        /// counts as present: IsEmpty and IsNull are false, there are no gaps, and indexing starts
        /// at 0.
        /// </summary>
        private class ValuesProvider : IDataSeries
        {
            private readonly ComputedSeriesData owner;

            public ValuesProvider(ComputedSeriesData owner)
            {
                this.owner = owner;
            }

            public int Count
            {
                get { return owner.TransformedValues.Length; }
            }

            public double this[int index]
            {
                get { return owner.TransformedValues[index]; }
            }

            public int BaseIndex
            {
                get { return 0; }
            }

            public bool IsEmpty(int index)
            {
                return false;
            }

            public bool IsNull(int index)
            {
                return false;
            }

            public bool HasGaps
            {
                get { return false; }
            }

            /// <summary>
            /// The explicit members reuse the public ones: LastIndex is Count, one past the last
            /// valid index; FirstIndex is 0; and HasValues equals HasGaps, which is false.
            /// </summary>
            int IDataSeries.LastIndex => Count;

            int IDataSeries.FirstIndex => BaseIndex;

            bool IDataSeries.HasValues => HasGaps;
        }        
		
		/// <summary>
		/// Has the same shape as ValuesProvider, but each item is the source index as a double, and
		/// Count still comes from the values array.
		/// </summary>
		private class IndexesProvider : IDataSeries
        {
            private readonly ComputedSeriesData owner;
            public IndexesProvider(ComputedSeriesData owner)
            {
                this.owner = owner;
            }

            public int Count
            {
                get { return owner.TransformedValues.Length; }
            }

            public double this[int index]
            {
                // With source indexes {0, 2, 4}, index 2 returns 4.0.
                get { return owner.TransformedIndexes[index]; }
            }

            public int BaseIndex
            {
                get { return 0; }
            }

            public bool IsEmpty(int index)
            {
                return false;
            }

            public bool IsNull(int index)
            {
                return false;
            }

            public bool HasGaps
            {
                get { return false; }
            }

            int IDataSeries.LastIndex => Count;

            int IDataSeries.FirstIndex => BaseIndex;

            bool IDataSeries.HasValues => HasGaps;
        }
		
		#endregion
	}

	#endregion
}
