/*
 * Compiles report script text into an in-memory class and runs its members by reflection. Callers
 * register named items, which become public fields, and named expressions, which become
 * parameterless methods returning object. They also add free code and a host object. The first
 * call to Eval or EvaluateExpression runs InitializeScript, which wraps all of this in a
 * ReportScript class in the DataDynamics.ActiveReports namespace, compiles it as C# or VB.NET,
 * creates an instance and copies item values into its fields. Compiled assemblies are kept in two
 * static caches shared by every host, so a host with the same code, expressions and host type
 * reuses an assembly instead of compiling again. Compile errors are mapped back, through the fixed
 * line layout of the generated text, to the expression, item or user code line that caused them.
 */
namespace ReportScripting
{
	using System;
	using System.Text;
	using System.Reflection;
	using System.CodeDom;
    using System.CodeDom.Compiler;
	using System.Windows.Forms;
    using System.Collections;
	using System.Runtime.CompilerServices;
	using Microsoft.CSharp;
	using DataDynamics.ActiveReports;

	/// <summary>
	/// Holds one script's inputs in scriptData and the instance compiled from them. Only Language
	/// and Reset clear isScriptInitialized, so adding code, items or expressions after the first
	/// evaluation does not rebuild the script until one of them is used.
	/// </summary>
	internal class EventScriptHost
	{
		public enum ScriptLanguage
		{
            VBNet,
            CSharp
		}

		/// <summary>
		/// Signature of the handlers that supply a value for a fetched item, given the item's name.
		/// </summary>
		public delegate object ValueRequestHandler(string name);

        /// <summary>
        /// Shared by all hosts: maps a BuildKey string to an index in codeCache, and is locked
        /// while it is read or written.
        /// </summary>
        private static Hashtable assemblyCache = new Hashtable();
        /// <summary>
        /// Shared list of CompiledEntry snapshots, created on the first successful compile; while
        /// it is null, FindScriptinPool reports a miss at once.
        /// </summary>
        private static ArrayList codeCache = null;
		private ValueRequestHandler FetchValue;
		/// <summary>
		/// Set once InitializeScript has produced ScriptInstance; cleared by Reset and by a change
		/// of Language, so the next evaluation compiles or fetches again.
		/// </summary>
		private bool isScriptInitialized;
		private bool bDisposed=false;
		
		private ScriptData scriptData=new ScriptData();
		/// <summary>
		/// One named item that becomes a public field of the generated class; TypeName is set by
		/// AddItem and AddFetchedItem, ItemType only by AddObject, and FetchFromInstance is true
		/// only for AddFetchedItem.
		/// </summary>
		private class ScriptItem
		{
			public string Name;
			public object Value;
            public string TypeName;
			public Type ItemType;
			public bool FetchFromInstance;
		};

		/// <summary>
		/// Internal instance of the users script code
		/// </summary>

        public object ScriptInstance = null;

        private Hashtable  scriptItems = new Hashtable();
        public EventScriptHost()
		{
			isScriptInitialized = false;
        }

		#region Dispose implementation
		/// <summary>
		/// Runs the cleanup and suppresses the finalizer, so Dispose(false) does not run again for
		/// this object later.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);			
		}

		protected virtual void Dispose(bool disposing)
		{
			// Only the first call clears scriptData; bDisposed records that it has been done.
			if(!bDisposed)
			{
				scriptData=null;
			}
			bDisposed=true;
		}

		~EventScriptHost()
		{
			Dispose(false);
		}

		#endregion

		/// <summary>
		/// Stores the list itself rather than a copy. Each entry is cast to string and passed as an
		/// assembly reference when compiling, and only the entry count goes into the cache key.
		/// </summary>
		public void AddReferences(ArrayList externalReferences)
		{
			scriptData.ExternalReferences = externalReferences;
		}

