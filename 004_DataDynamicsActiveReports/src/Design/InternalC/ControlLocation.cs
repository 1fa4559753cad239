/*
 * Holds a control's position as a mutable X/Y pair for the property grid. Values are kept in
 * inches; useMetrics only tells UnitConverter to divide typed numbers by 2.54 and to show values
 * multiplied by 2.54.
 */
using System.Resources;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace DataDynamics.ActiveReports.Design.InternalC
{
    [TypeConverter("DataDynamics.ActiveReports.Design.LocationConverter")]
    public class ControlLocation
    {
        #region Declaration

        /// <summary>
        /// Set here only through the constructor; ControlLocationConverter copies it into the
        /// InstanceDescriptor arguments.
        /// </summary>
        internal bool useMetrics = false; // Not visible

        private float m_fX;

        [TypeConverter("DataDynamics.ActiveReports.Design.UnitConverter")]
        public float X
        {
            get { return m_fX; }
            set { m_fX = value; }
        }

        private float m_fY;
        
        [TypeConverter("DataDynamics.ActiveReports.Design.UnitConverter")]
        public float Y
        {
            get { return m_fY; }
            set { m_fY = value; }
        }

        public ControlLocation(float x, float y, bool bUseMetrics)
        {
            m_fX = x;
            m_fY = y;
            useMetrics = bUseMetrics;
        }

        #endregion


    }
}
