/*
 * Keeps a report's event bindings and per-member access modifiers for the designer, and uses
 * CodeDom to regenerate the code of its InitializeReport region. GenerateEventCode is the main
 * path. It parses the current code with the provider's parser and refreshes the bindings from the
 * parsed class, or from the raw text when that fails. It then records a binding for a newly
 * requested event and calls GenerateInitializeReport and, for a new handler,
 * GenerateEventHandlerStub. Both generators build a throwaway type whose members are framed by
 * "CodeGen Start" and "CodeGen End" comments, print it, and keep only the text between those
 * markers. The binding list and the modifiers table are shared state: SetEventBinding and
 * SetClassModifiers change them and raise ObjectModifierChanged, while RequestEventMethod first
 * raises SyncCode once so the host can hand its code over.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Implements codedom for the report.
	/// </summary>
	internal class ReportCodeBuilder
	{

		/// <summary>
		/// Access codes stored per member name in the modifiers table; GenerateInitializeReport
		/// maps each one to CodeDom MemberAttributes and, for sections in VB output, to the
		/// matching keyword.
		/// </summary>
		internal const short ModifierPublic = 0;

		internal const short ModifierProtected = 1;

		internal const short ModifierProtectedFriend = 2;

		internal const short ModifierFriend = 3;

		internal const short ModifierPrivate = 4;

		/// <summary>
		/// Three parallel lists where index j in each list describes one binding: object name,
		/// event name and handler method name. Every method that changes one list changes all three
		/// at the same index, so BindingCount, read from objectNames, is the count for all of them.
		/// The report itself is stored under the object name "$this".
		/// </summary>
		internal class EventBindingList
		{
			ArrayList objectNames = new ArrayList();

			ArrayList eventNames = new ArrayList();

			ArrayList methodNames = new ArrayList();

			public int BindingCount
			{
				get
				{
					return objectNames.Count;
				}
			}

			public void Clear()
			{
				// Replaces the lists rather than emptying them; all three are swapped together so
				// the indexes stay aligned.
				objectNames = new ArrayList();
				eventNames = new ArrayList();
				methodNames = new ArrayList();
			}

			/// <summary>
			/// Appends with no check for an existing pair, so the same object and event can appear
			/// twice; FindMethodName and AddOrUpdate then act on the earlier entry.
			/// </summary>
			public void Add( string objectName, string eventName, string methodName )
			{
				objectNames.Add( objectName );
				eventNames.Add( eventName );
				methodNames.Add( methodName );
			}

			/// <summary>
			/// Matches on object and event name. An existing entry is replaced, or removed when
			/// methodName is "". It returns true only when an entry existed; otherwise it appends,
			/// unless methodName is "".
			/// </summary>
			public bool AddOrUpdate( string objectName, string eventName, string methodName )
			{
				// The count is read once before the loop; that is enough because the method
				// returns right after any removal.
				for ( int i = objectNames.Count, j = 0; j < i; j++ )
				{
					if ( (string)objectNames[j] == objectName && (string)eventNames[j] == eventName )
					{
						if ( methodName == "" )
						{
							objectNames.RemoveAt( j );
							eventNames.RemoveAt( j );
							methodNames.RemoveAt( j );
						}
						else
						{
							methodNames[j] = methodName;
						}
						return true;
					}
				}
				if ( methodName != "" )
				{
					Add( objectName, eventName, methodName );
				}
				return false;
			}

			public string GetObjectName( int index )
			{
				return (string)objectNames[index];
			}

			public string GetEventName( int index )
			{
				return (string)eventNames[index];
			}

			public string GetMethodName( int index )
			{
				return (string)methodNames[index];
			}

			/// <summary>
			/// Unlike FindMethodName, all three parts must match, so a pair bound to a different
			/// handler gives false.
			/// </summary>
			public bool Contains( string objectName, string eventName, string methodName )
			{
				for ( int i = objectNames.Count, j = 0; j < i; j++ )
				{
					if ( (string)objectNames[j] == objectName && (string)eventNames[j] == eventName && (string)methodNames[j] == methodName )
					{
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Returns the first matching entry's method, or null when the pair is unbound;
			/// RequestEventMethod and GenerateEventCode treat null as "no handler yet".
			/// </summary>
			public string FindMethodName( string objectName, string eventName )
			{
				for ( int i = objectNames.Count, j = 0; j < i; j++ )
				{
					if ( (string)objectNames[j] == objectName && (string)eventNames[j] == eventName )
					{
						return (string)methodNames[j];
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Bundles the inputs GenerateInitializeReport needs: the live report model, the printer
		/// for the target language, the parsed report class (used only for its name), the bindings
		/// to emit, the number of extra tabs put before each output line, and the resource hint
		/// that decides the LoadLayout call.
		/// </summary>
		private class CodeGenContext
		{

			public ActiveReports.ActiveReport Report;

			public ICodeGenerator Generator;

			public CodeTypeDeclaration ClassDecl;

			public ReportCodeBuilder.EventBindingList Bindings;

			public int LeadTabs;

			public string ResourceHint;
		}

		private const string EventHandlerAttach = "+= new System.EventHandler(";

		private const string FetchEventHandlerAttach = "+= new DataDynamics.ActiveReports.ActiveReport.FetchEventHandler(";

		private const string ParameterUIClosedHandlerAttach = "+= new DataDynamics.ActiveReports.ActiveReport.ParameterUIClosedHandler(";

		/// <summary>
		/// Becomes true on the first RequestEventMethod that completes, whether or not a SyncCode
		/// handler exists; nothing in this class sets it back, so SyncCode is raised at most once
		/// per successful sync.
		/// </summary>
		bool codeSynced;

		/// <summary>
		/// Maps a member name to its short modifier code; only non-private codes are stored here.
		/// </summary>
		Hashtable modifiers = new Hashtable();

		/// <summary>
		/// Backing delegate for ObjectModifierChanged, raised both by modifier changes and by
		/// binding edits.
		/// </summary>
		EventHandler objectModifierChanged;

		EventHandler syncCode;

		private ReportCodeBuilder.EventBindingList eventBindings = new ReportCodeBuilder.EventBindingList();

		/// <summary>
		/// Set by SetEventBinding when an existing binding changed or a removal was asked for. It
		/// tells the next GenerateEventCode to keep the in-memory list instead of reading it again
		/// from code that does not yet show the edit, and that call clears it.
		/// </summary>
		private bool bindingsEdited = false;

		/// <summary>
		/// Set by GenerateEventCode when the provider's extension is "vb". Nothing here clears it,
		/// and it decides whether new report-level C# handler names get the class-name prefix.
		/// </summary>
		public bool isVisualBasic = false;

		/// <summary>
		/// Filled with the parsed report class's name each time ReadReportBindings succeeds.
		/// </summary>
		internal string reportClassName = "";

		/// <summary>
		/// Set while the host hands the report's code over (SyncCode), when the event bindings
		/// cannot be read.
		/// </summary>
		internal bool isLoadingScripts = false;

		public ReportCodeBuilder()
		{
			codeSynced = false;
		}

		public bool IsCodeSynced
		{
			get
			{
				return codeSynced;
			}
		}

		/// <summary>
		/// A name with no stored entry counts as private. SetClassModifiers never stores private, so the
		/// table only holds non-default modifiers.
		/// </summary>
		internal short GetClassModifiers( string name )
		{
			if ( modifiers.Contains( name ) )
			{
				return ((short)modifiers[name]);
			}
			return ModifierPrivate;
		}

		/// <summary>
		/// Removing first and then storing only non-private values keeps private entries out of the
		/// table. ObjectModifierChanged is raised even when the value did not change.
		/// </summary>
		internal void SetClassModifiers( string name, short val )
		{
			if ( modifiers.Contains( name ) )
			{
				modifiers.Remove( name );
			}
			if ( val != ModifierPrivate )
			{
				modifiers[name] = val;
			}
			OnObjectModifierChanged();
		}

		internal void OnObjectModifierChanged()
		{
			if ( objectModifierChanged != null )
			{
				objectModifierChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Both accessors are Synchronized, so adding and removing handlers lock on this instance.
		/// </summary>
		public event EventHandler ObjectModifierChanged
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add
			{
				objectModifierChanged += value;
			}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove
			{
				objectModifierChanged -= value;
			}
		}

		/// <summary>
		/// Raised by RequestEventMethod before its first lookup so the host can pass the current
		/// code in.
		/// </summary>
		public event EventHandler SyncCode
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add
			{
				syncCode += value;
			}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove
			{
				syncCode -= value;
			}
		}
		
		/// <summary>
		/// Returns the handler method bound to the object's event, or null. On the first call it
		/// raises SyncCode with isLoadingScripts set around it. If a handler throws, the finally
		/// block still clears the flag, but codeSynced stays false, so the next call tries the sync
		/// again.
		/// </summary>
		public string RequestEventMethod( string objectName, EventDescriptor eventDesc )
		{
			if ( !codeSynced )
			{
				if ( syncCode != null )
				{
					isLoadingScripts = true;
					try
					{
						syncCode(this, EventArgs.Empty);
					}
					finally
					{
						isLoadingScripts = false;
					}
				}
				codeSynced = true;
			}
			return GetEventBinding( objectName, eventDesc.Name );
		}

		/// <summary>
		/// Example: with ("detail", "Format", "detail_Format") stored, passing "" as the method
		/// removes it, sets bindingsEdited and raises ObjectModifierChanged. Appending a brand-new
		/// pair returns false from AddOrUpdate, so it leaves bindingsEdited unchanged and raises no
		/// event.
		/// </summary>
		public void SetEventBinding( string objectName, string eventName, string methodName )
		{
			if ( eventBindings == null )
			{
				eventBindings = new ReportCodeBuilder.EventBindingList();
			}
			if ( eventBindings.AddOrUpdate( objectName, eventName, methodName ) || methodName == "" )
			{
				bindingsEdited = true;
				if ( objectModifierChanged != null )
				{
					objectModifierChanged(this, EventArgs.Empty);
				}
			}
		}

		public string GetEventBinding( string objectName, string eventName )
		{
			if ( eventBindings != null )
			{
				return eventBindings.FindMethodName( objectName, eventName );
			}
			return null;
		}

		/// <summary>
		/// Regenerates the InitializeReport region for the report. If eventName has no existing
		/// binding, it also returns a new handler stub as the second array element; otherwise the
		/// array has one element. obj must expose a CodeDomProvider property. A "vb" extension
		/// switches to VB output and leaves isVisualBasic set to true permanently. Code that holds
		/// no report class gives null, once its bindings are read from the text.
		/// </summary>
		public object[] GenerateEventCode( ActiveReports.ActiveReport Report, object obj, string currentCode, string sectionName, string eventName, string methodName, int leadTabCount, string resourceHint )
		{
			CodeDomProvider codeDomProvider;
			// Reflection means obj only needs a public instance property named CodeDomProvider;
			// without one, GetProperty gives null and this line throws.
			object value = obj.GetType().GetProperty( "CodeDomProvider" ).GetValue( obj, null );
			codeDomProvider = (CodeDomProvider)value;
			bool bVBCodeGen = false;
			// The extension is compared exactly with "vb", with no leading dot.
			if ( codeDomProvider.FileExtension == "vb" )
			{
				bVBCodeGen = true;
				isVisualBasic = true;
			}
			ICodeParser codeParser = codeDomProvider.CreateParser();
			ICodeGenerator codeGen = codeDomProvider.CreateGenerator();
			TextReader textReader = new StringReader( currentCode );
			// The whole current code is parsed into a compile unit; the report class is then the
			// first class whose first base type is ActiveReport, or null.
			CodeCompileUnit codeUnit = codeParser.Parse( textReader );
			CodeTypeDeclaration codeTypeDeclaration = ReportCodeBuilder.FindReportClass( codeUnit, "DataDynamics.ActiveReports.ActiveReport" );
			if ( sectionName == null )
			{
				// A null section means the event belongs to the report itself, which the binding
				// list stores as "$this".
				sectionName = "$this";
			}
			// ReadReportBindings throws on a null class before it clears the list, and any other
			// failure inside it also lands here. The text scan then adds to whatever the list
			// still holds.
			if ( !bindingsEdited )
			{
				try
				{
					ReadReportBindings( codeTypeDeclaration );
				}
				catch ( Exception )
				{
					ParseReportEvents( currentCode );
				}
			}
			// Cleared here so an in-memory edit protects only this one generation.
			bindingsEdited = false;
			if ( codeTypeDeclaration == null )
			{
				return null;
			}
			bool flag = false;
			string text;
			// A stub is produced only for an event that has no binding yet; an already bound event
			// keeps its method name and gets no new stub.
			if ( eventName != null && eventName != "" )
			{
				text = eventBindings.FindMethodName( sectionName, eventName );
				if ( text == null )
				{
					flag = true;
					// For a report-level event in C#, the handler name gets the class prefix
					// unless it already has it. Example: class "Report1" and method "ReportStart"
					// become "Report1_ReportStart". methodName must be non-null on this path.
					if ( sectionName == "$this" )
					{
						if ( !isVisualBasic )
						{
							if ( !methodName.StartsWith( codeTypeDeclaration.Name ) )
							{
								methodName = codeTypeDeclaration.Name + "_" + methodName;
							}
						}
					}
					// Recording the binding before generation makes GenerateInitializeReport emit
					// the matching attach statement.
					eventBindings.Add( sectionName, eventName, methodName );
				}
			}
			ReportCodeBuilder.CodeGenContext codeGenContext = new ReportCodeBuilder.CodeGenContext();
			codeGenContext.Report = Report;
			codeGenContext.Generator = codeGen;
			codeGenContext.Bindings = eventBindings;
			codeGenContext.LeadTabs = leadTabCount;
			codeGenContext.ClassDecl = codeTypeDeclaration;
			codeGenContext.ResourceHint = resourceHint;
			string initializeReportCode = GenerateInitializeReport( this, codeGenContext, bVBCodeGen );
			object[] result;
			// One element (the InitializeReport region) for an existing binding; two when a new
			// handler stub is also needed.
			if ( flag )
			{
				result = new object[2];
				result[0] = initializeReportCode;
				result[1] = ReportCodeBuilder.GenerateEventHandlerStub( codeGen, codeTypeDeclaration.Name, sectionName, eventName, methodName, leadTabCount, bVBCodeGen );
			}
			else
			{
				result = new object[1];
				result[0] = initializeReportCode;
			}
			return result;
		}

		/// <summary>
		/// Text fallback for reading bindings. It needs "void InitializeReport", then an opening
		/// brace, then the "// Attach Report Events" comment, and it scans only up to the first "}"
		/// after that comment. Matches are appended; the list is not cleared here.
		/// </summary>
		public void ParseReportEvents( string currentCode )
		{
			int methodIndex = currentCode.IndexOf( "void InitializeReport" );
			if ( methodIndex != -1 )
			{
				int bodyStart = currentCode.IndexOf( "{", methodIndex );
				if ( bodyStart != -1 )
				{
					string searchString = "// Attach Report Events";
					int blockStart = currentCode.IndexOf( searchString, bodyStart );
					if ( blockStart != -1 )
					{
						blockStart += searchString.Length;
						int blockEnd = currentCode.IndexOf( "}", blockStart );
						// The block must hold at least two characters. The Substring skips the one
						// character right after the marker and stops just before the closing
						// brace.
						if ( blockEnd != -1 && blockEnd - blockStart - 1 > 0 )
						{
							string block = currentCode.Substring( blockStart + 1, blockEnd - blockStart - 1 );
							// Splitting on '\r' leaves the '\n' at the start of each later line;
							// the Trim calls below remove it.
							string[] lines = block.Split( '\r' );
							foreach ( string line in lines )
							{
								// Tries the three delegate types that generated C# attach
								// statements use, in this order; a line matching none is skipped.
								string handlerPrefix = "+= new System.EventHandler(";
								int prefixIndex = line.IndexOf( handlerPrefix );
								if ( prefixIndex == -1 )
								{
									handlerPrefix = "+= new DataDynamics.ActiveReports.ActiveReport.FetchEventHandler(";
									prefixIndex = line.IndexOf( handlerPrefix );
								}
								if ( prefixIndex == -1 )
								{
									handlerPrefix = "+= new DataDynamics.ActiveReports.ActiveReport.ParameterUIClosedHandler(";
									prefixIndex = line.IndexOf( handlerPrefix );
								}
								if ( prefixIndex != -1 )
								{
									// Example: "this.detail.Format += new
									// System.EventHandler(this.detail_Format);" gives the target
									// "this.detail.Format" and, cut at ")", the handler
									// "this.detail_Format".
									string eventTarget = line.Substring( 0, prefixIndex ).Trim();
									string handlerName = line.Substring( prefixIndex + handlerPrefix.Length ).Trim();
									int closeIndex = handlerName.IndexOf( ")" );
									if ( closeIndex != -1 )
									{
										handlerName = handlerName.Substring( 0, closeIndex );
										if ( eventTarget.StartsWith( "this." ) )
										{
											eventTarget = eventTarget.Substring( 5 );
										}
										if ( handlerName.StartsWith( "this." ) )
										{
											handlerName = handlerName.Substring( 5 );
										}
										// After "this." is stripped, "detail.Format" splits into
										// two parts and gives ("detail", "Format",
										// "detail_Format"). A single part such as "ReportStart"
										// binds to "$this". Targets with three or more parts, and
										// empty handler names, are ignored.
										string[] eventParts = eventTarget.Split( '.' );
										if ( handlerName.Length != 0 )
										{
											if ( eventParts.Length == 2 )
											{
												eventBindings.Add( eventParts[0], eventParts[1], handlerName );
											}
											else if ( eventParts.Length == 1 )
											{
												eventBindings.Add( "$this", eventParts[0], handlerName );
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
		/// Rebuilds the list from InitializeReport in the parsed class. It accepts both "+=" attach
		/// statements and explicit add_Event(delegate) calls, which some providers' parsers
		/// produce. A null class throws, so the caller reads the bindings from the code's text.
		/// </summary>
		public void ReadReportBindings( CodeTypeDeclaration reportClass )
		{
			// Throwing here, before Clear, leaves the existing list untouched for the text
			// fallback in GenerateEventCode.
			if ( reportClass == null )
			{
				throw new ArgumentNullException( "reportClass" );
			}
			reportClassName = reportClass.Name;
			eventBindings.Clear();
			int count = reportClass.Members.Count;
			// Only statements inside methods named InitializeReport are read; every other member
			// is skipped.
			for ( int i = 0; i < count; i++ )
			{
				if ( reportClass.Members[i] is CodeMemberMethod )
				{
					CodeMemberMethod codeMemberMethod = (CodeMemberMethod)reportClass.Members[i];
					if ( codeMemberMethod.Name == "InitializeReport" )
					{
						int count2 = codeMemberMethod.Statements.Count;
						for ( int j = 0; j < count2; j++ )
						{
							if ( codeMemberMethod.Statements[j] is CodeAttachEventStatement )
							{
								CodeAttachEventStatement codeAttachEventStatement = (CodeAttachEventStatement)codeMemberMethod.Statements[j];
								// Attach form: a field target gives the field name, a this target
								// gives "$this". The listener must be an object creation whose
								// first argument is a method reference.
								CodeExpression targetObject = codeAttachEventStatement.Event.TargetObject;
								if ( targetObject != null )
								{
									if ( targetObject is CodeFieldReferenceExpression )
									{
										CodeFieldReferenceExpression codeFieldReferenceExpression = (CodeFieldReferenceExpression)targetObject;
										if ( codeAttachEventStatement.Listener is CodeObjectCreateExpression )
										{
											CodeObjectCreateExpression codeObjectCreateExpression = (CodeObjectCreateExpression)codeAttachEventStatement.Listener;
											// Parameters[0] throws when the creation has no
											// arguments; GenerateEventCode catches any exception
											// and falls back to the text scan.
											if ( codeObjectCreateExpression.Parameters[0] is CodeMethodReferenceExpression )
											{
												CodeMethodReferenceExpression codeMethodReferenceExpression = (CodeMethodReferenceExpression)codeObjectCreateExpression.Parameters[0];
												eventBindings.Add( codeFieldReferenceExpression.FieldName, codeAttachEventStatement.Event.EventName, codeMethodReferenceExpression.MethodName );
											}
										}
									}
									else if ( targetObject is CodeThisReferenceExpression )
									{
										if ( codeAttachEventStatement.Listener is CodeObjectCreateExpression )
										{
											CodeObjectCreateExpression codeObjectCreateExpression2 = (CodeObjectCreateExpression)codeAttachEventStatement.Listener;
											if ( codeObjectCreateExpression2.Parameters[0] is CodeMethodReferenceExpression )
											{
												CodeMethodReferenceExpression codeMethodReferenceExpression2 = (CodeMethodReferenceExpression)codeObjectCreateExpression2.Parameters[0];
												eventBindings.Add( "$this", codeAttachEventStatement.Event.EventName, codeMethodReferenceExpression2.MethodName );
											}
										}
									}
								}
							}
							else if ( codeMemberMethod.Statements[j] is CodeExpressionStatement )
							{
								CodeExpressionStatement codeExpressionStatement = (CodeExpressionStatement)codeMemberMethod.Statements[j];
								if ( codeExpressionStatement.Expression is CodeMethodInvokeExpression )
								{
									CodeMethodInvokeExpression codeMethodInvokeExpression = (CodeMethodInvokeExpression)codeExpressionStatement.Expression;
									// Call form: a single delegate argument on a method whose name
									// starts with "add_". The event name is the rest of that name,
									// so "add_Format" gives "Format".
									if ( codeMethodInvokeExpression.Parameters.Count == 1 && codeMethodInvokeExpression.Parameters[0] is CodeDelegateCreateExpression )
									{
										if ( codeMethodInvokeExpression.Method.TargetObject is CodeFieldReferenceExpression )
										{
											string fieldName = ((CodeFieldReferenceExpression)codeMethodInvokeExpression.Method.TargetObject).FieldName;
											if ( codeMethodInvokeExpression.Method.MethodName.StartsWith( "add_" ) )
											{
												CodeDelegateCreateExpression codeDelegateCreateExpression2 = (CodeDelegateCreateExpression)codeMethodInvokeExpression.Parameters[0];
												string eventName = codeMethodInvokeExpression.Method.MethodName.Substring( 4 );
												eventBindings.Add( fieldName, eventName, codeDelegateCreateExpression2.MethodName );
											}
										}
										if ( codeMethodInvokeExpression.Method.TargetObject is CodeThisReferenceExpression )
										{
											if ( codeMethodInvokeExpression.Method.MethodName.StartsWith( "add_" ) )
											{
												CodeDelegateCreateExpression codeDelegateCreateExpression3 = (CodeDelegateCreateExpression)codeMethodInvokeExpression.Parameters[0];
												string thisEventName = codeMethodInvokeExpression.Method.MethodName.Substring( 4 );
												eventBindings.Add( "$this", thisEventName, codeDelegateCreateExpression3.MethodName );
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
		/// Scans every namespace's types in order and compares the first base type's name exactly
		/// with the given full name; only the first match is returned, and null when no class
		/// matches.
		/// </summary>
		private static CodeTypeDeclaration FindReportClass( CodeCompileUnit cUnit, string baseClassName )
		{
			int count = cUnit.Namespaces.Count;
			for ( int i = 0; i < count; i++ )
			{
				CodeNamespace codeNamespace = cUnit.Namespaces[i];
				int count2 = codeNamespace.Types.Count;
				for ( int j = 0; j < count2; j++ )
				{
					CodeTypeDeclaration codeTypeDeclaration = codeNamespace.Types[j];
					if ( codeTypeDeclaration.IsClass && codeTypeDeclaration.BaseTypes.Count > 0 && codeTypeDeclaration.BaseTypes[0].BaseType == baseClassName )
					{
						return codeTypeDeclaration;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Shared printing options for both generators: C-style braces, tab indents and no blank
		/// lines between members, so the extracted text has a fixed layout.
		/// </summary>
		private static CodeGeneratorOptions CreateGeneratorOptions()
		{
			CodeGeneratorOptions codeGeneratorOptions = new CodeGeneratorOptions();
			codeGeneratorOptions.BracingStyle = "C";
			codeGeneratorOptions.IndentString = "\t";
			codeGeneratorOptions.BlankLinesBetweenMembers = false;
			return codeGeneratorOptions;
		}

		/// <summary>
		/// Produces the text of one empty event handler, indented for insertion into the user's
		/// code.
		/// </summary>
		private static string GenerateEventHandlerStub( ICodeGenerator codeGen, string className, string fieldName, string eventName, string methodName, int leadTabCount, bool bVBCodeGen )
		{
			 Type parameterType;
			if ( bVBCodeGen )
			{
				// VB output is built as plain text with a four-space indent. The sub's name comes
				// from the class or field name plus the event name, not from methodName, and a
				// Handles clause connects it to the event.
				string indent = new string(' ' ,4);
				string subLine;
				if ( fieldName == "$this" )
				{
					if ( eventName == "FetchData" )
					{
						// Report events use Handles MyBase.Event. FetchData and ParameterUIClosed
						// get their own second parameter; all other events take System.EventArgs.
						subLine = string.Concat( new string[]
						{
							"Private Sub ",
							className,
							"_",
							eventName,
							"(ByVal sender As Object, ByVal e As ActiveReport.FetchEventArgs) Handles MyBase.",
							eventName
						} );
					}
					else if ( eventName == "ParameterUIClosed" )
					{
						subLine = string.Concat( new string[]
						{
							"Private Sub ",
							className,
							"_",
							eventName,
							"(ByVal sender As Object, ByVal Cancelled as Boolean) Handles MyBase.",
							eventName
						} );
					}
					else
					{
						subLine = string.Concat( new string[]
						{
							"Private Sub ",
							className,
							"_",
							eventName,
							"(ByVal sender As Object, ByVal e As System.EventArgs) Handles MyBase.",
							eventName
						} );
					}
				}
				else
				{
					// Example: field "detail" and event "Format" give "Private Sub
					// detail_Format(ByVal sender As Object, ByVal e As System.EventArgs) Handles
					// detail.Format".
					subLine = string.Concat( new string[]
					{
						"Private Sub ",
						fieldName,
						"_",
						eventName,
						"(ByVal sender As Object, ByVal e As System.EventArgs) Handles ",
						fieldName,
						".",
						eventName
					} );
				}
				string endLine = "End Sub";
				return string.Concat( new string[]
				{
					indent,
					subLine,
					"\r\n\r\n",
					indent,
					endLine,
					"\r\n"
				} );
			}
			// C# output: the handler is placed in a throwaway class so the generator prints it.
			// Its "CodeGen Start" comment, and the "CodeGen End" comment on a following dummy
			// method, bound the text that is kept.
			CodeTypeDeclaration codeTypeDeclaration = new CodeTypeDeclaration( "ReportClass" );
			CodeMemberMethod codeMemberMethod = new CodeMemberMethod();
			codeMemberMethod.Name = methodName;
			// Private and Final give a private, non-virtual method.
			codeMemberMethod.Attributes = ( MemberAttributes.Private | MemberAttributes.Final );
			codeMemberMethod.Comments.Add( new CodeCommentStatement( "CodeGen Start" ) );
			CodeParameterDeclarationExpression parameterDeclarationExpression = new CodeParameterDeclarationExpression( typeof( object ), "sender" );
			CodeParameterDeclarationExpression parameterDeclarationExpression2;
			// Only report-level events change the second parameter: ParameterUIClosed takes a bool
			// named Cancelled, FetchData takes FetchEventArgs, and every other event takes
			// EventArgs, all named eArgs except Cancelled.
			if ( fieldName == "$this" && eventName == "ParameterUIClosed" )
			{
				parameterType = typeof( bool );
				parameterDeclarationExpression2 = new CodeParameterDeclarationExpression( parameterType, "Cancelled" );
			}
			else
			{
				if ( fieldName == "$this" && eventName == "FetchData" )
				{
					parameterType = typeof( ActiveReport.FetchEventArgs );
				}
				else
				{
					parameterType = typeof( EventArgs );
				}
				parameterDeclarationExpression2 = new CodeParameterDeclarationExpression( parameterType, "eArgs" );
			}
			codeMemberMethod.Parameters.Add( parameterDeclarationExpression );
			codeMemberMethod.Parameters.Add( parameterDeclarationExpression2 );
			codeTypeDeclaration.Members.Add( codeMemberMethod );
			// The body holds only this comment line, ready for the user's code.
			codeMemberMethod.Statements.Add( new CodeCommentStatement( "Event Code" ) );
			CodeMemberMethod codeMemberMethod2 = new CodeMemberMethod();
			codeMemberMethod2.Name = "EndMarker";
			codeMemberMethod2.Comments.Add( new CodeCommentStatement( "CodeGen End" ) );
			codeTypeDeclaration.Members.Add( codeMemberMethod2 );
			StringWriter stringWriter = new StringWriter();
			codeGen.GenerateCodeFromType( codeTypeDeclaration, stringWriter, ReportCodeBuilder.CreateGeneratorOptions() );
			string fullSource = stringWriter.ToString();
			// Only the lines between the two marker comments are returned, with leadTabCount tabs
			// added before each.
			return ReportCodeBuilder.ExtractGeneratedCode( fullSource, leadTabCount ).ToString();
		}

		/// <summary>
		/// Copies the lines strictly between the first start marker and the next end marker, in the
		/// C# "// " or VB "'" comment form, adding extraTabLead tabs before each and ending each
		/// with CRLF. With no end marker, copying runs to the end of the text. A zero or negative
		/// lead adds no tabs. Example: a lead of 2 turns "\tint x;" into "\t\t\tint x;\r\n".
		/// </summary>
		private static StringBuilder ExtractGeneratedCode( string fullSource, int extraTabLead )
		{
			StringBuilder stringBuilder = new StringBuilder();
			StringReader stringReader = new StringReader( fullSource );
			bool flag = false;
			while ( true )
			{
				string text = stringReader.ReadLine();
				if ( text == null || text.Trim().StartsWith( "// CodeGen End" ) || text.Trim().StartsWith( "'CodeGen End" ) )
				{
					break;
				}
				if ( flag )
				{
					int i;
					switch ( extraTabLead )
					{
						case 1:
							stringBuilder.Append( "\t" );
							break;
						case 0:
							break;
						default:
						{
							for (i = 0; i < extraTabLead; i++)
							{
								stringBuilder.Append("\t");
							}
							break;
						}
					}
					stringBuilder.Append( text );
					stringBuilder.Append( "\r\n" );
				}
				// The flag is set after the copy check, so the start marker line itself is never
				// copied.
				if ( text.Trim().StartsWith( "// CodeGen Start" ) || text.Trim().StartsWith( "'CodeGen Start" ) )
				{
					flag = true;
				}
			}
			return stringBuilder;
		}

		/// <summary>
		/// Builds the report's member declarations and the whole InitializeReport method. Whichever
		/// member comes first carries "CodeGen Start", and a dummy "Retired" method after
		/// InitializeReport carries "CodeGen End", so extraction yields exactly that span. VB
		/// section declarations are written by hand and placed in front of the result.
		/// </summary>
		private static string GenerateInitializeReport( ReportCodeBuilder codeDom, ReportCodeBuilder.CodeGenContext codeInfo, bool bVBCodeGen )
		{
			string name = codeInfo.ClassDecl.Name;
			CodeTypeDeclaration codeTypeDeclaration = new CodeTypeDeclaration( name );
			CodeMemberMethod codeMemberMethod = new CodeMemberMethod();
			codeMemberMethod.Name = "InitializeReport";
			codeMemberMethod.Attributes = ( MemberAttributes.Public | MemberAttributes.Final );
			bool flag = false;
			CodeMemberField codeMemberField = null;
			// A "ds" field is declared only for the OleDB, XML or SQL data source types;
			// InitializeReport later casts DataSource into it.
			if ( codeInfo.Report.DataSource is DataDynamics.ActiveReports.DataSources.OleDBDataSource )
			{
				codeMemberField = new CodeMemberField( "DataDynamics.ActiveReports.DataSources.OleDBDataSource", "ds" );
			}
			else if ( codeInfo.Report.DataSource is DataDynamics.ActiveReports.DataSources.XMLDataSource )
			{
				codeMemberField = new CodeMemberField( new CodeTypeReference( typeof( DataDynamics.ActiveReports.DataSources.XMLDataSource ) ), "ds" );
			}
			else if ( codeInfo.Report.DataSource is DataDynamics.ActiveReports.DataSources.SqlDBDataSource )
			{
				codeMemberField = new CodeMemberField( new CodeTypeReference( typeof( DataDynamics.ActiveReports.DataSources.SqlDBDataSource ) ), "ds");
			}
			if ( codeMemberField != null )
			{
				codeMemberField.Attributes = ( MemberAttributes.Public | MemberAttributes.Final );
				codeMemberField.InitExpression = new CodePrimitiveExpression( null );
				// When present, the ds field is the first member, so it carries the start marker.
				codeMemberField.Comments.Add( new CodeCommentStatement( "CodeGen Start" ) );
				flag = true;
				codeTypeDeclaration.Members.Add( codeMemberField );
			}
			StringBuilder stringBuilder = null;
			string text = "";
			if ( bVBCodeGen )
			{
				stringBuilder = new StringBuilder();
			}
			for ( int i = 0; i < codeInfo.Report.Sections.Count; i++ )
			{
				// Section types not listed keep "Section" as their declared type name.
				string str = "Section";
				switch( codeInfo.Report.Sections[i].Type )
				{
					case ActiveReports.SectionType.Detail:
						str = "DataDynamics.ActiveReports.Detail";
						break;
					case ActiveReports.SectionType.GroupFooter:
						str = "DataDynamics.ActiveReports.GroupFooter";
						break;
					case ActiveReports.SectionType.GroupHeader:
						str = "DataDynamics.ActiveReports.GroupHeader";
						break;
					case ActiveReports.SectionType.PageFooter:
						str = "DataDynamics.ActiveReports.PageFooter";
						break;
					case ActiveReports.SectionType.PageHeader:
						str = "DataDynamics.ActiveReports.PageHeader";
						break;
					case ActiveReports.SectionType.ReportFooter:
						str = "DataDynamics.ActiveReports.ReportFooter";
						break;
					case ActiveReports.SectionType.ReportHeader:
						str = "DataDynamics.ActiveReports.ReportHeader";
						break;
				}
				string name2 = codeInfo.Report.Sections[i].Name;
				CodeMemberField codeMemberField2 = new CodeMemberField( str, name2 );
				// In VB the section fields are never added to the type, so they must not take the
				// marker; it moves to the first control field or to the method.
				if ( !flag && !bVBCodeGen )
				{
					codeMemberField2.Comments.Add( new CodeCommentStatement( "CodeGen Start" ) );
					flag = true;
				}
				codeMemberField2.Attributes = MemberAttributes.Final;
				// Members with no stored modifier fall to private through GetClassModifiers. text
				// holds the VB keyword and is used only for the VB section line below.
				switch ( codeDom.GetClassModifiers( name2 ) )
				{
					case ReportCodeBuilder.ModifierProtected:
						codeMemberField2.Attributes |= MemberAttributes.Family;
						text = "Protected";
						break;
					case ReportCodeBuilder.ModifierProtectedFriend:
						codeMemberField2.Attributes |= MemberAttributes.FamilyOrAssembly;
						text = "Protected Friend";
						break;
					case ReportCodeBuilder.ModifierFriend:
						codeMemberField2.Attributes |= MemberAttributes.Assembly;
						text = "Friend";
						break;
					case ReportCodeBuilder.ModifierPublic:
						codeMemberField2.Attributes |= MemberAttributes.Public;
						text = "Public";
						break;
					case ReportCodeBuilder.ModifierPrivate:
						codeMemberField2.Attributes |= MemberAttributes.Private;
						text = "Private";
						break;
				}
				codeMemberField2.InitExpression = new CodePrimitiveExpression( null );
				// Example: a private section "detail" of type Detail gives "    Private WithEvents
				// detail As DataDynamics.ActiveReports.Detail = Nothing".
				if ( bVBCodeGen )
				{
					string str2 = "    ";
					stringBuilder.Append( str2 );
					stringBuilder.Append( text );
					stringBuilder.Append( " WithEvents " );
					stringBuilder.Append( name2 );
					stringBuilder.Append( " As " );
					stringBuilder.Append( str );
					stringBuilder.Append( " = Nothing\r\n" );
				}
				else
				{
					codeTypeDeclaration.Members.Add( codeMemberField2 );
				}
				ControlCollection controls = codeInfo.Report.Sections[i].Controls;
				int count = controls.Count;
				for ( int j = 0; j < count; j++ )
				{
					string name3 = controls[j].Name;
					// Each control's field is typed by the control's runtime type and added for
					// both languages.
					CodeMemberField codeMemberField3 = new CodeMemberField( controls[j].GetType().FullName, name3 );
					codeMemberField3.Attributes = MemberAttributes.Final;
					switch ( codeDom.GetClassModifiers( name3 ) )
					{
						case ReportCodeBuilder.ModifierProtected:
							codeMemberField3.Attributes |= MemberAttributes.Family;
							break;
						case ReportCodeBuilder.ModifierProtectedFriend:
							codeMemberField3.Attributes |= MemberAttributes.FamilyOrAssembly;
							break;
						case ReportCodeBuilder.ModifierFriend:
							codeMemberField3.Attributes |= MemberAttributes.Assembly;
							break;
						case ReportCodeBuilder.ModifierPublic:
							codeMemberField3.Attributes |= MemberAttributes.Public;
							break;
						case ReportCodeBuilder.ModifierPrivate:
							codeMemberField3.Attributes |= MemberAttributes.Private;
							break;
					}
					codeMemberField3.InitExpression = new CodePrimitiveExpression( null );
					if ( !flag )
					{
						codeMemberField3.Comments.Add( new CodeCommentStatement( "CodeGen Start" ) );
						flag = true;
					}
					codeTypeDeclaration.Members.Add( codeMemberField3 );
				}
			}
			// With no data source field, sections or controls emitted, the method itself carries
			// the start marker.
			if ( !flag )
			{
				codeMemberMethod.Comments.Add( new CodeCommentStatement( "CodeGen Start" ) );
				flag = true;
			}
			// The resource hint must be non-empty. Only a hint starting with 'R' adds a LoadLayout
			// call, using the rest of the hint as the resource name after a trailing NUL and one
			// leading '.' are stripped. For example, "R.Report1.rpx\0" becomes "Report1.rpx". A
			// hint of just "R", or "R\0", makes resourceName[0] throw.
			if ( codeInfo.ResourceHint[0] == 'R' )
			{
				CodeExpression targetObject = new CodeThisReferenceExpression();
				string resourceName = codeInfo.ResourceHint.Substring( 1 );
				if ( resourceName.EndsWith( "\0" ) )
				{
					resourceName = resourceName.Substring( 0, resourceName.Length - 1 );
				}
				if ( resourceName[0] == '.' )
				{
					resourceName = resourceName.Substring( 1 );
				}
				CodeMethodInvokeExpression expression = new CodeMethodInvokeExpression( targetObject, "LoadLayout", new CodeExpression[2]
				{
					new CodeMethodInvokeExpression( new CodeThisReferenceExpression(), "GetType", new CodeExpression[0]
					{
					} ),
					new CodePrimitiveExpression( resourceName )
				} );
				CodeExpressionStatement codeExpressionStatement = new CodeExpressionStatement( expression );
				// The LoadLayout call becomes the first statement, ahead of the assignments below
				// that read Sections and Controls.
				codeMemberMethod.Statements.Insert( 0, codeExpressionStatement );
			}
			Type type = null;
			// Emits this.ds = (type)this.DataSource for the same three data source types that
			// declared the ds field.
			if ( codeInfo.Report.DataSource is DataDynamics.ActiveReports.DataSources.OleDBDataSource )
			{
				type = typeof( DataDynamics.ActiveReports.DataSources.OleDBDataSource );
			}
			else if ( codeInfo.Report.DataSource is DataDynamics.ActiveReports.DataSources.SqlDBDataSource )
			{
				type = typeof( DataDynamics.ActiveReports.DataSources.SqlDBDataSource );
			}
			else if ( codeInfo.Report.DataSource is DataDynamics.ActiveReports.DataSources.XMLDataSource )
			{
				type = typeof( DataDynamics.ActiveReports.DataSources.XMLDataSource );
			}
			if ( type != null )
			{
				CodeFieldReferenceExpression targetObject2 = new CodeFieldReferenceExpression( new CodeThisReferenceExpression(), "ds" );
				CodeExpression expression2 = new CodeFieldReferenceExpression( new CodeThisReferenceExpression(), "DataSource" );
				CodeExpression initExpression = new CodeCastExpression( type, expression2 );
				CodeAssignStatement codeAssignStatement = new CodeAssignStatement( targetObject2, initExpression );
				codeMemberMethod.Statements.Add( codeAssignStatement );
			}
			// One table tracks every assigned name, shared by sections and controls, so only the
			// first member with a given name is assigned, and a control named like a section is
			// skipped.
			Hashtable hashtable = new Hashtable();
			int count2 = codeInfo.Report.Sections.Count;
			for ( int k = 0; k < count2; k++ )
			{
				string name4 = codeInfo.Report.Sections[k].Name;
				if ( !hashtable.Contains( name4 ) )
				{
					hashtable[name4] = true;
					CodeFieldReferenceExpression targetObject3 = new CodeFieldReferenceExpression( new CodeThisReferenceExpression(), name4 );
					CodeExpression expression3 = new CodeArrayIndexerExpression( new CodeFieldReferenceExpression( new CodeThisReferenceExpression(), "Sections" ), new CodeExpression[1]
					{
						new CodePrimitiveExpression( name4 )
					} );
					// Sections are fetched by name, for example this.detail =
					// (Detail)this.Sections["detail"], cast to the section's runtime type.
					CodeExpression initExpression2 = new CodeCastExpression( codeInfo.Report.Sections[k].GetType(), expression3 );
					CodeAssignStatement codeAssignStatement2 = new CodeAssignStatement( targetObject3, initExpression2 );
					codeMemberMethod.Statements.Add( codeAssignStatement2 );
				}
			}
			for ( int l = 0; l < count2; l++ )
			{
				ControlCollection controls2 = codeInfo.Report.Sections[l].Controls;
				int count3 = controls2.Count;
				for ( int m = 0; m < count3; m++ )
				{
					ARControl aRControl = controls2[m];
					string name5 = aRControl.Name;
					if ( !hashtable.Contains( name5 ) )
					{
						hashtable[name5] = true;
						CodeFieldReferenceExpression targetObject4 = new CodeFieldReferenceExpression( new CodeThisReferenceExpression(), name5 );
						string name6 = codeInfo.Report.Sections[l].Name;
						Type type2 = aRControl.GetType();
						// Controls are fetched by position, this.ctl =
						// (Type)this.detail.Controls[m], so the loaded layout must keep the
						// designer's order.
						CodeExpression initExpression3 = new CodeCastExpression( type2, new CodeArrayIndexerExpression( new CodeFieldReferenceExpression( new CodeFieldReferenceExpression( new CodeThisReferenceExpression(), name6 ), "Controls" ), new CodeExpression[1]
						{
							new CodePrimitiveExpression( m )
						} ) );
						CodeAssignStatement codeAssignStatement3 = new CodeAssignStatement( targetObject4, initExpression3 );
						codeMemberMethod.Statements.Add( codeAssignStatement3 );
					}
				}
			}
			// Attach statements are written only for C#; VB handlers connect through the Handles
			// clauses the stubs contain.
			if ( !bVBCodeGen )
			{
				for ( int n = 0; n < codeInfo.Bindings.BindingCount; n++ )
				{
					string objectName = codeInfo.Bindings.GetObjectName( n );
					string eventName = codeInfo.Bindings.GetEventName( n );
					string methodName = codeInfo.Bindings.GetMethodName( n );
					CodeExpression targetObject5;
					if ( objectName == "$this" )
					{
						targetObject5 = new CodeThisReferenceExpression();
					}
					else
					{
						targetObject5 = new CodeFieldReferenceExpression( new CodeThisReferenceExpression(), objectName );
					}
					Type type3;
					// Report-level FetchData and ParameterUIClosed use their own delegate types;
					// every other event uses System.EventHandler. These match the prefixes
					// ParseReportEvents looks for.
					if ( objectName == "$this" && eventName == "FetchData" )
					{
						type3 = typeof( ActiveReport.FetchEventHandler );
					}
					else if ( objectName == "$this" && eventName == "ParameterUIClosed" )
					{
						type3 = typeof( ActiveReport.ParameterUIClosedHandler );
					}
					else
					{
						type3 = typeof( EventHandler );
					}
					CodeExpression codeExpression = new CodeDelegateCreateExpression( new CodeTypeReference( type3 ), new CodeThisReferenceExpression(), methodName );
					CodeAttachEventStatement codeAttachEventStatement = new CodeAttachEventStatement( targetObject5, eventName, codeExpression );
					if ( n == 0 )
					{
						// This comment goes before the first attach statement; ParseReportEvents
						// looks for it when it has to read the bindings from text.
						codeMemberMethod.Statements.Add( new CodeCommentStatement( "Attach Report Events" ) );
					}
					codeMemberMethod.Statements.Add( codeAttachEventStatement );
				}
			}
			codeTypeDeclaration.Members.Add( codeMemberMethod );
			CodeMemberMethod codeMemberMethod2 = new CodeMemberMethod();
			// This dummy method exists only to carry the end marker that stops extraction after
			// InitializeReport.
			codeMemberMethod2.Name = "Retired";
			codeMemberMethod2.Comments.Add( new CodeCommentStatement( "CodeGen End" ) );
			codeTypeDeclaration.Members.Add( codeMemberMethod2 );
			StringWriter stringWriter = new StringWriter();
			codeInfo.Generator.GenerateCodeFromType( codeTypeDeclaration, stringWriter, ReportCodeBuilder.CreateGeneratorOptions() );
			StringBuilder value = ReportCodeBuilder.ExtractGeneratedCode( stringWriter.ToString(), codeInfo.LeadTabs );
			if ( bVBCodeGen )
			{
				// VB output starts with the WithEvents section lines, followed by the extracted
				// fields and method.
				return stringBuilder.ToString() + value.ToString();
			}
			return value.ToString();
		}
	}
}