		/// <summary>
		/// Resolves an item value by name. A fetched item asks the FetchInstanceValue handlers and
		/// gets null when none are attached. Any other item returns the value stored when it was
		/// added, and an unknown name returns null. With several handlers attached, the multicast
		/// call returns the last handler's result.
		/// </summary>
		object FetchInstanceValueCallBackFunction(string name)
		{
			ScriptItem item = (ScriptItem)scriptData.ItemTable[name];
            if (item != null)
            {
                if(item.FetchFromInstance)
                {
                    if(FetchValue!=null)
				        return FetchValue(name);
                    else
                        return null;
                }
                else
                {
                    return item.Value;
                }
            }
            return null;
		}
        
		/// <summary>
		/// Add and remove are synchronized on this instance, so concurrent subscriptions cannot
		/// lose a handler from FetchValue.
		/// </summary>
		public event ValueRequestHandler FetchInstanceValue
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { FetchValue += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { FetchValue -= value; }
		}

		/// <summary>
		/// Declares a field of the given type whose value is not stored here. Value stays null, so
		/// InitializeScript passes null to SetValue for this field, and lookups through
		/// FetchInstanceValueCallBackFunction go to the FetchInstanceValue handlers.
		/// </summary>
		public void AddFetchedItem(string Name,string TypeString)
		{
           
			if(scriptData.ItemTable==null)
				scriptData.ItemTable = new Hashtable();
            // Only fetched items reject duplicates. AddItem and AddObject replace the table
            // entry, while the earlier item stays in ScriptItems.
            if (scriptData.ItemTable[Name] != null) // duplicate name
                throw new ArgumentException("Duplicate script item name");
            
			ScriptItem item = new ScriptItem();
			
            item.Name = Name;
            item.Value = null;
            item.TypeName = TypeString;
            item.FetchFromInstance = true;

			// ScriptItems keeps insertion order, which fixes the order of fields in the generated
			// text and so the mapping of compile error lines to items.
			scriptData.ScriptItems.Add(item);

			scriptData.ItemTable[Name] = item;
		}
   
        /// <summary>
        /// Adds a field whose type is given as source text; the stored Value is copied into the
        /// field each time an instance is created.
        /// </summary>
        public void AddItem(string Name, string TypeString, object Value)
		{
           
			if(scriptData.ItemTable==null)
				scriptData.ItemTable = new Hashtable();

            ScriptItem item = new ScriptItem();
			
            item.Name = Name;
            item.Value = Value;
            item.TypeName = TypeString;
            item.FetchFromInstance = false;
	
			scriptData.ScriptItems.Add(item);
			scriptData.ItemTable[Name] = item;
		}
      
        /// <summary>
        /// Like AddItem but takes a Type; InitializeScript writes that type's name into the source
        /// and adds its assembly to the compile references.
        /// </summary>
        public void AddObject(string Name, Type type, object Value)
        {
           
          if(scriptData.ItemTable==null)
            scriptData.ItemTable = new Hashtable();

          ScriptItem item = new ScriptItem();
        
          item.Name = Name;
          item.Value = Value;
          item.TypeName = null;
          item.ItemType = type;
          item.FetchFromInstance = false;

          scriptData.ScriptItems.Add(item);
          scriptData.ItemTable[Name] = item;
        }
        
        /// <summary>
        /// Appends a block of user code after the generated fields, joining blocks with "\n\r".
        /// Code is kept by Reset and is never cleared here.
        /// </summary>
        public void AddCode(string code)
		{
			if(scriptData.Code==null)
			{
				scriptData.Code=code;
			}
			else
			{
				scriptData.Code=scriptData.Code+"\n\r"+code;
			}
		}
		public ScriptLanguage Language
		{
			get
			{
				return scriptData.Mode;
			}
			set
			{
				// Changing the language forces a rebuild at the next evaluation; setting the
				// current value keeps the existing instance.
				if (scriptData.Mode != value)
				{
					isScriptInitialized = false;
					scriptData.Mode = value;
				}
			}
		}

