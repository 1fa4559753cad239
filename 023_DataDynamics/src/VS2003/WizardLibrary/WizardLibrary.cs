using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using EnvDTE;

namespace DataDynamics.VS2003.WizardLibrary
{
	/// <summary>
	/// The wizard form an item wizard derives from: the IDE runs it as an IDTWizard in the add-item
	/// context (the project's items, the new item's folder and name), Execute(DTE) adds its pages,
	/// and the form leads through them: a page is initialized when first shown, PerformWork1 runs
	/// before it shows and PerformWork2 once it shows; Next calls BeforeNext and shows the next page.
	/// Finish is enabled by the pages; it ends the wizard with success, Cancel without.
	/// </summary>
	public class WizardLibrary : Form, IDTWizard
	{
		public DTE application;
		public string projectName;
		public ProjectItems projectItems;
		public string newItemLocation;
		public string newItemName;

		private readonly ArrayList pages = new ArrayList();
		private readonly ArrayList initialized = new ArrayList();
		private int current = -1;
		private readonly Panel pagePanel = new Panel();
		private readonly Label headingLabel = new Label();
		private readonly Label descriptionLabel = new Label();
		private readonly PictureBox iconBox = new PictureBox();
		private readonly Button backButton = new Button();
		private readonly Button cancelButton = new Button();
		public readonly Button NextButton = new Button();
		public readonly Button FinishButton = new Button();

		public WizardLibrary()
		{
			ClientSize = new Size(500, 380);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			iconBox.SetBounds(440, 8, 48, 48);
			iconBox.SizeMode = PictureBoxSizeMode.StretchImage;
			headingLabel.SetBounds(12, 8, 420, 20);
			headingLabel.Font = new Font(Font, FontStyle.Bold);
			descriptionLabel.SetBounds(24, 30, 410, 30);
			pagePanel.SetBounds(12, 66, 476, 270);
			backButton.Text = "< &Back";
			NextButton.Text = "&Next >";
			FinishButton.Text = "&Finish";
			cancelButton.Text = "Cancel";
			Button[] buttons = { backButton, NextButton, FinishButton, cancelButton };
			for (int i = 0; i < buttons.Length; i++)
				buttons[i].SetBounds(168 + 82 * i, 346, 75, 24);
			backButton.Enabled = FinishButton.Enabled = false;
			backButton.Click += delegate { ShowPage(current - 1); };
			NextButton.Click += delegate { ((IWizardPage)pages[current]).BeforeNext(this); ShowPage(current + 1); };
			FinishButton.Click += delegate { DialogResult = DialogResult.OK; };
			cancelButton.Click += delegate { DialogResult = DialogResult.Cancel; };
			CancelButton = cancelButton;
			Controls.AddRange(new Control[] { iconBox, headingLabel, descriptionLabel, pagePanel, backButton, NextButton, FinishButton, cancelButton });
		}

		public string Title
		{
			get { return Text; }
			set { Text = value; }
		}

		/// <summary>Adds a page (a UserControl that is an IWizardPage) after the others.</summary>
		public void AddPage(IWizardPage page)
		{
			Control control = (Control)page;
			control.Visible = false;
			control.Dock = DockStyle.Fill;
			pages.Add(page);
			pagePanel.Controls.Add(control);
		}

		/// <summary>The wizard adds its pages here.</summary>
		public virtual void Execute(DTE applicationObject)
		{
		}

		public void Execute(object Application, IntPtr hwndOwner, ref object[] ContextParams, ref object[] CustomParams, ref wizardResult retval)
		{
			application = Application as DTE;
			projectName = ContextParams[1] as string;
			projectItems = ContextParams[2] as ProjectItems;
			newItemLocation = ContextParams[3] as string;
			newItemName = ContextParams[4] as string;
			Execute(application);
			Shown += delegate { ShowPage(0); };
			retval = ShowDialog() == DialogResult.OK ? wizardResult.wizardResultSuccess : wizardResult.wizardResultCancel;
		}

		private void ShowPage(int index)
		{
			IWizardPage page = (IWizardPage)pages[index];
			if (current >= 0)
				((Control)pages[current]).Visible = false;
			if (!initialized.Contains(page))
			{
				initialized.Add(page);
				page.Initialize(this);
			}
			page.PerformWork1(this);
			headingLabel.Text = page.HeadingLabel;
			descriptionLabel.Text = page.DescriptionLabel;
			iconBox.Image = page.Icon;
			backButton.Enabled = index > 0;
			if (index < current)
				NextButton.Enabled = true;
			if (index == pages.Count - 1)
				NextButton.Enabled = false;
			current = index;
			((Control)page).Visible = true;
			Update();
			page.PerformWork2(this);
		}
	}
}
