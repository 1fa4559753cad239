/*
 * SGML attribute default kinds, from DEFAULT as zero to IMPLIED as three.
 */
namespace DataDynamics.EvviRio.Decoder.Sgml {
    public enum AttributePresence {
        
        DEFAULT = 0,
        
        FIXED = 1,
        
        REQUIRED = 2,
        
        IMPLIED = 3,
    }
}
