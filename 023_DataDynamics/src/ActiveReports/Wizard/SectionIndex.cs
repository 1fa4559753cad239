/*
 * Wraps an integer ordinal that identifies report sections: 0 to 4 are detail, report header and
 * footer, and page header and footer. From 5 on, odd ordinals are group headers by IsGroupHeader,
 * and each pair, 5 with 6 and 7 with 8, shares one GroupLevel. Equality, hashing and the group
 * properties all derive from that one ordinal. NextSection steps it by one and
 * NextGroupHeaderFooter by two.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
// ReSharper disable ConvertConstantToStaticPropertyAttribute

namespace DataDynamics.ActiveReports.Wizard
{
    /// <summary>
    /// Simple handle class providing type safe conveniences for referring to report sections
    /// </summary>
    [StructLayout (LayoutKind.Auto)]
    internal struct SectionIndex
    {
        /// <summary>
        /// The only state; default(SectionIndex) has ordinal 0 and so equals Detail.
        /// </summary>
        private int _ordinalIndex;

        internal SectionIndex (int ordinalIndex)
        {
            _ordinalIndex = ordinalIndex;
        }

        internal int OrdinalIndex
        {
            get { return _ordinalIndex; }
        }

        public static readonly SectionIndex Detail = new SectionIndex(0);
        public static readonly SectionIndex ReportHeader = new SectionIndex(1);
        public static readonly SectionIndex ReportFooter = new SectionIndex(2);
        public static readonly SectionIndex PageHeader = new SectionIndex(3);
        public static readonly SectionIndex PageFooter = new SectionIndex(4);
        public static readonly SectionIndex GroupHeader1 = new SectionIndex(5);

        public int GroupLevel
        {
            // Ordinals 0 to 4 give -1; from 5 on integer division pairs them, so 5 and 6 give 0
            // and 7 and 8 give 1.
            get { return _ordinalIndex <= 4 ? -1 : (_ordinalIndex - 5) / 2; }
        }

        public static bool operator==(SectionIndex section1, SectionIndex section2)
        {
            return section1.OrdinalIndex == section2.OrdinalIndex;
        }

        public static bool operator !=(SectionIndex section1, SectionIndex section2)
        {
            return section1.OrdinalIndex != section2.OrdinalIndex;
        }

        [SuppressMessage("Microsoft.Usage", "CA2303:DoNotUseEqualsOperatorOnStringsInObjectEqualsOverride", Justification = "Typesafe overriding of Equals")]
        // ReSharper disable RedundantNameQualifier
        public override int GetHashCode()
        {
            // The hash is the ordinal itself, consistent with == comparing only ordinals.
            return _ordinalIndex;
        }

        public override bool Equals(object obj)
        {
            return (obj is SectionIndex) && (this == (SectionIndex)obj);
        }

        public bool Equals(SectionIndex other)
        {
             return (this == other);
        }
        // ReSharper restore RedundantNameQualifier

        public bool IsGroupHeader
        {
            // True only for odd ordinals of 5 and above, e.g. 5 gives 1 % 2 = 1. For 0 to 4, (i -
            // 4) is zero or negative and C# % keeps the sign, so 3 gives -1 and 4 gives 0, neither
            // equal to 1.
            get { return ((_ordinalIndex - 4) % 2) == 1; }
        }

        public SectionIndex NextGroupHeaderFooter
        {
            // Skips two ordinals, e.g. from GroupHeader1 at 5 to 7, the next ordinal with
            // IsGroupHeader true.
            get { return new SectionIndex(_ordinalIndex + 2); }
        }

        public SectionIndex NextSection
        {
            get { return new SectionIndex(_ordinalIndex + 1); }
        }
    }
}
