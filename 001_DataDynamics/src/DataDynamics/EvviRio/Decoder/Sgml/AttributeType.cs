/*
 * Declared SGML attribute value types, with DEFAULT as zero. Singular and plural forms sit in
 * adjacent pairs, such as NAME 7 and NAMES 8, or NMTOKEN 9 and NMTOKENS 10.
 */
namespace DataDynamics.EvviRio.Decoder.Sgml {
    public enum AttributeType {
        
        DEFAULT = 0,
        
        CDATA = 1,
        
        ENTITY = 2,
        
        ENTITIES = 3,
        
        ID = 4,
        
        IDREF = 5,
        
        IDREFS = 6,
        
        NAME = 7,
        
        NAMES = 8,
        
        NMTOKEN = 9,
        
        NMTOKENS = 10,
        
        NUMBER = 11,
        
        NUMBERS = 12,
        
        NUTOKEN = 13,
        
        NUTOKENS = 14,
        
        NOTATION = 15,
        
        ENUMERATION = 16,
    }
}
