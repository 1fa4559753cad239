/*
 * Declares a parameterless refresh delegate and a four-way box alignment enum.
 */
namespace Rallador.Windows.Forms.SyntaxBox {
	internal delegate void RefreshHandler();
	

	internal enum BoxAlignment {
		Top = 0,
		Middle = 1,
		Bottom = 2,
		Fill = 3
	}

}
