using Rallador.SourceCode;
namespace Syntax.Contracts
{
/// <summary>
/// A class used by the lexer function to pass parameters around and
/// maintain current state
/// </summary>
internal class RuleMatch
{	public Rule Rule=null;
	/// <summary>
	/// Defaults describe no match: zero length, inactive, empty text.
	/// </summary>
	public int Length=0;
	public bool IsActive=false;	// matched or not matched
	public bool IsCaseSensitive=false;
	public string Text="";	// scanned word
	public Context Context;
	public Scope Scope = null;
	public Pattern Pattern = null;
}
}
