/*
 * Holds a section's number, name, kind, content type, height and layout document, each paired with
 * a Backup field of the same type, so a second copy of every value can be kept alongside it.
 */
namespace DataDynamics.ActiveReports.Design
{
	internal class SectionDefinition 
	{
		internal int Number;
		internal string Name;
		internal DataDynamics.ActiveReports.SectionType Kind;
		internal System.Type ContentType;
		internal float Height;
		internal System.Xml.XmlDocument Layout;

		internal int BackupNumber;
		internal string BackupName;
		internal DataDynamics.ActiveReports.SectionType BackupKind;
		internal System.Type BackupContentType;
		internal float BackupHeight;
		internal System.Xml.XmlDocument BackupLayout;

		public SectionDefinition()
		{
		}
	}
}
