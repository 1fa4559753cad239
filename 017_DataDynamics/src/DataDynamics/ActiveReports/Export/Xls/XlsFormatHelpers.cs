using System;
using System.Drawing;

namespace DataDynamics.ActiveReports.Export.Xls
{
	using DataDynamics.ActiveReports.Document;
	using CanvasIteration;
	using App.Drawing;
	using Common;
	using DataDynamics.SpreadBuilder;

	internal sealed class XlsFormatHelpers
	{
		private XlsFormatHelpers() {}

		/// <summary>
		/// Holds float.MinValue until CalibrateCharWidth runs; that value marks it as not yet
		/// measured.
		/// </summary>
		private static float charWidthFactor = -3.4028235E+38F;

		/// <summary>
		/// Метод проверяет все ли бордеры ячейки пустые.
		/// </summary>
		internal static bool HasNoBorderLines( DataDynamics.ActiveReports.Border border )
		{
			//Пытаемся узнать, что все границы пустые
			//проверяем верхнюю
			if ( border.TopStyle != DataDynamics.ActiveReports.BorderLineStyle.None )
				return false;			

			//Проверяем нижнюю
			if ( border.BottomStyle != DataDynamics.ActiveReports.BorderLineStyle.None )
				return false;
				
			
			//Проверяем правую
			if ( border.RightStyle != DataDynamics.ActiveReports.BorderLineStyle.None )
				return false;

			//Проверяем левую
			if ( border.LeftStyle != DataDynamics.ActiveReports.BorderLineStyle.None )
				return false;

			return true;
		}

		/// <summary>
		/// Получает бордер
		/// </summary>
		internal static bool TryGetBorder( CanvasItemEnumerator canvasItems, out DataDynamics.ActiveReports.Border outBorder )
		{
			// Looks ahead without consuming, so the enumerator position is left for the caller to
			// advance.
			DataDynamics.ActiveReports.Document.CanvasItem curItem = canvasItems.PeekNext();

			if ( curItem is DataDynamics.ActiveReports.Document.BorderItem )
			{
				outBorder = 
					( ( DataDynamics.ActiveReports.Document.BorderItem )curItem ).InternalBorder;
				return true;
			}
			else
			{
				// A TextAngle or ClipRect may come before the border, so one more item is peeked.
				// Only one such prefix is skipped.
				if ( curItem is DataDynamics.ActiveReports.Document.TextAngle )
				{
					curItem = canvasItems.PeekNext();
					if ( curItem is DataDynamics.ActiveReports.Document.BorderItem )
					{
						outBorder = 
							( ( DataDynamics.ActiveReports.Document.BorderItem )curItem ).InternalBorder;
						return true;
					}
				}
				else
				{
					if ( curItem is DataDynamics.ActiveReports.Document.ClipRect )
					{
						curItem = canvasItems.PeekNext();
						if ( curItem is DataDynamics.ActiveReports.Document.BorderItem )
						{
							outBorder = 
								( ( DataDynamics.ActiveReports.Document.BorderItem )curItem ).InternalBorder;
							return true;
						}
					}
				}
			}
			// Also reached when the enumerator has no next item and PeekNext gives something that
			// is not a BorderItem.
			outBorder = null;
			return false;
		}

		/// <summary>
		/// Пытаемся перевести стиль пера из листа в стиль границы
		/// </summary>
		internal static DataDynamics.ActiveReports.BorderLineStyle ConvertPenStyle( 
			ActiveReports.Document.PenStyles penStyle )
		{
			switch ( penStyle )
			{
				case ActiveReports.Document.PenStyles.Dash:
					return DataDynamics.ActiveReports.BorderLineStyle.Dash;
				case ActiveReports.Document.PenStyles.Dot:
					return DataDynamics.ActiveReports.BorderLineStyle.Dot;
				case ActiveReports.Document.PenStyles.DashDot:
					return DataDynamics.ActiveReports.BorderLineStyle.DashDot;
				case ActiveReports.Document.PenStyles.DashDotDot: 
					return DataDynamics.ActiveReports.BorderLineStyle.DashDotDot;
				case ActiveReports.Document.PenStyles.Transparent:
					return DataDynamics.ActiveReports.BorderLineStyle.None;
				// Any pen style not listed, including Solid, maps to a solid border.
				default:
					return DataDynamics.ActiveReports.BorderLineStyle.Solid;
			}
		}

		/// <summary>
		/// Converts inches into character width units
		/// </summary>
		internal static int InchesToCharUnits( float inches )
		{			
			// Returns garbage if CalibrateCharWidth has not been called, because the factor is
			// still float.MinValue.
			float	t = inches * charWidthFactor;
			// The result is in 1/256 of a character width. For example, 1 inch times a factor of 8
			// gives 8 characters, and 8 * 258 gives 2064 units.
			return (int)( t * 258f );			
		}

		/// <summary>
		/// Calculates the translation coefficient used by InchesToCharUnits.
		/// </summary>
		internal static void CalibrateCharWidth()
		{
			// Measures only once per process. Later calls keep the cached factor.
			if ( charWidthFactor == System.Single.MinValue )
			{
			    System.Drawing.Font font =
			        new Font( DataDynamics.SpreadBuilder.Workbook.DefaultFontName,
			                  DataDynamics.SpreadBuilder.Workbook.DefaultFontSizeInPoints,
			                  System.Drawing.GraphicsUnit.Point );
			    // Uses a screen Graphics from the null window handle. libgdiplus measures in pixels
			    // whatever the page unit, so the width is measured in pixels and converted to inches.
			    Graphics gr = Graphics.FromHwnd( System.IntPtr.Zero );
			    gr.PageUnit = System.Drawing.GraphicsUnit.Pixel;
			    float inches = gr.MeasureString( "01234567", font ).Width / gr.DpiX;
			    font.Dispose();
			    gr.Dispose();
				// Characters per inch: eight digits 0.58 inch wide give about 13.7.
				charWidthFactor = 8 / inches;
			}
		}

		/// <summary>
		/// Converts inches into row height
		/// </summary>
		internal static int InchesToPoints( float inches )
		{			
			float	t = inches * 72f;
			// Row height is in twentieths of a point, counted as 20 per point and rounded up. For
			// example, 1 inch gives 72 * 20 = 1440.
			return (int)System.Math.Ceiling( t * 20f );
		}


		/// <summary>
		/// Переводим стиль бумаги ActiveReports в страницу формата EXCEL
		/// </summary>
		internal static System.Drawing.Printing.PaperKind GetPaperKind( 
			DataDynamics.ActiveReports.Document.Page page )
		{			
			// These are the A4 dimensions in inches.
			const double _11_69291	= 11.69291;
			const double _8_26771	= 8.26771;
			const float delta		= 0.1f;
			if( page.Orientation == DataDynamics.ActiveReports.Document.PageOrientation.Landscape )
			{
				// The comparison is one-sided. Any page not more than 0.1 inch larger than A4
				// matches, including smaller pages.
				if ( page.Width - _11_69291 < delta &&
					 page.Height - _8_26771 < delta )
				{
					return System.Drawing.Printing.PaperKind.A4;
				}
				else
				{
					// Every page that does not match A4 is treated as Letter.
					return System.Drawing.Printing.PaperKind.Letter;
				}
			}
			else
			{
				if ( page.Width - _8_26771 < delta &&
					 page.Height - _11_69291 < delta )
				{
					return System.Drawing.Printing.PaperKind.A4;
				}
				else
				{
					return System.Drawing.Printing.PaperKind.Letter;
				}
			}
		}
	}
}
