/*
 * Lets a control write itself to an XML element and read itself back.
 */
namespace DataDynamics.ActiveReports.Design {
    public interface IPersistControl {
        bool WriteXml(System.Xml.XmlElement controlNode);
        
        bool ReadXml(System.Xml.XmlNode controlNode);
    }
}
