namespace App.Paging
{
	using System;
	using System.Collections;
    using DataDynamics.ActiveReports.Document;

	internal class PageRangeParser
	{
		#region | Private Methods |

		/// <summary>
		/// Parses strings such as "1,3-5" into page numbers. It returns false for null or empty
		/// input, for any character outside digits, space, comma and hyphen, for a part starting
		/// with '-', or for an unparseable number. Duplicates and order are kept. A range adds no
		/// number past pageCount.
		/// </summary>
		private static bool TryParseRange(string rangeStr, int pageCount, out int[] pageNumbers)
		{
			if (rangeStr == null ||
				rangeStr.Length < 1)
			{
				pageNumbers = null;
				return false;
			}

			ArrayList pagesList = new System.Collections.ArrayList();

			if (null == rangeStr) 
			{
				pagesList = null;
				pageNumbers = null;
				return false;
			}
			else
			{
				string range = rangeStr;
				string allowedCharacters = " 0123456789,-";
				pagesList = new System.Collections.ArrayList();

				// Check if we have all allowed characters within our rangestr
				if (-1 != PageRangeParser.IndexOfFirstNotIn(range, allowedCharacters))
				{
					pageNumbers = null;
					return false;
				}
					
				string part = null;
				string range2 = null;
				range2 = range;

				int _intIndex;

				do 
				{
					_intIndex = range2.IndexOf(',');
					if (part != null)
					{
						part = null;
					}

					if (_intIndex != -1)
					{
						// A leading or repeated comma is skipped, so ",,2" gives just 2.
						if (_intIndex == 0)
						{
							range2 = range2.Substring(_intIndex + 1);
							continue;
						}
						else
						{
							part = range2.Substring(0, _intIndex);
							range2 = range2.Substring(_intIndex + 1);
							// A trailing comma ends the loop after this part.
							if(range2.Length == 0)
							{
								range2 = null;
								_intIndex = -1;
							}
						}
					}
					else
					{
						part = range2;
					}

					// if we cannot find any - its a single page
					// to print
					int _partIndex = part.IndexOf('-');
					
					if (_partIndex == -1)
					{
						int _pageNumber;
						
						try
						{
							// Convert.ToInt32 tolerates surrounding spaces. A part made only of
							// spaces throws FormatException and fails the whole parse. A number
							// too large throws OverflowException, which also fails the parse.
							_pageNumber = Convert.ToInt32(part);
						}
						catch(FormatException)
						{
							pageNumbers = null;
							return false;
						}
						catch(OverflowException)
						{
							pageNumbers = null;
							return false;
						}

						pagesList.Add(_pageNumber);
					}
					else // We got a case like x-y
					{
						string strTemp = null;
						string strTemp2 = null;
						if (_partIndex != 0)
						{
							strTemp = part.Substring(0,_partIndex);
							// With more than one '-', everything after the first lands in strTemp2
							// and fails to parse.
							strTemp2 = part.Substring(_partIndex+1);
							int _startPage = 0;
							int _stopPage = 0;
							
							try
							{
								_startPage = Convert.ToInt32(strTemp);
								_stopPage = Convert.ToInt32(strTemp2); 
							}
							catch(FormatException)
							{
								pageNumbers = null;
								return false;
							}
							catch(OverflowException)
							{
								pageNumbers = null;
								return false;
							}

							// Reversed ranges are accepted, so "5-3" gives 3, 4, 5.
							int x = Math.Min(_startPage, _stopPage);
							int y = Math.Min(Math.Max(_startPage, _stopPage), pageCount);

							for (int z = x; z <= y; z++)
							{
								pagesList.Add(z);
							}
						}
						else
						{
							pageNumbers = null;
							return false;
						}
					}
				} while (_intIndex != -1);
			}

			pageNumbers = pagesList.ToArray(typeof(int)) as int[];
			return true;
		}

		#endregion

		#region | Public Methods |

		/// <summary>
		/// Returns the selected pages, or every page when the range does not parse.
		/// </summary>
		public static DataDynamics.ActiveReports.Document.Page[] GetPages(
			string range, DataDynamics.ActiveReports.Document.Document sourceDocument)
		{
			return PageRangeParser.GetPagesMapped(range, sourceDocument, null);
		}

		/// <summary>
		/// pagesMap, when given, maps a 1-based page number to that page's index in the returned
		/// array. Numbers outside 1..Count are silently dropped, and only the first occurrence of a
		/// repeated page is mapped.
		/// </summary>
		public static DataDynamics.ActiveReports.Document.Page[] GetPagesMapped(string range, 
		                                                            DataDynamics.ActiveReports.Document.Document sourceDocument, 
		                                                            Hashtable pagesMap)
		{
			ArrayList list;
			int[] pageNumbers;
			if (PageRangeParser.TryParseRange(range, sourceDocument.Pages.Count, out pageNumbers))
			{
				list = new ArrayList(pageNumbers.Length);
				foreach (int i in pageNumbers)
				{
					if (i > 0 && i <= sourceDocument.Pages.Count)
					{
						int _tempPage = list.Add(sourceDocument.Pages[i - 1]);

						if (pagesMap != null && !pagesMap.Contains(i))
						{
							pagesMap.Add(i, _tempPage);
						}
					}
				}
				return list.ToArray(typeof(Page)) as Page[];
			}
			// Fallback when the range is invalid: all pages, mapped n to n-1. Hashtable.Add throws
			// if pagesMap already holds those keys.
			list = new ArrayList(sourceDocument.Pages.Count);
			int j;
			foreach (Page p in sourceDocument.Pages)
			{
				j = list.Add(p);

				if (pagesMap != null)
				{
					pagesMap.Add(j + 1, j);
				}
			}

			return list.ToArray(typeof(Page)) as Page[];
		}

		#endregion

		#region | Private Methods |

		/// <summary>
		/// Returns the index of the first element of searchStr which doesn't occur
		/// in setOfCharacters
		/// </summary>
		private static int IndexOfFirstNotIn(string searchStr, string setOfCharacters)
		{
			int ctr = 0;
			while (ctr < searchStr.Length)
			{
				if (setOfCharacters.IndexOf(searchStr[ctr]) == -1)
					return ctr;
				++ctr;
			}

			return -1;
		}

		#endregion
	}
}
