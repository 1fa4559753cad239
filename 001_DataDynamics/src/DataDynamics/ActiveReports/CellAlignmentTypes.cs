/*
 * Cell alignment positions: Near, Center and Far, valued 0 to 2.
 */
namespace DataDynamics.ActiveReports {
    
    
    public enum CellAlignmentTypes {
        
        Near = 0,
        
        Center = 1,
        
        Far = 2,
    }
}
