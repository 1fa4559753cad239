namespace App.Rtf
{
	/// <summary>
	/// The list numbering values the RTF reader collects for the current paragraph (\ls, \ilvl,
	/// \levelstartat, ...).
	/// </summary>
	internal class ScanInfo
	{
		public int Index;
		public int Length;
		public int Start;
		public ListKind Source;
		public ColorIndex Target;
	}
}
