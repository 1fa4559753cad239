/*
 * Plain mutable data for one named layout style: text styles for the title, detail labels and
 * detail fields, plus line settings.
 */
namespace DataDynamics.ActiveReports.Wizards.DataBaseWizard {
	using ActiveReports;
	using System.Drawing;
	
	internal class TypLayoutStyle
	{
		public string sName;
		
		public TypeStyle styTitle;
		
		public TypeStyle styDetLabels;
		
		public TypeStyle styDetFields;
		
		public DataDynamics.ActiveReports.LineStyle iLineStyle;
		
		public Color cLineColor;
		
		public int iLineWeight;
		
		public TypLayoutStyle() {
		}
	}
}
