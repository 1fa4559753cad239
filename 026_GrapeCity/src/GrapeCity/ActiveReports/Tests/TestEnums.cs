using System;

namespace GrapeCity.ActiveReports.Tests
{
    public enum TestKind
    {
        XmlRendering,
        Layout,
        Graphics
    }

    /// <summary>
    /// Defines the severity of a given test. Useful for filtering
    /// tests when running tests as part of a backup or branch.
    /// </summary>
    [Flags]
    public enum TestImportance
    {
       /// <summary>
       /// most important of all tests; 
       /// </summary>
        Critical = 0,//no flag so that if none are specified we get the most important tests

        /// <summary>
        /// Nearly as important as critical, if not as so, but should pass before checkins
        /// </summary>
        Severe = 1,

        /// <summary>
        /// very important tests -- should be ran before checkins, but if not, no big deal
        /// </summary>
        Serious = 2,

        /// <summary>
        /// normal importance (default);
        /// </summary>
        Default = Critical,

        /// <summary>
        /// very unimportant
        /// </summary>
        NoOneReallyCaresAbout = 4,
    }
}
