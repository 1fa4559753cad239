/*
 * Keeps a table of event bindings (object name, event name, handler method) for a report on the
 * design surface, and rebuilds the designer-managed block of the report's source from that table
 * and the live report. MergeReportCode parses the current source with the host's CodeDom provider
 * and finds the report class by name. It reloads the bindings from InitializeReport, or from raw
 * text if that fails, and may add one new binding. GenerateCodeDomSource then emits a fresh class,
 * and GetModifiedCode keeps only the text between the "CodeGen Start" and "CodeGen End" marker
 * comments. Access levels for sections and controls live in a separate hashtable, and
 * SetEventBinding sets a flag so the next merge keeps the in-memory table rather than reloading it
 * from code.
 */
using System;
using System.Collections;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualStudio.Designer.Interfaces;

namespace DataDynamics.ActiveReports.Design
{
	internal class ReportEventBinder
	{
		/// <summary>
		/// Three parallel ArrayLists form the table, and one index across all three is one binding.
		/// The object name "$this" stands for the report itself. AddBinding does not check for
		/// duplicates, and every lookup returns the first match.
		/// </summary>
		internal class EventBindingTable
		{
			/// <summary>
			/// Every add and remove touches all three lists together, so their counts stay equal;
			/// BindingCount and the index getters depend on that.
			/// </summary>
			ArrayList m_objectNameArr = new ArrayList();
			ArrayList m_eventNameArr = new ArrayList();
			ArrayList m_methodNameArr = new ArrayList();

			public EventBindingTable()
			{
			}

			public int BindingCount
			{
				get
				{
					return m_objectNameArr.Count;
				}
			}

			public void ResetBindings()
			{
				// New lists are created rather than cleared, so any reference to the old lists is
				// left untouched.
				m_objectNameArr = new ArrayList();
				m_eventNameArr = new ArrayList();
				m_methodNameArr = new ArrayList();
			}

			public void AddBinding(string objectName, string eventName, string methodName)
			{
				this.m_objectNameArr.Add(objectName);
				m_eventNameArr.Add(eventName);
				m_methodNameArr.Add(methodName);
			}

			/// <summary>
			/// Returns true only when an entry for the object/event pair already existed; that
			/// entry is then removed if methodName is empty, or renamed otherwise. Example: with
			/// ("$this","FetchData","A") stored, UpdateBinding("$this","FetchData","") removes it
			/// and returns true.
			/// </summary>
			public bool UpdateBinding(string objectName, string eventName, string methodName)
			{
				int size = m_objectNameArr.Count;
				for(int i=0; i<size; ++i)
				{
					// Both operands are typed string, so == compares the text rather than the
					// references.
					if((string)m_objectNameArr[i] == objectName && (string)m_eventNameArr[i]==eventName)
					{
						// An empty method name means the event is being unbound.
						if(methodName == "")
						{
							m_objectNameArr.RemoveAt(i);
							m_eventNameArr.RemoveAt(i);
							m_methodNameArr.RemoveAt(i);
						}
						else
						{
							m_methodNameArr[i] = methodName;
						}
						// Returns at the first match, so any later duplicate of the same pair
						// stays unchanged.
						return true;
					}
				}
				// No entry matched, so a new one is appended unless the method name is empty,
				// since then there is nothing to bind.
				if(methodName != "")
					AddBinding(objectName, eventName, methodName);
				// False is returned both when nothing changed and when a new entry was appended.
				return false;
			}

			public string GetObjectNameAt(int index)
			{
				return (string)m_objectNameArr[index];
			}

			public string GetEventNameAt(int index)
			{
				return (string)m_eventNameArr[index];
			}

			public string GetMethodNameAt(int index)
			{
				return (string)m_methodNameArr[index];
			}

			/// <summary>
			/// Matches only when all three names are equal, unlike FindMethodName, which ignores
			/// the method.
			/// </summary>
			public bool ContainsBinding(string objectName, string eventName, string methodName)
			{
				int size = m_objectNameArr.Count;
				for(int i=0; i<size; ++i)
				{
					if((string)m_objectNameArr[i] == objectName && (string)m_eventNameArr[i]==eventName && (string)m_methodNameArr[i] == methodName)
					{
						return true;
					}
				}
				return false;
			}

			public string FindMethodName(string objectName, string eventName)
			{
				int size = m_objectNameArr.Count;
				for(int i=0; i<size; ++i)
				{
					if((string)m_objectNameArr[i] == objectName && (string)m_eventNameArr[i]==eventName)
					{
						return (string)m_methodNameArr[i];
					}
				}
				// Null, not an empty string, signals that no binding exists; MergeReportCode
				// relies on this to decide whether to add one.
				return null;
			}
		}

		/// <summary>
		/// Bundles the inputs for GenerateCodeDomSource. leadTabCount is the number of tabs put
		/// before each emitted line. The first character of resourceHint chooses how the layout is
		/// loaded: 'R' or 'N'.
		/// </summary>
		private class GenerationContext
		{
			public DataDynamics.ActiveReports.ActiveReport report;
			public ICodeGenerator generator;
			public CodeTypeDeclaration reportClass;
			public EventBindingTable bindings;
			public int leadTabCount;
			public string resourceHint;
		}

		/// <summary>
		/// Access levels for section and control fields. AccessPrivate is the default and is never
		/// stored in m_needSection.
		/// </summary>
		internal const short	AccessPublic			= 0;
		internal const short	AccessProtected			= 1;
		internal const short	AccessProtectedFriend	= 2;
		internal const short	AccessFriend			= 3;
		internal const short	AccessPrivate			= 4;

