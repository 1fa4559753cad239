namespace PageRanges
{
	/// <summary>
	/// <para> Provides methods for selecting the pages of a <see cref="DataDynamics.ActiveReports.Document.Document"/> object by a pages range.</para>
	/// </summary>
	internal class PageRangeParser
	{
		/// <summary>
		/// Indicates whether the string is comma or hyphen delimited and fills the page numbers array if it is.
		/// </summary>
		/// <param name="rangeStr">The specified string.</param>
		/// <param name="pageCount">The number of pages; a range adds no number past it.</param>
		/// <param name="pageNumbers">An array of integers containing page numbers if the string is comma or hyphen delimited.</param>
		/// <returns>True if the string is comma or hyphen delimited, false if the string is Null, empty or not a valid range. </returns>
		/// <example>
		/// Null can be passed as the argument rangeStr to indicate the pages range does not exist.
		/// </example>
		private static bool TryParsePageNumbers(string rangeStr, int pageCount, out int[] pageNumbers)
		{
			// Null or empty input returns false, which makes the callers fall back to every page
			// of the document.
			if (rangeStr == null || rangeStr.Length < 1)
			{
				pageNumbers = null;
				return false;
			}
			System.Collections.ArrayList al = new System.Collections.ArrayList();
			string s = rangeStr;
			string chars = " 0123456789,-";
			al = new System.Collections.ArrayList();
			// Only spaces, digits, commas and hyphens are accepted; any other character rejects
			// the whole range rather than part of it.
			if (IndexOfCharNotInSet(s, chars) != -1)
			{
				pageNumbers = null;
				return false;
			}
			string item = null;
			string rest = null;
			rest = s;
			int pos;
			do
			{
				pos = rest.IndexOf(',');
				if (item != null)
					item = null;
				if (pos != -1)
				{
					// A leading or doubled comma yields an empty item, which is skipped instead of
					// being treated as a parse error.
					if (pos == 0)
					{
						rest = rest.Substring(pos + 1);
						continue;
					}
					item = rest.Substring(0, pos);
					rest = rest.Substring(pos + 1);
					// A trailing comma ends the loop here, so "3," parses the same as "3".
					if (rest.Length == 0)
					{
						rest = null;
						pos = -1;
					}
				}
				else
					item = rest;
				int hyphenPos = item.IndexOf('-');
				if (hyphenPos == -1)
				{
					int n = 0;
					try
					{
						// Convert.ToInt32 trims spaces, so " 5 " becomes 5; a number too large for
						// Int32 throws OverflowException, which is handled like a format error.
						n = System.Convert.ToInt32(item);
					}
					catch (System.FormatException)
					{
						pageNumbers = null;
						return false;
					}
					catch (System.OverflowException)
					{
						pageNumbers = null;
						return false;
					}
					al.Add(n);
				}
				else
				{
					string begin = null;
					string end = null;
					// A range with no start, such as "-4", is rejected; "4-" fails later because
					// its empty end cannot be converted.
					if (hyphenPos != 0)
					{
						begin = item.Substring(0, hyphenPos);
						end = item.Substring(hyphenPos + 1);
						int b = 0;
						int e = 0;
						try
						{
							b = System.Convert.ToInt32(begin);
							e = System.Convert.ToInt32(end);
						}
						catch (System.FormatException)
						{
							pageNumbers = null;
							return false;
						}
						catch (System.OverflowException)
						{
							pageNumbers = null;
							return false;
						}
						// Reversed bounds are still accepted: "5-3" adds 3, 4 and 5 in ascending
						// order. Numbers past the page count, which GetPagesMapped drops, are not added.
						for (int i = System.Math.Min(b, e); i <= System.Math.Min(System.Math.Max(b, e), pageCount); i++)
							al.Add(i);
					}
					else
					{
						pageNumbers = null;
						return false;
					}
				}
			}
			while (pos != -1);
			pageNumbers = al.ToArray(typeof(System.Int32)) as System.Int32[];
			return true;
		}

		/// <summary>
		/// Gets pages array specified by the pages range.
		/// </summary>
		/// <param name="range">The pages range to get the pages from.</param>
		/// <param name="sourceDocument">The document containing all pages.</param>
		/// <returns>The pages array specified by the pages range, or all pages if the range is not valid.</returns>
		public static DataDynamics.ActiveReports.Document.Page[] GetPages(string range, DataDynamics.ActiveReports.Document.Document sourceDocument)
		{
			return GetPagesMapped(range, sourceDocument, null);
		}

		/// <summary>
		/// Gets pages array specified by the pages range.
		/// </summary>
		/// <param name="range">The pages range to get the pages from.</param>
		/// <param name="sourceDocument">The document containing all pages.</param>
		/// <param name="pagesMap">
		/// The hashtable that will be filled with source page numbers and the indexes of the pages in the result.
		/// </param>
		/// <returns>The pages array specified by the pages range, or all pages if the range is not valid.</returns>
		public static DataDynamics.ActiveReports.Document.Page[] GetPagesMapped(string range, DataDynamics.ActiveReports.Document.Document sourceDocument,
			System.Collections.Hashtable pagesMap)
		{
			int[] pageNumbers;
			if (PageRangeParser.TryParsePageNumbers(range, sourceDocument.Pages.Count, out pageNumbers))
			{
				System.Collections.ArrayList pagesList = new System.Collections.ArrayList(pageNumbers.Length);
				foreach (int n in pageNumbers)
				{
					// Numbers are 1-based and out-of-range entries are dropped silently, so the
					// result can be empty even when parsing succeeds.
					if (n > 0 && n <= sourceDocument.Pages.Count)
					{
						int i = pagesList.Add(sourceDocument.Pages[n - 1]);
						// A page listed twice appears twice in the result, but the map keeps only
						// the index of its first occurrence.
						if (pagesMap != null && !pagesMap.Contains(n))
							pagesMap.Add(n, i);
					}
				}
				return pagesList.ToArray(typeof(DataDynamics.ActiveReports.Document.Page)) as DataDynamics.ActiveReports.Document.Page[];
			}
			else
			{
				System.Collections.ArrayList pagesList = new System.Collections.ArrayList(sourceDocument.Pages.Count);
				int i;
				foreach (DataDynamics.ActiveReports.Document.Page page in sourceDocument.Pages)
				{
					i = pagesList.Add(page);
					if (pagesMap != null)
						pagesMap.Add(i + 1, i);
				}
				return pagesList.ToArray(typeof(DataDynamics.ActiveReports.Document.Page)) as DataDynamics.ActiveReports.Document.Page[];
			}
		}

		private static int IndexOfCharNotInSet(string searchStr, string setOfCharacters)
		{
			for (int i = 0; i < searchStr.Length; i++)
				if (setOfCharacters.IndexOf(searchStr[i]) == -1)
					return i;
			return -1;
		}
	}
}
