/*
 * Makes a DescriptionAttribute whose constructor argument is a resource key. The first read of
 * Description replaces that key with the string HtmlExportStrings looks up, and later reads return
 * the stored result.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using DataDynamics.ActiveReports.Export.Html;

namespace DataDynamics.ActiveReports.Export.Html
{
	/// <summary>
	/// Description attribute whose text is looked up in the localized resources.
	/// </summary>
    [System.AttributeUsageAttribute(System.AttributeTargets.Assembly |
    System.AttributeTargets.Class |
    System.AttributeTargets.Constructor |
    System.AttributeTargets.Delegate |
    System.AttributeTargets.Enum |
    System.AttributeTargets.Event |
    System.AttributeTargets.Field |
    System.AttributeTargets.Interface |
    System.AttributeTargets.Method |
    System.AttributeTargets.Module |
    System.AttributeTargets.Parameter |
    System.AttributeTargets.Property |
    System.AttributeTargets.ReturnValue |
    System.AttributeTargets.Struct)]
	internal class LocalizedDescriptionAttribute : System.ComponentModel.DescriptionAttribute
	{
		private bool _replaced;
		
		/// <summary>
		/// Initializes a new instance of the LocalizedDescriptionAttribute class.
		/// </summary>
		/// <param name="description">Attribute Description.</param>
		public LocalizedDescriptionAttribute(string description) : base(description)
		{
			_replaced = false;
		}
		

		public override string Description
		{ 
			get
			{
				// The lookup runs once per attribute instance, using the current UI culture at
				// that first read; a later culture change does not refresh the stored text.
				if (!_replaced)
				{
					_replaced = true;
					// base.Description still returns the key at this point, because
					// DescriptionValue holds the constructor argument until this assignment.
					DescriptionValue = HtmlExportStrings.GetString(base.Description);
				}
			
				return base.Description;
			}
		} 
	}
}
