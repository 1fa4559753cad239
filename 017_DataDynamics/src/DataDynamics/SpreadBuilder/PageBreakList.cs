/*
 * Gathers page breaks for one direction and writes them as a single sorted BIFF record. Callers
 * add breaks as triples of primary index, secondary start and secondary end. WritePageBreaks sorts
 * them in place and emits the record id, data size, count and entries, and writes nothing when the
 * list is empty. BIFF7 output drops the secondary range from each entry.
 */
namespace DataDynamics.SpreadBuilder
{
	using System;
	using System.IO;
    using System.Collections;

	/// <summary>
	/// Collects horizontal or vertical page breaks.
	/// </summary>
	internal class PageBreakList
	{
		private ArrayList pageBreaks = new ArrayList(10);
        /// <summary>
		/// Class constructor
		/// </summary>
		public PageBreakList()
		{
		}

        public void ClearPageBreaks ()
        {
            pageBreaks.Clear();
        }

		/// <summary>
		/// Adds a page break
		/// </summary>
		/// <param name="pri">The value at which to make the page break.</param>
		/// <param name="secStart">The first column or row to break.</param>
		/// <param name="secEnd">The last column or row to break.</param>
		internal void AddPageBreak(short pri, short secStart, short secEnd)
		{
            // Duplicates are not filtered, so each call adds an entry.
            pageBreaks.Add(new PageBreak(pri, secStart, secEnd));
		}

		/// <summary>
		/// Writes the page breaks record in a binary stream.
		/// </summary>
		internal void WritePageBreaks(BinaryWriter binWriter, BiffVersion biffVer, BiffFunctionIds recHorizontalOrVertical)
		{
            // Only the two page-break record ids are accepted; any other id throws before anything
            // is written.
            if (recHorizontalOrVertical != BiffFunctionIds.VERTICALPAGEBREAKS && recHorizontalOrVertical != BiffFunctionIds.HORIZONTALPAGEBREAKS)
                throw new ArgumentException(Localizer.ResourceStrings.GetString("SPECIFYPAGEBREAKS", "Specify either BiffRecordID.VERTICALPAGEBREAKS or BiffRecordID.HORIZONTALPAGEBREAKS."), "recHorizontalOrVertical");

            if (pageBreaks.Count == 0)
                return;

            // Sorting is in place, so the stored order stays sorted after a write.
            pageBreaks.Sort();
            binWriter.Write((ushort)recHorizontalOrVertical);
            // Each entry is three ushorts (6 bytes), plus a 2-byte count; BIFF7 keeps only the
            // 2-byte primary index. Three breaks give 2 + 18 = 20 bytes, or 2 + 6 = 8 in BIFF7.
            ushort recDataSize = (ushort)(2 + 6 * pageBreaks.Count);
            if (biffVer == BiffVersion.V7) recDataSize = (ushort)(2 + 2 * pageBreaks.Count);
            binWriter.Write(recDataSize);
            binWriter.Write((ushort)pageBreaks.Count);
            foreach (PageBreak pb in pageBreaks)
            {
                binWriter.Write(pb.PrimaryIndex);
                // Do not write sec in BIFF7
                if (biffVer != BiffVersion.V7)
                {
                    binWriter.Write(pb.SecondaryStart);
                    binWriter.Write(pb.SecondaryEnd);
                }
            }
        }

        #region [ private structure ]

        /// <summary>
        /// A comparable value type, so that ArrayList.Sort can order entries by primary index, then
        /// secondary start, then secondary end.
        /// </summary>
        internal struct PageBreak : IComparable
        {
            internal ushort PrimaryIndex;
            internal ushort SecondaryStart;
            internal ushort SecondaryEnd;

            /// <summary>
            /// The short arguments are reinterpreted as ushort, so a negative value such as -1 is
            /// stored as 65535.
            /// </summary>
            internal PageBreak(short pri, short secStart, short secEnd)
            {
                this.PrimaryIndex = (ushort)pri;
                this.SecondaryStart = (ushort)secStart;
                this.SecondaryEnd = (ushort)secEnd;
            }

            #region IComparable Members

            /// <summary>
            /// Null sorts before any break, because this returns 1. A non-PageBreak object fails
            /// the unboxing cast, which is rethrown as ArgumentException. Comparing (5,0,255) with
            /// (5,0,100): the primary indexes and starts tie, and 255 &gt; 100, so it returns 1.
            /// </summary>
            int IComparable.CompareTo(object obj)
            {
                if (obj == null) return 1;
                PageBreak pb;
                try
                {
                    pb = (PageBreak)obj;
                }
                catch (Exception)
                {
                    throw new ArgumentException(Localizer.ResourceStrings.GetString("PARMMUSTBESAVETYPE", "The parameter must be the same type as the class or value type that implements this interface"), "obj");
                }

                if (this.PrimaryIndex < pb.PrimaryIndex)
                    return -1;
                else if (this.PrimaryIndex == pb.PrimaryIndex)
                {
                    if (this.SecondaryStart < pb.SecondaryStart)
                        return -1;
                    else if (this.SecondaryStart == pb.SecondaryStart)
                    {
                        if (this.SecondaryEnd < pb.SecondaryEnd)
                            return -1;
                        else if (this.SecondaryEnd == pb.SecondaryEnd)
                            return 0;
                        else
                            return 1;
                    }
                    else
                        return 1;
                }
                else
                    return 1;
            }

            #endregion
        }

        #endregion
	}//PageBreakList class
}
