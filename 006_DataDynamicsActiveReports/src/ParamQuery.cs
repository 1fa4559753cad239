/*
 * Expands parameter tokens in a query string before it is run. Each Build first checks the
 * parameter collection's parse result: it throws for the two known syntax errors and returns the
 * query untouched for any other error. It then replaces every token between <% and %> with that
 * parameter's value. The report overload reads the report's parameters and falls back to
 * DefaultValue when Value is null; the chart overload uses the collection passed in and Value
 * alone.
 */
namespace DataDynamics.ActiveReports
{
	using System;
	using System.Data;
	using System.Text;
	using System.Windows.Forms;

	public class ParamQuery
	{
		public ParamQuery()
		{
		}

		public static string Build(ActiveReport3 report, string sql, bool bDesignTime)
		{
			// A null query is returned as is. The report must be non-null, since its Parameters
			// are read next.
			if(sql == null) return sql;
			ParameterCollection parameters = report.Parameters;
			if(parameters.ParseResult != ParameterCollection.ParseResultCode.NoError)
			{
				switch(parameters.ParseResult)
				{
					case ParameterCollection.ParseResultCode.MissingEndSyntax:
						throw new ReportDataException(Resources.DesignerSettings.GetString("ARException8","Invalid query parameters. Expecting matching '%>'"));
					case ParameterCollection.ParseResultCode.ParameterNameRequired:
						throw new ReportDataException(Resources.DesignerSettings.GetString("ARException9","Syntax error query parameter. Expecting parameter name before '|'"));
				}
				return sql;
			}

			PrepareParameters(report, bDesignTime);

			sql = ResolveTokens(sql, parameters);
			return sql;
		}

		internal static string ResolveTokens(string sql, ParameterCollection parameters)
		{
			// Scans left to right, copying the text before each token and then replacing the
			// token; text after the last token is appended at the end. For example, id=<%Id|Enter
			// id%> and 1 with Id.Value 5 gives id=5 and 1. A token naming an unknown parameter is
			// removed without replacement.
			int i=0;
			StringBuilder	sb = new StringBuilder(); 
			string query = sql;
			while(i!=-1)
			{
				i = query.IndexOf("<%");
				if(i == -1)
				{
					break;
				}
				sb.Append(query.Substring(0,i)); // copy what comes before
				query = query.Substring(i+2);
				int index = query.IndexOf("%>");
				if(index==-1)
				{
					throw new ReportDataException(Resources.DesignerSettings.GetString("ARException8","Invalid query parameters. Expecting matching '%>'"));
				}
				string info;
				info = query.Substring(0, index);
				query = query.Substring(index+2);
				string paramName = null;
				// Only the text before the first '|' names the parameter; the rest of the token is
				// not used here, and a token that starts with '|' is rejected.
				int j = info.IndexOf("|");
				if(j==0)
				{
					throw new ReportDataException(Resources.DesignerSettings.GetString("ARException9","Syntax error query parameter. Expecting parameter name before '|'"));
				}
				if(j==-1)
				{
					j = info.Length;
				}
				paramName = info.Substring(0,j);
				Parameter p = parameters[paramName];
				if(p!=null)
				{
					if(p.Value==null)
						sb.Append(p.DefaultValue);
					else
						sb.Append (p.Value);
				}
			}
			sb.Append(query);
			return sb.ToString();
		}

		// executed when a query is about to be build.
		internal static void PrepareParameters(ActiveReport3 report, bool designTime)
		{
			if(report.Parameters.Count==0)
				return;
			
			if(report.Parameters.AtLeastOneNeedsPrompt()==false)
			{
				return;
			}
		}
			
		/// <summary>
		/// Performs the same expansion as ResolveTokens, but a parameter whose Value is null
		/// contributes nothing, since StringBuilder appends nothing for null.
		/// </summary>
		public static string Build(ActiveReport3 report, ParameterCollection chartParameters, string sql, bool bDesignTime)
		{
			if (sql == null) return sql;
			ParameterCollection parameters = chartParameters;
			if(parameters.ParseResult != ParameterCollection.ParseResultCode.NoError)
			{
				switch(parameters.ParseResult)
				{
					case ParameterCollection.ParseResultCode.MissingEndSyntax:
						throw new ReportDataException(Resources.DesignerSettings.GetString("ARException8","Invalid query parameters. Expecting matching '%>'"));
					case ParameterCollection.ParseResultCode.ParameterNameRequired:
						throw new ReportDataException(Resources.DesignerSettings.GetString("ARException9","Syntax error query parameter. Expecting parameter name before '|'"));
				}
				return sql;
			}

			int i=0;
			StringBuilder	sb = new StringBuilder(); 
			string query = sql;
			while(i!=-1)
			{
				i = query.IndexOf("<%");
				if(i == -1)
				{
					break;
				}
				sb.Append(query.Substring(0,i)); // copy what comes before
				query = query.Substring(i+2);
				int index = query.IndexOf("%>");
				if(index==-1)
				{
					throw new ReportDataException(Resources.DesignerSettings.GetString("ARException8","Invalid query parameters. Expecting matching '%>'"));
				}
				string info;
				info = query.Substring(0, index);
				query = query.Substring(index+2);
				string paramName = null;
				int j = info.IndexOf("|");
				if(j==0)
				{
					throw new ReportDataException(Resources.DesignerSettings.GetString("ARException9","Syntax error query parameter. Expecting parameter name before '|'"));
				}
				if(j==-1)
				{
					j = info.Length;
				}
				paramName = info.Substring(0,j);
				Parameter p = parameters[paramName];
				if(p!=null)
				{
					sb.Append (p.Value);
				}
			}
			sb.Append(query);
			return sb.ToString();
		}
	}
}
