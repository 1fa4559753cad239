namespace DataDynamics.ActiveReports.Design
{
	using System.ComponentModel.Design;

	/// <summary>
	/// Designer of a report control on the design surface (ARControl names it in its designer
	/// attribute; DesignerHost gives it to each control). The verbs it offers are DesignerVerbs,
	/// which the designers of particular controls override.
	/// </summary>
	public class ReportControlDesigner : ComponentDesigner
	{
		public virtual DesignerVerbCollection DesignerVerbs
		{
			get { return base.Verbs; }
		}

		public override DesignerVerbCollection Verbs
		{
			get { return DesignerVerbs; }
		}
	}

	/// <summary>
	/// Designer DesignerHost gives each report section.
	/// </summary>
	internal class SectionDesigner : ComponentDesigner
	{
	}
}