		/// <summary>
		/// Text markers for C# event hookups, tried in this order by ParseEventBindingsFromText.
		/// The text after a marker, up to ")", is taken as the method name.
		/// </summary>
		private const string EventHandlerAttachPrefix = "+= new System.EventHandler(";
		private const string FetchEventHandlerAttachPrefix = "+= new DataDynamics.ActiveReports.ActiveReport.FetchEventHandler(";
		private const string ParameterUIClosedHandlerAttachPrefix = "+= new DataDynamics.ActiveReports.ActiveReport.ParameterUIClosedHandler(";

		/// <summary>
		/// Maps a section or control name to its boxed short access level. Only non-private levels
		/// are stored.
		/// </summary>
		Hashtable m_needSection		= new Hashtable();
		/// <summary>
		/// Becomes true the first time GetEventHandlerName runs, and nothing in this class sets it
		/// back to false, so SyncCode is raised at most once per instance.
		/// </summary>
		bool m_bLoadPending = false;
		/// <summary>
		/// Set by SetEventBinding. It tells the next MergeReportCode to keep the in-memory table
		/// instead of reloading it from code, and that merge clears it.
		/// </summary>
		bool m_bEventWithNoHandlerAdded = false;
		/// <summary>
		/// Set when the provider's file extension is "vb". Nothing in this class resets it to
		/// false.
		/// </summary>
		public bool isVisualBasic = false;
		internal string reportClassName="";

		public ReportEventBinder()
		{
			m_bLoadPending = false;
		}

		public bool IsSynced
		{
			get
			{
				return m_bLoadPending;
			}
		}

		/// <summary>
		/// Names with no entry count as private.
		/// </summary>
		internal short GetAccessLevel(string name)
		{
			if(m_needSection.Contains(name))
				return (short)m_needSection[name];
			else
				return AccessPrivate;
		}

		/// <summary>
		/// Any old entry is removed first, so setting AccessPrivate simply deletes the entry.
		/// ObjectModifierChanged is raised even when the level did not change.
		/// </summary>
		internal void SetAccessLevel(string name, short val)
		{
			if(m_needSection.Contains(name))
			{
				m_needSection.Remove(name);
			}
			if(val != AccessPrivate)
				m_needSection[name] = val;

			RaiseObjectModifierChanged();
		}

		internal void RaiseObjectModifierChanged()
		{
			if(ObjectModifierChanged != null)
			{
				ObjectModifierChanged(this, System.EventArgs.Empty);
			}
		}

		public event EventHandler ObjectModifierChanged;

		public event EventHandler SyncCode;

		/// <summary>
		/// Return a event call back method for specific event of a specific object
		/// </summary>
		public string GetEventHandlerName(string objectName, EventDescriptor eventDesc)
		{
			// On the first call, subscribers to SyncCode are asked to sync the code before the
			// binding is read.
			if(m_bLoadPending==false)
			{
				// sync document is pending until code view start syncing
				if(SyncCode != null)
				{
					SyncCode(this, System.EventArgs.Empty);
				}
				m_bLoadPending = true;
			}

			// Returns null when the object/event pair has no binding.
			return GetEventBinding(objectName, eventDesc.Name);
		}

		/// <summary>
		/// Updates or inserts through UpdateBinding. The flag is set and the event raised when an
		/// existing entry was changed or removed, or when methodName is empty. A brand-new
		/// non-empty binding sets neither: for ("detail","Format","detail_Format") with no match,
		/// UpdateBinding appends and returns false.
		/// </summary>
		public void SetEventBinding(string objectName, string eventName, string methodName)
		{
			if(m_docEventArray == null)
			{
				m_docEventArray = new EventBindingTable();
			}

			if(m_docEventArray.UpdateBinding(objectName, eventName, methodName) || methodName=="")
			{
				m_bEventWithNoHandlerAdded = true;

				RaiseObjectModifierChanged();
			}
		}

		public string GetEventBinding(string objectName, string eventName)
		{
			if(m_docEventArray != null)
				return m_docEventArray.FindMethodName(objectName, eventName);
			else
				return null;
		}

		/// <summary>
		/// Merges the designer-managed code of the report into the current code
		/// </summary>
		/// <param name="Report">The report on design surface</param>
		public object[] MergeReportCode(ActiveReport Report, object obj, string currentCode, string sectionName, string eventName, string methodName, int leadTabCount, string resourceHint)
		{
			// The host object must expose a CodeDom provider, which supplies both the parser and
			// the generator for the report's language.
			IVSMDCodeDomProvider codeDomProvider = obj as IVSMDCodeDomProvider;
			CodeDomProvider cdProvider = codeDomProvider.CodeDomProvider as CodeDomProvider;

			ICodeParser codeParser = cdProvider.CreateParser();
			ICodeGenerator codeGenerator = cdProvider.CreateGenerator();	
			bool bVBCodeGen = false;
			if(cdProvider.FileExtension == "vb")
			{
				bVBCodeGen = true;
				isVisualBasic = true;
			}
    
			CodeCompileUnit codeUnit = null;
			TextReader tReader = new StringReader(currentCode);
			try
			{
				// If the source cannot be parsed, the method returns null and nothing is merged.
				codeUnit = codeParser.Parse(tReader);
			}
			catch(Exception)
			{
				return null;
			}