        /// <summary>
        /// Registers an expression that becomes a parameterless method named name and returns the
        /// expression's value. The two lists stay parallel, so the returned index is both the ID
        /// for EvaluateExpression and the expression's position in the generated text; the third
        /// expression added returns 2.
        /// </summary>
        public int AddExpression(string name, string expression)
		{
			if(scriptData.Expressions==null)
			{
                scriptData.Expressions = new ArrayList();
				scriptData.ExpressionNames = new ArrayList();
			}

			scriptData.ExpressionNames.Add(name);
			int index =scriptData.Expressions.Add(expression);
			return index;

		}

		/// <summary>
		/// Returns a value based on the evaluation of a hard bound expression
		/// given the exppression ID which was obtained during the name registration
		/// </summary>

        public object EvaluateExpression(int expressionID)
		{

            // Initialization comes before the null check, so the script is compiled even when no
            // expressions exist.
            if(!isScriptInitialized)
                InitializeScript();
           

			if(scriptData.Expressions==null)
				return null;
            
            // The ID selects the method name from ExpressionNames. Exceptions thrown by the
            // expression are not caught here, unlike in Eval.
            string name = (string)scriptData.ExpressionNames[expressionID];
            MethodInfo methInfo = ScriptInstance.GetType().GetMethod(name);
            object retval= methInfo.Invoke(ScriptInstance,null);
            return retval;
		}

        /// <summary>
        /// Calls a parameterless script method. A missing method and a thrown exception both yield
        /// null, the same as a method that returns null.
        /// </summary>
        public object InvokeEvent(string methodName)
        {
            return CallMethodWithArgs(methodName,null);
        }
        
        public object CallMethodWithArgs(string methodName, object[] parameters)
        {
            bool bSuccess;
            return Eval(methodName,parameters,out bSuccess);
        }
        
        /// <summary>
        /// Sets the host whose type name is compared in the cache lookup and whose assembly is
        /// referenced when compiling. On a cache miss InitializeScript calls HostObject.GetType(),
        /// so a non-null host is needed before the first evaluation that compiles.
        /// </summary>
        public void AddThisObject(object obj)
        {
            scriptData.HostObject = obj;
            if(obj==null)
            {
                scriptData.HostTypeName = "";
            }
            else
            {
                scriptData.HostTypeName = obj.GetType().ToString();
            }
        }
		/// <summary>
		/// Compiles or fetches the script when needed, then looks the method up by name among
		/// public methods. An overloaded name makes GetMethod throw AmbiguousMatchException instead
		/// of returning null.
		/// </summary>
		public object Eval(string methodName, object[] parameters,out bool bSuccess)
		{
			bSuccess = false;
			if(isScriptInitialized==false)
			{
				InitializeScript();
			}

            MethodInfo methInfo = ScriptInstance.GetType().GetMethod(methodName);
           
			if(methInfo==null)
				return null;
          
            object retval=null;
            // Any exception from the invoked method, wrapped by reflection, is swallowed and
            // reported only as bSuccess false with a null result.
            try
            {
                retval = methInfo.Invoke(ScriptInstance,parameters);
                bSuccess=true;
            }
            catch(Exception)
            {
                bSuccess = false;
            }
            return retval;
		}

		/// <summary>
		/// Clears items, expressions, the host object and the instance, and forces a recompile.
		/// Code, Language, external references and HostTypeName are kept, so a lookup after Reset
		/// still compares the old host type name until AddThisObject is called again.
		/// </summary>
		public void Reset()
		{
			if(isScriptInitialized)
			{
                ScriptInstance = null;
			}
		    // ScriptData creates ScriptItems and nothing in this class replaces it, so it is
		    // cleared in place. ItemTable goes back to null and is recreated by the next Add call.
		    scriptData.ScriptItems.Clear();
            scriptData.ItemTable = null;
            scriptItems = new Hashtable();
            isScriptInitialized = false;
			if(scriptData.Expressions!=null)
			{
				scriptData.Expressions.Clear();
				scriptData.ExpressionNames.Clear();
			}
            scriptData.HostObject=null;
		}

