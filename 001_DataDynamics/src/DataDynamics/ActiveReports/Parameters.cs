/*
 * Collects the named parameters embedded in a query string. Parse scans for segments written
 * between <% and %>, splits each on '|' into key, prompt, default value and type letter, and keeps
 * one Parameter per key in the order first seen; ParseResult reports the syntax error that stopped
 * parsing. Callers then look parameters up by position or key and can set Value and the other
 * fields on them.
 */
using System;
using System.Collections;

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// Summary description for Parameters which holds the count and <see cref="Parameter"/> objects).
	/// </summary>
	/// <include file='doc/au.xml' path='Class[@vers="DXv9"]/Parameters/*' />
	public class Parameters
	{
		/// <include file='doc/au.xml' path='Class[@vers="DXv9"]/Parameters.ParseResult/*' />
		public enum ParseResultCode
		{
			Success,
			MissingCloseParam,
			MissingParamName,
		}
		internal bool IsParsed;
		/// <include file='doc/au.xml' path='Class[@vers="DXv9"]/Parameters.ParseResult/*' />
		public ParseResultCode ParseResult;
		/// <summary>
		/// Parameter objects in the order their keys were first parsed; the int indexer reads from
		/// here directly.
		/// </summary>
		private ArrayList items;

		internal Parameters()
		{
			this.items = new ArrayList();
			this.ParseResult = ParseResultCode.Success;
			IsParsed = false;
		}

		/// <include file='doc/au.xml' path='Class[@vers="DXv9"]/Parameters.Count/*' />
		public int Count
		{
			get { return this.items.Count; }
		}

		/// <include file='doc/au.xml' path='Class[@vers="DXv9"]/Parameters.this_int/*' />
		public Parameter this[int index]
		{
			get { return (Parameter)this.items[index]; }
		}

		/// <include file='doc/au.xml' path='Class[@vers="DXv9"]/Parameters.this_string/*' />
		public Parameter this[string key]
		{
			get 
			{
				// Linear search with ordinal string equality; returns the first match or null, and
				// keys differing only in case count as different.
				int i, n = this.items.Count;
				for(i = 0; i < n; i++)
				{
					Parameter param = (Parameter)this.items[i];
					if(param.Key == key)
						return param;
				}
				return null;
			}
		}


/// <summary>
/// Each call adds to the parameters already held and first resets ParseResult; a null query does
/// nothing more than that reset.
/// </summary>
internal void Parse(string query)
			{
			int index = 0;
			this.ParseResult = ParseResultCode.Success;
			if (query == null)
				return;

			while (index != -1)
				{
				index = query.IndexOf("<%");

				if (index == -1)
					break;

				// Cutting the query past each parsed marker keeps IndexOf searching only the
				// unparsed rest.
				query = query.Substring(index+2);

				int nextclose = query.IndexOf("%>");
				if (nextclose == -1)
					{
					// An unclosed marker stops parsing; parameters from earlier markers stay in
					// the list.
					ParseResult = ParseResultCode.MissingCloseParam;
					return;
					}

				string paramstr = query.Substring(0, nextclose);
				query = query.Substring(nextclose+2);

				string key = null;
				string prompt = null;
				string typedefaultval = null;

				// The body splits on '|' into key, prompt, default and type; for "<%Id|Enter
				// id|5|d%>" the key is "Id", the prompt "Enter id", Value and DefaultValue "5" and
				// Type Date.
				int pipeIndex = paramstr.IndexOf('|');
				if (pipeIndex == 0)
					{
					// Only a body beginning with '|' counts as a missing name; "<%%>" yields a
					// parameter with an empty key.
					ParseResult = ParseResultCode.MissingParamName;
					return;
					}

				Parameter param = new Parameter();

				if (pipeIndex == -1)
					{
					key = paramstr;
					}
				else
					{
					key = paramstr.Substring(0, pipeIndex);
					paramstr = paramstr.Substring(pipeIndex+1);
					
					pipeIndex = paramstr.IndexOf('|');
					if (pipeIndex == -1)
						{
						prompt = paramstr;
						}
					else
						{
						prompt = paramstr.Substring(0, pipeIndex);
						paramstr = paramstr.Substring(pipeIndex+1);

						pipeIndex = paramstr.IndexOf('|');
						if (pipeIndex == -1)
							{
							typedefaultval = paramstr;
							}
						else
							{
							typedefaultval = paramstr.Substring(0, pipeIndex);
							paramstr = paramstr.Substring(pipeIndex+1);

							// The type is read only when a fourth field exists, and only from its
							// first letter: d or D gives Date, b or B Boolean, anything else
							// String; with fewer fields Type keeps its String default.
							param.Type = Parameter.DataType.String;
							if (paramstr.Length > 0)
								{
								if (paramstr[0] == 'd' || paramstr[0] == 'D')
									param.Type = Parameter.DataType.Date;
								else if (paramstr[0] == 'b' || paramstr[0] == 'B')
									param.Type = Parameter.DataType.Boolean;
								}
							}
						}
					}

				param.Key = key;
				param.Prompt = prompt;
				param.DefaultValue = typedefaultval;
				param.Value = typedefaultval;
				
				// A repeated key keeps the first Parameter and only fills its prompt, and its
				// default value together with Value, where they are null or empty.
				if (this[key] == null)
					{
					this.items.Add(param);
					}
				else
					{
					Parameter p = this[key];

					if (p.Prompt == null || p.Prompt.Length == 0)
						p.Prompt = prompt;

					if (p.DefaultValue == null || p.DefaultValue.Length == 0)
						{
						p.DefaultValue = typedefaultval;
						p.Value = typedefaultval;
						}
					}
				}
			// Reached only when every marker closed and had a name.
			ParseResult = ParseResultCode.Success;
			}

	}

	/// <summary>
	/// Parameter contains all required information to display this parameter to the end user.
	/// </summary>
	/// <include file='doc/au.xml' path='Class[@vers="DXv9"]/Parameter/*' />
	public class Parameter
	{
		/// <summary>
		/// Enumerated values listing each possible parameter type.
		/// </summary>
		/// <include file='doc/au.xml' path='Class[@vers="DXv9"]/Parameter.DataType/*' />
		public enum DataType
		{
			/// <summary>Parameter type uses a text box for data entry.</summary>
			String,
			/// <summary>Parameter type uses a calendar date time dialog box.</summary>
			Date,
			/// <summary>Parameter type defally uses a yes/no radio button.</summary>
			Boolean,
		}

		/// <include file='doc/au.xml' path='Class[@vers="DXv9"]/Parameter.Key/*' />
		[System.ComponentModel.Description("Sets/returns parameter key")]
		public string Key
		{
			get { return this.m_Key; }
			set { this.m_Key = value; }
		}

		/// <include file='doc/au.xml' path='Class[@vers="DXv9"]/Parameter.Type/*' />
		[System.ComponentModel.Description("Sets/returns data entry type of parameter")]
		public DataType Type
		{
			get { return this.m_Type; }
			set { this.m_Type = value; }
		}

		/// <include file='doc/au.xml' path='Class[@vers="DXv9"]/Parameter.Prompt/*' />
		[System.ComponentModel.Description("Sets/returns string that will be displayed when user is prompted for the value")]
		public string Prompt
		{
			get { return this.m_Prompt; }
			set { this.m_Prompt = value; }
		}

		/// <include file='doc/au.xml' path='Class[@vers="DXv9"]/Parameter.Value/*' />
		[System.ComponentModel.Description("Sets/returns value that will be used to substitute the parameter in the query")]
		public string Value
		{
			get { return this.m_Value; }
			set { this.m_Value = value; }
		}

		/// <include file='doc/au.xml' path='Class[@vers="DXv9"]/Parameter.DefaultValue/*' />
		[System.ComponentModel.Description("Sets/returns the value that will be displayed when the user is prompted to enter a value")]
		public string DefaultValue
		{
			get { return this.m_DefaultValue; }
			set { this.m_DefaultValue = value; }
		}

		/// <include file='doc/au.xml' path='Class[@vers="DXv9"]/Parameter.Tag/*' />
		[System.ComponentModel.Description("Sets/returns custom data attached to a parameter")]
		public object Tag
		{
			get { return this.m_Tag; }
			set { this.m_Tag = value; }
		}


		private string m_Key;
		private string m_Prompt;
		private string m_Value;
		private string m_DefaultValue;
		private object m_Tag;
		/// <summary>
		/// New parameters start as String, which is the type Parse leaves when no type field is
		/// given.
		/// </summary>
		private DataType m_Type = DataType.String;
	}
}