			// resourceHint has the form prefix[;className]. Example: for "Rfoo.xml;MyReport", ';'
			// is at 8, the class name is "MyReport", resourceHintLen becomes 17-8=9, and
			// Substring(0,8) gives "Rfoo.xml", so the ';' is dropped too. Without a ';', the class
			// looked for is named "DataDynamics.ActiveReports.ActiveReport".
			string designerBaseClassName = String.Empty;
			if (resourceHint!=null)
			{
				int indexForSep = resourceHint.IndexOf(";");
				int resourceHintLen = resourceHint.Length;
				if (indexForSep != -1)
				{
					if (resourceHint.Length > indexForSep+1)
					{
						designerBaseClassName = resourceHint.Substring(indexForSep + 1);
					}
					if (designerBaseClassName!=null)
					{
						designerBaseClassName = designerBaseClassName.Trim();
						resourceHintLen -= designerBaseClassName.Length;
					}
					resourceHint = resourceHint.Substring(0, resourceHintLen - 1);
				}
				else
				{
					designerBaseClassName = "DataDynamics.ActiveReports.ActiveReport";
				}
				// For an 'N' hint, the leading tabs are dropped when the first namespace is
				// missing or unnamed, since the class then sits at the top level.
				if (resourceHint[0] == 'N')
				{
					if (leadTabCount != 0)
					{
						if (codeUnit.Namespaces.Count < 1 || codeUnit.Namespaces[0].Name == string.Empty)
							leadTabCount = 0;
					}
				}
			}

			// Get the CodeDom ActiveReport class
			CodeTypeDeclaration codeClass = GetReportCodeDom(codeUnit, designerBaseClassName);
			// A null section name means the report itself.
			if(sectionName == null)
				sectionName = "$this";

			if(m_bEventWithNoHandlerAdded == false)
			{
				try
				{
					// LoadEventBindings throws ArgumentNullException when no report class was
					// found, which sends control to the text fallback. That fallback appends to
					// the current table without resetting it.
					LoadEventBindings(codeClass, bVBCodeGen);
				}
				catch (Exception)
				{
					// The CodeDom walk failed, or found no report class, so bindings are scraped from
					// the raw text instead.
					// This relies on the "// Attach Report Events" comment that
					// GenerateCodeDomSource emits.
					ParseEventBindingsFromText(currentCode);					
				}
			}
			// Cleared here so the next merge reloads the bindings from code again.
			m_bEventWithNoHandlerAdded = false;

			bool bCodeDefined = false;
			// A new event was requested. If it has no binding yet, one is added and a handler stub
			// will be returned. If it already has one, the existing method is kept.
			if(eventName != null && eventName != string.Empty)
			{
				string exist = m_docEventArray.FindMethodName(sectionName, eventName);
				if(exist == null)
				{
					bCodeDefined = true;
					if(sectionName=="$this" && !isVisualBasic && codeClass != null && methodName.StartsWith(codeClass.Name) == false)
					{
						// In C#, report-level handlers get the class name as a prefix. Example:
						// class "Invoice" and method "ReportStart" give "Invoice_ReportStart"; a
						// name that already starts with "Invoice" is left as it is.
						methodName = codeClass.Name + "_" + methodName;
					}

					m_docEventArray.AddBinding(sectionName, eventName, methodName);
				}
			}

			// The report class was found, so the code can be updated
			if(codeClass != null)
			{
				// The context shares m_docEventArray by reference, so the generated attach
				// statements reflect the binding just added.
				GenerationContext codeInfo = new GenerationContext();
				codeInfo.report = Report;
				codeInfo.generator = codeGenerator;
				codeInfo.bindings = m_docEventArray;
				codeInfo.leadTabCount = leadTabCount;
				codeInfo.reportClass = codeClass;
				codeInfo.resourceHint = resourceHint;

				string codeDomModified = GenerateCodeDomSource(this, codeInfo, bVBCodeGen);

				if(bCodeDefined)
				{
					// A two-element result carries the regenerated designer block and then the new
					// handler stub; a one-element result carries only the block.
					object[] retCode = new object[2];
					retCode[0] = codeDomModified;
					retCode[1] = GenerateEventHandlerCode(codeGenerator, codeClass.Name, sectionName, eventName, methodName, leadTabCount, bVBCodeGen);
					return retCode;
				}
				else
				{
					object[] retCode = new object[1];
					retCode[0] = codeDomModified;
					return retCode;
				}

			}
			// Null when no class with the expected name and a base type exists in the parsed code.
			return null;
		}

