/*
 * Declares what a wizard page exposes: hooks that each take the shared WizardLibrary, heading and
 * description text, an icon, and help.
 */
using System.Drawing;

namespace DataDynamics.ActiveReports.ItemWizard
{
	public interface IWizardPage
	{
		void PerformWork1(WizardLibrary wizardLibrary);
		void PerformWork2(WizardLibrary wizardLibrary);
		void BeforeNext(WizardLibrary wizardLibrary);
		string HeadingLabel{get;}
		string DescriptionLabel{get;}
		Image Icon{get;}
		void ShowHelp();
		void Initialize(WizardLibrary wizardLibrary);
	}
}
