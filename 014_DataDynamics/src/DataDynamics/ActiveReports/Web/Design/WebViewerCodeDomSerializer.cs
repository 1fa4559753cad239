/*
 * Generates and reads designer code for the WebViewer's Report property, which holds a report
 * class name as a string. Serialize takes the statements from the serializer registered for
 * Component, or builds a field declaration itself. It then appends "name.Report = new
 * ClassName();". Deserialize reverses this: it recognises such an assignment and stores the
 * created type's name back into Report, passing every other statement to the standard
 * deserialization. Both methods swallow exceptions and return null.
 */
using System;
using System.CodeDom;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace DataDynamics.ActiveReports.Web.Design
{
    /// <summary>
    /// Handles code generation for the WebViewer control when a design file is loaded
    /// </summary>
    public class WebViewerCodeDomSerializer : CodeDomSerializer
    {
        /// <summary>
        /// The serializer registered for Component emits the usual property-setting code that the
        /// Report assignment is added to.
        /// </summary>
        private CodeDomSerializer GetBaseSerializer(IDesignerSerializationManager manager)
        {
            return (CodeDomSerializer)manager.GetSerializer(typeof(Component), typeof(CodeDomSerializer));
        }

        /// <summary>
        /// Deserializes the specified codeObject.
        /// </summary>
        /// <param name="manager">The manager.</param>
        /// <param name="codeObject">The code object.</param>
        /// <returns>
        /// An <see cref="T:System.Object"/> that represents the language-specific code element (for example, a <see cref="T:System.CodeDom.CodeStatement"/> or a <see cref="T:System.CodeDom.CodeStatementCollection"/>) to process.
        /// </returns>
        public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
        {
            try
            {
                // Nothing assigns this, so Deserialize returns null even on success. Its effect is
                // on the instances the manager holds.
                object value = null;
                CodeStatementCollection sc = codeObject as CodeStatementCollection;
                if (sc != null)
                {
                    foreach (CodeStatement statement in sc)
                    {
                        CodeAssignStatement assign = statement as CodeAssignStatement;
                        if (assign != null)
                        {
                            // Report assignments are consumed here. Any assignment that
                            // HandleAssignStatement rejects falls back to standard
                            // deserialization, like every non-assignment statement.
                            if (!HandleAssignStatement(manager, assign))
                            {
                                DeserializeStatement(manager, statement);
                            }
                        }
                        else
                        {
                            DeserializeStatement(manager, statement);
                        }
                    }
                }

                return value;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Returns true only when the left side is a property named Report (case-insensitive) on a
        /// field or variable the manager can resolve, and the right side is an object creation.
        /// </summary>
        private bool HandleAssignStatement(IDesignerSerializationManager manager, CodeAssignStatement assignment)
        {
            if (!(assignment.Left is CodePropertyReferenceExpression))
            {
                return false;
            }

            CodePropertyReferenceExpression px = (CodePropertyReferenceExpression)assignment.Left;
            if (string.Compare(px.PropertyName, "Report", true, CultureInfo.InvariantCulture) != 0)
            {
                return false;
            }

            object targetObject = null;
            if (px.TargetObject is CodeFieldReferenceExpression)
            {
                CodeFieldReferenceExpression field = (CodeFieldReferenceExpression)px.TargetObject;
                string fieldName = field.FieldName;
                // Covers the "this.webViewer1.Report" form. The variable branch covers the bare
                // "webViewer1.Report" that Serialize emits. Other target forms leave targetObject
                // null, and the method returns false.
                targetObject = manager.GetInstance(fieldName);
            }
            else if (px.TargetObject is CodeVariableReferenceExpression)
            {
                CodeVariableReferenceExpression variable = (CodeVariableReferenceExpression)px.TargetObject;
                string name = variable.VariableName;
                targetObject = manager.GetInstance(name);
            }

            if (targetObject == null)
            {
                return false;
            }

            if (!(assignment.Right is CodeObjectCreateExpression))
            {
                return false;
            }

            CodeObjectCreateExpression coCreate = (CodeObjectCreateExpression)assignment.Right;

            PropertyDescriptor rpt = TypeDescriptor.GetProperties(targetObject).Find("Report", false);
            if (rpt != null)
            {
                // Only the type name is kept: "new Report1()" sets Report to "Report1", and
                // constructor arguments are ignored.
                rpt.SetValue(targetObject, coCreate.CreateType.BaseType);
            }

            // Returns true even when no Report property is found, so the statement is neither
            // applied nor passed to DeserializeStatement.
            return true;
        }


        /// <summary>
        /// Serializes the specified value.
        /// </summary>
        /// <param name="manager">The manager.</param>
        /// <param name="value">The value.</param>
        /// <returns>
        /// A <see cref="T:System.CodeDom.CodeStatementCollection"/> that represents the language-specific code element (for example, a <see cref="T:System.CodeDom.CodeObjectCreateExpression"/> or a <see cref="T:System.CodeDom.CodeStatementCollection"/>) that should be emitted into code or null if no code should be emitted.
        /// </returns>
        public override object Serialize(IDesignerSerializationManager manager, object value)
        {
            try
            {
                CodeStatementCollection statements = null;
                CodeDomSerializer baseSerializer = GetBaseSerializer(manager);
                if (baseSerializer != null)
                {
                    statements = baseSerializer.Serialize(manager, value) as CodeStatementCollection;
                }
                // Without base output, this builds the member field declaration and event code
                // directly.
                if (statements == null)
                {
                    statements = new CodeStatementCollection();
                    SerializeInternal(manager, statements, value);
                    SerializeEvents(manager, statements, value, null);
                }

                // The type check comes after base serialization. Its ArgumentException is caught
                // below, so a non-WebViewer yields null.
                if (!(value is WebViewer))
                {
                    throw new ArgumentException(LocalizedStrings.GetString("CodeDomSerializer_SerializeInvalidType"), "value");
                }

                PropertyDescriptor reportProperty = TypeDescriptor.GetProperties(value)["Report"];

                if (reportProperty == null)
                {
                    return statements;
                }

                // Only an object-typed Report property is handled; otherwise the base statements
                // are returned unchanged.
                if (reportProperty.PropertyType != typeof(object))
                {
                    return statements;
                }

                //Get Report property value
                string reportClassName = reportProperty.GetValue(value) as string;

                // A null, empty or whitespace-only class name adds no assignment.
                if (reportClassName != null && reportClassName.Trim() != string.Empty)
                {
                    //Code of type "webViewer1.Report = new Report1();"
                    string fieldName = manager.GetName(value);
                    // Uses the manager's name for the component, the same name
                    // HandleAssignStatement later passes to GetInstance.
                    CodeVariableReferenceExpression left = new CodeVariableReferenceExpression(fieldName);
                    CodePropertyReferenceExpression px = new CodePropertyReferenceExpression(
                                                                                             left,
                                                                                             "Report");
                    CodeTypeReference right = new CodeTypeReference(reportClassName);
                    CodeObjectCreateExpression right2 = new CodeObjectCreateExpression(right);
                    CodeAssignStatement assign = new CodeAssignStatement(px, right2);
                    if (statements != null)
                    {
                        statements.Add(assign);
                    }

                }

                return statements;
            }
            catch (Exception)
            {
            }

            // Any exception, including the type check above, means no code is emitted.
            return null;
        }
        /// <summary>
        /// Adds a field declaration to the CodeTypeDeclaration in the manager's context, not to
        /// statements. It adds nothing if the component has no name or no type declaration is in
        /// context.
        /// </summary>
        private void SerializeInternal(IDesignerSerializationManager manager, CodeStatementCollection statements, object value)
        {
            CodeTypeDeclaration type = (CodeTypeDeclaration)manager.Context[typeof(CodeTypeDeclaration)];
            string name = manager.GetName(value);

            if (name != null)
            {
                CodeTypeReference typeReference = new CodeTypeReference(value.GetType());

                //Serialize member of type "private WebViewer webViewer1;"
                if (type != null)
                {
                    MemberAttributes attributes = MemberAttributes.Private;
                    {
                        // A Modifiers property of type MemberAttributes overrides the default
                        // private access; any other Modifiers type is ignored.
                        PropertyDescriptor modifiers = TypeDescriptor.GetProperties(value)["Modifiers"];
                        if (modifiers != null && modifiers.PropertyType == typeof(MemberAttributes))
                        {
                            attributes = (MemberAttributes)modifiers.GetValue(value);
                        }
                    }

                    CodeMemberField field = new CodeMemberField(typeReference, name);
                    field.Attributes = attributes;
                    type.Members.Add(field);
                }
            }
        }
    }

}
