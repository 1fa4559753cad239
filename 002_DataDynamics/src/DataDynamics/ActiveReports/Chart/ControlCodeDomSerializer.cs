/*
 * Deserialize sorts a CodeDOM statement collection into per-name groups keyed by the variable or
 * field each statement targets, picks a serializer for each name, then runs those serializers in a
 * set order and returns one of their results. Serialize hands the value to the serializer of its
 * base type, but through a ClearCollectionsSerializationManager whose Properties list also carries
 * the ClearCollections property, which always reads true. Only managers whose full type name
 * equals the string checked in Deserialize go through the grouping path; every other manager
 * passes the whole collection on unchanged.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.CodeDom;

namespace DataDynamics.ActiveReports.Chart
{
    public class ControlCodeDomSerializer : CodeDomSerializer
    {
        private static readonly System.Attribute[] designOnlyAttributes = new Attribute[] {DesignOnlyAttribute.Yes};

        /// <summary>Deserializes the provided serialized code DOM object into a live object.</summary>
        /// <param name="manager">A serialization manager interface to use during serialziation.</param>
        /// <param name="codeObject">The serialized object to deserialize.</param>
        /// <returns>A new object that is the deserialized version of the serialized object.</returns>
        public override object Deserialize(IDesignerSerializationManager manager, object codeObject) 
        {
            // Verify arguments.
            if (manager == null || codeObject == null) 
            {
                throw new ArgumentNullException(manager == null ? "manager" : "codeObject");
            }

            // For any other manager the whole collection goes to the serializer registered for
            // SharpGraph's base type, and none of the checks below run.
            if (manager.GetType().FullName != "Microsoft.VisualStudio.Designer.Serialization.UndoManager")
            {
                CodeDomSerializer codeDomSerializer = (CodeDomSerializer)manager.GetSerializer(typeof(SharpGraph).BaseType, typeof(CodeDomSerializer));
                return codeDomSerializer.Deserialize(manager, codeObject);
            }

            // Verify that codeObject is a CodeStatementCollection.
            CodeStatementCollection codeStatementCollection = codeObject as CodeStatementCollection;
            if (codeStatementCollection == null) 
            {
                throw new ArgumentException("SerializerBadElementType");
            }
            object retObject2 = null;
            // ht maps each name to its own statements in order; cht maps each name to the
            // serializer that will run them, and ListDictionary keeps keys in the order they were
            // first added.
            Hashtable ht = new Hashtable();
            ListDictionary cht = new ListDictionary();
            foreach (CodeStatement codeStatement in codeStatementCollection) 
            {
                string name = null;
                bool insert = false;

                if (codeStatement is CodeVariableDeclarationStatement) 
                {
                    CodeVariableDeclarationStatement decl = (CodeVariableDeclarationStatement)codeStatement;
                    name = decl.Name;

                    string type = decl.Type.BaseType;
                    // Type.GetType with throwOnError set throws if the declared type name cannot
                    // be resolved, which aborts the whole call.
                    CodeDomSerializer serializer = (CodeDomSerializer)manager.GetSerializer(Type.GetType(type, true), typeof(CodeDomSerializer));

                    // Assigning an existing key replaces its serializer but keeps its place in the
                    // key order.
                    cht[name] = serializer;
                
                    insert = true;
                }
                else if (codeStatement is CodeAssignStatement) 
                {
                    CodeExpression target = ((CodeAssignStatement)codeStatement).Left;

                    if (target is CodeFieldReferenceExpression) 
                    {
                        CodeFieldReferenceExpression field = (CodeFieldReferenceExpression)target;
                        name = field.FieldName;

                        // A field assignment registers the base-type serializer for that name,
                        // replacing any serializer a declaration set earlier.
                        cht[name] = manager.GetSerializer(typeof(SharpGraph).BaseType, typeof(CodeDomSerializer));
                    }
                    else if (target is CodePropertyReferenceExpression) 
                    {
                        CodePropertyReferenceExpression prop = (CodePropertyReferenceExpression)target;
                        // Property assignments only add statements; they register no serializer,
                        // so their statements run only if the same name was declared or assigned
                        // as a field elsewhere in the collection.
                        name = GetExpressionName(prop);
                    }
                    else 
                    {
                        // Any other assignment target aborts deserialization of the whole
                        // collection.
                        throw new Exception("Unknown expression type");
                    }
                }
                else if (codeStatement is CodeExpressionStatement) 
                {
                    CodeExpressionStatement exprStatement = (CodeExpressionStatement)codeStatement;
                    CodeExpression expr = exprStatement.Expression;

                    if (expr is CodeMethodInvokeExpression) 
                    {
                        CodeMethodInvokeExpression eventExpr = (CodeMethodInvokeExpression)expr;
                        // Method calls such as event hookups are grouped under the field found
                        // inside a cast, or under the field or variable that owns a property.
                        if (eventExpr.Method.TargetObject is CodeCastExpression) 
                        {
                            CodeCastExpression cast = (CodeCastExpression)eventExpr.Method.TargetObject;
                            if (cast.Expression is CodeFieldReferenceExpression) 
                            {
                                CodeFieldReferenceExpression field = (CodeFieldReferenceExpression)cast.Expression;
                                name = field.FieldName;
                            }
                            else 
                            {
                                throw new Exception("Unknown expression type");
                            }
                        }
                        else if (eventExpr.Method.TargetObject is CodePropertyReferenceExpression) 
                        {
                            name = GetExpressionName((CodePropertyReferenceExpression)eventExpr.Method.TargetObject);
                        }
                        else 
                        {
                            throw new Exception("Unknown expression type");
                        }
                    }
                    else 
                    {
                        throw new Exception("Unknown expression type");
                    }
                } //sometimes we just get comments
                else if (!(codeStatement is CodeCommentStatement))
                {
                    throw new Exception("Unknown expression type");
                }

                // Statements that don't reference any variable can always
                // be safely delayed until after all top level variables are
                // declared.
                if (name != null) 
                {
                    CodeStatementCollection collection = (CodeStatementCollection)ht[name];
                    if (collection == null) 
                    {
                        collection = new CodeStatementCollection();
                        ht[name] = collection;
                    }

                    // Creation should oftentimes preceed initialization.
                    if (insert) 
                    {
                        // A declaration goes to the front of its group so it runs before
                        // statements seen earlier; for example, [a.X = 1; T a = new T();] becomes
                        // [T a = new T(); a.X = 1].
                        collection.Insert(0, codeStatement);
                    }
                    else 
                    {
                        collection.Add(codeStatement);
                    }
                }
            }

            // move the first variable to the end of the list
            IEnumerator keyEnumerator = ((ICollection)cht.Keys).GetEnumerator();
            // Rotates the first registered name to the end; keys [chart, pen1, brush1] become
            // [pen1, brush1, chart], so the first name is deserialized after all the others.
            keyEnumerator.MoveNext();
            object firstKey = keyEnumerator.Current;
            object keycopy = cht[firstKey];
            cht.Remove(firstKey);
            cht.Add(firstKey, keycopy);
            
            foreach (string varName in (ICollection)cht.Keys)
            {
                CodeStatementCollection statements = (CodeStatementCollection)ht[varName];

                CodeDomSerializer serializer = (CodeDomSerializer)cht[varName];
                // Each group is handed, as a whole, to the serializer chosen for its name.
                object retObject = serializer.Deserialize(manager, statements);
                
                // Only the last result is kept, which after the rotation belongs to the first
                // registered name.
                retObject2 = retObject;
            }

            return retObject2;
        }

        /// <summary>
        /// Returns the field or variable name that owns the property; any other target type throws.
        /// </summary>
        private static string GetExpressionName(CodePropertyReferenceExpression codePropertyReferenceExpression)
        {
            string name;
            if (codePropertyReferenceExpression.TargetObject is CodeFieldReferenceExpression)
            {
                CodeFieldReferenceExpression field = (CodeFieldReferenceExpression)codePropertyReferenceExpression.TargetObject;
                name = field.FieldName;
            }
            else if (codePropertyReferenceExpression.TargetObject is CodeVariableReferenceExpression)
            {
                CodeVariableReferenceExpression variable = (CodeVariableReferenceExpression)codePropertyReferenceExpression.TargetObject;
                name = variable.VariableName;
            }
            else
            {
                throw new Exception("Unknown expression type");
            }
            return name;
        }

        /// <summary>Serializes the given object into a CodeDOM object.</summary>
        /// <param name="manager">A serialization manager interface to use during serialziation.</param>
        /// <param name="value">The object to serialize.</param>
        /// <returns>A CodeDom object representing the serialized object.</returns>
        public override object Serialize(IDesignerSerializationManager manager, object value) 
        {
            // The value's runtime base type chooses the serializer, so the value's own type is not
            // used to look it up here.
            CodeDomSerializer base_ser = (CodeDomSerializer) manager.GetSerializer(value.GetType().BaseType, typeof(CodeDomSerializer));
            
            // The wrapper forwards names, instances, services and events to manager, and its
            // Properties adds the ClearCollections property to the parent's list once
            // FilteredProperties and ClearCollections are filtered out.
            object retVal = base_ser.Serialize(new ClearCollectionsSerializationManager(manager), value);
            return retVal;
        }
    }
}
