/*
 * QR error-correction levels; their numbers do not follow L, M, Q, H order.
 */
namespace DataDynamics.ActiveReports.Options {
    
    
    public enum QRCodeErrorLevel {
        
        L = 1,
        
        M = 0,
        
        Q = 3,
        
        H = 2,
    }
}
