using System.Drawing;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.InternalC;

namespace DataDynamics.ActiveReports.Web
{
	/// <summary>
	/// The web runtime's evaluation stamp. IsEvaluate reads the engine's own licence state; on an
	/// unlicensed run InsertInPage writes the web notice across the top of a page, beside the
	/// notice the engine put at its foot (which stays as it is).
	/// </summary>
	internal sealed class PageRenderer
	{
		public bool IsEvaluate()
		{
			return ActiveReport.IsEvaluation;
		}

		public void InsertInPage(Page page, bool isEvaluate)
		{
			if (!isEvaluate)
				return;
			page.Font = new Font("Arial", 9);
			page.ForeColor = Color.Red;
			page.BackColor = Color.Transparent;
			page.DrawText(LocalizedStrings.GetString(LocalizedStrings.ProEvalMessage), 1, 0.25f, page.Width - 2, .25f);
			page.ResetState();
		}
	}
}

namespace DataDynamics.ActiveReports
{
	public partial class ActiveReport
	{
		/// <summary>
		/// True while the engine holds no licence with an accepted key, the state in which it
		/// stamps its evaluation notice on every page.
		/// </summary>
		internal static bool IsEvaluation
		{
			get
			{
				lock (s_licenseLock)
					return s_license == null || (s_license.LicenseKey != DataDynamicsLicenseProvider.KValue && s_license.LicenseKey != DataDynamicsLicenseProvider.KValuePro);
			}
		}
	}
}
