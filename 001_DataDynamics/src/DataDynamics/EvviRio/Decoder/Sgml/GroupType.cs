/*
 * Connector of an SGML content-model group; None is the zero value.
 */
namespace DataDynamics.EvviRio.Decoder.Sgml {
    public enum GroupType {
        
        None = 0,
        
        And = 1,
        
        Or = 2,
        
        Sequence = 3,
    }
}
