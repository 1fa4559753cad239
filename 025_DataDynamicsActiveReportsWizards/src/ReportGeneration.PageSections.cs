namespace DataDynamics.ActiveReports.Wizards.AccessImport
{
	using System.Drawing;

	internal partial class ReportGeneration
	{
		/// <summary>
		/// InsertPageHF adds the page header and its footer together, so CopyPageFooter must run
		/// after this and inserts nothing itself.
		/// </summary>
		public void CopyPageHeader(object rptAccess, ActiveReport rptActive)
		{
			rptActive.Sections.InsertPageHF();
			CopyPageSection(rptAccess, rptActive.Sections["PageHeader"], SectionID.PageHeader);
		}

		public void CopyPageFooter(object rptAccess, ActiveReport rptActive)
		{
			CopyPageSection(rptAccess, rptActive.Sections["PageFooter"], SectionID.PageFooter);
		}

		/// <summary>
		/// A page section has no page breaks or keep-together: its visibility, height (twips to
		/// inches), colour and controls are copied.
		/// </summary>
		private void CopyPageSection(object rptAccess, Section sectionActive, SectionID id)
		{
			object sectionAccess = cUtil.GetProperty(rptAccess, "Section", new object[] {(int)id});
			sectionActive.Visible = (bool)cUtil.GetProperty(sectionAccess, "Visible");
			sectionActive.Height = (short)cUtil.GetProperty(sectionAccess, "Height") / 1440f;
			sectionActive.BackColor = ColorTranslator.FromOle((int)cUtil.GetProperty(sectionAccess, "BackColor"));
			CopyControls(cUtil.GetProperty(sectionAccess, "Controls"), sectionActive.Controls);
		}
	}
}
