using System.Text;

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// Puts the report's parameter values into a query in place of its
	/// &lt;%Name|Prompt|Default|Type%&gt; markers (the value, else the default; an unknown name
	/// gives nothing).
	/// </summary>
	internal class ParamQuery
	{
		internal static string Build(ActiveReport report, string sql, bool designTime)
		{
			return Build(report, report.Parameters, sql, designTime);
		}

		/// <summary>
		/// The same with a control's own parameter list (a chart's query).
		/// </summary>
		internal static string Build(ActiveReport report, Parameters parameters, string sql, bool designTime)
		{
			if (parameters.ParseResult == Parameters.ParseResultCode.MissingCloseParam)
				throw new ReportDataException(Localization.ResourceStrings.GetString("ARException8", "Invalid query parameters. Expecting matching '%>'"));
			if (parameters.ParseResult == Parameters.ParseResultCode.MissingParamName)
				throw new ReportDataException(Localization.ResourceStrings.GetString("ARException9", "Syntax error query parameter. Expecting parameter name before '|'"));
			StringBuilder sb = new StringBuilder();
			int start = 0, open;
			while ((open = sql.IndexOf("<%", start)) != -1)
			{
				int close = sql.IndexOf("%>", open);
				sb.Append(sql, start, open - start);
				string marker = sql.Substring(open + 2, close - open - 2);
				int pipe = marker.IndexOf('|');
				Parameter p = parameters[pipe == -1 ? marker : marker.Substring(0, pipe)];
				if (p != null)
					sb.Append(p.Value != null ? p.Value : p.DefaultValue);
				start = close + 2;
			}
			sb.Append(sql, start, sql.Length - start);
			return sb.ToString();
		}
	}
}
