/*
 * Internal dialog page and column numbers used as plain indexes.
 */
namespace DataDynamics.ActiveReports.Design.Dialogs
{
	internal enum DialogPage
	{
		Page0 = 0,
		Page1 = 1,
		Page2 = 2,
		Page3 = 3,
		Page4 = 4,
		Page5 = 5,
		Page6 = 6
	}

	internal enum ColumnIndex
	{
		/// <summary>
		/// None is -1, so it can mark the absence of a column next to valid indexes that start at
		/// 0.
		/// </summary>
		None = -1,
		Column0 = 0,
		Column1 = 1,
		Column2 = 2,
		Column3 = 3,
		Column4 = 4,
		Column5 = 5,
		Column6 = 6,
		Column7 = 7,
		Column8 = 8,
		Column9 = 9,
		Column10 = 10,
		Column11 = 11,
		Column12 = 12,
		Column13 = 13
	}
}
