/*
 * Four barcode directions valued 0 to 3; LeftToRight is the default.
 */
namespace DataDynamics.ActiveReports
{
    public enum BarCodeDirection {
        LeftToRight,
        RightToLeft,
        TopToBottom,
        BottomToTop,
    }
}
