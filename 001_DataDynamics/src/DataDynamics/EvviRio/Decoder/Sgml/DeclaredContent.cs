/*
 * Declared SGML element content kind, with Default as the zero value.
 */
namespace DataDynamics.EvviRio.Decoder.Sgml {
    public enum DeclaredContent {
        
        Default = 0,
        
        CDATA = 1,
        
        RCDATA = 2,
        
        EMPTY = 3,
    }
}
