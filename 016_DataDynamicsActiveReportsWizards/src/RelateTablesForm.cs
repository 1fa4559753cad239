/*
 * A modal dialog in the database report wizard lets the user pick join conditions between selected
 * tables. showRelationWiz fills both key combo boxes with every selected field as
 * "[table].[field]" plus a "(None)" entry. If the shared report has no relations yet, it seeds
 * them from the data source's known relations, lists them, and shows the dialog. ADD and Remove
 * change the list box and the report's SelectedRelations together, and OK and Cancel only close.
 * fWizard must be set before showRelationWiz or any button handler runs, since each reads oReport
 * through it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Wizards.DataBaseWizard
{
	/// <summary>
	/// Summary description for RelateTablesForm.
	/// </summary>
	internal class RelateTablesForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabPage Relations;
		private System.Windows.Forms.ComboBox cboPkFields;
		private System.Windows.Forms.ComboBox cboFKFields;
		private System.Windows.Forms.ListBox lstRelations;
		private System.Windows.Forms.Button btdADD;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TabControl tabRelations;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private ARDBWizardForm m_frmARWizard;
		public Form fWizard
		{
			// The setter casts to ARDBWizardForm, so assigning a Form of any other type throws
			// InvalidCastException here.
			set { m_frmARWizard = (ARDBWizardForm)value; }
			get { return m_frmARWizard; }
		}
		

		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="RelateTablesForm"/> class.
        /// </summary>
		public RelateTablesForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
		private void InitializeComponent()
		{
			this.tabRelations = new System.Windows.Forms.TabControl();
			this.Relations = new System.Windows.Forms.TabPage();
			this.label2 = new System.Windows.Forms.Label();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btdADD = new System.Windows.Forms.Button();
			this.lstRelations = new System.Windows.Forms.ListBox();
			this.cboFKFields = new System.Windows.Forms.ComboBox();
			this.cboPkFields = new System.Windows.Forms.ComboBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tabRelations.SuspendLayout();
			this.Relations.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabRelations
			// 
			this.tabRelations.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.Relations});
			this.tabRelations.Location = new System.Drawing.Point(8, 0);
			this.tabRelations.Name = "tabRelations";
			this.tabRelations.SelectedIndex = 0;
			this.tabRelations.Size = new System.Drawing.Size(504, 248);
			this.tabRelations.TabIndex = 0;
			// 
			// Relations
			// 
			this.Relations.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.label2,
																					this.btnRemove,
																					this.btdADD,
																					this.lstRelations,
																					this.cboFKFields,
																					this.cboPkFields,								
																					this.lblTitle});
			this.Relations.Location = new System.Drawing.Point(4, 22);
			this.Relations.Name = "Relations";
			this.Relations.Size = new System.Drawing.Size(496, 222);
			this.Relations.TabIndex = 0;
			this.Relations.Text = "Relations";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(232, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(32, 24);
			this.label2.TabIndex = 6;
			this.label2.Text = "=";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnRemove
			// 
			this.btnRemove.Location = new System.Drawing.Point(16, 112);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(72, 24);
			this.btnRemove.TabIndex = 5;
			this.btnRemove.Text = "Remove";
			this.btnRemove.Click +=new System.EventHandler(this.btnRemove_Click);
			// 
			// btdADD
			// 
			this.btdADD.Location = new System.Drawing.Point(16, 80);
			this.btdADD.Name = "btdADD";
			this.btdADD.Size = new System.Drawing.Size(72, 24);
			this.btdADD.TabIndex = 4;
			this.btdADD.Text = "ADD";
			this.btdADD.Click +=new System.EventHandler(this.btdADD_Click);
			// 
			// lstRelations
			// 
			this.lstRelations.Location = new System.Drawing.Point(96, 72);
			this.lstRelations.Name = "lstRelations";
			this.lstRelations.Size = new System.Drawing.Size(384, 134);
			this.lstRelations.TabIndex = 3;
			// 
			// cboFKFields
			// 
			this.cboFKFields.Location = new System.Drawing.Point(264, 48);
			this.cboFKFields.Name = "cboFKFields";
			this.cboFKFields.TabIndex = 2;
			this.cboFKFields.Text = "cboFKFields";
			this.cboFKFields.Size = new System.Drawing.Size(192, 21);
			// 
			// cboPkFields
			// 
			this.cboPkFields.Location = new System.Drawing.Point(8, 48);
			this.cboPkFields.Name = "cboPkFields";
			this.cboPkFields.TabIndex = 1;
			this.cboPkFields.Text = "cboPkFields";
			this.cboPkFields.Size = new System.Drawing.Size(224, 21);
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(488, 32);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "You have selected multiple tables.  Select the primary and foreign keys to create your table releationship WHERE clause";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(296, 264);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click +=new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(400, 264);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click +=new System.EventHandler(this.btnCancel_Click);
			// 
			// RelateTablesForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(520, 301);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnOK,
																		  this.tabRelations});
			this.Name = "RelateTablesForm";
			this.Text = "Related Tables";
			this.tabRelations.ResumeLayout(false);
			this.Relations.ResumeLayout(false);
			this.ResumeLayout(false);

		}
        /// <summary>
        /// Shows the relation wiz.
        /// </summary>
        /// <param name="ownerform">The ownerform.</param>
		public void showRelationWiz(ARDBWizardForm ownerform)
		{
            try
            {
                int iTable1, iTable2;
                string WhereStr, sPrimaryKey, sForeignKey;
                WizRelation CurrRelation = new WizRelation();
                ReportDBGeneration m_oReport = new ReportDBGeneration();
                // The new ReportDBGeneration is replaced by the wizard's report, so every relation
                // added or removed below changes that shared object.
                m_oReport = ((ARDBWizardForm)fWizard).oReport;

                //just in case
                cboPkFields.Items.Clear();
                cboFKFields.Items.Clear();
                lstRelations.Items.Clear();
                //Add a none choice
                
                cboFKFields.Items.Add("(None)");
                cboPkFields.Items.Add("(None)");
                // "(None)" is item 0 of both combos and starts selected, so ADD does nothing until
                // the user picks a key in each.
                cboFKFields.SelectedIndex = 0;
                cboPkFields.SelectedIndex = 0;
                string sTableName1, sTableName2;
                for (iTable1 = 0; iTable1 < m_oReport.SelectedFields.Count; iTable1++)
                {
                    // Keys use the "[Table].[Field]" form that getTableFromKey and getFieldFromKey
                    // take apart; table Orders, field CustID gives "[Orders].[CustID]".
                    cboPkFields.Items.Add("[" + m_oReport.SelectedFields[iTable1].TableName + "].[" + m_oReport.SelectedFields[iTable1].FieldName + "]");
                    cboFKFields.Items.Add("[" + m_oReport.SelectedFields[iTable1].TableName + "].[" + m_oReport.SelectedFields[iTable1].FieldName + "]");
                }

                // Seeding only runs while no relations are chosen, so reopening the dialog keeps
                // the user's earlier additions and removals.
                if (m_oReport.SelectedRelations.Count == 0)
                {
                    for (iTable1 = 0; iTable1 < m_oReport.SelectedTables.Count; iTable1++)
                    {
                        // Starting iTable2 at iTable1 + 1 visits each unordered table pair once;
                        // three tables give (0,1), (0,2) and (1,2).
                        for (iTable2 = iTable1 + 1; iTable2 < m_oReport.SelectedTables.Count; iTable2++)
                        {
                            CurrRelation = null;
                            sTableName1 = m_oReport.SelectedTables[iTable1].TableName;
                            sTableName2 = m_oReport.SelectedTables[iTable2].TableName;
                            CurrRelation = m_oReport.oDataSource.relations.getRelationForTables(sTableName1, sTableName2);
                            if (CurrRelation != null)
                            {
                                sPrimaryKey = "[" + CurrRelation.TablePrimary + "].[" + CurrRelation.ColumnPrimary + "]";
                                sForeignKey = "[" + CurrRelation.TableForeign + "].[" + CurrRelation.ColumnForeign + "]";
                                // This builds the same "primary = foreign" text that btdADD_Click
                                // builds, e.g. "[Customers].[ID] = [Orders].[CustID]", and passes
                                // it as both of the last two Add arguments.
                                WhereStr = sPrimaryKey + " = " + sForeignKey;
                                // A table pair already in SelectedRelations is not added a second
                                // time.
                                if (m_oReport.SelectedRelations.getRelationForTables(CurrRelation.TablePrimary, CurrRelation.TableForeign) == null)
                                {
                                    m_oReport.SelectedRelations.Add(CurrRelation.TablePrimary, CurrRelation.TableForeign, CurrRelation.ColumnPrimary, CurrRelation.ColumnForeign, WhereStr, WhereStr);
                                }
                            }
                        }
                    }
                }
                //Fill in any relations that may already exist:
                foreach (WizRelation tempRel in m_oReport.SelectedRelations) 
					lstRelations.Items.Add(tempRel.RelationshipName);
                // ShowDialog blocks until OK or Cancel closes the form; by then, ADD and Remove
                // have already written their changes into SelectedRelations.
                base.ShowDialog();

                
            }
            catch (Exception exc)
            {
                // Throw it to the container
                throw exc;
            }
		}
        /// <summary>
        /// Gets the table from key.
        /// </summary>
        /// <param name="sKey">The s key.</param>
        /// <returns></returns>
		private string getTableFromKey(string sKey)
		{
            try
            {
                // The table name is the text between index 1 and the first "]": in
                // "[Orders].[CustID]" that "]" is at 7, so indices 1 to 6 give "Orders". With no
                // "]", IndexOf returns -1, the loop never runs and "" is returned.
                long ii = sKey.IndexOf("]", 0, sKey.Length);
                string sReturn = "";
                for (int i = 1; i <= ii - 1; i++)
                {
                    sReturn += sKey[i];
                }
                return sReturn;
            }
            catch (Exception exc)
            {
                // Throw it to the container
                throw exc;
            }
		}
        /// <summary>
        /// Gets the field from key.
        /// </summary>
        /// <param name="sKey">The s key.</param>
        /// <returns></returns>
		private string getFieldFromKey(string sKey)
		{
            try
            {
                // The field is the text after the last "[" up to, but not including, the final
                // character: in "[Orders].[CustID]" (length 17) the last "[" is at 9, so indices
                // 10 to 15 give "CustID".
                int i = sKey.LastIndexOf("[");
                string sReturn = "";
                for (int j = i + 1; j <= sKey.Length - 2; j++)
                {
                    sReturn += sKey[j];
                }
                return sReturn;
            }
            catch (Exception exc)
            {
                // Throw it to the container
                throw exc;
            }
		}

        private void btdADD_Click(object sender, System.EventArgs e)
        {
            try
            {
                // "(None)" is item 0 of each combo, so leaving either key at "(None)" adds
                // nothing.
                if (cboPkFields.Text != "(None)" && cboFKFields.Text != "(None)")
                {
                    // The same text becomes the list entry and the relation's last two arguments,
                    // so Remove can later find the relation by the list text.
                    string Rel = cboPkFields.Text + " = " + cboFKFields.Text;
                    lstRelations.Items.Add(Rel);
                    ((ARDBWizardForm)fWizard).oReport.SelectedRelations.Add(getTableFromKey(cboPkFields.Text), getTableFromKey(cboFKFields.Text), getFieldFromKey(cboPkFields.Text), getFieldFromKey(cboFKFields.Text), Rel, Rel);
                }
            }
            catch (Exception exc)
            {
                // Throw it to the container
                throw exc;
            }
        }

        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            try
            {
                // SelectedIndex is -1 when nothing is selected. The relation is removed by the
                // selected row's text before RemoveAt, while that index still points at the row.
                if (lstRelations.SelectedIndex >= 0)
                {
                    ((ARDBWizardForm)fWizard).oReport.SelectedRelations.Remove(lstRelations.Items[lstRelations.SelectedIndex].ToString());
                    lstRelations.Items.RemoveAt(lstRelations.SelectedIndex);
                }
            }
            catch (Exception exc)
            {
                // Throw it to the container
                throw exc;
            }
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Closing leaves SelectedRelations as ADD and Remove left it, the same as OK does.
            Close();
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            Close();
        }
	}
}