		public void ParseEventBindingsFromText(string currentCode)
		{
			// Load event bindings from code.
			//find "void InitializeReport" after it find "{" then "// Attach Report Events"
			int initIndex = currentCode.IndexOf("void InitializeReport");
			if(initIndex != -1)
			{
				int nextBracket = currentCode.IndexOf("{", initIndex);
				if(nextBracket != -1)
				{
					string attach = "// Attach Report Events";
					int attachIndex = currentCode.IndexOf(attach, nextBracket);
					if(attachIndex != -1)
					{
						attachIndex += attach.Length;
						int endBracket = currentCode.IndexOf("}", attachIndex);
						// Only the text between the marker and the first following "}" is scanned,
						// and it must be at least one character long.
						if(endBracket != -1 && endBracket-attachIndex-1 > 0)
						{
							// Skips the one character right after the marker, which is the line
							// break ending the comment line.
							string code = currentCode.Substring(attachIndex+1, endBracket-attachIndex-1);
							// Splitting on '\r' can leave '\n' at the start of lines; the Trim
							// calls below remove it.
							string[] allLines = code.Split('\r');

							string findKeyWord;
							for(int j=0; j<allLines.Length; j++)
							{
								string thisLine = allLines[j];

								findKeyWord = EventHandlerAttachPrefix;
								int findTagLocation = thisLine.IndexOf(findKeyWord);
								if(findTagLocation == -1)
								{
									findKeyWord = FetchEventHandlerAttachPrefix;
									findTagLocation = thisLine.IndexOf(findKeyWord);
								}

								if(findTagLocation == -1)
								{
									findKeyWord = ParameterUIClosedHandlerAttachPrefix;
									findTagLocation = thisLine.IndexOf(findKeyWord);
								}

								if(findTagLocation != -1)
								{
									// Example: "this.detail.Format += new
									// System.EventHandler(this.detail_Format);" gives
									// "this.detail.Format", then "detail.Format", then the pair
									// ("detail","Format"), while the method part is cut at ")" and
									// becomes "detail_Format".
									string objectAndEvent = thisLine.Substring(0, findTagLocation).Trim();
									string methodName = thisLine.Substring(findTagLocation+findKeyWord.Length).Trim();
									int lastBracket = methodName.IndexOf(")");
									if(lastBracket != -1)
									{
										methodName = methodName.Substring(0, lastBracket);
									}
									else
									{
										// A line with no ")" produces an empty method name and is
										// skipped below.
										methodName = "";
									}

									if(objectAndEvent.StartsWith("this."))
									{
										objectAndEvent = objectAndEvent.Substring(5);
									}

									if(methodName.StartsWith("this."))
									{
										methodName = methodName.Substring(5);
									}
									string[] objectEventPair = objectAndEvent.Split('.');
									if(methodName.Length > 0)
									{
										// A bare event name binds to "$this". Any target with
										// three or more dotted parts is ignored.
										if(objectEventPair.Length == 2)
										{
											m_docEventArray.AddBinding(objectEventPair[0], objectEventPair[1], methodName);
										}
										else if(objectEventPair.Length == 1)
										{
											m_docEventArray.AddBinding("$this", objectEventPair[0], methodName);
										}
									}								
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		///  Load the event bindings attached in InitializeReport of the report class
		/// </summary>
		public void LoadEventBindings(CodeTypeDeclaration reportClass, bool isVBCode)
		{
			if(reportClass == null)
				throw new ArgumentNullException("reportClass");

			reportClassName = reportClass.Name;

			m_docEventArray.ResetBindings();

			int membersCount = reportClass.Members.Count;
			for(int j=0; j<membersCount; j++)
			{
				if(reportClass.Members[j] is CodeMemberMethod)
				{
					CodeMemberMethod meth = (CodeMemberMethod)reportClass.Members[j];
					if(meth.Name == "InitializeReport")
					{
						int statementsCount = meth.Statements.Count;
						for(int k=0; k<statementsCount; k++)
						{
							if(meth.Statements[k] is CodeAttachEventStatement)
							{
								CodeAttachEventStatement codeAttachStatement = (CodeAttachEventStatement)meth.Statements[k];
								CodeExpression expres = codeAttachStatement.Event.TargetObject;

								if(expres != null)
								{
									if(expres is CodeFieldReferenceExpression)
									{
										CodeFieldReferenceExpression fieldExp = (CodeFieldReferenceExpression)expres;
										CodeObjectCreateExpression createExp = codeAttachStatement.Listener as CodeObjectCreateExpression;
										if(createExp != null)
										{
											// The handler method is read from the first
											// constructor argument of the delegate creation.
											CodeMethodReferenceExpression methodExp = createExp.Parameters[0] as CodeMethodReferenceExpression;
											if(methodExp != null)
											{
												m_docEventArray.AddBinding(fieldExp.FieldName, codeAttachStatement.Event.EventName, methodExp.MethodName);
											}
										}
									}
									else if(expres is CodeThisReferenceExpression)
									{
										CodeObjectCreateExpression createExp = codeAttachStatement.Listener as CodeObjectCreateExpression;
										if(createExp != null)
										{
											CodeMethodReferenceExpression methodExp = createExp.Parameters[0] as CodeMethodReferenceExpression;
											if(methodExp != null)
											{
												m_docEventArray.AddBinding("$this", codeAttachStatement.Event.EventName, methodExp.MethodName);
											}
										}
									}
								}
						
							}
							else if(meth.Statements[k] is CodeExpressionStatement)
							{
								CodeExpressionStatement codeExp = (CodeExpressionStatement)meth.Statements[k];
								
								 if(codeExp.Expression is CodeMethodInvokeExpression)
								 {
									CodeMethodInvokeExpression methodInvokeExp = (CodeMethodInvokeExpression)codeExp.Expression;
									if(methodInvokeExp.Parameters.Count == 1 && methodInvokeExp.Parameters[0] is CodeDelegateCreateExpression)
									{
										if(methodInvokeExp.Method.TargetObject is CodeFieldReferenceExpression)
										{
											
											string myControlName = ((CodeFieldReferenceExpression)methodInvokeExp.Method.TargetObject).FieldName;
											if(methodInvokeExp.Method.MethodName.StartsWith("add_"))
											{
												CodeDelegateCreateExpression delegateExp = (CodeDelegateCreateExpression)methodInvokeExp.Parameters[0];
												// Strips the "add_" prefix, so "add_Format" gives
												// the event name "Format".
												String eventName = methodInvokeExp.Method.MethodName.Substring(4);
												m_docEventArray.AddBinding(myControlName, eventName, delegateExp.MethodName);											
											}

										}

										if(methodInvokeExp.Method.TargetObject is CodeThisReferenceExpression)
										{
											if(methodInvokeExp.Method.MethodName.StartsWith("add_"))
											{
												CodeDelegateCreateExpression delegateExp = (CodeDelegateCreateExpression)methodInvokeExp.Parameters[0];
												String eventName = methodInvokeExp.Method.MethodName.Substring(4);
												m_docEventArray.AddBinding("$this", eventName, delegateExp.MethodName);											
											}
										}
									}
								 }
							}
						}
						
					}
				}
			}
		}

		/// <summary>
		/// Returns the first class in any namespace that has at least one base type and the given
		/// name, or null if there is none.
		/// </summary>
		private static CodeTypeDeclaration GetReportCodeDom(CodeCompileUnit cUnit, string reportClassName)
		{
			for (int i=0; i<cUnit.Namespaces.Count; ++i)
			{
				CodeNamespace cNameSpace = cUnit.Namespaces[i];
				for(int j=0; j< cNameSpace.Types.Count; ++j)
				{
					CodeTypeDeclaration cClass = cNameSpace.Types[j];
					if(cClass.IsClass && cClass.BaseTypes.Count > 0 && cClass.Name == reportClassName)
					{
						return cClass;
					}
				}
			}
			return null;
		}

		static CodeGeneratorOptions CreateOption()
		{
			CodeGeneratorOptions cgo = new CodeGeneratorOptions();
			// C bracing and tab indentation with no blank lines between members; GetModifiedCode
			// works line by line on this output.
			cgo.BracingStyle = "C";
			cgo.IndentString = "\t";
			cgo.BlankLinesBetweenMembers = false;
			return cgo;
		}

		/// <summary>
		/// Generate String for Event Handler
		/// </summary>
		static string GenerateEventHandlerCode(ICodeGenerator codeGen, string className, string fieldName, string eventName, string methodName, int leadTabCount, bool bVBCodeGen)
		{
			if(!bVBCodeGen)
			{
				CodeTypeDeclaration codeClass = new CodeTypeDeclaration("ReportClass");

				CodeMemberMethod eventMethod = new CodeMemberMethod();
				eventMethod.Name = methodName;
				eventMethod.Attributes = MemberAttributes.Private|MemberAttributes.Final;
				eventMethod.Comments.Add(new CodeCommentStatement("CodeGen Start"));
				CodeParameterDeclarationExpression parameter1 = new CodeParameterDeclarationExpression(typeof(object), "sender");

				Type param2Type;
				string param2Name = "eArgs";
				// Only report-level ParameterUIClosed and FetchData get special second parameters;
				// every other event takes System.EventArgs.
				if(fieldName == "$this" && eventName=="ParameterUIClosed")
				{
					param2Type = typeof(bool);
					param2Name = "Cancelled";
				}
				else if(fieldName == "$this" && eventName=="FetchData")
				{
					param2Type = typeof(DataDynamics.ActiveReports.ActiveReport.FetchEventArgs);
				}
				else
				{
					param2Type = typeof(System.EventArgs);
				}

				CodeParameterDeclarationExpression parameter2 = new CodeParameterDeclarationExpression(param2Type, param2Name);
				eventMethod.Parameters.Add(parameter1);
				eventMethod.Parameters.Add(parameter2);
				codeClass.Members.Add(eventMethod);
				// The placeholder comment ensures the generated method body is not empty.
				eventMethod.Statements.Add(new CodeCommentStatement("Event Code"));

				CodeMemberMethod endMarker = new CodeMemberMethod(); 
				endMarker.Name = "EndMarker";
				endMarker.Comments.Add(new CodeCommentStatement("CodeGen End"));
				codeClass.Members.Add(endMarker);

				StringWriter sWriter = new StringWriter();
				codeGen.GenerateCodeFromType(codeClass, sWriter, CreateOption());
				return GetModifiedCode(sWriter.ToString(), leadTabCount).ToString();
			}
			else
			{
				string lead4 = new string(' ' , 4);
				string eventMethod;
				if (fieldName == "$this" && eventName == "FetchData")
				{
					// The VB branch names the Sub from the class or field name plus the event and
					// ignores methodName. Example: field "detail" with event "Format" gives
					// "Private Sub detail_Format(...) Handles detail.Format".
					eventMethod = "Private Sub " + className + "_" + eventName + "(ByVal sender As Object, ByVal e As ActiveReport.FetchEventArgs) Handles MyBase." + eventName;
				}
				else if(fieldName == "$this" && eventName=="ParameterUIClosed")
				{
					eventMethod = "Private Sub " + className + "_" + eventName + "(ByVal sender As Object, ByVal Cancelled as Boolean) Handles MyBase." + eventName;
				}
				else if(fieldName == "$this")
				{
					eventMethod = "Private Sub " + className + "_" + eventName + "(ByVal sender As Object, ByVal e As System.EventArgs) Handles MyBase." + eventName;
				}
				else
				{
					eventMethod = "Private Sub " + fieldName + "_" + eventName + "(ByVal sender As Object, ByVal e As System.EventArgs) Handles " + fieldName + "." + eventName;
				}
				string endSub = "End Sub";
				return lead4 + eventMethod + "\r\n\r\n" + lead4 + endSub + "\r\n";
			}
		}

		/// <summary>
		/// Generate the designer-managed code of the report class
		/// </summary>
		static string GenerateCodeDomSource(ReportEventBinder codeDom, GenerationContext codeInfo, bool bVBCodeGen)
		{
			string className = codeInfo.reportClass.Name;

			CodeTypeDeclaration reportClass = new CodeTypeDeclaration(className);
			CodeMemberMethod initMethod = new CodeMemberMethod();
			initMethod.Name = "InitializeReport";
			initMethod.Attributes = MemberAttributes.Public|MemberAttributes.Final;

			bool commentAdded = false;

			//DataSource
			CodeMemberField dsMember = null;
			// Only these three data source kinds produce a ds field. For any other, neither the
			// field nor the assignment in InitializeReport is generated.
			if (codeInfo.report.DataSource is DataDynamics.ActiveReports.DataSources.OleDBDataSource)
			{
				dsMember = new CodeMemberField("DataDynamics.ActiveReports.DataSources.OleDBDataSource", "ds");
			}
			else if (codeInfo.report.DataSource is DataDynamics.ActiveReports.DataSources.XMLDataSource)
			{
				dsMember = new CodeMemberField(new CodeTypeReference(typeof(DataDynamics.ActiveReports.DataSources.XMLDataSource)), "ds");
			}
			else if (codeInfo.report.DataSource is DataDynamics.ActiveReports.DataSources.SqlDBDataSource)
			{
				dsMember = new CodeMemberField(new CodeTypeReference(typeof(DataDynamics.ActiveReports.DataSources.SqlDBDataSource)), "ds");
			}
			if (dsMember != null)
			{
				dsMember.Attributes = MemberAttributes.Public|MemberAttributes.Final;
				dsMember.Comments.Add(new CodeCommentStatement("CodeGen Start"));
				commentAdded = true;
				reportClass.Members.Add(dsMember);
			}

			StringBuilder vbStr = null;
			string sectionType = "";
			if(bVBCodeGen)
			{
				vbStr = new StringBuilder();
			}
			int secCount = codeInfo.report.Sections.Count;
			for(int h=0; h < secCount; h++)
			{
				// Section types not listed below keep the plain name "Section".
				string typeName = "Section";
				switch (codeInfo.report.Sections[h].Type)
				{
					case SectionType.Detail:
						typeName = "DataDynamics.ActiveReports.Detail";
						break;
					case SectionType.GroupFooter:
						typeName = "DataDynamics.ActiveReports.GroupFooter";
						break;
					case SectionType.GroupHeader:
						typeName = "DataDynamics.ActiveReports.GroupHeader";
						break;
					case SectionType.PageFooter:
						typeName = "DataDynamics.ActiveReports.PageFooter";
						break;
					case SectionType.PageHeader:
						typeName = "DataDynamics.ActiveReports.PageHeader";
						break;
					case SectionType.ReportFooter:
						typeName = "DataDynamics.ActiveReports.ReportFooter";
						break;
					case SectionType.ReportHeader:
						typeName = "DataDynamics.ActiveReports.ReportHeader";
						break;
				}

				string sectionName = codeInfo.report.Sections[h].Name;
				CodeMemberField compSection = new CodeMemberField(typeName , sectionName);
				// In VB the section field is not added to the class, so the start comment must go
				// on a later member.
				if(commentAdded==false && bVBCodeGen ==false)
				{
					compSection.Comments.Add(new CodeCommentStatement("CodeGen Start"));
					commentAdded = true;
				}
                
				compSection.Attributes = MemberAttributes.Final;
				// sectionType carries the VB keyword. Example: a public "detail" section gives "
				// Public WithEvents detail As DataDynamics.ActiveReports.Detail = Nothing".
				switch(codeDom.GetAccessLevel(sectionName))
				{
					case ReportEventBinder.AccessPublic:
						compSection.Attributes |= MemberAttributes.Public;
						sectionType = "Public";
						break;
					case ReportEventBinder.AccessProtected:
						compSection.Attributes |= MemberAttributes.Family;
						sectionType = "Protected";
						break;
					case ReportEventBinder.AccessProtectedFriend: 
						compSection.Attributes |= MemberAttributes.FamilyOrAssembly;
						sectionType = "Protected Friend";
						break;
					case ReportEventBinder.AccessFriend:
						compSection.Attributes |= MemberAttributes.Assembly;
						sectionType = "Friend";
						break;
					case ReportEventBinder.AccessPrivate:
						compSection.Attributes |= MemberAttributes.Private;
						sectionType = "Private";
						break;
				}

				if(bVBCodeGen)
				{
					string lead4 = "    ";
					vbStr.Append(lead4);
					vbStr.Append(sectionType);
					vbStr.Append(" WithEvents ");
					vbStr.Append(sectionName);
					vbStr.Append(" As ");
					vbStr.Append(typeName);
					vbStr.Append(" = Nothing\r\n");
				}
				else
				{
					reportClass.Members.Add(compSection);
				}

				//Set control members
				ControlCollection ctrls = codeInfo.report.Sections[h].Controls;
				int ctrlsCount = ctrls.Count;
				for(int i=0; i<ctrlsCount; i++)
				{
					string ctrlName = ctrls[i].Name;
					// The field is typed by the control's runtime type, in full.
					CodeMemberField compControl = new CodeMemberField(ctrls[i].GetType().FullName, ctrlName);
                    
					compControl.Attributes = MemberAttributes.Final;
					switch(codeDom.GetAccessLevel(ctrlName))
					{
						case ReportEventBinder.AccessPublic:
							compControl.Attributes |= MemberAttributes.Public;
							break;
						case ReportEventBinder.AccessProtected:
							compControl.Attributes |= MemberAttributes.Family;
							break;
						case ReportEventBinder.AccessProtectedFriend: 
							compControl.Attributes |= MemberAttributes.FamilyOrAssembly;
							break;
						case ReportEventBinder.AccessFriend:
							compControl.Attributes |= MemberAttributes.Assembly;
							break;
						case ReportEventBinder.AccessPrivate:
							compControl.Attributes |= MemberAttributes.Private;
							break;
					}

					if(commentAdded == false)
					{
						compControl.Comments.Add(new CodeCommentStatement("CodeGen Start"));
						commentAdded = true;
					}
					reportClass.Members.Add(compControl);
				}
			}

			// Add comment to end of first statement for CodeGen Start.
			if(commentAdded == false)
			{
				initMethod.Comments.Add(new CodeCommentStatement("CodeGen Start"));
				commentAdded = true;
			}
			
			// For 'R', LoadLayout(GetType(), name) is put first. A trailing "\0" and a leading '.'
			// are stripped from the name, so "R.Invoice.rpx" gives "Invoice.rpx". For 'N', the
			// report's current XmlLayout is embedded as a string literal instead.
			if(codeInfo.resourceHint[0] == 'R')
			{
				CodeThisReferenceExpression thisExpr = new CodeThisReferenceExpression();
				string layout = codeInfo.resourceHint.Substring(1);
				if(layout.EndsWith("\0"))
				{
					layout = layout.Substring(0, layout.Length-1);
				}
				if(layout[0] == '.')
				{
					layout = layout.Substring(1);
				}
				var loadLayout = new CodeMethodInvokeExpression(thisExpr, "LoadLayout", new CodeMethodInvokeExpression(new CodeThisReferenceExpression(),"GetType"), new CodePrimitiveExpression(layout));
				var loadLayoutStatement = new CodeExpressionStatement(loadLayout);
				initMethod.Statements.Insert(0, loadLayoutStatement);
			}
			else if(codeInfo.resourceHint[0] == 'N')
			{
				CodeThisReferenceExpression thisExpr = new CodeThisReferenceExpression();
				CodePropertyReferenceExpression refXmlLayout = new CodePropertyReferenceExpression(thisExpr, "XmlLayout");
				CodeAssignStatement assignXmlStat = new CodeAssignStatement(refXmlLayout , new CodePrimitiveExpression(codeInfo.report.XmlLayout));
				initMethod.Statements.Insert(0, assignXmlStat);
			}

			//DataSource
			Type dataSourceType = null;
			if (codeInfo.report.DataSource is DataDynamics.ActiveReports.DataSources.OleDBDataSource)
			{
				dataSourceType = typeof(DataDynamics.ActiveReports.DataSources.OleDBDataSource);
			}
			else if (codeInfo.report.DataSource is DataDynamics.ActiveReports.DataSources.SqlDBDataSource)
			{
				dataSourceType = typeof(DataDynamics.ActiveReports.DataSources.SqlDBDataSource);
			}
			else if (codeInfo.report.DataSource is DataDynamics.ActiveReports.DataSources.XMLDataSource)
			{
				dataSourceType = typeof(DataDynamics.ActiveReports.DataSources.XMLDataSource);
			}

			// Gives the ds field a cast view of this.DataSource.
			if(dataSourceType != null)
			{
				CodeFieldReferenceExpression leftctrl = new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), "ds");
				CodeFieldReferenceExpression rightctrl = new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), "DataSource");
				CodeCastExpression castEx = new CodeCastExpression(dataSourceType, rightctrl);
				CodeAssignStatement leftMostStatement = new CodeAssignStatement(leftctrl, castEx);
				initMethod.Statements.Add(leftMostStatement);
			}

			//setup members
			Hashtable secNames = new Hashtable();

			//setup section
			for(int j=0; j<codeInfo.report.Sections.Count; j++)
			{
				string name = codeInfo.report.Sections[j].Name;
				if(!secNames.Contains(name))
				{
					secNames[name] = true;
					CodeFieldReferenceExpression leftSec = new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), name);
					CodeFieldReferenceExpression rightSecArray = new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), "Sections");
					// Sections are looked up by name, whereas controls below are looked up by
					// their position in the section. Example: the third control of "detail" gives
					// this.x = (T)this.detail.Controls[2].
					CodeArrayIndexerExpression rightSecArrayIdx = new CodeArrayIndexerExpression(rightSecArray, new CodePrimitiveExpression(name));
					CodeCastExpression secCast = new CodeCastExpression(codeInfo.report.Sections[j].GetType(), rightSecArrayIdx);
					CodeAssignStatement leftMost = new CodeAssignStatement(leftSec, secCast);
					initMethod.Statements.Add(leftMost);
				}
			}

