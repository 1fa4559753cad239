namespace DataDynamics.ActiveReports.Wizard
{
	using System;
	using System.Globalization;
	using System.Reflection;
	using System.Resources;
	using DataDynamics.ActiveReports.Wizard.AccessWrapper;

	/// <summary>
	/// This class is used to hold a collection of utilities used when importing.
	/// </summary>
	internal class AccessHelper
	{
		/// <summary>
		/// Gets a property of a given name from the given object.
		/// </summary>
		public static object GetProperty(object obj, string propName)
		{
			try 
			{
				// IgnoreCase lets "count" and "Count" both bind, so callers need not match the
				// exposed member's casing. Instance | Public let a managed object bind as well as a
				// COM object, which binds through IDispatch either way.
				return obj.GetType().InvokeMember(propName, BindingFlags.GetProperty | BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public,
					null, obj, null, CultureInfo.InvariantCulture);
			}
			catch(Exception e) 
			{
				// The original failure, such as a missing member or an exception thrown inside the
				// property, is kept as the inner exception. If obj is null, this GetType call
				// throws NullReferenceException, which escapes unwrapped.
				throw new AccessWrapperException(Resources.GetString(Resources.ResourceId.UnavailableBasicProperty,propName, obj.GetType().FullName),e );
			}
			catch
			{
				// Non-CLS exceptions reach only this bare catch, so no inner exception can be
				// attached to the wrapper.
				throw new AccessWrapperException(Resources.GetString(Resources.ResourceId.UnavailableBasicProperty, propName, obj.GetType().FullName));
			}
		}

		/// <summary>
		/// Sets a property of a given name on the given object.
		/// </summary>
		public static void SetProperty(object obj, string propName, object val)
		{
			try 
			{
				obj.GetType().InvokeMember(propName, BindingFlags.SetProperty | BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public,
					null,obj, new object[] {val});
			} 
			catch(Exception e) 
			{
				throw new AccessWrapperException(Resources.GetString(Resources.ResourceId.UnavailableBasicProperty,
					propName,
					obj.GetType().FullName),e );
			}
			catch
			{
				throw new AccessWrapperException(Resources.GetString(Resources.ResourceId.UnavailableBasicProperty,
					propName,
					obj.GetType().FullName));
			}
		}

		/// <summary>
		/// Calls a method on the given object.
		/// </summary>
		public static object CallMethod(object obj, string methodName, object[] parameters)
		{
			try 
			{
				return obj.GetType().InvokeMember(methodName, BindingFlags.InvokeMethod | BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public,
					null, obj, parameters, CultureInfo.InvariantCulture);
			}
			catch(Exception e) 
			{
				throw new AccessWrapperException(Resources.GetString(Resources.ResourceId.InaccessibleParameterizedMethod,
					methodName,
					obj.GetType().FullName),e ); 
			}
			catch
			{
				throw new AccessWrapperException(Resources.GetString(Resources.ResourceId.InaccessibleParameterizedMethod,
					methodName,
					obj.GetType().FullName));
			}
		}

		/// <summary>
		/// Calls a method on the given object.
		/// </summary>
		public static void CallMethod(object obj, string methodName)
		{
			try 
			{
				obj.GetType().InvokeMember(methodName, BindingFlags.InvokeMethod | BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public,
					null, obj, null, CultureInfo.InvariantCulture);
			}
			catch(Exception e) 
			{
				throw new AccessWrapperException(Resources.GetString(Resources.ResourceId.InaccessibleBasicMethod,
					methodName,
					obj.GetType().FullName),e );
			}
			catch
			{
				throw new AccessWrapperException(Resources.GetString(Resources.ResourceId.InaccessibleBasicMethod,
					methodName,
					obj.GetType().FullName));
			}
		}

		/// <summary>
		/// Gets a property of a given name from the given object (using the passed args
		/// as parameters in the call.
		/// </summary>
		public static object GetProperty(object obj, string propName, object[] args)
		{
			try 
			{
				return obj.GetType().InvokeMember(propName, BindingFlags.GetProperty | BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public,
					null, obj, args, CultureInfo.InvariantCulture);
			}
			catch(Exception e) 
			{
				throw new AccessWrapperException(Resources.GetString(Resources.ResourceId.UnavailableParameterizedProperty,
					propName,
					obj.GetType().FullName),e );
			}
			catch
			{
				throw new AccessWrapperException(Resources.GetString(Resources.ResourceId.UnavailableParameterizedProperty,
					propName,
					obj.GetType().FullName));
			}
		}

		/// <summary>Simple utility method which clears the selection of all controls.</summary>
		/// <param name="accessObject">The access object.</param>
		public static void ClearSelection(object accessObject) 
		{
			// Every failure below surfaces as AccessWrapperException naming the member and type,
			// and aborts the loop part-way. Controls already deselected stay deselected.
			object controlsColAccess = GetProperty(accessObject, "Controls");
			object controlsColCount = GetProperty(controlsColAccess, "Count");

			//Clears the selection of all controls.
			for (int Index=0; Index<(int) controlsColCount;Index++)
			{
				// Items are fetched by zero-based position through the parameterized Item
				// property, e.g. Count 3 gives Item(0), Item(1), Item(2).
				object currentControlAccess = GetProperty(controlsColAccess, "Item" , new object[] {Index});
				object inSelection = GetProperty(currentControlAccess, "InSelection");
				// The write happens only for selected controls, so unselected ones are never
				// touched.
				if((bool)inSelection) 
				{
					SetProperty(currentControlAccess, "InSelection", false);
				}
			}
		}

		/// <summary>
		/// We hand-code the implementation of this method, because .NET 1 does not have this method on string.
		/// </summary>
		/// <param name="text">String to check.</param>
		/// <returns>True if the string is empty or null.</returns>
		public static bool StringIsNullOrEmpty(string text) 
		{
			// A whitespace-only string is neither null nor zero-length, so it returns false.
			return (text == null || text.Length == 0); 
		}

		/// <summary>
		/// Helper class that holds resource strings and exposes them
		/// </summary>
		private class Resources
		{
			/// <summary>
			/// Constructor, we don't need any instances.
			/// </summary>
			private Resources() {}
			
			/// <summary>
			/// This enumeration maps resource IDs to resource strings.
			/// </summary>
			internal enum ResourceId
			{
				/// <summary>
				/// Each value needs a matching case in GetString; an unlisted value falls to the
				/// default and yields an empty message.
				/// </summary>
				UnavailableBasicProperty,
				UnavailableParameterizedProperty,
				InaccessibleBasicMethod,
				InaccessibleParameterizedMethod,
			}

			#region Methods

			#region GetString

			/// <summary>Gets the string associated with the passed resource id.</summary>
			/// <param name="resourceId">Resource id.</param>
			/// <param name="args">Arguments to be associated with the returned string.</param>
			/// <returns>The string associated with the resource id.</returns>
			internal static string GetString(Resources.ResourceId resourceId, params object[] args) 
			{
				// This overload exists so callers need not choose a culture.
				return Resources.GetString(CultureInfo.CurrentUICulture, resourceId, args);
			}

			/// <summary>Gets the string associated with the passed resource id.</summary>
			/// <param name="culture">Culture to search for string for.</param>
			/// <param name="resourceId">Resource id.</param>
			/// <param name="args">Arguments to be associated with the returned string.</param>
			/// <returns>The string associated with the resource id.</returns>
			private static string GetString(CultureInfo culture, Resources.ResourceId resourceId, params object[] args) 
			{
				string ret;

				// Every template uses {0} for the member name and {1} for the type name, so
				// callers must pass at least two arguments or string.Format throws
				// FormatException.
				switch(resourceId) 
				{
					case  Resources.ResourceId.UnavailableBasicProperty: 
					{
						ret="The property {0} is not available in {1}.";
						break;
					} 
					case  Resources.ResourceId.UnavailableParameterizedProperty: 
					{
						ret="The parameterized property {0} of {1} could not be accessed.";
						break;
					} 
					case  Resources.ResourceId.InaccessibleBasicMethod: 
					{
						ret="The method {0} is not available in {1}.";
						break;
					} 
					case  Resources.ResourceId.InaccessibleParameterizedMethod: 
					{
						ret="The parameterized method {0} of {1} could not be accessed.";
						break;
					} 
					default: 
					{ 
						// An empty template makes string.Format return an empty string, whatever
						// the args.
						ret=""; 
						break;
					}
				
				}

				// The message uses the current UI culture, while the reflective calls above bind
				// with the invariant culture.
				return string.Format(culture, ret, args);
			}
			
			#endregion // GetString

			#endregion // Methods
		}
	}
}
