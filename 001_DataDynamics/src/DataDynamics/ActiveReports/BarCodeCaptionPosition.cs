/*
 * Three caption positions; None, valued 0, is the default value.
 */
namespace DataDynamics.ActiveReports
{
    public enum BarCodeCaptionPosition {
        None,
        Above,
        Below,
    }
}
