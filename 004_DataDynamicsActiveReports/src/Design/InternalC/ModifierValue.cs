/*
 * Wraps a short value for the property grid, converted by the type named ModifiersConverter; an
 * instance made with the parameterless constructor starts at 4.
 */
using System.Resources;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Design.InternalC
{
    [TypeConverter("DataDynamics.ActiveReports.Design.InternalC.ModifiersConverter")]
    public class ModifierValue 
    {
        private short val = 4;

        public ModifierValue() 
        {
        }

        public ModifierValue(short val) 
        {
            this.val = val;
        }

        /// <summary>
        /// The setter accepts any short without checks.
        /// </summary>
        public short Value 
        {
            get 
            {
                return val;
            }
            set 
            {
                val = value;
            }
        }
    }
}
