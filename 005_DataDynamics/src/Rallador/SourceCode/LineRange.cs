/*
 * Pairs a start index with a text string as a small value type.
 */
using System.Windows.Forms;

namespace Rallador.SourceCode
{
	internal struct LineRange
	{
		public int StartIndex;

		public string Text;
	}
}
