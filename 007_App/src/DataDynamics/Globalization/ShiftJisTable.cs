using System.Collections;
namespace DataDynamics.Globalization
{
	/// <summary>
	/// The lookup ShiftJisDecoder reads its code table through: that of App.Text.CodePageEncoding.
	/// </summary>
	internal static class ShiftJisTable
	{
		public static readonly char ReplacementChar = App.Text.CodePageEncoding.FallbackChar;

		public static char Lookup( Hashtable table, int code )
		{
			return App.Text.CodePageEncoding.LookupHashtable( table, code );
		}
	}
}
