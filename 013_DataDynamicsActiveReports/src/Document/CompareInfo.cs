using System;

namespace DataDynamics.ActiveReports.Document
{
    /// <summary>
    /// Defaults describe an equal result with no located difference; pageDiffIndex and
    /// canvasDiffIndex stay -1 until a difference is found.
    /// </summary>
    public class CompareInfo
    {
        /// <summary>
        /// Flag to indicate whether they are the same or not.
        /// </summary>
        public bool equal = true;
        /// <summary>
        /// Character count of current.
        /// </summary>
        public int currentCount = 0;
        /// <summary>
        /// Character count of input.
        /// </summary>
        public int inputCount = 0;
        /// <summary>
        /// Index of page containing difference (unless -1).
        /// </summary>
        public int pageDiffIndex = -1;
        /// <summary>
        /// Character index of difference on page.
        /// </summary>
        public int canvasDiffIndex = -1;
    }
}
