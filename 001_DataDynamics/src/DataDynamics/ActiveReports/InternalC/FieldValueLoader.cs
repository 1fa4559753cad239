/*
 * Caches the bound field values for the controls of one section. BuildFields collects each
 * control's non-empty DataField, skipping names that start with "=". FetchValues copies the
 * current value of each collected field from the report's fields, and GetFieldValue returns the
 * cached value by name. BuildFields must run before FetchValues has anything to fetch.
 */
using System;
using System.Collections;

namespace DataDynamics.ActiveReports.InternalC
{
	internal class FieldValueLoader
	{
		// Internal Structure for DataFields
		private class FieldBinding
		{
			public string FieldName = null;
			public object Value = null;
			public FieldBinding( string fieldName )
			{
				FieldName = fieldName;
			}
		}

		private System.Collections.ArrayList bindings;
		private System.Collections.Hashtable bindingsByName;

		public FieldValueLoader() 
		{
			bindings = null;
		}

		public  void BuildFields(Section section)
		{
			ControlCollection controls = section.Controls;
			int count = controls.Count; 
			bindings = new ArrayList();
			bindingsByName = new Hashtable();
			for( int i=0; i<count; ++i )
			{
				ARControl c = controls[i];
				if ( c.DataField != null && c.DataField.Length > 0 && !c.DataField.StartsWith("=") )
				{
					FieldBinding fld = new FieldBinding( c.DataField );
					// When two controls share a DataField, the lookup table keeps the later
					// binding while the list holds both. Both are fetched.
					bindingsByName[ c.DataField ] = fld;
					bindings.Add( fld );
				}
			}
		}

		public void FetchValues(ActiveReport report)
		{
			int count = bindings == null ? 0 : bindings.Count;
			// Do nothing if no fields are bound
			if ( count == 0 ) 
				return;

			// Get Fields
			FieldCollection flds = report.DataBinding.Fields;
			for( int i=0; i<count; ++i )
			{
				FieldBinding fld = (FieldBinding) bindings[i];
				// A name missing from the report's fields makes the indexer throw
				// ArgumentException, which is caught here, so the value becomes null.
				try
				{
					Field field = flds[ fld.FieldName ];
					if (field == null )
					{
						fld.Value = null;
					}
					else
					{
						fld.Value = field.Value;
					}
				}
				catch
				{
					fld.Value = null;
				}
			}
		}

		public object GetFieldValue( string FieldName )
		{
			FieldBinding fld = (FieldBinding) bindingsByName[ FieldName ];
			if ( fld == null ) return null;
			return fld.Value;
		}

	}
}
