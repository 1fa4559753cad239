/*
 * Serializes designer components with the base component serializer, then looks for assignments to
 * the OutputFormat and RTF properties in the generated statements. A literal value is written to
 * the resource file under the key "<componentName>.<Property>", and the assignment is rewritten to
 * read it back through resources.GetString. When the value is produced by a method call, the
 * property's current value is written to resources, but the generated code is not changed.
 * Deserialization runs the base serializer, then applies resource values to the object, keeping
 * any ImageData a Picture already had so the resource pass does not replace it.
 */
using System.ComponentModel.Design.Serialization;
using System.CodeDom;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Design
{
	public class ControlCodeDomSerializer : CodeDomSerializer
	{
		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			CodeDomSerializer baseSerializer = GetBaseSerializer(manager);

			// Resource handling below applies only when the base serializer returns a statement
			// collection; any other result is returned unchanged.
			object codeObject = baseSerializer.Serialize(manager, value);

			if (codeObject is CodeStatementCollection)
			{
				CodeStatementCollection csc = codeObject as CodeStatementCollection;
				// Only the Right side of existing statements is replaced, and the collection
				// itself is not changed, so enumerating it with foreach stays valid.
				foreach (CodeStatement element in csc)
				{
					if (element is CodeAssignStatement)
					{
						CodeAssignStatement assignment = element as CodeAssignStatement;
						
						if (assignment.Left is CodePropertyReferenceExpression)
						{
							CodePropertyReferenceExpression propRef = assignment.Left as CodePropertyReferenceExpression;

							switch (propRef.PropertyName)
							{
								case "OutputFormat":
								case "RTF":

									object val = null;

									// Forms the resource key; for example, a component named
									// "label1" whose RTF property is assigned gives the key
									// "label1.RTF".
									string fullName = manager.GetName(value) + "." + propRef.PropertyName;

									if (assignment.Right is CodePrimitiveExpression)
									{
										val = (assignment.Right as CodePrimitiveExpression).Value;

										// generate resource
										SerializeResourceInvariant(
											manager, 
											fullName,
											(assignment.Right as CodePrimitiveExpression).Value);

										// Builds resources.GetString("<key>"), so the generated
										// code depends on a local named "resources" being declared
										// in the same method.
										CodeVariableReferenceExpression vre = new CodeVariableReferenceExpression("resources");
										CodeMethodInvokeExpression expre = new CodeMethodInvokeExpression(vre, "GetString");
										expre.Parameters.Add(new CodePrimitiveExpression(fullName));

										// set resource reference
										assignment.Right = expre;
									}
									else if (assignment.Right is CodeMethodInvokeExpression)
									{
										// get the static value from the property
										PropertyDescriptor prop = TypeDescriptor.GetProperties(value)[propRef.PropertyName];
										// A property the TypeDescriptor does not expose leaves val
										// null, and then no resource is written.
										if (prop != null)
											val = prop.GetValue(value);

										// generate resources for binary data and constants
										if (val != null)
											SerializeResourceInvariant(manager, fullName, val);
									}

									break;
							}
						}
						
						
					}
				}
			}
			
			return codeObject;
		}

		public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
		{
			CodeDomSerializer baseSerializer = GetBaseSerializer(manager);
			object baseObj = baseSerializer.Deserialize(manager, codeObject);
			// Picture is captured before the resource pass so its image can be put back once
			// DeserializePropertiesFromResources has run.
			Picture pic = baseObj as Picture;
			Image imageData = null;

			if (pic != null)
				imageData = pic.ImageData;

			DeserializePropertiesFromResources(manager, baseObj, null);

			if (imageData != null)
				pic.ImageData = imageData;

			return baseObj;
		}

		private CodeDomSerializer GetBaseSerializer(IDesignerSerializationManager manager)
		{
			// Resolves the serializer registered for Component, so all code generation is
			// delegated to it, and this class only adjusts its output.
			return (CodeDomSerializer)manager.GetSerializer(typeof(Component), typeof(CodeDomSerializer));
		}
	}
}
