namespace DataDynamics.ActiveReports.Wizard.AccessWrapper
{
	/// <summary>
	/// Paper sizes of an Access report's printer (Access's printer paper-size numbers).
	/// </summary>
	public enum OpenReportSettings
	{
		Letter = 1,
		SmallPhotoSize = 2,
		Tabloid = 3,
		Ledger = 4,
		Legal = 5,
		Statement = 6,
		Executive = 7,
		A3 = 8,
		A4 = 9,
		A4Transverse = 10,
		A5 = 11,
		B4 = 12,
		B5 = 13,
		Folio = 14,
		Quarto = 15,
		Size10x14 = 16,
		LedgerSmall = 17,
		SM16 = 18,
		Envelope10 = 19,
		B4Transverse = 33,
		B5Transverse = 34,
		EnvelopeMonarch = 37,
		Envelope6 = 38,
		USStdFanfold = 39,
		PhotoSize = 40,
		LetterPhotoSize = 41,
		LetterTransverse = 54
	}
}
