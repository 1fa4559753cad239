/*
 * Holds one control's name, type, owning section name, text, location and size as plain fields,
 * set one by one after the empty constructor or all at once by the second.
 */
namespace DataDynamics.ActiveReports.Design
{
	internal class ControlInfo 
	{
		internal string ControlName;
		internal System.Type ControlType;
		internal string SectionName;
		internal string Text;
		internal System.Drawing.PointF Location;
		internal System.Drawing.SizeF Size;

		public ControlInfo()
		{ 
		}

		public ControlInfo(string controlName,System.Type type,string sectionName,string text,System.Drawing.PointF location,System.Drawing.SizeF size)
		{
			ControlName = controlName;
			ControlType = type;
			SectionName = sectionName;
			Text = text;
			Location = location;
			Size = size;

		}
	}
}
