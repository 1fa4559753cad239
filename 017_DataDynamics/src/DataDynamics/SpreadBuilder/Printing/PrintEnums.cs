/*
 * Page print order and orientation; Landscape, not Portrait, is 0 and so the default value.
 */
namespace DataDynamics.SpreadBuilder.Printing
{
    public enum PagePrintOrder
    {
        DownThenOver = 0,
        OverThenDown = 1,
    }
    public enum PagePrintOrientation
    {
        Landscape = 0,
        Portrait = 1,
    }
}
