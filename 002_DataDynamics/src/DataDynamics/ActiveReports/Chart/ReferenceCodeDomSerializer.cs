using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Globalization;
using System.CodeDom;

namespace DataDynamics.ActiveReports.Chart
{
    /// <summary>
    /// Serializes a referenced object as a local variable created with its parameterless
    /// constructor, plus its property statements, and returns a reference to that variable.
    /// </summary>
    public class ReferenceCodeDomSerializer : CodeDomSerializer
    {
        //the design mode attribute over which we will search
        private static readonly System.Attribute[] nonDesignOnlyAttributes = new Attribute[] {DesignOnlyAttribute.No};
        
        //the design mode attribute over which we will search
        private static readonly System.Attribute[] designOnlyAttributes = new Attribute[] {DesignOnlyAttribute.Yes};

        //a static collection of serialization managers that are already wrapped
        //by a SpecialSerializationManager.  Keyed by original SerializationManager
        private static Hashtable wrappedManagers = new Hashtable();

        /// <summary>
        /// Returns one cached SpecialSerializationManager per root manager, rebuilding it when the
        /// root no longer knows the name of the cached manager's ThisObject.
        /// </summary>
        private SpecialSerializationManager GetSpecialManager(IDesignerSerializationManager proposedOriginalManager)
        {
            IDesignerSerializationManager originalManager = proposedOriginalManager;

            //in case we get called with an already wrapped serialization manager,
            //we need to get to the root serialization manager
            while(originalManager is PropHidingSerializationManager)
            {
                // Unwraps nested wrappers so that every nesting level shares the same cache entry.
                originalManager = ((PropHidingSerializationManager) originalManager).ParentManager;
            }
                        
            SpecialSerializationManager asm = (SpecialSerializationManager)wrappedManagers[originalManager];

            //don't return the serialization manager unless it still has a valid namespace
            if(asm != null)
            {
                if(originalManager.GetName(asm.ThisObject) == null)
                {
                    //internal object has been removed by the root serialization manager
                    asm = null;
                }
            }

            //need to make one 
            if(asm == null)
            {
                asm = new SpecialSerializationManager(originalManager);
                                                               
                //localized name of "this" must be different than the root object's since
                //name creation service will throw an exception otherwise.
                originalManager.SetName(asm.ThisObject, "i+beleive+nobody+will+use+this+silly+name");
                // The cache is static and keyed by manager instance, so entries stay until the
                // same root manager overwrites them.
                wrappedManagers[originalManager] = asm;
            }
            
            return asm;
        }


        /// <summary>Deserializes the provided serialized code DOM object into a live object.</summary>
        /// <param name="manager">A serialization manager interface to use during serialziation.</param>
        /// <param name="codeObject">The serialized object to deserialize.</param>
        /// <returns>A new object that is the deserialized version of the serialized object.</returns>
        public override object Deserialize(IDesignerSerializationManager manager, object codeObject) 
        {
            // This runs before the null checks, so a null manager fails inside GetSpecialManager
            // rather than with ArgumentNullException.
            SpecialSerializationManager hide = GetSpecialManager(manager);
            // Verify arguments.
            if (manager == null || codeObject == null) 
            {
                throw new ArgumentNullException((manager == null) ? "manager" : "codeObject");
            }

            // Verify that codeObject is a CodeStatementCollection.
            CodeStatementCollection codeStatementCollection = codeObject as CodeStatementCollection;
            if (codeStatementCollection == null) 
            {
                throw new ArgumentException("SerializerBadElementType");
            }
            object retObject = null;
            foreach (CodeStatement codeStatement in codeStatementCollection) 
            {
                if (codeStatement is CodeVariableDeclarationStatement) 
                {
                    CodeVariableDeclarationStatement decl = (CodeVariableDeclarationStatement)codeStatement;
                    // The name is declared before the initializer runs so later statements can
                    // refer to this variable.
                    hide.DeclareLocalName(decl.Name);

                    // And deserialize the expression
                    retObject = DeserializeExpression(hide, decl.Name, decl.InitExpression);
                    
                    //hide all the props
                    DeserializePropertiesFromResources(hide, retObject, designOnlyAttributes);
                    
                }
                else 
                {
                    DeserializeStatement(hide, codeStatement);
                }
            }
            // Returns the object of the last declaration, or null when the statements hold no
            // declaration.
            return retObject;
        }

