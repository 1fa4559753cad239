/*
 * Carries an output format string as its own type, so the Editor attribute makes the property grid
 * open OutputFormatTypeEditor for it.
 */
using System.Resources;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using DataDynamics.ActiveReports.Design;
using DataDynamics.ActiveReports.Design.Dialogs;

namespace DataDynamics.ActiveReports.Design.InternalC
{
    [Editor("DataDynamics.ActiveReports.Design.InternalC.OutputFormatTypeEditor", typeof(System.Drawing.Design.UITypeEditor))]
    public class OutputFormatValue
    {
        private string m_Value = "";

        public OutputFormatValue() 
        {
        }

        public OutputFormatValue(string name)
        {
            m_Value = name;
        }

        /// <summary>
        /// The setter maps null to an empty string, so a Name read after assignment is never null;
        /// the constructor stores its argument as given.
        /// </summary>
        public string Name
        {                
            get
            {
                return m_Value;
            }
            set
            {
                if (value == null)
                {
                    m_Value = "";
                }
                else
                {
                    m_Value = value;
                }
            }
        }
    }
}
