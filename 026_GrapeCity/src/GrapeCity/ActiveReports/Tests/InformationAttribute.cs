using System;

namespace GrapeCity.ActiveReports.Tests
{
    /// <summary>
    /// Base of the attributes that only describe a test (author, importance): it adds nothing to
    /// Attribute. It was not among the helpers; written from the attributes that derive from it.
    /// </summary>
    public abstract class InformationAttribute : Attribute
    {
    }
}
