namespace DataDynamics.ActiveReports
{
    /// <summary>
    /// How a table lays out its columns: Auto from the cell contents, Fixed from the given widths,
    /// Fit to a width the rich-text layout gives it (FitColumnWidths).
    /// </summary>
    internal enum SplitMode
    {
        Auto = 0,
        Fixed = 1,
        Fit = 2,
    }
}
