/*
 * Late-bound helpers for driving Access automation objects through Type.InvokeMember. Each helper
 * catches any failure and rethrows a plain Exception whose message carries the original's
 * ToString, so callers can only catch Exception and the original is not kept as InnerException.
 */
using System;
using System.Windows.Forms;
using System.Reflection;


namespace DataDynamics.ActiveReports.Wizards.AccessImport
{
	class cUtil
	{
		/// <summary>
		/// Access's automation class (ProgID Access.Application); the appSetting
		/// "Access.Application" may name the type that stands for it where there is no COM class
		/// lookup.
		/// </summary>
		public static Type AccessType()
		{
			string setting = System.Configuration.ConfigurationManager.AppSettings["Access.Application"];
			// With the setting present, Type.GetType throws if the name does not resolve; without
			// it, GetTypeFromProgID returns null when Access.Application is not registered.
			return setting != null ? Type.GetType(setting, true) : Type.GetTypeFromProgID("Access.Application");
		}

		public  static Object 
			GetProperty (Object obj, String propName)
		{
			Object objRet = null;
			try 
			{
				
				// obj must not be null; its GetType call runs inside the try, so a null also
				// surfaces as the wrapped exception.
				objRet = obj.GetType().InvokeMember(propName,BindingFlags.GetProperty,
					Type.DefaultBinder, obj, null);
			}
			catch (Exception e) 
			{
				throw new Exception("Get Property Failed  " + e.ToString());
			}
			return objRet;
		}

		public  static int 
			GetIntProperty (Object obj, String propName)
		{
			Object objRet = null;
			try 
			{
				
				objRet = obj.GetType().InvokeMember(propName,BindingFlags.GetProperty,
					Type.DefaultBinder, obj, null);
			}
			catch (Exception e) 
			{
				throw new Exception("Get Property Failed  " + e.ToString());
			}
			// The unboxing cast sits outside the try: a null result or a boxed value of another
			// type, such as a short, throws NullReferenceException or InvalidCastException
			// unwrapped.
			return (int) objRet;
		}



		public  static void 
			SetProperty (Object obj, String propName, Object val)
		{
			try 
			{
				
				// The value is wrapped in a one-element array as the setter's single argument.
				obj.GetType().InvokeMember(propName,BindingFlags.SetProperty,
					Type.DefaultBinder, obj, new Object[]{val});
			}
			catch (Exception e) 
			{
				throw new Exception("Get Property Failed  " + e.ToString());
			}
		}




		//------------------------------------------------------------------
		/// <summary>
		/// Call a method on an object ref.  
		/// </summary>
		/// <param name="obj">Object reference.</param>
		/// <param name="methodName">Method name.</param>
		/// <param name="parameter">Method argument.</param>
		/// <returns>Method return value.</returns>
		public  static Object 
			CallMethod (Object obj, String methodName, Object parameter)
		{
			Object objRet = null;
			try 
			{
				// parameter is always sent as one argument, so passing null calls the method with
				// a single null rather than with none.
				objRet = obj.GetType().InvokeMember(methodName,
					BindingFlags.InvokeMethod, 
					Type.DefaultBinder, 
					obj, new Object[]{parameter});
			}
			catch (Exception e) 
			{
				throw new Exception(String.Format("Call method for {0} method failed; Exception information: {1}, the cause of this could be your printer crashed access.",methodName,e.ToString()));
			}
			return objRet;
		}

		public 
			static Object 
			CallMethod (Object obj, String methodName, Object [] parameters)
		{
			Object objRet = null;
			try 
			{
				objRet = obj.GetType().InvokeMember(methodName,
					BindingFlags.InvokeMethod, 
					Type.DefaultBinder, 
					obj, parameters);
			}
			catch (Exception e) 
			{
				throw new Exception(String.Format("Call method for {0} method failed; Exception information: {1}, the cause of this could be your printer crashed access.",methodName,e.ToString()));
			}
			return objRet;
		}


		/// <summary>
		/// Invokes methodName as a getter and discards its return value, returning parameters[1]
		/// afterwards instead; parameters needs at least two elements, and a shorter array throws
		/// IndexOutOfRangeException outside the try.
		/// </summary>
		public static object GetItem(object obj, string methodName, object[] parameters)
		{
			try
			{
				obj.GetType().InvokeMember(methodName,
					BindingFlags.GetProperty,
					Type.DefaultBinder,
					obj, parameters);
			}
			catch(Exception e)
			{
				throw new Exception(String.Format("Call method for {0} method failed; Exception information: {1}, the cause of this could be your printer crashed access.", methodName, e.ToString()));
			}
			return parameters[1];
		}

		public  static Object 
			GetProperty (Object obj, String propName, Object [] args)
		{
			Object objRet = null;
			try 
			{
				
				// args are passed to the property getter as index arguments.
				objRet = obj.GetType().InvokeMember(propName,BindingFlags.GetProperty,
					Type.DefaultBinder, obj, args);
			}
			catch (Exception e) 
			{
				throw new Exception("Get Property Failed  " + e.ToString());
			}
			return objRet;
		}
	}
}