        /// <summary>Serializes the given object into a CodeDOM object.</summary>
        /// <param name="originalManager">A serialization manager interface to use during serialziation.</param>
        /// <param name="value">The object to serialize.</param>
        /// <returns>A CodeDom object representing the serialized object.</returns>
        public override object Serialize(IDesignerSerializationManager originalManager, object value) 
        {
            //handle the case where the root object is referred to in its own code
            SpecialSerializationManager hide = GetSpecialManager(originalManager);

            object assignedExpression = null;
            
            //Componentype may not match valuetype for e.g. Pen
            Type type = value.GetType();
            
            
            CodeTypeReference val = new CodeTypeReference(type);
            
            // An empty argument list means the generated code always calls the parameterless
            // constructor.
            CodeExpression[] arguments = new CodeExpression[0]; 

            assignedExpression = new CodeObjectCreateExpression(val, arguments); 
                        
            // Nabbing the statements from the tree.  If they're not there, just
            // skip this step.
            //
            CodeStatementCollection statements = (CodeStatementCollection)originalManager.Context[typeof(CodeStatementCollection)];
            if (statements == null) 
            {
                // Without a statement collection on the context stack no variable can be declared,
                // so the bare creation expression is returned.
                return assignedExpression;
            }

            // First, check to see if an expression for this value has already been
            // assigned in the tree.  If so, we can just refer to it
            // because this object should already be in the document tree.
            //
            string name = hide.GetName(value);
            if (name != null) 
            {
                // An object already named in this scope is reused through a variable reference
                // instead of being declared again.
                return new CodeVariableReferenceExpression(name);
            }
            
            // If the expression isn't new (e.g. if it's a reference), tell the naming
            // extender to make it.
            //
            string compName = null;
            INameCreationService nameCreate = (INameCreationService)((IServiceProvider)originalManager).GetService(typeof(INameCreationService));
            if (nameCreate != null) 
            {
                compName = nameCreate.CreateName(null, type);
            }
            else 
            {
                // Fallback base name, e.g. the type Pen gives "pen", and the loop below then tries
                // "pen1", "pen2" and so on.
                compName = type.Name.ToLower(CultureInfo.InvariantCulture);
            }

            // NOw the name==null, check for name space clashes.
            // this code forces unique name.

            int index = 1;
            // Tries increasing suffixes until the name maps to no instance; it never ends if every
            // name is taken.
            while (true) 
            {
                name = compName + index.ToString(CultureInfo.InvariantCulture);
                if (hide.GetInstance(name) == null) 
                {
                    // it's unique ..
                    // store name for the component
                    hide.AddLocalName(value,name);

                    //
                    //define a shared serialization manager for both properties
                    //and events
                    SpecialSerializationManager manager = null;
                    // A nested SpecialSerializationManager is not wrapped again, since the base
                    // constructor rejects that; its parent is wrapped instead.
                    if(originalManager is SpecialSerializationManager)
                    {
                        //this manager has just been constructed to serialize properties of an element
                        //and can be discarded after it has finished.  This new SpecialSerializationManager
                        //will construct the actual Expression that uses the locally declared variables 
                        //to set the properties.
                        manager = new SpecialSerializationManager(((SpecialSerializationManager)originalManager).ParentManager);
                    }
                    else
                    {
                        manager = new SpecialSerializationManager(originalManager);
                    }
                                        
                    //stick the name in its name collection so that child objects
                    //won't try to create such an object
                    manager.AddLocalName(value, name);
                    
                    // serialize ..
                    CodeStatementCollection propertiesStatements = new CodeStatementCollection();
                    try
                    {
                        SerializeProperties(manager, propertiesStatements, value, nonDesignOnlyAttributes);
                    }
                    catch (Exception e)
                    {
                        // Property serialization failures are written to the console only, and the
                        // variable is still declared with whatever statements were produced.
                        Console.Write(e);
                    }
                    manager = null;

                    // hack on expressions to change expressions using property references
                    // to variable references.
                    //
                    UpdateExpressions(propertiesStatements);
                    
                    
                    CodeVariableDeclarationStatement statement = new CodeVariableDeclarationStatement(type, name);
                    statement.InitExpression = (CodeExpression)assignedExpression;
                    assignedExpression = new CodeVariableReferenceExpression(name);

                    statements.Add(statement);

                    //Property statements should be ready to go
                    statements.AddRange(propertiesStatements);

                    return assignedExpression;
                }

                index++;
            }
        }

        /// <summary>
        /// Turns field targets on property assignments and method calls into local variable
        /// references, because the object is declared as a local rather than a field.
        /// </summary>
        private void UpdateExpressions(CodeStatementCollection propertiesStatements) 
        {
            foreach (CodeStatement expression in propertiesStatements) 
            {
                // Extract next property reference.
                CodeAssignStatement cas = expression as CodeAssignStatement;
                CodePropertyReferenceExpression cpre = null;
                if (cas != null) 
                {
                    cpre = cas.Left as CodePropertyReferenceExpression;
                }
                else 
                {
                    CodeExpressionStatement ces = expression as CodeExpressionStatement;
                    if (ces != null) 
                    {
                        CodeMethodInvokeExpression cmie = ces.Expression as CodeMethodInvokeExpression;
                        
                        // Event handlers will be code method invokes against properties.
                        //
                        if (cmie != null) 
                        {
                            cpre = cmie.Method.TargetObject as CodePropertyReferenceExpression;
                        }
                    }
                }
                
                // Set the target variable name.
                //
                if (cpre != null) 
                {
                    CodeFieldReferenceExpression cfre = cpre.TargetObject as CodeFieldReferenceExpression;
                    if (cfre != null) 
                    {
                        cpre.TargetObject = new CodeVariableReferenceExpression(cfre.FieldName);
                    }
                }
            }
        }        
    }
}
