namespace DataDynamics.ActiveReports.Document
{
    using System;
	using System.ComponentModel;
    using System.Drawing;
    using System.Collections;
	
	/// <summary>
	/// Represents HTML table element
	/// </summary>
	public class PageTable
	{
        private RectangleF m_rectBounds;
        private Table m_table;

        //--------------------------------------------------------------------
        //                              Internal API
        //--------------------------------------------------------------------

        internal PageTable(Table table)
        {
            m_table = table;
        }

        //--------------------------------------------------------------------
        //                              Public API
        //--------------------------------------------------------------------

        /// <summary>
        /// Specifies a description of the table's structure
        /// </summary>
        [Category("Data")]
        public string Summary
        {
            get{return m_table.Attributes.Summary;}
            set{m_table.Attributes.Summary = value;}
        }

        /// <summary>
        /// Specifies the padding to apply to all table cells.
        /// A value of -1 for this property represents the default padding.
        /// </summary>
        [Category("Data")]
        public float CellPadding
        {
            get{ return m_table.Attributes.CellPadding.Value;}
            set{
                // Setting -1 only switches the unit to automatic and keeps the old value, so the
                // getter still returns that old number and not -1.
                if(-1==value)
                {
                    m_table.Attributes.CellPadding.Type = UnitType.Auto;
                    return;
                }
                m_table.Attributes.CellPadding.Value = value;
                // Any other value is taken as inches.
                m_table.Attributes.CellPadding.Type = UnitType.Inches;
            }
        }
        
        /// <summary>
        /// Specifies the space to put between all table cells
        /// A value of -1 for this property represents the default spacing.
        /// </summary>
        [Category("Data"),DefaultValue(-1)]
        public float CellSpacing
        {
            get{
                if(m_table.Attributes.CellSpacing.Type == UnitType.Auto)
                    return -1;
                return m_table.Attributes.CellSpacing.Value;
            }
            set{
                // Setting -1 only switches the unit to automatic and keeps the old value; the
                // getter then returns -1.
                if(-1==value)
                {
                    m_table.Attributes.CellSpacing.Type = UnitType.Auto;
                    return;
                }
                m_table.Attributes.CellSpacing.Value = value;
                m_table.Attributes.CellSpacing.Type = UnitType.Inches;
            }
        }
        
        /// <summary>
        /// Specifies the lines drawn within a table
        /// </summary>
        [Category("Appearance")]
        public Border Rules
        {
            get{return m_table.Attributes.Rules;}
            set{m_table.Attributes.Rules = value;}
        }
        
        /// <summary>
        /// Specifies the side(s) of a frame that should be rendered
        /// </summary>
        [Category("Appearance")]
        public Border Border
        {
            get{return m_table.Attributes.Border;}
            set{m_table.Attributes.Border = value;}
        }

        /// <summary>
        /// For internal use.
        /// </summary>
        internal TableAttributes Attributes { 
            get{return m_table.Attributes;}
        }

        /// <summary>
        /// Use this collection to get access to table's rows
        /// </summary>
        internal RowCollection Rows { 
            get{return m_table.Rows;}
        }

         /// <summary>
        /// Use this collection to get access to columns in the table.
        /// </summary>
        internal ColumnCollection Columns { 
            get{return m_table.BaseTable.Columns;}
        }

        /// <summary>
        /// Returns table bounds points in world coordinates (r. Twips)
        /// </summary>
        public RectangleF Bounds {
            get{return m_rectBounds;}
            set{m_rectBounds = value;}
        }

        /// <summary>
        /// For internal use
        /// </summary>
        public ArrayList BorderLines
        {
            set { m_table.BorderLines = value; }
        }

        /// <summary>
        /// Prepares collection of rows to be updated in a batch
        /// </summary>
        public void SuspendLayout()
        {
            m_table.BaseTable.SuspendLayout();
        }

        /// <summary>
        /// Resumes updating layout in a batch
        /// </summary>
        public void ResumeLayout()
        {
            // Resuming also runs a layout right away, so changes made while layout was suspended
            // take effect.
            m_table.BaseTable.EndLayoutSuspend();
            m_table.BaseTable.PerformLayout();
        }

        /// <summary>
        /// Updates tables rows layout
        /// </summary>
        public void PerformLayout()
        {
            m_table.BaseTable.PerformLayout();
        }
	}
}