        /// <summary>
        /// Looks for a compiled assembly matching data. BuildKey narrows the search to one cached
        /// entry. The full code, host type name and each expression text and name are then
        /// compared, because the key holds only the code's length and no expression names. Returns
        /// null on any difference or when nothing is cached.
        /// </summary>
        private static CompiledEntry FindScriptinPool(ScriptData data)
        {
            int fieldIndex = -1;
            if (codeCache == null)
                return null;

            // Each static cache is locked on its own; the index read here is then used under the
            // codeCache lock.
            lock (assemblyCache)
            {
                object o = assemblyCache[data.BuildKey()];
                if (o == null)
                    return null;
                fieldIndex = (int)o;
            }

            lock (codeCache)
            {
                CompiledEntry sPool = (CompiledEntry)codeCache[fieldIndex];
            
                if (sPool.Code != data.Code)
                    return null;
                if (sPool.HostTypeName != data.HostTypeName)
                    return null;

                if (data.Expressions == null)
                {
                    if (sPool.Expressions != null)
                        return null;
                }
                else
                {
                    int expressionCount = data.Expressions.Count;

                    if (sPool.Expressions == null || data.Expressions.Count != sPool.Expressions.Count)
                        return null;
                    for (int i = 0; i < expressionCount; i++)
                    {
                        // Texts are compared when either side is non-null, and two nulls count as
                        // equal. The string casts make != compare text, because on object it
                        // compares references.
                        if ((data.Expressions[i] != null) || (sPool.Expressions[i] != null))
                        {
                            // need to case to string since comparison of two objects fails
                            if ((string)data.Expressions[i] != (string)sPool.Expressions[i])
                                return null;
                        }
                        if ((string)data.ExpressionNames[i] != (string)sPool.ExpressionNames[i])
                            return null;
                    }
                   
                }

                return sPool;
            }
        }

