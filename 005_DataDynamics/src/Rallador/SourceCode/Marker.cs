using System;
namespace Rallador.SourceCode
{
/// <summary>
/// a marker placed on a source line
/// </summary>
internal sealed class Marker 
{
	public SourceLine Buffer;
	public Scope Scope;
	public ParseState Span;
	public Rule Rule;
    public string Text;
    public Token Token;

	/// <summary>
	/// Recomputed from Buffer on every read, so Buffer must be set before Line is used.
	/// </summary>
	public int Line
	{	// calculate the line when needed
		get	{ return Buffer.GetLineIndex(this); }
	}

	public System.Drawing.Color Color = System.Drawing.Color.Red;

	public bool IsEnabled=false;
	public string Label=null;
}
}
