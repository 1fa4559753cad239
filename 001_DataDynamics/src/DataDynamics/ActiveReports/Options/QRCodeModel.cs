/*
 * QR code Model 1 or 2; zero, the default value, names no member.
 */
namespace DataDynamics.ActiveReports.Options {
    
    
    public enum QRCodeModel {
        
        Model1 = 1,
        
        Model2 = 2,
    }
}