		/// <summary>
		/// Produces ScriptInstance either from a cached assembly or by generating, compiling and
		/// caching new source. Both paths then copy each item's Value into the public field of the
		/// same name.
		/// </summary>
		private void InitializeScript()
		{            
            CompiledEntry sPool = FindScriptinPool(scriptData);
            if (sPool != null)
            {
                scriptData.CompiledAssembly = sPool.Assembly;
                ScriptInstance = scriptData.CompiledAssembly.CreateInstance("DataDynamics.ActiveReports.ReportScript");
                int size = scriptData.ScriptItems == null ? 0 : scriptData.ScriptItems.Count;
                ScriptItem item;
                FieldInfo fi;                
                // Fields are matched by name; an item with no matching public field is skipped.
                for (int i = 0; i < size; i+=1) // for every element set the value in the script class
                {
                    item = (ScriptItem)scriptData.ScriptItems[i];
                    fi = ScriptInstance.GetType().GetField(item.Name);
                    if (fi != null)
                        fi.SetValue(ScriptInstance, item.Value);
                }
                isScriptInitialized = true;
                return;
            }
            StringBuilder tempStr = null;
            int startNamedItems =0;
            
			tempStr = new StringBuilder();
			bool vb = scriptData.Mode == ScriptLanguage.VBNet;
			// The VB.NET text keeps the C# line layout (three header lines, four lines an
			// expression, one a field), so compile errors map back the same way.
			tempStr.Append(vb ? "Namespace DataDynamics.ActiveReports\r\nPublic Class ReportScript\r\n\r\n" : "namespace DataDynamics.ActiveReports {\r\nclass ReportScript\r\n{\r\n");

            // Each expression is emitted as a method of exactly four lines, which is the count the
            // error mapping below relies on.
            int cookedExprCount = scriptData.Expressions == null ? 0 : scriptData.Expressions.Count;
            int counter=0;
            for(counter=0;counter<cookedExprCount;counter++)
            {
				tempStr.AppendFormat(vb ? "Public Function {0}() As Object\r\n\r\n\tReturn {1}\r\nEnd Function\r\n" : "public object {0}()\r\n{{\r\n\treturn {1};\r\n}}\r\n",
					(string)scriptData.ExpressionNames[counter], (string)scriptData.Expressions[counter]);
			}
            int noOfLines = cookedExprCount*4+4;
            cookedExprCount = scriptData.ScriptItems==null ? 0 : scriptData.ScriptItems.Count;
            for(counter=0;counter<cookedExprCount;counter++)
            {
                ScriptItem item = (ScriptItem)scriptData.ScriptItems[(counter)];

                // Reflection names nested types with '+', but source code writes them with '.', so
                // Outer+Inner becomes Outer.Inner.
                string typeName = item.ItemType != null ? item.ItemType.ToString().Replace('+', '.') : item.TypeName;
                tempStr.AppendFormat(vb ? "Public {1} As {0}\r\n" : "public {0} {1};\r\n", typeName, item.Name);
            }
            startNamedItems = noOfLines + (scriptData.ScriptItems == null ? 0 : scriptData.ScriptItems.Count);

            tempStr.Append(scriptData.Code);
			tempStr.Append(vb ? "\r\nEnd Class\r\nEnd Namespace\r\n" : "\r\n}\r\n}\r\n");

            string code = tempStr.ToString();
			System.CodeDom.Compiler.CompilerParameters parameters =new System.CodeDom.Compiler.CompilerParameters();
			parameters.GenerateInMemory = true;

			// Keep track of what assemblies we are adding, so that we do not
			// add the same assembly twice
			Hashtable assemblies = new Hashtable();

			// Add the reference to the assembly that referenced this assembly
			Assembly rootAssembly = scriptData.HostObject.GetType().Assembly;
			// assemblies records the locations already added, so later steps add each path only
			// once. External references are added without being recorded there.
			assemblies[rootAssembly.Location] = true;
			parameters.ReferencedAssemblies.Add(rootAssembly.Location);

            // Add the external references to other assemblies
            if (scriptData.ExternalReferences != null)
            {
                int externalCount = scriptData.ExternalReferences.Count;
                for (int counter1 = 0; counter1 < externalCount; counter1++)
                {
                    parameters.ReferencedAssemblies.Add((string)scriptData.ExternalReferences[counter1]);
                }
            }
			// Find all the assemblies that are referenced by rootAssembly,
			// and ensure that these are added as referenced assemblies
			// when we compile.
			AssemblyName[] referencedAssemblyNames = rootAssembly.GetReferencedAssemblies();
			foreach (AssemblyName aname in referencedAssemblyNames)
			{
				// Each referenced name is loaded into the current AppDomain to obtain its file
				// location for the compiler.
				Assembly asm = AppDomain.CurrentDomain.Load(aname);
				string loc = asm.Location;
				if (!assemblies.Contains(loc))
				{
					assemblies[loc] = true;
					parameters.ReferencedAssemblies.Add(loc);
				}
			}

            // If no recorded path contains system.dll or system.drawing.dll (compared in
            // lowercase, as substrings), the bare file name is added as a reference.
            foreach (string s in new string[] { "system.dll", "system.drawing.dll" })
            {
                bool found = false;
                ICollection vals = assemblies.Keys;
                foreach (string str in vals)
                {
                    if (-1 != str.ToLower().IndexOf(s))
                    {
                        found = true;
                        break;
                    }
                }
                 
                if (!found)
                {
                    assemblies[s] = true;
                    parameters.ReferencedAssemblies.Add( s ); 
                }
            }
		
			// Add references to any assemblies that contain object that created
			// via AddObject(), because the user may have assigned 
			//    a value that is derived from a type not in the assemblies
			//    we have already identified
			int itemCount = scriptData.ScriptItems==null ? 0 : scriptData.ScriptItems.Count;
			// Types given through AddObject may live in assemblies not found above, and the
			// generated fields need them referenced.
			for (int i = 0; i < itemCount; i++)
			{
				ScriptItem s = (ScriptItem)scriptData.ScriptItems[i];
				if (s.ItemType == null)
					continue;
    			string loc = s.ItemType.Assembly.Location;
				if (!assemblies.Contains(loc))
				{
					assemblies[loc] = true;
					parameters.ReferencedAssemblies.Add(loc);
				}
			}
            // VB.NET goes through VisualBasicCompiler and C# through CSharpCodeProvider; both get
            // the same parameters and generated text.
            CompilerResults retResult = vb ? VisualBasicCompiler.Compile(parameters, code) : new CSharpCodeProvider().CompileAssemblyFromSource(parameters, code);
            if (retResult != null && retResult.Errors != null && retResult.Errors.HasErrors)
            {
                StringBuilder msg = new StringBuilder();
                
                int errorCount=retResult.Errors.Count;
                for(int i=0;i<errorCount;i++)
                {
                    CompilerError error = retResult.Errors[i];
                    // Warnings are skipped. Each error is attributed by its line to an item field,
                    // an expression method or a user code line; errors in the header lines are
                    // reported with the whole generated source.
                    if(error != null && !error.IsWarning)
                    {
                        if (error.Line>=noOfLines && error.Line <startNamedItems)
                        {
                            int namedLine = error.Line-noOfLines;
                            ScriptItem name = (ScriptItem)scriptData.ScriptItems[(namedLine)];
                            msg.AppendFormat("Script Compile Error in item added using AddNamedItem API Name={0} Value=[{1}]\r\n",name.Name,name.Value);
                            msg.AppendFormat("\t {0}\r\n\r\n",error.ErrorText);
                        }
                        else if(error.Line >=4 && error.Line<noOfLines)
                        {
                            int realErr = (error.Line-4)>>2;// divide by 4
                            msg.AppendFormat("Script Compile Error in control expression {0} [={1}]\r\n",(string)this.scriptData.ExpressionNames[realErr],(string)this.scriptData.Expressions[realErr]);
                            msg.AppendFormat("\t {0}\r\n\r\n",error.ErrorText);
                        }
                        else if(error.Line>=startNamedItems)
                        {
                            msg.AppendFormat("Report Script Compile Error on line {0} Error = {1}\r\n",(error.Line-startNamedItems+1),error.ErrorText);
                        }
                        else
                        {
                            msg.AppendFormat("Report Script Compile Error on line {0} Error = {1} , \r\nCode={2}\r\n",error.Line,error.ErrorText,code);
                        }
                    }
                }
                string fin = msg.ToString();
                // When no error produced text, the generated source is shown in a message box, and
                // the exception is then thrown with the empty message.
                if (fin.Trim().Length == 0)
                    MessageBox.Show(code);

                throw new ReportException(fin);
            }
            else
            {
                scriptData.CompiledAssembly = retResult.CompiledAssembly;
                // This class name must match the one written into the header of the generated
                // text.
                ScriptInstance = scriptData.CompiledAssembly.CreateInstance("DataDynamics.ActiveReports.ReportScript");
                if (codeCache == null)
                    codeCache = new ArrayList();
                lock (codeCache)
                {
                    CompiledEntry sPool2 = new CompiledEntry();
                    sPool2.Assembly = retResult.CompiledAssembly;
                    sPool2.Code = scriptData.Code;
                    sPool2.HostTypeName = (scriptData.HostObject == null ? "" : scriptData.HostObject.GetType().ToString());
                    // The lists are cloned, so later AddExpression or Reset calls on this host do
                    // not change the snapshot that FindScriptinPool compares against.
                    if (scriptData.Expressions == null)
                        sPool2.Expressions = null;
                    else
                        sPool2.Expressions = (ArrayList)scriptData.Expressions.Clone();
                    sPool2.ExpressionNames = scriptData.ExpressionNames == null ? null : (ArrayList)scriptData.ExpressionNames.Clone();
                    // The new entry's index is stored under this host's key. An earlier entry with
                    // the same key stays in codeCache but can no longer be reached through
                    // assemblyCache.
                    int fi= codeCache.Add(sPool2);
                    lock (assemblyCache)
                    {
                        string key = scriptData.BuildKey();
                        assemblyCache[key] = fi;
                    }
                }
                int size = scriptData.ScriptItems == null ? 0 : scriptData.ScriptItems.Count;
                ScriptItem item;
                FieldInfo fi1;
                for (int i = 0; i < size; i += 1) // for every element set the value in the script class
                {
                    item = (ScriptItem)scriptData.ScriptItems[i];
                    fi1 = ScriptInstance.GetType().GetField(item.Name);
                    if (fi1 != null)
                        fi1.SetValue(ScriptInstance, item.Value);
                }

                isScriptInitialized = true;
            }
		}
        /// <summary>
        /// Snapshot of the inputs that produced a cached assembly, compared field by field by
        /// FindScriptinPool.
        /// </summary>
        private class CompiledEntry
        {
            public string Code;
            public ArrayList Expressions;
            public ArrayList ExpressionNames;
            public Assembly Assembly;
            public string HostTypeName;
        };
        /// <summary>
        /// All per-host script inputs plus the compiled assembly. ScriptItems starts as an empty
        /// list, while ItemTable, Expressions and ExpressionNames start null and are created on
        /// first use; Mode defaults to CSharp.
        /// </summary>
        public class ScriptData
        {
            public Assembly CompiledAssembly
            {
                get
                {
                    return compiledAssembly;
                }
                set
                {
                    compiledAssembly = value;
                }
            }
            
