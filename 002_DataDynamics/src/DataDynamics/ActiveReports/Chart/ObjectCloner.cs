/*
 * Rebuilds objects through their public constructors. CallCtor fills each parameter from the
 * source's public property with the same name, first letter upper-cased. A constructor qualifies
 * only if the instance it yields is equivalent to the source. CreateInstanceDescriptor keeps the
 * qualifying constructor with the fewest parameters. CloneObject takes the first qualifying one
 * and invokes it again with copied arguments, falling back to ICloneable.
 */
using System;
using System.Reflection;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Annotations;

namespace DataDynamics.ActiveReports.Chart
{
	internal sealed partial class ObjectCloner
	{
		//Prevent parameterless construction
		ObjectCloner() { }

		internal const string AutoValue = "Auto";

		/// <summary>
		/// Returns the instance descriptor for the given object.
		/// </summary>
		/// <param name="obj">The object to get instance descriptor.</param>
		/// <returns>The <see cref="InstanceDescriptor"/> describing the constructor with minimum
		/// arguments that can return an object the same as the given one, or null if there is none.</returns>
		public static InstanceDescriptor TryCreateInstanceDescriptor(object obj)
		{
			InstanceDescriptor desc;
			// Only InvalidOperationException is turned into a null result. Other exceptions
			// propagate.
			try
			{
				desc = CreateInstanceDescriptor(obj);
			}
			catch (InvalidOperationException)
			{
				return null;
			}

			return desc;
		}

		private static InstanceDescriptor CreateInstanceDescriptor(object obj)
		{
			object[] ctorArgs;
			object[] minCtorArgs = null;

			ConstructorInfo minCtor = null;
			Type objType = obj.GetType();
			ConstructorInfo[] ctors =
				objType.GetConstructors(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);

			if ((ctors == null) || (ctors.Length == 0))
			{
				throw new InvalidOperationException(
					"Cant find any public constructor for " + objType.Name);
			}

			// Every public constructor is invoked once as a trial, so constructor side effects
			// happen even for the ones that are rejected.
			foreach (ConstructorInfo ctor in ctors)
			{
				object ctorObj = CallCtor(ctor, obj, out ctorArgs);
				if (ctorObj != null)
				{
					if (AreEquivalent(ctorObj, obj))
					{
						if (minCtor == null)
						{
							minCtor = ctor;
							minCtorArgs = ctorArgs;
							continue;
						}

						// The comparison is strict, so among equally short constructors the
						// earliest in GetConstructors order wins.
						if (ctor.GetParameters().Length < minCtor.GetParameters().Length)
						{
							minCtor = ctor;
							minCtorArgs = ctorArgs;
						}
					}
				}
			}

			if (minCtor == null)
				throw new InvalidOperationException(
					"Can't recreate object from any public constructor");
			return new InstanceDescriptor(
				minCtor, minCtorArgs);
		}

		/// <summary>
		/// IEqualsByProperties on the first object takes precedence. Otherwise plain Equals
		/// decides.
		/// </summary>
		public static bool AreEquivalent(object obj1, object obj2)
		{
			IEqualsByProperties cmp = obj1 as IEqualsByProperties;
			if (cmp != null)
				return cmp.EqualsByProperties(obj2);
			return obj1.Equals(obj2);
		}



		/// <summary>
		/// Clones an object by recreating it through a matching public constructor.
		/// </summary>
		/// <param name="obj">The object to clone.</param>
		/// <returns>New instance of given object.</returns>
		/// <exception cref="InvalidOperationException">Object cannot be cloned.</exception>
		public static object CloneObject(object obj)
		{
			if (obj == null) return null;
			object[] ctorArgs;
			Type objType = obj.GetType();
			object tmp = null;
			ConstructorInfo[] ctors =
				objType.GetConstructors(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public); //All constructors

			if ((ctors == null) || (ctors.Length == 0))
			{
				throw new InvalidOperationException(
					"Cant find any public constructor for " + objType.Name);
			}

