using System.Collections;
namespace Rallador.SourceCode
{
/// <summary>
/// maintains syntax possibilities of a source file
/// </summary>
internal class SyntaxLanguage
{	// all contexts
	private System.Collections.Hashtable contextTable=new System.Collections.Hashtable();
	// all tokens
    private System.Collections.Hashtable tokenTable=new System.Collections.Hashtable();
 
	public string Name="";
	public Context Root=null;	// root of scanner
	public System.Collections.ArrayList FileTypes = new System.Collections.ArrayList();	// file types

	/// <summary>
	/// get a flat list of all nodes
	/// </summary>
	public Context[] Contexts
	{	get
		{	// compress the scannerNodes
			// Rebuilt on every read, walking the whole context graph. The result follows Hashtable
			// order, which is not fixed.
			contextTable.Clear();
			CollectContexts(Root);

			Context[] toklist = new Context[contextTable.Values.Count];
			int i = 0;

			foreach (Context tok in contextTable.Values)
			{	toklist[i] = tok;
				++i;
			}
			return toklist;
		}
	}

	/// <summary>
	/// get a flat list of all tokens
	/// </summary>
	public Token[] Tokens 
	{	get
		{	tokenTable.Clear();
			Context[] ar=Contexts;

			foreach (Context tok in ar)
			{	
				// Every context needs a non-null Token, because Hashtable throws
				// ArgumentNullException on a null key.
				tokenTable[tok.Token]=tok.Token;

				foreach (Pattern temp in tok.Patterns)
				{	if (temp.Token!=null)
					{	tokenTable[temp.Token]=temp.Token;
					}
				}
				foreach (Delimiter vb in tok.BeginDelimiters)
				{	if (vb.Token!=null)
					{	tokenTable[vb.Token]=vb.Token;
					}
				}
				foreach (Delimiter vb in tok.EndDelimiters)
				{	if (vb.Token!=null)
					{	tokenTable[vb.Token]=vb.Token;
					}
				}
			}
			Token[] toklist = new Token[tokenTable.Values.Count];
			int i = 0;
			foreach (Token tok in tokenTable.Values)
			{	toklist[i] = tok;
				++i;
			}
			return toklist;
		}
	}
	// *****************************************************
	// traverse the tree and save all nodes
	// *****************************************************
	private void CollectContexts(Context bt)
	{	if (bt==null) {return;}
		// already saved ?
		if (contextTable[bt]!=null) {return;}
		// Recording before recursing stops cycles between contexts reached through children,
		// pattern targets and pattern owners.
		contextTable[bt]=bt;
		foreach (Context bt2 in bt.ChildContexts)
		{	CollectContexts(bt2);
		}
		foreach (Pattern vp in bt.Patterns)
		{	CollectContexts(vp.TargetContext);
			CollectContexts(vp.OwnerContext);
		}
	}

	public string GetDisplayName()
	{
		return "";
	}
}
}
