namespace DataDynamics.ActiveReports.Options {
    /// <summary>
    /// PDF417 symbol variant for barcode options; Normal is zero, the default.
    /// </summary>
    public enum PDF417Type {
        
        Normal = 0,
        
        Simple = 1,
    }
}
