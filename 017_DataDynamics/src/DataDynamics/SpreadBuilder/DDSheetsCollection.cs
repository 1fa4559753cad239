/*
 * Keeps a workbook's sheets in an ordered list, gives out default names, reorders and selects
 * sheets, and writes them to a BIFF stream. Lookups by name ignore case throughout. The position
 * in the list is the order in which WriteSheets emits the sheets. WriteSheets writes every sheet
 * first, then seeks back to patch each sheet's stream offset into a slot the sheet recorded
 * earlier, and finally returns to the end of the stream.
 */
namespace DataDynamics.SpreadBuilder
{
	using System;
	using System.IO;
    using System.Collections;

	/// <summary>
	/// Thrown when duplicate sheet names are added.
	/// </summary>
	public class DDSheetNameAlreadyExistsException : ArgumentException
	{
		/// <summary>
		/// Takes no message argument; the text is fixed.
		/// </summary>
		public DDSheetNameAlreadyExistsException() : base("A sheet with the specified name already exists in the collection.")
		{
		}
	}

	public class DDSheets : IEnumerable
	{
		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="ownerBook">The Workbook instance.</param>
		internal DDSheets(Workbook ownerBook)
		{
			this.ownerBook = ownerBook;
		}

		/// <summary>
		/// The workbook instance to wich the sheets belong.
		/// </summary>
		internal Workbook OwnerBook {get {return ownerBook;}}

		#region sheets storage

		/// <summary>
		/// The sheets.
		/// </summary>
		private System.Collections.ArrayList sheets = new System.Collections.ArrayList(4);
		private Workbook ownerBook = null;
	
		#endregion sheets storage

		#region enumerator class

		/// <summary>
		/// Walks the collection through the int indexer, so it sees the list as it stands at each
		/// step. Reading Current before the first MoveNext, or after the end, throws
		/// ArgumentOutOfRangeException from that indexer.
		/// </summary>
		public class DDSheetsEnumerator : IEnumerator 
		{
			private DDSheets collection = null;
			private int position = -1;

			public DDSheetsEnumerator(DDSheets theCollection)
			{
				position = -1;
				collection = theCollection;
			}

			#region IEnumerator Members

			public bool MoveNext()
			{
				position ++;
				return position < collection.Count;
			}

			public void Reset()
			{
				position = -1;
			}

			public object Current
			{
				get{return collection[position];}
			}

			#endregion
		}//DDSheetsEnumerator	
		
		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return new DDSheetsEnumerator(this);
		}

		#endregion

		public int Count
		{
			get {return sheets.Count;}
		}

		public DDSheet this[int iIndex]
		{
            get
            {
                if (iIndex < 0 || iIndex >= Count) throw new ArgumentOutOfRangeException("iIndex", iIndex, Localizer.ResourceStrings.GetString("INDEXERROR", "The specified zero based collection index is either less than zero or greater than Count-1."));
                return sheets[iIndex] as DDSheet;
            }
		}

		public DDSheet this[string sheetName]
		{
			get
			{
				// The first match that ignores case wins, so "SHEET1" finds "Sheet1". Returns null
				// rather than throwing when no sheet matches.
				foreach (DDSheet sh in this) if (string.Compare(sheetName, sh.Name, true) == 0) return sh;
				return null;
			}
		}

		public DDSheet AddNew()
		{
			// Get a good name
			string sheetName = GetNewSheetName();
			DDSheet sh = new DDSheet(this, sheetName);
			sheets.Add(sh);
			return sh;
		}

		/// <summary>
		/// Picks the lowest "SheetN" number, starting at 1, that no sheet uses. The scan restarts
		/// after each hit because names need not be in order. With Sheet2 and Sheet1 present, the
		/// first pass bumps 1 to 2, the next bumps 2 to 3, and a third pass finds nothing, giving
		/// "Sheet3".
		/// </summary>
		private string GetNewSheetName()
		{
			int nMin = 1;
			// Find the first unused sheet name number
			bool b = true;
			while (b)
			{
				b = false;
				foreach (DDSheet sh in this)
				{
					if (string.Compare("Sheet" + nMin.ToString(), sh.Name, true) == 0)
					{
						nMin ++;
						b = true;
						break;
					}
				}
			}
			return "Sheet" + nMin.ToString();
		}

