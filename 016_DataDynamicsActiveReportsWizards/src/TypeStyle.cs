namespace DataDynamics.ActiveReports.Wizards.DataBaseWizard {
	using System.Drawing;
	
	/// <summary>
	/// Plain mutable text style: font name, size, bold and italic flags, font color and background
	/// color.
	/// </summary>
	internal class TypeStyle
	{
		public string sFontName;
		
		public bool bFontBold;
		
		public bool bFontItalic;
		
		public int iFontSize;
		
		public Color cFontColor;
		
		/// <summary>
		/// Holds a Color despite its i prefix.
		/// </summary>
		public Color iBackColor;
		
		public TypeStyle() {
		}
	}
}
