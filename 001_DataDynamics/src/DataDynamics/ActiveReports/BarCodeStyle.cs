namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// Symbology the Barcode control draws. The linear styles stand below 24 (the control checks
	/// only those against its width); the stacked and matrix styles follow from 24.
	/// </summary>
	public enum BarCodeStyle
	{
		Ansi39 = 0,
		Ansi39x = 1,
		Code_2_of_5 = 2,
		Code25intlv = 3,
		Code25mat = 4,
		Code_93 = 5,
		Code93x = 6,
		Code_128_A = 7,
		Code_128_B = 8,
		Code_128_C = 9,
		Code_128auto = 10,
		UCCEAN128 = 11,
		Codabar = 12,
		MSI = 13,
		Code_11 = 14,
		EAN_8 = 15,
		EAN_13 = 16,
		UPC_A = 17,
		UPC_E0 = 18,
		UPC_E1 = 19,
		PostNet = 20,
		Planet = 21,
		RM4SCC = 22,
		JapanesePostal = 23,
		QRCode = 24,
		Code49 = 25,
		Pdf417 = 26,
	}
}
