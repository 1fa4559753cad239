/*
 * Cell kinds, and byte codes for boolean and error cell values; Blank and Null are the zero
 * defaults.
 */
namespace DataDynamics.SpreadBuilder.Cells
{
    public enum BiffCellBoolErrValues : byte
    {
        Div0 = 7,
        False = 2,
        Name = 0x1d,
        NA = 0x2a,
        Null = 0,
        Num = 0x24,
        Ref = 0x17,
        True = 4,
        Value = 15,
    }
    public enum CellTypes
    {
        BoolErr = 3,
        Blank = 0,
        Label = 1,
        Number = 2,
    }
}
