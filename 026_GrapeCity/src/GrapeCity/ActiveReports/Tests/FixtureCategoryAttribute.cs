/*
 * Tags a test fixture class with a category string; several may be applied to one class, and the
 * category can be changed after construction.
 */
using System;

namespace GrapeCity.ActiveReports.Tests
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class FixtureCategoryAttribute : Attribute
    {
        private string _category;
        public FixtureCategoryAttribute(string category)
        {
            _category = category;
        }

        public string Category
        {
            get { return _category; }
            set { _category = value; }
        }
    }
}
