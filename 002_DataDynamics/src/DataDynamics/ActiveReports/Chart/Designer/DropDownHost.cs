using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	/// <summary>
	/// Specialized Form used to host Dropdown contols.
	/// </summary>
	internal class DropDownHost : Form, IFormCloser
	{
		/// <summary>
		/// Command panel with the OK button, shown only for the style editor dialog.
		/// </summary>
		private Panel panelCmds;
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Never set true here, so on dispose the hosted control is always removed before the form
        /// is disposed, and is not disposed with it.
        /// </summary>
        private bool _ownsControl = false;
		protected IWin32Window ownerWindow = null;
		private Control control = null;
        private HoverButton buttonOK;


		/// <summary>
		/// Create a new instance of the DropDownHost.
		/// </summary>
		public DropDownHost()
		{
			InitializeComponent();

			// Set our back color
			BackColor = Theme.DropDownBackColor;
		}


        /// <summary>
        /// Return the HWND that owns us.
        /// </summary>
        public IWin32Window ParentWindow
        {
            get { return ownerWindow; }
        }
		
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (!_ownsControl && control != null)
				{
					this.Controls.Remove(control);
				}

				if( components != null )
					components.Dispose();
			}

			base.Dispose( disposing );
		}


		/// <summary>
		/// Set the control to be hosted.
		/// </summary>
		public void HostControl( Control control)
		{
		
			SuspendLayout();

			this.Controls.Add( control );
			// Size the form to the control before docking so the control's size becomes the
			// drop-down size.
			this.ClientSize = control.Size;

			control.Dock = DockStyle.Fill;
			control.Visible = true;
			control.BackColor = Theme.DropDownBackColor;
	
			ResumeLayout(true);

			// Store last; ShowHost returns at once while no control has been hosted.
			this.control = control;
		}


		/// <summary>
		/// Show the window, wait till it completes, then return. This is used for non-modal popup controls.
		/// </summary>
		public void ShowHost(IWin32Window owner)
		{
			if (control == null)
				return;

			// Handle StyleEditor specially
			if (control is Styling.StyleEditorControl)
			{
				panelCmds.Visible = true;
				ShowDialog(owner);
			}
			else
			{
				// Non-modal drop-down: the caller is blocked here, pumping messages, until the
				// form hides on close, pick or deactivation. The owner window is exposed only for
				// that time.
				ownerWindow = owner;
				Show();
				while (Visible)
				{
					// The short sleep keeps the wait loop from using a full core.
					System.Threading.Thread.Sleep(10);
					Application.DoEvents();
				}
				ownerWindow = null;
			}
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.panelCmds = new System.Windows.Forms.Panel();
            this.buttonOK = new DataDynamics.ActiveReports.Chart.Designer.HoverButton();
            this.panelCmds.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCmds
            // 
            this.panelCmds.Controls.Add(this.buttonOK);
            this.panelCmds.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelCmds.Location = new System.Drawing.Point(0, 166);
            this.panelCmds.Name = "panelCmds";
            this.panelCmds.Size = new System.Drawing.Size(178, 28);
            this.panelCmds.TabIndex = 0;
            this.panelCmds.Visible = false;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Font = new System.Drawing.Font("Wingdings 2", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.buttonOK.Location = new System.Drawing.Point(152, 0);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(24, 24);
            this.buttonOK.TabIndex = 8;
            this.buttonOK.Text = "P";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // DropDownHost
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(178, 194);
            this.ControlBox = false;
            this.Controls.Add(this.panelCmds);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.Name = "DropDownHost";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.panelCmds.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion


		#region IFormCloser

		void IFormCloser.OnClose()
		{
			Close();
		}

        #endregion


        #region overrides


        /// <summary>
        /// Called when a key is pressed on the control.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            Keys key = e.KeyCode;
            switch (key)
            {
                // Close the drop down
                case Keys.Escape:
                // Tab closes the drop-down like Escape so focus moves back to the toolbar.
                case Keys.Tab:
                    Close();
                    break;
            }
        }


        /// <summary>
        /// Called when the host is deactivated. This also closes the host.
        /// </summary>
        protected override void OnDeactivate(EventArgs e)
        {
            // Clicking elsewhere dismisses a drop-down; the modal style editor stays open until
            // OK.
            base.OnDeactivate(e);

            // Close only if not Modal
            if (!Modal)
                Close();
        }			

        #endregion


        private void buttonOK_Click(object sender, System.EventArgs e)
		{
			Close();
		}
    }
}
