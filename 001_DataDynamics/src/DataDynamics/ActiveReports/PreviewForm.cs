/*
 * A Windows Forms window whose only control is a report Viewer docked to fill it. The Document
 * property reads and writes the viewer's document directly, so the form holds no copy of its own.
 */
namespace DataDynamics.ActiveReports {
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;

    internal class PreviewForm : System.Windows.Forms.Form {
        private DataDynamics.ActiveReports.Viewer.Viewer viewer;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public PreviewForm() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Disposes the designer container only when it exists; base.Dispose then releases the
            // viewer, which Controls.Add made a child of the form.
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.viewer = new DataDynamics.ActiveReports.Viewer.Viewer();
            this.SuspendLayout();
            // 
            // viewer
            // 
            this.viewer.BackColor = System.Drawing.SystemColors.Control;
            this.viewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewer.DockPadding.All = 4;
            this.viewer.Location = new System.Drawing.Point(0, 0);
            this.viewer.Name = "viewer";
            this.viewer.ReportViewer.CurrentPage = 0;
            this.viewer.ReportViewer.MultiplePageCols = 3;
            this.viewer.ReportViewer.MultiplePageRows = 2;
            this.viewer.Size = new System.Drawing.Size(736, 485);
            this.viewer.TabIndex = 0;
            this.viewer.TableOfContents.Text = "Contents1";
            this.viewer.TableOfContents.Width = 200;
            this.viewer.Toolbar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            // 
            // PreviewForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(736, 485);
            this.Controls.Add(this.viewer);
            this.Name = "PreviewForm";
            this.Text = "PreviewForm";
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Valid once the constructor has run, because InitializeComponent creates the viewer this
        /// property forwards to.
        /// </summary>
        internal DataDynamics.ActiveReports.Document.Document Document {
            get {
                return this.viewer.Document;
            }
            set {
                this.viewer.Document = value;
            }
        }
    }
}
