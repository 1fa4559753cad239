namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Plain option bag with no validation; all three flags default to false, so a new instance
	/// means a forward, case-insensitive search that also matches inside larger words.
	/// </summary>
	public class FindOptions
	{
		///<summary>
		///When true, FindText only finds exact occurrences of the search text 
		///and avoids occurrences that are part of a larger word.
		///</summary>
		private bool matchWholeWord;

		///<summary>
		///If true search is case sensitive, otherwise search case insensitive.
		///</summary>
		private bool matchCase;

		///<summary>
		///If true search is in reverse direction (up) otherwise search is forward (down).
		///</summary>
		private bool reverse;

		public bool MatchWholeWord
		{
			get
			{
				return matchWholeWord;
			}
			set
			{
				matchWholeWord = value;
			}
		}
		public bool MatchCase
		{
			get
			{
				return matchCase;
			}
			set
			{
				matchCase = value;
			}
		}
		public bool Reverse
		{
			get
			{
				return reverse;
			}
			set
			{
				reverse = value;
			}
		}
	}
}
