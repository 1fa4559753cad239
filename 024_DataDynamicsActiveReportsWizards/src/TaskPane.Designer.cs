namespace DataDynamics.ActiveReports.Wizards
{
    public partial class TaskPane
    {
        /// <summary>
        /// The pane's layout: a title over a rule, the wizard links from y 46 and the import links
        /// from y 75 (GetPlugIns adds them), and the blank report link at the bottom. The plug-in
        /// icons (0 wizard, 1 import) are blank placeholders.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.hLine1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.btnLabelBlankReport = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.imgPlugIns = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(8, 4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(28, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(260, 16);
            this.label1.Text = "ActiveReports";
            // 
            // hLine1
            // 
            this.hLine1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.hLine1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.hLine1.Location = new System.Drawing.Point(8, 24);
            this.hLine1.Name = "hLine1";
            this.hLine1.Size = new System.Drawing.Size(284, 2);
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            this.label4.Location = new System.Drawing.Point(8, 29);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(200, 14);
            this.label4.Text = "Wizards";
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.label5.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            this.label5.Location = new System.Drawing.Point(8, 60);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(200, 14);
            this.label5.Text = "Import";
            // 
            // label7
            // 
            this.label7.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.label7.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            this.label7.Location = new System.Drawing.Point(8, 124);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(200, 14);
            this.label7.Text = "New Report";
            // 
            // btnLabelBlankReport
            // 
            this.btnLabelBlankReport.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnLabelBlankReport.Enabled = false;
            this.btnLabelBlankReport.ForeColor = System.Drawing.Color.Blue;
            this.btnLabelBlankReport.Location = new System.Drawing.Point(32, 142);
            this.btnLabelBlankReport.Name = "btnLabelBlankReport";
            this.btnLabelBlankReport.Size = new System.Drawing.Size(250, 16);
            this.btnLabelBlankReport.Text = "Blank Report";
            this.btnLabelBlankReport.Click += new System.EventHandler(this.btnLabelBlankReport_Click);
            this.btnLabelBlankReport.MouseEnter += new System.EventHandler(this.btn_MouseEnter);
            this.btnLabelBlankReport.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // 
            // listBox1
            // 
            this.listBox1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.listBox1.Location = new System.Drawing.Point(8, 164);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(284, 30);
            this.listBox1.Visible = false;
            // 
            // imgPlugIns
            // 
            this.imgPlugIns.ImageSize = new System.Drawing.Size(16, 16);
            this.imgPlugIns.Images.Add(new System.Drawing.Bitmap(16, 16));
            this.imgPlugIns.Images.Add(new System.Drawing.Bitmap(16, 16));
            // 
            // TaskPane
            // 
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.hLine1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.btnLabelBlankReport);
            this.Controls.Add(this.listBox1);
            this.Name = "TaskPane";
            this.Size = new System.Drawing.Size(300, 200);
            this.Load += new System.EventHandler(this.TaskPane_Load);
            this.ResumeLayout(false);
        }
    }
}
