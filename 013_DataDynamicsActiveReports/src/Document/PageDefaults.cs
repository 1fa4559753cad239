/*
 * Mutable holder: enabled flag, index defaulting to -1, X/Y offsets.
 */
namespace DataDynamics.ActiveReports.Document
{
    internal class PageDefaults
    {
        public bool enabled = true;
        public int index = -1;
        public int offsetX = 0;
        public int offsetY = 0;
    }
}
