/*
 * Defines attributes that record who wrote a test: a name, an email and an optional home page.
 * These are exposed as read-only properties in the Data category and can be expanded in a property
 * grid through the type converter. Two subclasses fix these values so a test can be tagged with a
 * parameterless attribute.
 */
using System;
using System.ComponentModel;

namespace GrapeCity.ActiveReports.Tests
{
    /// <summary>
    /// Attribute used to record unit testing authorship. 
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter)),
        AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]

    public class AuthorAttribute : InformationAttribute
    {
        private readonly string _email;
        private readonly string _homePage;
        private readonly string _name;


        /// <summary>
        /// Ctor.
        /// </summary>
        public AuthorAttribute(string name, string email)
        {
            _name = name;
            _email = email;
            // The two-argument form stores an empty home page.
            _homePage = "";
        }
        /// <summary>
        /// Ctor.
        /// </summary>
        public AuthorAttribute(string name, string email, string homePage)
        {
            _name = name;
            _email = email;
            _homePage = homePage;
        }

        public override string ToString()
        {
            // The output has two spaces after the first comma, and an empty home page leaves a
            // trailing comma and space.
            return string.Format("{0},  {1}, {2}", Name, EMail, HomePage);
        }

        [Category("Data")]
        public string EMail
        {
            get { return _email; }
        }
        [Category("Data")]
        public string HomePage
        {
            get { return _homePage; }
        }
        [Category("Data")]
        public string Name
        {
            get { return _name; }
        }
    }

    /// <summary>
    /// Shortcut for specifying a unit test author attribute value.
    /// </summary>

    public class AuthorOlegzAttribute : AuthorAttribute
    {
        /// <summary>
        /// The fixed name and email are passed to the base constructor, and the home page stays
        /// empty.
        /// </summary>
        public AuthorOlegzAttribute()
            : base("AuthorA", "author.a@mail.example")
        {
        }

    }
    /// <summary>
    /// Shortcut for specifying a unit test author attribute value.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class AuthorScottAttribute : AuthorAttribute
    {
        public AuthorScottAttribute()
            : base("AuthorB", "author.b@mail.example")
        {
        }

    }
}
