/*
 * Turns a page-range string such as "1,3-5" into the matching pages of a document. When the string
 * is empty or fails to parse, every page is returned instead. An optional hashtable receives, for
 * each selected page number, its index in the returned array.
 */
using System;

namespace PageRanges
{
	/// <summary>
	/// Utilities for selecting document pages by range.
	/// </summary>
	internal class RangeParser
	{
		/// <summary>
		/// Rejects the input if it contains any character other than digits, space, comma or
		/// hyphen, then splits it on commas. Each piece is either one number or a span written
		/// low-high or high-low. Order and duplicates are kept, so "5-3,7,7" gives 3,4,5,7,7.
		/// </summary>
		private static bool TryParseRange(string rangeStr, out int[] pageNumbers)
		{
			if(rangeStr == null || rangeStr.Length < 1) 
			{
				pageNumbers = null;
				return false;
			}
			System.Collections.ArrayList arrIn = new System.Collections.ArrayList();

			if(rangeStr != null)
			{
				string str = rangeStr;
				string existingChars = " 0123456789,-";
				int first;

				arrIn = new System.Collections.ArrayList();

				first = FirstCharNotInSet(str, existingChars);
				if(first != -1)
				{
					pageNumbers = null;
					return false;
				}

				string currSet = null;
				String rest = null;

				rest = str;
				int comma;
				do
				{
					comma = rest.IndexOf(',');
					if(currSet != null)
					{
						currSet = null;
					}
					if(comma != -1)
					{
						// A leading or doubled comma is skipped. continue jumps to the loop test,
						// which is true because a comma was found.
						if(comma == 0)
						{
							rest = rest.Substring(comma + 1);
							continue;
						}
						else
						{
							currSet = rest.Substring(0, comma);
							rest = rest.Substring(comma + 1);
							// A trailing comma ends the loop after this piece.
							if(rest.Length == 0)
							{
								rest = null;
								comma = -1;
							}
						}
					}
					else
					{
						currSet = rest;
					}

					int hyphen = currSet.IndexOf('-');
					if(hyphen == -1)
					{
						int num;
						try
						{
							// Convert.ToInt32 accepts surrounding spaces, so " 4 " parses; a piece
							// made only of spaces throws FormatException and fails the whole
							// parse.
							num = Convert.ToInt32(currSet);
						}
						catch(System.FormatException)
						{
							pageNumbers = null;
							return false;
						}
						catch(System.OverflowException)
						{
							pageNumbers = null;
							return false;
						}
						arrIn.Add(num);
					}
					else
					{
						string strLeft = null;
						string strRight = null;
						// A leading hyphen is rejected, so negative numbers cannot appear. "3-" or
						// "1-2-3" fail later, when the right side will not parse.
						if(hyphen == 0)
						{
							pageNumbers = null;
							return false;
						}
						else
						{
							strLeft = currSet.Substring(0, hyphen);
							strRight = currSet.Substring(hyphen + 1);
							int numLeft = 0;
							int numRight = 0;
							try
							{
								numLeft = Convert.ToInt32(strLeft);
								numRight = Convert.ToInt32(strRight);
							}
							catch(System.FormatException)
							{
								pageNumbers = null;
								return false;
							}
							catch(System.OverflowException)
							{
								pageNumbers = null;
								return false;
							}
							// Spans are inclusive and always emitted in ascending order, whatever
							// order the ends were written in.
							for(int i = Math.Min(numLeft, numRight); i <= Math.Max(numLeft, numRight); ++i)
							{
								arrIn.Add(i);
							}
						}
					}
				}while(comma != -1);

				pageNumbers = arrIn.ToArray(typeof(Int32)) as System.Int32[];
				return true;
			}
			pageNumbers = null;
			return false;
		}

		public static DataDynamics.ActiveReports.Document.Page[] GetPages(string range, DataDynamics.ActiveReports.Document.Document sourceDocument)
		{
			return GetPagesMapped(range,sourceDocument,null);
		}

		/// <summary>
		/// Page numbers are 1-based; any outside 1..Pages.Count are dropped. The map keeps the
		/// first result index for each page number, so "2,2" on a 3-page document gives two entries
		/// and the map {2:0}.
		/// </summary>
		public static DataDynamics.ActiveReports.Document.Page[] GetPagesMapped(string range, DataDynamics.ActiveReports.Document.Document sourceDocument, System.Collections.Hashtable pagesMap)
		{
			System.Collections.ArrayList al;
			int[] pg;
			if(TryParseRange(range, out pg)) 
			{
				al = new System.Collections.ArrayList(pg.Length);
				foreach(int i in pg)
				{
					if(i > 0 && i <= sourceDocument.Pages.Count)
					{
						int index = al.Add(sourceDocument.Pages[i - 1]);
						if(pagesMap != null && !pagesMap.Contains(i))
							pagesMap.Add(i, index);
					}
				}
				return al.ToArray(typeof(DataDynamics.ActiveReports.Document.Page)) as DataDynamics.ActiveReports.Document.Page[];
			}

			// no range specified. print all pages
			al = new System.Collections.ArrayList(sourceDocument.Pages.Count);
			foreach(DataDynamics.ActiveReports.Document.Page p in sourceDocument.Pages)
			{
				int index = al.Add(p);
				if (pagesMap != null)
					pagesMap.Add(index + 1, index);
			}

			return al.ToArray(typeof(DataDynamics.ActiveReports.Document.Page)) as DataDynamics.ActiveReports.Document.Page[];
		}

		/// <summary>
		/// Returns the index of the first character not found in the set, or -1 when every
		/// character is allowed.
		/// </summary>
		private static int FirstCharNotInSet(string searchStr, string setOfCharacters)
		{
			for(int i = 0; i < searchStr.Length; ++i)
			{
				if(setOfCharacters.IndexOf(searchStr[i]) == -1)
					return i;
			}
			return -1;
		}
	}
}
