/*
 * SGML literal kinds: CDATA, the zero default, SDATA or processing instruction.
 */
namespace DataDynamics.EvviRio.Decoder.Sgml {
    public enum LiteralType {
        
        CDATA = 0,
        
        SDATA = 1,
        
        PI = 2,
    }
}
