/*
 * Holds a control's width and height as a mutable pair for the property grid, stored in inches.
 * ControlSizeConverter handles the pair as a whole, while UnitConverter handles each dimension and
 * reads useMetrics to choose centimetre or inch text.
 */
using System.Resources;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace DataDynamics.ActiveReports.Design.InternalC
{
    [TypeConverter("DataDynamics.ActiveReports.Design.ControlSizeConverter")]
    public class ControlSize
    {
        #region Constructor

        /// <summary>
        /// The constructor's flag replaces the false default; ControlSizeConverter serializes
        /// instances through this constructor.
        /// </summary>
        public ControlSize(float width, float height, bool useMetrics)
        {
            m_fW = width;
            m_fH = height;
            this.useMetrics = useMetrics;
        }

        #endregion

        #region Declaration
        private float m_fW;
        [TypeConverter("DataDynamics.ActiveReports.Design.UnitConverter")]
        public float Width
        {
            get { return m_fW; }
            set { m_fW = value; }
        }

        private float m_fH;
        [TypeConverter("DataDynamics.ActiveReports.Design.UnitConverter")]
        public float Height
        {
            get { return m_fH; }
            set { m_fH = value; }
        }
        // Not visible
        internal bool useMetrics = false;
        #endregion

    }

}
