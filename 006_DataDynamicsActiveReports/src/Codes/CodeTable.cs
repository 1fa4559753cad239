/*
 * A set of named unsigned integer constants in one internal class, with no methods or state; other
 * code refers to these names instead of writing the numbers directly.
 */
namespace Codes
{
    /// <summary>
    /// Each constant's name ends with its own value, and the values have gaps. Code2048 sits
    /// between Code1335 and Code1344, so the declaration order does not follow the value order.
    /// Adding a constant means choosing a value that is not already used here.
    /// </summary>
    internal class CodeTable
    {
        public const uint Code18 = 18u;
        public const uint Code19 = 19u;
        public const uint Code20 = 20u;
        public const uint Code21 = 21u;
        public const uint Code22 = 22u;
        public const uint Code23 = 23u;
        public const uint Code24 = 24u;
        public const uint Code25 = 25u;
        public const uint Code26 = 26u;
        public const uint Code27 = 27u;
        public const uint Code28 = 28u;
        public const uint Code29 = 29u;
        public const uint Code30 = 30u;
        public const uint Code31 = 31u;
        public const uint Code32 = 32u;
        public const uint Code33 = 33u;
        public const uint Code34 = 34u;
        public const uint Code35 = 35u;
        public const uint Code36 = 36u;
        public const uint Code37 = 37u;
        public const uint Code43 = 43u;
        public const uint Code44 = 44u;
        public const uint Code50 = 50u;
        public const uint Code51 = 51u;
        public const uint Code56 = 56u;
        public const uint Code1335 = 1335u;
        public const uint Code2048 = 2048u;
        public const uint Code1344 = 1344u;
        public const uint Code1345 = 1345u;
        public const uint Code1346 = 1346u;
        public const uint Code1347 = 1347u;
        public const uint Code1349 = 1349u;
        public const uint Code1536 = 1536u;
        public const uint Code1537 = 1537u;
        public const uint Code1538 = 1538u;
        public const uint Code1539 = 1539u;
        public const uint Code1540 = 1540u;
    }
}