			//setup control
			for(int h=0; h < codeInfo.report.Sections.Count; h++)
			{
				ControlCollection ctrls = codeInfo.report.Sections[h].Controls;
				int ctrlsCount = ctrls.Count;
				for(int i=0; i<ctrlsCount; i++)
				{
					ARControl ctrl = ctrls[i];

					string name = ctrl.Name;
					if(!secNames.Contains(name))
					{
						secNames[name] = true;
						CodeFieldReferenceExpression leftctrl = new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), name);

						string secName = codeInfo.report.Sections[h].Name;					
						Type ctrlType = ctrl.GetType();					
						CodeFieldReferenceExpression rightctrlArray = new CodeFieldReferenceExpression(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), secName), "Controls");
						CodeArrayIndexerExpression rightctrlArrayIdx = new CodeArrayIndexerExpression(rightctrlArray, new CodePrimitiveExpression(i));
						CodeCastExpression rightctrl = new CodeCastExpression(ctrlType, rightctrlArrayIdx);
						CodeAssignStatement leftMststatement = new CodeAssignStatement(leftctrl, rightctrl);
						initMethod.Statements.Add(leftMststatement);
					}
				}
			}			

			// Event
			if(!bVBCodeGen)
			{
				for(int i=0; i<codeInfo.bindings.BindingCount; i++)
				{
					string objName = codeInfo.bindings.GetObjectNameAt(i);
					string eventName = codeInfo.bindings.GetEventNameAt(i);
					string methodName = codeInfo.bindings.GetMethodNameAt(i);

					// attach event
					CodeExpression targetObject;
					if(objName == "$this")
					{
						targetObject = new CodeThisReferenceExpression();
					}
					else
					{
						targetObject = new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), objName);
					}

					Type evHandlerType;
					// The delegate type is chosen by the same rule as the parameter types in
					// GenerateEventHandlerCode, so the generated handlers match their signatures.
					if(objName=="$this" && eventName == "FetchData")
					{
						evHandlerType = typeof(DataDynamics.ActiveReports.ActiveReport.FetchEventHandler);
					}
					else if(objName=="$this" && eventName == "ParameterUIClosed")
					{
						evHandlerType = typeof(DataDynamics.ActiveReports.ActiveReport.ParameterUIClosedHandler);
					}
					else
					{
						evHandlerType = typeof(System.EventHandler);
					}

					CodeDelegateCreateExpression createExpre = new CodeDelegateCreateExpression(new CodeTypeReference(evHandlerType), new CodeThisReferenceExpression(), methodName);
					
					CodeAttachEventStatement attachEventStatement = new CodeAttachEventStatement(targetObject, eventName, createExpre);
					if(i==0)
					{
						initMethod.Statements.Add(new CodeCommentStatement("Attach Report Events"));
					}
					initMethod.Statements.Add(attachEventStatement);
				}
			}

			reportClass.Members.Add(initMethod);
			// This method exists only to carry "CodeGen End". Output is cut at that comment, so
			// the method never appears in the merged code.
			CodeMemberMethod endMarker = new CodeMemberMethod();
			endMarker.Name = "Retired";
			endMarker.Comments.Add(new CodeCommentStatement("CodeGen End"));
			reportClass.Members.Add(endMarker);

			StringWriter sWriter = new StringWriter();
			codeInfo.generator.GenerateCodeFromType(reportClass, sWriter, CreateOption());
			StringBuilder codeBuilder = GetModifiedCode(sWriter.ToString(), codeInfo.leadTabCount);
			if(bVBCodeGen)
			{
				// In VB, the WithEvents declarations come first, followed by the trimmed generator
				// output.
				return vbStr.ToString()+ codeBuilder.ToString();
			}
			else
			{
				return codeBuilder.ToString();
			}
		}

		/// <summary>
		/// Copies the lines that lie strictly after the first start marker and before the first end
		/// marker, adding extraTabLead tabs to each and ending it with CRLF. Both C# "//" and VB
		/// "'" comments are recognized. With no start marker, the result is empty. Example: with 2
		/// tabs, "\tint x;" becomes "\t\t\tint x;\r\n".
		/// </summary>
		static StringBuilder GetModifiedCode(string fullSource, int extraTabLead)
		{
			StringBuilder addTabBuilder = new StringBuilder();
			StringReader stringReader = new StringReader(fullSource);
			bool appendTab = false;
			string nextLine = stringReader.ReadLine();
			
			while(nextLine != null)
			{
				if(nextLine.Trim().StartsWith("// CodeGen End") || nextLine.Trim().StartsWith("'CodeGen End"))
				{
					break;
				}

				if(appendTab)
				{
					switch (extraTabLead)
					{
						case 1:
							addTabBuilder.Append("\t");
							break;
						case 0:
							break;
						default:
							for(int i=0; i<extraTabLead; i++)
							{
								addTabBuilder.Append("\t");
							}
							break;
					}

					addTabBuilder.Append(nextLine);
					addTabBuilder.Append("\r\n");
				}

				// The start check runs after the append step, so the marker line itself is never
				// copied.
				if(nextLine.Trim().StartsWith("// CodeGen Start") ||
					nextLine.Trim().StartsWith("'CodeGen Start"))
				{
					appendTab = true;
				}

				nextLine = stringReader.ReadLine();
			}

			return addTabBuilder;
		}

		/// <summary>
		/// The table shared by SetEventBinding, GetEventBinding, both loaders and MergeReportCode,
		/// which passes it to generation by reference.
		/// </summary>
		private EventBindingTable m_docEventArray = new EventBindingTable();		
	}
}
