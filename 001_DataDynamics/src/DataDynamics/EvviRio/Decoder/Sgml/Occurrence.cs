/*
 * Occurrence indicator for a content-model item; Required is zero, so it is the default.
 */
namespace DataDynamics.EvviRio.Decoder.Sgml {
    public enum Occurrence {
        
        Required = 0,
        
        Optional = 1,
        
        ZeroOrMore = 2,
        
        OneOrMore = 3,
    }
}
