/*
 * Describes one document style: its numeric Id, Name, paragraph or character Kind, a ParaFormat
 * holding paragraph and character settings, the index of the style it is based on, and an outline
 * level. StyleSheet creates and stores these records. It calls IsValid to decide whether
 * BaseStyleIndex may be followed to another style. The numbered constants are plain integer codes.
 * The two reserved ids near 4095 mean "assign automatically" and "no base style".
 */
namespace App.Documents.Formatting
{
	internal class DocumentStyle
	{
		internal const int Code0 = 0;
		internal const int Code1 = 1;
		internal const int Code2 = 2;
		internal const int Code3 = 3;
		internal const int Code4 = 4;
		internal const int Code5 = 5;
		internal const int Code6 = 6;
		internal const int Code7 = 7;
		internal const int Code8 = 8;
		internal const int Code9 = 9;

		/// <summary>
		/// Each Alt constant holds the same value as the constant it is named after, so the two
		/// compare equal wherever either one is used.
		/// </summary>
		internal const int Code1Alt = 1;
		internal const int Code9Alt = 9;

		internal const int Code10 = 10;
		internal const int Code11 = 11;
		internal const int Code12 = 12;
		internal const int Code13 = 13;
		internal const int Code14 = 14;
		internal const int Code15 = 15;
		internal const int Code16 = 16;
		internal const int Code17 = 17;
		internal const int Code18 = 18;

		internal const int Code10Alt = 10;
		internal const int Code18Alt = 18;

		internal const int Code19 = 19;
		internal const int Code20 = 20;
		internal const int Code21 = 21;
		internal const int Code22 = 22;
		internal const int Code23 = 23;
		internal const int Code24 = 24;
		internal const int Code25 = 25;
		internal const int Code26 = 26;
		internal const int Code27 = 27;

		internal const int Code19Alt = 19;
		internal const int Code27Alt = 27;

		internal const int Code28 = 28;
		internal const int Code29 = 29;
		internal const int Code30 = 30;
		internal const int Code31 = 31;
		internal const int Code32 = 32;
		internal const int Code33 = 33;
		internal const int Code34 = 34;
		internal const int Code35 = 35;
		internal const int Code36 = 36;
		internal const int Code37 = 37;
		internal const int Code38 = 38;
		internal const int Code39 = 39;
		internal const int Code40 = 40;
		internal const int Code41 = 41;
		internal const int Code42 = 42;
		internal const int Code43 = 43;
		internal const int Code44 = 44;
		internal const int Code45 = 45;
		internal const int Code46 = 46;
		internal const int Code47 = 47;
		internal const int Code48 = 48;
		internal const int Code49 = 49;
		internal const int Code50 = 50;
		internal const int Code51 = 51;
		internal const int Code52 = 52;
		internal const int Code53 = 53;
		internal const int Code54 = 54;
		internal const int Code55 = 55;
		internal const int Code56 = 56;
		internal const int Code57 = 57;
		internal const int Code58 = 58;
		internal const int Code59 = 59;
		internal const int Code60 = 60;
		internal const int Code61 = 61;
		internal const int Code62 = 62;
		internal const int Code63 = 63;
		internal const int Code64 = 64;
		internal const int Code65 = 65;
		internal const int Code66 = 66;
		internal const int Code67 = 67;
		internal const int Code68 = 68;
		internal const int Code69 = 69;
		internal const int Code70 = 70;
		internal const int Code71 = 71;
		internal const int Code72 = 72;
		internal const int Code73 = 73;
		internal const int Code74 = 74;
		internal const int Code75 = 75;
		internal const int Code76 = 76;
		internal const int Code77 = 77;
		internal const int Code78 = 78;
		internal const int Code79 = 79;
		internal const int Code80 = 80;
		internal const int Code81 = 81;
		internal const int Code82 = 82;
		internal const int Code83 = 83;
		internal const int Code84 = 84;
		internal const int Code85 = 85;
		internal const int Code86 = 86;
		internal const int Code87 = 87;
		internal const int Code88 = 88;
		internal const int Code89 = 89;
		internal const int Code90 = 90;
		internal const int Code91 = 91;
		/// <summary>
		/// StyleSheet.AddStyle stores this id when the caller passes -1.
		/// </summary>
		internal const int AutoStyleId=4094;
		/// <summary>
		/// Used as BaseStyleIndex for a style with no base, as in StyleSheet's default Normal
		/// style; IsValid then returns false.
		/// </summary>
		internal const int NoStyleId = 4095;

		public enum StyleKind
		{
			Paragraph = 0,
			Character=1,
		}

		// Publics
		public int Id;
		public string Name;
		public StyleKind Kind;
		public ParaFormat ParagraphProps;
		/// <summary>
		/// An index into StyleSheet's style list. It starts at 0 by default, so a new style
		/// resolves to the first stored style unless this field is changed.
		/// </summary>
		public int BaseStyleIndex;
		public int OutlineLevel;

		/// <summary>
		/// Creates the ParaFormat up front so StyleSheet can write paragraph and character fields
		/// directly into ParagraphProps on a new instance.
		/// </summary>
		public DocumentStyle()
		{
			ParagraphProps = new ParaFormat();
		}

		/// <summary>
		/// Returns false when BaseStyleIndex is NoStyleId or the literal 222, and true for any
		/// other value, including negative or out-of-range indexes; StyleSheet.ResolveStyle checks
		/// the range separately.
		/// </summary>
		public bool IsValid()
		{
			if(BaseStyleIndex == NoStyleId || BaseStyleIndex == 222)
				return false;
			return true;
		}
	}
}