		/// <summary>
		/// Appends the sheet as given, without the unused-name search that AddNew relies on.
		/// </summary>
		internal void AddSheet(DDSheet sheet)
		{
			sheets.Add(sheet);
		}

		public void RemoveAt(int iIndex)
		{
			sheets.RemoveAt(iIndex);
		}

		public void Move(string sName, short newPosition)
		{
			for (short a=0; a<Count; a++)
			{
				if (string.Compare(this[(int)a].Name, sName, true) == 0)
				{
					Move(a, newPosition);
					return;
				}
			}
            throw new ArgumentException(Localizer.ResourceStrings.GetString("SHEETNOTFOUND", "Sheet name not found."), "sName");
		}

		/// <summary>
		/// An out-of-range oldPosition throws, while newPosition is clamped into 0..Count-1. With
		/// three sheets, Move(0, 5) clamps the target to 2, removes the first sheet and inserts it
		/// at index 2, so it becomes last. Removal comes first, so the target index refers to the
		/// shortened list.
		/// </summary>
		public void Move(short oldPosition, short newPosition)
		{
            if (oldPosition < 0 || oldPosition >= Count) throw new ArgumentOutOfRangeException("oldPosition", oldPosition, Localizer.ResourceStrings.GetString("ARGUMENTOUTSIDEOFBOUNDS", "Argument is outside the bounds of the collection."));
			
			if (newPosition < 0)
				newPosition = 0;

			if (newPosition >= Count) 
				newPosition = (short)(Count-1);
			
			DDSheet item = this[oldPosition];
			sheets.RemoveAt(oldPosition);
			sheets.Insert(newPosition, item);
		}

		public void Clear()
		{
			sheets.Clear();
		}

		public void Select(string sheetName)
		{
			for (short a=0; a < Count; a++)
			{
				if (string.Compare(this[a].Name, sheetName, true) == 0) 
				{
					Select(a);
					return;
				}
			}
			throw new ArgumentException(Localizer.ResourceStrings.GetString("SHEETNAMENOTFOUND", "Sheet name not found."), "sheetName");
		}

		/// <summary>
		/// Sets Selected on every sheet, so the one at sheetIndex ends up selected and all others
		/// are cleared.
		/// </summary>
		public void Select(int sheetIndex)
		{
            if (sheetIndex < 0 || sheetIndex > Count - 1) throw new ArgumentOutOfRangeException("sheetIndex", sheetIndex, Localizer.ResourceStrings.GetString("INDEXOUTSIDEOFBOUNDS", "Index is outside the bounds of the collection."));
			for (int a=0; a<Count; a++)
			{
				this[a].Selected = (a == sheetIndex);
			}
		}

		internal void WriteSheets(BinaryWriter binWriter, BiffVersion biffVer, ushort[] patchXFRecords, ushort[] patchColor)
		{
            foreach (DDSheet sh in this)
            {
                string sShName = sh.Name;
                sh.WriteBiff(binWriter, biffVer, patchXFRecords, patchColor);
            }

			// Now write the right offset -> the workbook stream must be read from the
			// first sheet BOF record
			long curPos = binWriter.Seek(0, SeekOrigin.Current);
			foreach(DDSheet sh in this)
			{
				// Jumps to the slot this sheet recorded earlier and overwrites it with the
				// position where the sheet's own data begins.
				binWriter.Seek(sh.BoundSheetOffset, SeekOrigin.Begin);
				binWriter.Write(sh.SheetOffset);
			}
			binWriter.Seek((int)curPos, SeekOrigin.Begin);
		}//WriteSheets
	}
}
