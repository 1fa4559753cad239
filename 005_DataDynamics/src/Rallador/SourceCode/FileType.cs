namespace Rallador.SourceCode
{
/// <summary>
/// maintains a file extention and its name
/// </summary>
internal class FileType
{
	/// <summary>
	/// Defaults to empty rather than null, since FindLanguage calls ToLower on it.
	/// </summary>
	public string Extension="";
	public string Name="";
}
}