            public ArrayList ExpressionNames
            {
                get
                {
                    return expressionsName;
                }
                set
                {
                    expressionsName = value;
                }
            }
            
            public ArrayList Expressions
            {
                get
                {
                    return expressions;
                }
                set
                {
                    expressions = value;
                }
            }
            
            public ArrayList ExternalReferences
            {
                get
                {
                    return externalReferences;
                }
                set
                {
                    externalReferences = value;
                }
            }
            
            public string Code
            {
                get
                {
                    return code;
                }
                set
                {
                    code = value;
                }
            }
            
            public ScriptLanguage Mode
            {
                get
                {
                    return language;
                }
                set
                {
                    language = value;
                }
            }
            
            public Hashtable ItemTable
            {
                get
                {
                    return itemsHashTable;
                }
                set
                {
                    itemsHashTable = value;
                }
            }
            
            public ArrayList ScriptItems
            {
                get
                {
                    return sortedItems;
                }
                set
                {
                    sortedItems = value;
                }
            }
            
            public object HostObject
            {
                get
                {
                    return instance;
                }
                set
                {
                    instance = value;
                }
            }
            
            public string HostTypeName
            {
                get
                {
                    return instanceType;
                }
                set
                {
                    instanceType = value;
                }
            }
            /// <summary>
            /// Concatenates the code length, every expression text, every item name, the external
            /// reference count and the host type name. For code "abc", expressions "x+1" and "y",
            /// items a and b, two references and host type Foo.Bar, the key is "3x+1yab2Foo.Bar".
            /// Different inputs can give the same key, which is why FindScriptinPool checks the
            /// stored entry again.
            /// </summary>
            public string BuildKey()
            {
                StringBuilder sb = new StringBuilder();
                if (code != null)
                    sb.Append(code.Length.ToString());

                if (expressions != null)
                {
                    int noOfItems = expressions.Count;
                    for (int i = 0; i < noOfItems; ++i)
                    {
                        sb.Append((string)expressions[i]);
                    }
                }
                if (sortedItems != null)
                {
                    int noOfItems = sortedItems.Count;
                    for (int i = 0; i < noOfItems; ++i)
                    {
                        sb.Append(((ScriptItem)sortedItems[i]).Name);
                    }
                }
                if (externalReferences != null)
                {
                    sb.Append(externalReferences.Count);
                }
                // A null host type name appends nothing.
                sb.Append(instanceType);
                return sb.ToString();
            }

            private Assembly compiledAssembly;

            private string code = null;
            
            private ArrayList expressions = null;

            private ArrayList expressionsName = null;

            private ArrayList sortedItems = new ArrayList();

            private object  instance = null;
		
            private string  instanceType = null;

            private ArrayList externalReferences=null;
            
            private Hashtable itemsHashTable = null;
            
            private ScriptLanguage language = ScriptLanguage.CSharp;
		}
    }
}
