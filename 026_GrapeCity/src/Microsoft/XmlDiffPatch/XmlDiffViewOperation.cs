/*
 * Names seven diff-view operations; Match is zero, so an unset value reads as Match.
 */
namespace Microsoft.XmlDiffPatch
{
	enum XmlDiffViewOperation 
	{
		Match,
		Ignore,
		Add, 
		MoveTo, 
		Remove, 
		MoveFrom, 
		Change, 
	}
}
