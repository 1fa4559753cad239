/*
 * Shows one label telling the user that Access is missing. It is the wizard's only page when the
 * install check fails. Initialize swaps the resource-loaded label text for a localized message.
 * The work and help hooks are empty, so the page only informs.
 */
using System.Windows.Forms;
using System.Drawing;

using DataDynamics.VS2003.WizardLibrary;

namespace DataDynamics.ActiveReports.Wizard
{
	/// <summary>
	/// A wizard page that presents the user with a cancellation message
	/// because Microsoft Access is not installed.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class AccessPageCancel : System.Windows.Forms.UserControl, IWizardPage
	{
		private System.Windows.Forms.Label lblAccessNotInstalled;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Default constructor
		/// </summary>
		public AccessPageCancel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is released only on a managed dispose; the base call runs
			// either way.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AccessPageCancel));
			this.lblAccessNotInstalled = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblAccessNotInstalled
			// 
			this.lblAccessNotInstalled.AccessibleDescription = resources.GetString("lblAccessNotInstalled.AccessibleDescription");
			this.lblAccessNotInstalled.AccessibleName = resources.GetString("lblAccessNotInstalled.AccessibleName");
			this.lblAccessNotInstalled.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblAccessNotInstalled.Anchor")));
			this.lblAccessNotInstalled.AutoSize = ((bool)(resources.GetObject("lblAccessNotInstalled.AutoSize")));
			this.lblAccessNotInstalled.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblAccessNotInstalled.Dock")));
			this.lblAccessNotInstalled.Enabled = ((bool)(resources.GetObject("lblAccessNotInstalled.Enabled")));
			this.lblAccessNotInstalled.Font = ((System.Drawing.Font)(resources.GetObject("lblAccessNotInstalled.Font")));
			this.lblAccessNotInstalled.Image = ((System.Drawing.Image)(resources.GetObject("lblAccessNotInstalled.Image")));
			this.lblAccessNotInstalled.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblAccessNotInstalled.ImageAlign")));
			this.lblAccessNotInstalled.ImageIndex = ((int)(resources.GetObject("lblAccessNotInstalled.ImageIndex")));
			this.lblAccessNotInstalled.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblAccessNotInstalled.ImeMode")));
			this.lblAccessNotInstalled.Location = ((System.Drawing.Point)(resources.GetObject("lblAccessNotInstalled.Location")));
			this.lblAccessNotInstalled.Name = "lblAccessNotInstalled";
			this.lblAccessNotInstalled.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblAccessNotInstalled.RightToLeft")));
			this.lblAccessNotInstalled.Size = ((System.Drawing.Size)(resources.GetObject("lblAccessNotInstalled.Size")));
			this.lblAccessNotInstalled.TabIndex = ((int)(resources.GetObject("lblAccessNotInstalled.TabIndex")));
			this.lblAccessNotInstalled.Text = resources.GetString("lblAccessNotInstalled.Text");
			this.lblAccessNotInstalled.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblAccessNotInstalled.TextAlign")));
			this.lblAccessNotInstalled.Visible = ((bool)(resources.GetObject("lblAccessNotInstalled.Visible")));
			// 
			// AccessPageCancel
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.lblAccessNotInstalled);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "AccessPageCancel";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);

		}
		#endregion

		#region IWizardPage implementation

		/// <summary>
		/// The page gathers no input, so there is nothing to compute or save before moving on.
		/// </summary>
		void IWizardPage.PerformWork1(WizardLibrary wizardLibrary)
		{
		}

		void IWizardPage.PerformWork2(WizardLibrary wizardLibrary)
		{
		}

		void IWizardPage.BeforeNext(WizardLibrary wizardLibrary)
		{

		}

		/// <summary>
		/// Heading and description are looked up by key in the localized strings, with a default
		/// text passed alongside each key.
		/// </summary>
		string IWizardPage.HeadingLabel 
		{
			get
			{
				return Globalization.Globals.GetString("AccessPageCancelHeading","Page Cancel Heading");
			}
		}

		string IWizardPage.DescriptionLabel
		{
			get
			{
				return Globalization.Globals.GetString("AccessPageCancelDescription","Page Cancel Description");	
			}
		}

		System.Drawing.Image IWizardPage.Icon 
		{
			get
			{
				// Each get reads the embedded icon from the running assembly and decodes a new
				// Image.
				System.Reflection.Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
				return System.Drawing.Image.FromStream(thisExe.GetManifestResourceStream("DataDynamics.ActiveReports.ItemWizard.NewItemAccessWizard.Resources.ImportAccessReport.ico"));
			}
		}

		void IWizardPage.ShowHelp()
		{
		}

		void IWizardPage.Initialize(WizardLibrary wizardLibrary)
		{
			// This replaces the text InitializeComponent loaded from the resource file with the
			// localized message.
			lblAccessNotInstalled.Text = Globalization.Globals.GetString("AccessPageCancelMessage","Microsoft Access is not installed on this machine.  Please re-install and re-open the wizard to convert your reports.");
		}
		#endregion

	}
}
