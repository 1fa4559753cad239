/*
 * Contract that each wizard page implements: a heading, description and icon for display, plus
 * work, help and initialization hooks that receive the WizardLibrary.
 */
using System.Windows.Forms;
using System.Drawing;

namespace DataDynamics.VS2003.WizardLibrary
{
	public interface IWizardPage
	{
		//Methods
		void PerformWork1(WizardLibrary wizardLibrary);
		void PerformWork2(WizardLibrary wizardLibrary);
		void BeforeNext(WizardLibrary wizardLibrary);
		//Properties

		string HeadingLabel{get;}
		string DescriptionLabel{get;}
		Image Icon{get;}
		void ShowHelp();
		void Initialize(WizardLibrary wizardLibrary);
	}

}
