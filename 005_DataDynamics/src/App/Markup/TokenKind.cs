/*
 * Lists six token categories as an internal enum numbered zero to five.
 */
using System;

namespace App.Markup
{
	
	internal enum TokenKind
	{
		Keyword = 0,
		Identifier = 1,
		Number = 2,
		String = 3,
		Comment = 4,
		Operator = 5,
	}
}
