/*
 * Internal source reporting whether it is active, plus group and relational field names.
 */
namespace DataDynamics.ActiveReports.Design {
    internal interface IGroupFieldSource {
        bool IsActive();
        
        string[] GetGroupNames();
        
        string[] GetRelationalFieldNames();
    }
}
