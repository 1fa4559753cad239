namespace DataDynamics.ActiveReports.Document
{
    /// <summary>
    /// Defaults point both text files at the C drive root; set either name to null to skip writing
    /// that file.
    /// </summary>
    public class CompareOptions
    {
        /// <summary>
        /// The file location for compare input TEXT file.
        /// If null this file is not written.
        /// </summary>
        public string filenameInput = @"C:\DocumentCompareInput.txt";
        /// <summary>
        /// The file location for compare current TEXT file.
        /// If null this file is not written.
        /// </summary>
        public string filenameCurrent = @"C:\DocumentCompareCurrent.txt";
        /// <summary>
        /// Flag to indicate whether to display Windiff.exe file.
        /// </summary>
        public bool displayWinDiff = false;
    }
}
