/*
 * Internal data-source contract exposing only a read-only Name.
 */
namespace DataDynamics.ActiveReports.DataSources {
    internal interface IDataSourceInfo {
        string Name {
            get;
        }
    }
}
