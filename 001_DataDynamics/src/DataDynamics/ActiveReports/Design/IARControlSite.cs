/*
 * Host services for a report control: converting sizes and rectangles to device units, reading and
 * setting named short modifiers, and loading an assembly by name, version and key.
 */
namespace DataDynamics.ActiveReports.Design {
    public interface IARControlSite {
        System.Drawing.Size ToDevice(System.Drawing.SizeF size);
        
        System.Drawing.SizeF ToDeviceF(System.Drawing.SizeF size);
        
        /// <summary>
        /// ToDevice returns integer Size or Rectangle, and ToDeviceF returns float types.
        /// </summary>
        System.Drawing.Rectangle ToDevice(System.Drawing.RectangleF r);
        
        System.Drawing.RectangleF ToDeviceF(System.Drawing.RectangleF r);
        
        short GetModifier(string name);
        
        void SetModifier(string name, short val);
        
        object LoadDTAssembly(string fullName, string assemblyName, string version, string publicKey);
    }
}
