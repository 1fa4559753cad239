using Rallador.SourceCode;
namespace Syntax.Contracts
{
/// <summary>
/// used by a parser to maintain scanner state
/// </summary>
internal class DelimitedRule
{	public Rule Rule=null;
	/// <summary>
	/// A fresh instance reports failure, with no delimiter, at position zero.
	/// </summary>
	public bool IsActive = false;	// success or failure
	public string Label = "";
	public int Position = 0;
	public Delimiter Delimiter = null;
}
}
