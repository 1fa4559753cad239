/*
 * Eleven internal SGML token kinds, Token0 to Token10, each equal to its numeric suffix; only
 * their numbers set them apart.
 */
namespace DataDynamics.EvviRio.Decoder.Sgml {
    internal enum SgmlTokenKind {
        
        Token0 = 0,
        
        Token1 = 1,
        
        Token2 = 2,
        
        Token3 = 3,
        
        Token4 = 4,
        
        Token5 = 5,
        
        Token6 = 6,
        
        Token7 = 7,
        
        Token8 = 8,
        
        Token9 = 9,
        
        Token10 = 10,
    }
}