			foreach (ConstructorInfo ctor in ctors)
			{
				// The trial instance shares the source's argument objects. It is only used for the
				// equivalence test and is then replaced by an instance built from copied
				// arguments.
				tmp = CallCtor(ctor, obj, out ctorArgs);
				if (tmp != null)
				{
					if (AreEquivalent(tmp, obj))
					{
						object[] args = new object[ctorArgs.Length];
						for (int i = 0; i < ctorArgs.Length; i++)
						{
							object arg = ctorArgs[i];
							if (arg == null)
							{
								args[i] = null;
							}
							else if (arg is Item)
							{
								// Item arguments are cloned recursively through this same
								// constructor matching.
								args[i] = CloneObject(arg);
							}
							else if (arg.GetType().IsPrimitive || arg.GetType().IsEnum || arg is Color)
							{
								// Primitives, enums and Color are value-like, so they are reused
								// as they are.
								args[i] = arg;
							}
							else if ((arg is AnnotationsCollection) && (obj is Series))
							{
								// A Series gets a new annotations collection in which each
								// annotation is cloned individually.
								AnnotationsCollection annotations = (AnnotationsCollection)arg;
								AnnotationsCollection cloneAnnotations = new AnnotationsCollection();

								foreach (Annotation item in annotations)
								{
									cloneAnnotations.Add(
										(Annotation)CloneObject(item));

								}
								args[i] = cloneAnnotations;
							}
							else if (arg is ICloneable)
							{
								args[i] = ((ICloneable)arg).Clone();
							}
							else
							{
								// An argument that cannot be copied aborts the clone rather than
								// moving on to the next constructor.
								throw new InvalidOperationException(
									"Style Cloning: Can't recreate object of type " + objType.FullName + "\nDue to problems with argument of type " + arg.GetType().FullName);
							}
						}

						tmp = ctor.Invoke(args);
						return tmp;
					}
				}
			}
			// ICloneable is used only when no constructor produced an equivalent object.
			ICloneable cloneable = obj as ICloneable;
			if (cloneable != null)
			{
				return cloneable.Clone();
			}
			throw new InvalidOperationException("Can't recreate object of type " + obj.GetType());
		}

		private static object CallCtor(ConstructorInfo ctor, object source, out object[] args)
		{
			object tmp = null;
			ParameterInfo[] parameters = ctor.GetParameters();
			args = new object[parameters.Length];
			PropertyInfo[] props = source.GetType().GetProperties(
				BindingFlags.Instance | BindingFlags.Public);

			for (int i = 0; i < parameters.Length; i++)
			{
				ParameterInfo parameter = parameters[i];
				string name = parameter.Name;
				// For example, a parameter named lineWidth is matched to the property LineWidth.
				// The match is exact and case-sensitive after that.
				name = name.Substring(0, 1).ToUpper(System.Globalization.CultureInfo.InvariantCulture) +
					name.Substring(1);
				bool found = false;
				foreach (PropertyInfo prop in props)
				{
					if (prop.Name == name)
					{
						args[i] = prop.GetValue(source, null);
						found = true;
						break;
					}
				}
				if (!found)
				{
					// A parameter with no matching property rejects this constructor without
					// invoking it.
					return null;
				}
			}

			//temporarily mark all items as non attachable
			foreach (object obj in args)
			{
				// Graph items passed as arguments have IsAttachable set to false while the trial
				// constructor runs.
				IGraphItem graphItem = obj as IGraphItem;
				if (graphItem != null)
					graphItem.IsAttachable = false;

			}
			try
			{
				// The listed invoke failures leave the result null, so the caller tries the next
				// constructor. In the finally block, IsAttachable is set back to true.
				tmp = ctor.Invoke(args);
			}
			catch (MethodAccessException)
			{
			}
			catch (ArgumentException)
			{
			}
			catch (TargetInvocationException)
			{
			}
			catch (TargetParameterCountException)
			{
			}
			finally
			{//restore attachable state
				foreach (object obj in args)
				{
					IGraphItem graphItem = obj as IGraphItem;
					if (graphItem != null)
						graphItem.IsAttachable = true;

				}
			}

			return tmp;
		}
	}
}
