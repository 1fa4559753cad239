/*
 * A wizard page for adding, selecting and editing chart titles. Setting Host binds the collection
 * editor to the preview control's Titles collection. The editor raises ItemAdd to get a new Title
 * and SelectionChange to report the selected one. The selection handler copies that title into the
 * editing controls and stores it in m_title, which the edit handlers write back to. While nothing
 * is selected, both property panels stay disabled. Title text and name changes are handed to the
 * editor through ReplaceItem once the text box is validated.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Security.Permissions;
using System.Runtime.InteropServices;

#endregion

namespace DataDynamics.ActiveReports.Chart.Wizard
{
	using CheckBox = System.Windows.Forms.CheckBox;
	using Label = System.Windows.Forms.Label;
	using TextBox = System.Windows.Forms.TextBox;
	[ToolboxItemAttribute(false)]
	[ComVisibleAttribute(false)]
	internal class WizardTitlesPage : System.Windows.Forms.UserControl, IWizardPage
	{
        private Designer.ToolBarFont toolBarFontTitle;
        private Designer.HoverTextBox textBoxTitle;
        private Designer.YaPanel panelTitle;
		private System.ComponentModel.Container components = null;
        private WizardForm m_wizardForm = null;
        /// <summary>
        /// Title currently selected in the collection editor, or null; most edit handlers return
        /// early when it is null.
        /// </summary>
        private Title m_title = null;
        private Designer.ToolBarFillStyle toolBarHeaderBackdrop;
        private Label labelTitle;
        private Label labelTitleColor;
        private Designer.CollectionEditor collectionEditor;
        private Designer.YaPanel yaPanelTitles;
        private Label labelGapH;
        private Designer.HoverComboBox comboBoxDockAlign;
        private Designer.YaPanel panelPosition;
        private CheckBox cbVisible;
        private Designer.YaPanel yaPanel1;
        private Label labelName;
        private Designer.HoverTextBox textBoxName;
        private Label labelDock;
        private Designer.ToolBarBorderStyle toolBarHeaderBorder;

		public WizardTitlesPage()
		{
			InitializeComponent();
            // Both panels start disabled until OnSeriesSelectionChange reports a selected title.
            panelPosition.Enabled = panelTitle.Enabled = false;
            comboBoxDockAlign.Items.Clear();
            // The items are boxed DockType values, so a title's Docking can be assigned to
            // SelectedItem directly and cast back when the selection changes.
            comboBoxDockAlign.Items.AddRange(new object[] { DockType.Top, DockType.Bottom, DockType.Left, DockType.Right });
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
            this.toolBarFontTitle = new DataDynamics.ActiveReports.Chart.Designer.ToolBarFont();
            this.textBoxTitle = new DataDynamics.ActiveReports.Chart.Designer.HoverTextBox();
            this.panelTitle = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
            this.toolBarHeaderBorder = new DataDynamics.ActiveReports.Chart.Designer.ToolBarBorderStyle();
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelTitleColor = new System.Windows.Forms.Label();
            this.toolBarHeaderBackdrop = new DataDynamics.ActiveReports.Chart.Designer.ToolBarFillStyle();
            this.comboBoxDockAlign = new DataDynamics.ActiveReports.Chart.Designer.HoverComboBox();
            this.labelDock = new System.Windows.Forms.Label();
            this.labelGapH = new System.Windows.Forms.Label();
            this.collectionEditor = new DataDynamics.ActiveReports.Chart.Designer.CollectionEditor();
            this.yaPanelTitles = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
            this.yaPanel1 = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
            this.panelPosition = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new DataDynamics.ActiveReports.Chart.Designer.HoverTextBox();
            this.cbVisible = new System.Windows.Forms.CheckBox();
            this.panelTitle.SuspendLayout();
            this.yaPanelTitles.SuspendLayout();
            this.yaPanel1.SuspendLayout();
            this.panelPosition.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBarFontTitle
            // 
            this.toolBarFontTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.toolBarFontTitle.Font = null;
            this.toolBarFontTitle.StyleAvailable = false;
            this.toolBarFontTitle.Location = new System.Drawing.Point(4, 56);
            this.toolBarFontTitle.Name = "toolBarFontTitle";
            this.toolBarFontTitle.Size = new System.Drawing.Size(368, 24);
            this.toolBarFontTitle.TabIndex = 1;
            // 
            // textBoxTitle
            // 
            this.textBoxTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxTitle.Location = new System.Drawing.Point(4, 28);
            this.textBoxTitle.Name = "textBoxTitle";
            this.textBoxTitle.Size = new System.Drawing.Size(368, 21);
            this.textBoxTitle.TabIndex = 0;
            this.textBoxTitle.Text = "";
            this.textBoxTitle.Validated += new System.EventHandler(this.OnTitleValidated);
            this.textBoxTitle.TextChanged += new System.EventHandler(this.OnTitleChanged);
            // 
            // panelTitle
            // 
            this.panelTitle.BackColor = System.Drawing.Color.AliceBlue;
            this.panelTitle.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
            this.panelTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelTitle.BorderWidth = 1;
            this.panelTitle.Controls.Add(this.toolBarHeaderBorder);
            this.panelTitle.Controls.Add(this.labelTitle);
            this.panelTitle.Controls.Add(this.labelTitleColor);
            this.panelTitle.Controls.Add(this.toolBarHeaderBackdrop);
            this.panelTitle.Controls.Add(this.toolBarFontTitle);
            this.panelTitle.Controls.Add(this.textBoxTitle);
            this.panelTitle.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelTitle.TitleEndColor = System.Drawing.Color.FromArgb(((System.Byte)(3)), ((System.Byte)(56)), ((System.Byte)(147)));
            this.panelTitle.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.panelTitle.Expandable = false;
            this.panelTitle.Location = new System.Drawing.Point(0, 160);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.State = DataDynamics.ActiveReports.Chart.Designer.DesignerPage.Expanded;
            this.panelTitle.Size = new System.Drawing.Size(376, 192);
            this.panelTitle.TitleStartColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
            this.panelTitle.TabIndex = 1;
            this.panelTitle.TabStop = false;
            this.panelTitle.Text = "Title properties";
            this.panelTitle.TitleTextColor = System.Drawing.Color.White;
            this.panelTitle.TitleFont = new System.Drawing.Font("Tahoma", 8F);
            // 
            // toolBarHeaderBorder
            // 
            this.toolBarHeaderBorder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.toolBarHeaderBorder.Value = null;
            this.toolBarHeaderBorder.StyleAvailable = false;
            this.toolBarHeaderBorder.Location = new System.Drawing.Point(4, 152);
            this.toolBarHeaderBorder.Name = "toolBarHeaderBorder";
            this.toolBarHeaderBorder.Size = new System.Drawing.Size(368, 24);
            this.toolBarHeaderBorder.TabIndex = 5;
            // 
            // labelTitle
            // 
            this.labelTitle.Location = new System.Drawing.Point(4, 136);
            this.labelTitle.Name = "label10";
            this.labelTitle.Size = new System.Drawing.Size(104, 16);
            this.labelTitle.TabIndex = 4;
            this.labelTitle.Text = "Border:";
            // 
            // labelTitleColor
            // 
            this.labelTitleColor.Location = new System.Drawing.Point(4, 88);
            this.labelTitleColor.Name = "label2";
            this.labelTitleColor.Size = new System.Drawing.Size(104, 16);
            this.labelTitleColor.TabIndex = 2;
            this.labelTitleColor.Text = "Backdrop:";
            // 
            // toolBarHeaderBackdrop
            // 
            this.toolBarHeaderBackdrop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.toolBarHeaderBackdrop.Value = null;
            this.toolBarHeaderBackdrop.StyleChooserVisible = false;
            this.toolBarHeaderBackdrop.Location = new System.Drawing.Point(4, 104);
            this.toolBarHeaderBackdrop.Name = "toolBarHeaderBackdrop";
            this.toolBarHeaderBackdrop.Size = new System.Drawing.Size(368, 24);
            this.toolBarHeaderBackdrop.TabIndex = 3;
            // 
            // comboBoxDockAlign
            // 
            this.comboBoxDockAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDockAlign.Location = new System.Drawing.Point(52, 64);
            this.comboBoxDockAlign.Name = "comboBoxDockAlign";
            this.comboBoxDockAlign.Size = new System.Drawing.Size(76, 21);
            this.comboBoxDockAlign.TabIndex = 4;
            this.comboBoxDockAlign.SelectedIndexChanged += new System.EventHandler(this.OnDockAlignSelectedIndexChanged);
            // 
            // labelDock
            // 
            this.labelDock.Location = new System.Drawing.Point(4, 68);
            this.labelDock.Name = "labelDock";
            this.labelDock.Size = new System.Drawing.Size(48, 16);
            this.labelDock.TabIndex = 3;
            this.labelDock.Text = "Dock:";
            // 
            // labelGapH
            // 
            this.labelGapH.BackColor = System.Drawing.Color.Transparent;
            this.labelGapH.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelGapH.Location = new System.Drawing.Point(0, 156);
            this.labelGapH.Name = "labelGapH";
            this.labelGapH.Size = new System.Drawing.Size(376, 4);
            this.labelGapH.TabIndex = 1;
            // 
            // collectionEditor
            // 
            this.collectionEditor.BackColor = System.Drawing.SystemColors.Control;
            this.collectionEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.collectionEditor.DataSource = null;
            this.collectionEditor.Location = new System.Drawing.Point(1, 1);
            this.collectionEditor.Name = "collectionEditor";
            this.collectionEditor.Size = new System.Drawing.Size(226, 126);
            this.collectionEditor.TabIndex = 0;
            this.collectionEditor.ItemAdd += new DataDynamics.ActiveReports.Chart.Designer.CollectionEditor.ItemAddHandler(this.OnGetNewItem);
            this.collectionEditor.SelectionChange += new DataDynamics.ActiveReports.Chart.Designer.CollectionEditor.SelectionChangeHandler(this.OnSeriesSelectionChange);
            // 
            // yaPanelTitles
            // 
            this.yaPanelTitles.BackColor = System.Drawing.Color.AliceBlue;
            this.yaPanelTitles.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
            this.yaPanelTitles.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.yaPanelTitles.BorderWidth = 1;
            this.yaPanelTitles.Controls.Add(this.yaPanel1);
            this.yaPanelTitles.Controls.Add(this.panelPosition);
            this.yaPanelTitles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.yaPanelTitles.TitleEndColor = System.Drawing.Color.FromArgb(((System.Byte)(3)), ((System.Byte)(56)), ((System.Byte)(147)));
            this.yaPanelTitles.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.yaPanelTitles.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.yaPanelTitles.Expandable = false;
            this.yaPanelTitles.Location = new System.Drawing.Point(0, 0);
            this.yaPanelTitles.Name = "yaPanelTitles";
            this.yaPanelTitles.State = DataDynamics.ActiveReports.Chart.Designer.DesignerPage.Expanded;
            this.yaPanelTitles.Size = new System.Drawing.Size(376, 156);
            this.yaPanelTitles.TitleStartColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
            this.yaPanelTitles.TabIndex = 0;
            this.yaPanelTitles.TabStop = false;
            this.yaPanelTitles.Text = "Titles";
            this.yaPanelTitles.TitleTextColor = System.Drawing.Color.White;
            this.yaPanelTitles.TitleFont = new System.Drawing.Font("Tahoma", 8F);
            // 
            // yaPanel1
            // 
            this.yaPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.yaPanel1.BackColor = System.Drawing.Color.AliceBlue;
            this.yaPanel1.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
            this.yaPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.yaPanel1.BorderWidth = 1;
            this.yaPanel1.Controls.Add(this.collectionEditor);
            this.yaPanel1.TitleEndColor = System.Drawing.Color.FromArgb(((System.Byte)(3)), ((System.Byte)(56)), ((System.Byte)(147)));
            this.yaPanel1.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.yaPanel1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.yaPanel1.Expandable = false;
            this.yaPanel1.Location = new System.Drawing.Point(4, 24);
            this.yaPanel1.Name = "yaPanel1";
            this.yaPanel1.State = DataDynamics.ActiveReports.Chart.Designer.DesignerPage.Expanded;
            this.yaPanel1.Size = new System.Drawing.Size(228, 128);
            this.yaPanel1.TitleStartColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
            this.yaPanel1.TabIndex = 24;
            this.yaPanel1.TabStop = false;
            this.yaPanel1.TitleTextColor = System.Drawing.Color.White;
            this.yaPanel1.TitleFont = new System.Drawing.Font("Tahoma", 8F);
            // 
            // panelPosition
            // 
            this.panelPosition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.panelPosition.BackColor = System.Drawing.Color.AliceBlue;
            this.panelPosition.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
            this.panelPosition.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelPosition.BorderWidth = 1;
            this.panelPosition.Controls.Add(this.labelName);
            this.panelPosition.Controls.Add(this.textBoxName);
            this.panelPosition.Controls.Add(this.cbVisible);
            this.panelPosition.Controls.Add(this.labelDock);
            this.panelPosition.Controls.Add(this.comboBoxDockAlign);
            this.panelPosition.TitleEndColor = System.Drawing.Color.FromArgb(((System.Byte)(3)), ((System.Byte)(56)), ((System.Byte)(147)));
            this.panelPosition.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.panelPosition.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.panelPosition.Expandable = false;
            this.panelPosition.Location = new System.Drawing.Point(240, 64);
            this.panelPosition.Name = "panelPosition";
            this.panelPosition.State = DataDynamics.ActiveReports.Chart.Designer.DesignerPage.Expanded;
            this.panelPosition.Size = new System.Drawing.Size(132, 88);
            this.panelPosition.TitleStartColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
            this.panelPosition.TabIndex = 0;
            this.panelPosition.TabStop = false;
            this.panelPosition.TitleTextColor = System.Drawing.Color.White;
            this.panelPosition.TitleFont = new System.Drawing.Font("Tahoma", 8F);
            // 
            // labelName
            // 
            this.labelName.Location = new System.Drawing.Point(4, 44);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(48, 16);
            this.labelName.TabIndex = 1;
            this.labelName.Text = "Name:";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(52, 40);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(76, 21);
            this.textBoxName.TabIndex = 2;
            this.textBoxName.Text = "textBox1";
            this.textBoxName.Validated += new System.EventHandler(this.OnNameValidated);
            // 
            // cbVisible
            // 
            this.cbVisible.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbVisible.Location = new System.Drawing.Point(8, 12);
            this.cbVisible.Name = "cbVisible";
            this.cbVisible.Size = new System.Drawing.Size(84, 16);
            this.cbVisible.TabIndex = 0;
            this.cbVisible.Text = "Visible";
            this.cbVisible.CheckedChanged += new System.EventHandler(this.OnVisibleCheckedChanged);
            // 
            // TitlesPage
            // 
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.yaPanelTitles);
            this.Controls.Add(this.labelGapH);
            this.Controls.Add(this.panelTitle);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "TitlesPage";
            this.Size = new System.Drawing.Size(376, 352);
            this.panelTitle.ResumeLayout(false);
            this.yaPanelTitles.ResumeLayout(false);
            this.yaPanel1.ResumeLayout(false);
            this.panelPosition.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        #region IWizardPage Members

        public WizardForm Host
        {
            set 
            {
                // Binding reads value.PreviewControl, so Host must be given a non-null form.
                m_wizardForm = value;
                collectionEditor.DataSource = m_wizardForm.PreviewControl.Titles;
            }
        }

        /// <summary>
        /// Nothing on this page depends on the data source, so the notification is ignored.
        /// </summary>
        public void OnDatasourceChanged()
        {
        }
        #endregion

        #region Titles Event handlers

        private void OnGetNewItem(out object newItem)
        {
            // The default name counts existing items: with two titles present, the new one is
            // "Title3".
            String defTitleName = String.Format("Title{0}", collectionEditor.ItemCount + 1);
            Title title = new Title();
            title.Name = defTitleName;
            title.Text = title.Name;
            title.Visible = true;
            newItem = title;
        }

        private void OnSeriesSelectionChange(Object selectedItem)
        {
            // m_title is assigned before the controls are filled, so the change events they fire
            // write the same values back to this title.
            m_title = selectedItem as Title;

            if (m_title != null)
            {
                textBoxTitle.Text = m_title.Text;
                toolBarFontTitle.Value = m_title;
                toolBarHeaderBackdrop.Value = m_title.Backdrop;
                toolBarHeaderBorder.Value = m_title.Border;
                comboBoxDockAlign.SelectedItem = m_title.Docking;
                if(cbVisible!=null)
                    cbVisible.Checked = m_title.Visible;
                if (textBoxName != null)
                    textBoxName.Text = m_title.Name;
            }
            else
            {
                // m_title is already null here, so the change events fired by clearing return
                // early and alter no title.
                textBoxTitle.Text = String.Empty;
                toolBarFontTitle.Value = null;
                toolBarHeaderBackdrop.Value = null;
                toolBarHeaderBorder.Value = null;
                comboBoxDockAlign.SelectedItem = null;
                if (cbVisible != null)
                    cbVisible.Checked = false;
                if (textBoxName != null)
                    textBoxName.Text = String.Empty;
            }
            // Enabled is only reassigned when the selection state actually flips between none and
            // some.
            if (panelPosition.Enabled != (m_title != null))
            {
                panelPosition.Enabled = panelTitle.Enabled = (m_title != null);
            }
        }


        private void OnTitleChanged(object sender, EventArgs e)
        {
            if (m_title == null)
                return;

            // The sender is textBoxTitle, so each keystroke updates the title text immediately.
            m_title.Text = (sender as TextBox).Text;
        }

        private void OnTitleValidated(object sender, EventArgs e)
        {
            // The edited title is passed back to the collection editor once, on validation, not on
            // every keystroke.
            collectionEditor.ReplaceItem(m_title);
        }

        private void OnDockAlignSelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_title == null)
                return;

            // The cast relies on the combo box holding only DockType items.
            m_title.Docking = (DockType)comboBoxDockAlign.SelectedItem;
        }

        private void OnVisibleCheckedChanged(object sender, EventArgs e)
        {
            if (m_title == null)
                return;

            m_title.Visible = cbVisible.Checked;
        }

        private void OnNameValidated(object sender, EventArgs e)
        {
            if (m_title == null)
                return;

            // The name is applied on validation, then the title is passed back to the collection
            // editor.
            m_title.Name = (sender as TextBox).Text;
            collectionEditor.ReplaceItem(m_title);
        }
        #endregion

    }
}
