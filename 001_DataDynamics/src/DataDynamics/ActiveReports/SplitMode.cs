namespace DataDynamics.ActiveReports
{
    /// <summary>
    /// Two values, 0 and 1; a zeroed field of this type holds Item0.
    /// </summary>
    internal enum SplitMode
    {
        Item0 = 0,
        Item1 = 1,
    }
}
