/*
 * Vertical cell alignment codes; Top is 0, so it is the default value.
 */
namespace DataDynamics.SpreadBuilder.Style
{
    public enum VertAlignments : short
    {
        Bottom = 2,
        Center = 1,
        Justify = 3,
        Top = 0,
    }
}
