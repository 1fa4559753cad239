/*
 * Lists three match modes, none, prefix and contains, numbered zero to two.
 */
using System.Drawing.Text;
using System.Windows.Forms;

namespace Rallador.SourceCode {
	internal enum MatchKind {
		None = 0,
		Prefix = 1,
		Contains = 2
	}
}
