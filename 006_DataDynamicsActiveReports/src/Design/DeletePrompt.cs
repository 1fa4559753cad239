/*
 * Shows a fixed modal dialog that asks the user to confirm a delete, with a caller-set message and
 * a "don't display" check box. The check box is the inverse of the shared PromptUser designer
 * setting. It starts from that setting and writes back on every change, so the choice carries over
 * to later prompts with no call needed after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Design
{
    using CheckBox = System.Windows.Forms.CheckBox;
    using Label = System.Windows.Forms.Label;
    /// <summary>
    /// Asks the user to confirm a delete.
    /// </summary>
    internal class DeletePrompt : Form
    {
        private Button bnYes;
        private Button bnNo;
        private Label label1;
        private CheckBox cbDontDisplay;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public DeletePrompt()
        {
            InitializeComponent();

            // This runs after InitializeComponent has attached the handler. If it changes Checked,
            // the handler writes back !Checked, which is the value just read, so the setting stays
            // the same.
            this.cbDontDisplay.Checked = !DeletePrompt.ShowPrompt;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeletePrompt));
            this.bnYes = new System.Windows.Forms.Button();
            this.bnNo = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cbDontDisplay = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // bnYes
            // 
            resources.ApplyResources(this.bnYes, "bnYes");
            this.bnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.bnYes.Name = "bnYes";
            // 
            // bnNo
            // 
            resources.ApplyResources(this.bnNo, "bnNo");
            this.bnNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.bnNo.Name = "bnNo";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbDontDisplay
            // 
            resources.ApplyResources(this.cbDontDisplay, "cbDontDisplay");
            this.cbDontDisplay.Name = "cbDontDisplay";
            this.cbDontDisplay.CheckedChanged += new System.EventHandler(this.cbDontDisplay_CheckedChanged);
            // 
            // DeletePrompt
            // 
            this.AcceptButton = this.bnYes;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.bnNo;
            this.ControlBox = false;
            this.Controls.Add(this.cbDontDisplay);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bnNo);
            this.Controls.Add(this.bnYes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeletePrompt";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }

        private void cbDontDisplay_CheckedChanged(object sender, System.EventArgs e)
        {
            DeletePrompt.ShowPrompt = !(this.cbDontDisplay.Checked);
        }

        /// <summary>
        /// Mirrors the PromptUser setting: true here means the PromptUser setting is true, and setting it writes
        /// the same value.
        /// </summary>
        static public bool ShowPrompt
        {
            get
            {
                return Resources.DesignerSettings.PromptUser;
            }
            set
            {
                Resources.DesignerSettings.PromptUser = value;
            }
        }

        /// <summary>
        /// This is write-only. Setting it after construction replaces the label text that the
        /// resources applied.
        /// </summary>
        public string Message
        {
            set
            {
                this.label1.Text = value;
            }
        }
    }
}
