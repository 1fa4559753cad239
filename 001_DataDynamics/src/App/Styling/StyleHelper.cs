/*
 * Holds shared static lookups for CSS styling: a case-insensitive map from property names to
 * CssPropertyId, fixed keyword tables per property, and flat int arrays searched by value. The
 * name map is reference counted. Initialize builds it from the enum on the first unmatched call,
 * and DecRef drops it when the count returns to zero, so GetPropertyId resolves names only between
 * those calls. GetPropertyName and the keyword lookups work at any time. TryGetKeywordValue maps a
 * keyword to its number and GetKeywordName maps a number back, while FindValue searches the flat
 * arrays and TryGetColorName and FindValueString turn its hit into a keyword name through
 * StyleInitializer.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace App.Styling
{
	/// <summary>
	/// Static tables and lookups shared by all callers. The name lookup exists only between matched
	/// Initialize and DecRef calls.
	/// </summary>
	internal class StyleHelper
	{
		/// <summary>
		/// The same value GetPropertyId returns for an unknown name, or when no table is
		/// built.
		/// </summary>
		public const int cPropertyNone = -1;
		/// <summary>
		/// Many runs of constants below start again at 0 or 1, so constants from different runs are
		/// often equal; an int by itself does not tell which run it came from.
		/// </summary>
		public const int Constant002 = 0;
		public const int Constant003 = 1;
		public const int Constant004 = 2;
		public const int Constant005 = 3;
		public const int Constant006 = 4;
		public const int Constant007 = 5;
		public const int Constant008 = 6;
		/// <summary>
		/// Same value as Constant008, so the two cannot be told apart once stored as an int.
		/// </summary>
		public const int Constant009 = 6;
		public const int Constant010 = 0;
		public const int Constant011 = 1;
		public const int Constant012 = 2;
		public const int Constant013 = 3;
		public const int Constant014 = 0;
		public const int Constant015 = 1;
		public const int Constant016 = 2;
		public const int Constant017 = 0;
		public const int Constant018 = 1;
		public const int Constant019 = 2;
		public const int Constant020 = 3;
		public const int Constant021 = 0;
		public const int Constant022 = 0;
		public const int Constant023 = 1;
		public const int Constant024 = 2;
		public const int Constant025 = 3;
		public const int Constant026 = 4;
		public const int Constant027 = 0;
		public const int Constant028 = 1;
		public const int Constant029 = 2;
		public const int Constant030 = 3;
		public const int Constant031 = 4;
		public const int Constant032 = 5;
		public const int Constant033 = 6;
		public const int Constant034 = 7;
		public const int Constant035 = 0;
		public const int Constant036 = 1;
		public const int Constant037 = 2;
		public const int Constant038 = 3;
		public const int Constant039 = 4;
		public const int Constant040 = 5;
		public const int Constant041 = 6;
		public const int Constant042 = 7;
		public const int Constant043 = 0;
		public const int Constant044 = 1;
		public const int Constant045 = 2;
		public const int Constant046 = 3;
		public const int Constant047 = 0;
		public const int Constant048 = 1;
		public const int Constant049 = 2;
		public const int Constant050 = 0;
		public const int Constant051 = 1;
		public const int Constant052 = 2;
		public const int Constant053 = 3;
		public const int Constant054 = 4;
		public const int Constant055 = 5;
		public const int Constant056 = 6;
		public const int Constant057 = 7;
		public const int Constant058 = 8;
		public const int Constant059 = 128;
		public const int Constant060 = 16;
		public const int Constant061 = 32;
		public const int Constant062 = 1;
		public const int Constant063 = 2;
		public const int Constant064 = 3;
		public const int Constant065 = 4;
		public const int Constant066 = 5;
		public const int Constant067 = 1;
		public const int Constant068 = 2;
		public const int Constant069 = 3;
		public const int Constant070 = 4;
		public const int Constant071 = 5;
		public const int Constant072 = 1;
		public const int Constant073 = 2;
		public const int Constant074 = 0;
		public const int Constant075 = 1;
		public const int Constant076 = 2;
		public const int Constant077 = 0;
		public const int Constant078 = 1;
		public const int Constant079 = 0;
		public const int Constant080 = 1;
		public const int Constant081 = 0;
		public const int Constant082 = 1;
		public const int Constant083 = 0;
		public const int Constant084 = 1;
		public const int Constant085 = 2;
		public const int Constant086 = 3;
		public const int Constant087 = 4;
		public const int Constant088 = 10;
		public const int Constant089 = 11;
		public const int Constant090 = 0;
		public const int Constant091 = 1;
		public const int Constant092 = 2;
		public const int Constant093 = 3;
		public const int Constant094 = 4;
		public const int Constant095 = 5;
		public const int Constant096 = 0;
		public const int Constant097 = 1;
		public const int Constant098 = 0;
		public const int Constant099 = 1;
		/// <summary>
		/// Constant100 through Constant107 are the distinct bits 1 to 128, so any set of them can
		/// be joined with | into one int without overlap and tested with &amp;; for example 1 | 4 |
		/// 32 gives 37.
		/// </summary>
		public const int Constant100 = 1;
		public const int Constant101 = 2;
		public const int Constant102 = 4;
		public const int Constant103 = 8;
		public const int Constant104 = 16;
		public const int Constant105 = 32;
		public const int Constant106 = 64;
		public const int Constant107 = 128;
		public const int Constant108 = 0;
		public const int Constant109 = 1;
		public const int Constant110 = 2;
		public const int Constant111 = 3;
		public const int Constant112 = 0;
		public const int Constant113 = 1;
		public const int Constant114 = 0;
		public const int Constant115 = 1;
		public const int Constant116 = 2;
		public const int Constant117 = 0;
		public const int Constant118 = 1;
		public const int Constant119 = 2;
		public const int Constant120 = 3;
		public const int Constant121 = 4;
		public const int Constant122 = 5;
		public const int Constant123 = 6;
		public const int Constant124 = 7;
		public const int Constant125 = 8;
		public const int Constant126 = 9;
		public const int Constant127 = 10;
		public const int Constant128 = 11;
		public const int Constant129 = 12;
		public const int Constant130 = 0;
		public const int Constant131 = 1;
		public const int Constant132 = 2;
		public const int Constant133 = 3;
		public const int Constant134 = 4;
		public const int Constant135 = 5;
		public const int Constant136 = 6;
		public const int Constant137 = 7;
		/// <summary>
		/// Equals Constant137, both 7.
		/// </summary>
		public const int Constant138 = 7;
		public const int Constant139 = 0;
		public const int Constant140 = 1;
		public const int Constant141 = 2;
		public const int Constant142 = 3;
		public const int Constant143 = 1;
		public const int Constant144 = 2;
		public const int Constant145 = 3;
		public const int Constant146 = 4;
		public const int Constant147 = 5;
		public const int Constant148 = 6;
		public const int Constant149 = 7;
		public const int Constant150 = 8;
		public const int Constant151 = 9;
		public const int Constant152 = 10;
		public const int Constant153 = 11;
		public const int Constant154 = 12;
		public const int Constant155 = 13;
		public const int Constant156 = 14;
		public const int Constant157 = 15;
		public const int Constant158 = 16;
		public const int Constant159 = 17;
		public const int Constant160 = 18;
		public const int Constant161 = 19;
		public const int Constant162 = 20;
		public const int Constant163 = 21;
		public const int Constant164 = 22;
		public const int Constant165 = 23;
		public const int Constant166 = 24;
		public const int Constant167 = 25;
		public const int Constant168 = 26;
		public const int Constant169 = 0;
		public const int Constant170 = 1;
		public const int Constant171 = 2;
		public const int Constant172 = 0;
		public const int Constant173 = 1;
		public const int Constant174 = 2;
		public const int Constant175 = 3;
		public const int Constant176 = 4;
		public const int Constant177 = 5;
		public const int Constant178 = 6;
		public const int Constant179 = 7;
		public const int Constant180 = 8;
		public const int Constant181 = 9;
		public const int Constant182 = 10;
		public const int Constant183 = 11;
		public const int Constant184 = 12;
		public const int Constant185 = 13;
		public const int Constant186 = 14;
		public const int Constant187 = 15;
		public const int Constant188 = 16;
		public const int Constant189 = 17;
		public const int Constant190 = 18;
		public const int Constant191 = 0;
		public const int Constant192 = 1;
		public const int Constant193 = 2;
		public const int Constant194 = 0;
		public const int Constant195 = 1;
		public const int Constant196 = 2;
		public const int Constant197 = 0;
		public const int Constant198 = 1;
		public const int Constant199 = 400;
		public const int Constant200 = 3;
		public const int Constant201 = 700;
		public const int Constant202 = 2;
		public const int Constant203 = 1;
		/// <summary>
		/// Same -1 as cPropertyNone and cInherit.
		/// </summary>
		public const int Constant204 = -1;
		public const int Constant205 = 0;
		public const int Constant206 = 1;
		public const int Constant207 = 2;
		public const int Constant208 = 3;
		public const int Constant209 = 4;
		public const int Constant210 = 5;
		public const int Constant211 = 6;
		public const int Constant212 = 7;
		public const int Constant213 = 8;
		public const int Constant214 = -4;
		public const int Constant215 = -3;
		public const int Constant216 = -2;
		public const int Constant217 = -1;
		public const int Constant218 = 0;
		public const int Constant219 = 1;
		public const int Constant220 = 2;
		public const int Constant221 = 3;
		public const int Constant222 = 4;
		public const int Constant223 = 10;
		public const int Constant224 = -10;
		public const int Constant225 = 0;
		public const int Constant226 = 1;
		public const int Constant227 = 2;
		public const int Constant228 = 4;
		public const int Constant229 = 1;
		public const int Constant230 = 2;
		public const int Constant231 = 3;
		public const int Constant232 = 4;
		public const int Constant233 = 5;
		public const int Constant234 = 6;
		public const int Constant235 = 7;
		public const int Constant236 = 8;
		public const int Constant237 = 9;
		public const int Constant238 = 10;
		public const int Constant239 = 11;
		public const int Constant240 = 12;
		public const int Constant241 = 13;
		public const int Constant242 = 14;
		public const int Constant243 = 15;
		public const int Constant244 = 16;
		public const int Constant245 = 0;
		public const int Constant246 = 1;
		public const int Constant247 = 2;
		public const int Constant248 = 3;
		public const int Constant249 = 0;
		public const int Constant250 = 1;
		public const int Constant251 = 2;
		public const int Constant252 = 15;
		public const int Constant253 = 16;
		public const int Constant254 = 32;
		public const int Constant255 = 64;
		public const int Constant256 = 128;
		public const int Constant257 = 0;
		public const int Constant258 = 1;
		public const int Constant259 = 2;
		public const int Constant260 = 3;
		public const int Constant261 = 4;
		public const int Constant262 = 5;
		public const int Constant263 = 6;
		public const int Constant264 = 7;
		public const int Constant265 = 8;
		public const int Constant266 = 0;
		public const int Constant267 = 1;
		public const int Constant268 = 2;
		public const int Constant269 = 3;
		public const int Constant270 = 4;
		public const int Constant271 = 5;
		public const int Constant272 = 6;
		public const int Constant273 = 0;
		public const int Constant274 = 1;
		public const int Constant275 = 2;
		public const int Constant276 = 3;
		public const int Constant277 = 4;
		public const int Constant278 = 5;
		public const int Constant279 = 6;
		public const int Constant280 = 7;
		public const int Constant281 = 8;
		public const int Constant282 = 9;
		/// <summary>
		/// Constant282 and Constant283 are both 9, and Constant284 and Constant285 are both 10; the
		/// run then continues at 11.
		/// </summary>
		public const int Constant283 = 9;
		public const int Constant284 = 10;
		public const int Constant285 = 10;
		public const int Constant286 = 11;
		public const int Constant287 = 12;
		public const int Constant288 = 13;
		public const int Constant289 = 14;
		public const int Constant290 = 15;
		public const int Constant291 = 16;
		public const int Constant292 = 17;
		public const int Constant293 = 18;
		public const int Constant294 = 19;
		public const int Constant295 = 20;
		public const int Constant296 = 21;
		public const int Constant297 = 22;
		public const int Constant298 = 23;
		public const int Constant299 = 24;
		public const int Constant300 = 25;
		public const int Constant301 = 26;
		public const int Constant302 = 27;
		public const int Constant303 = 28;
		public const int Constant304 = 29;
		public const int Constant305 = 30;
		public const int Constant306 = 31;
		public const int Constant307 = 32;
		public const int Constant308 = 33;
		public const int Constant309 = 34;
		public const int Constant310 = 35;
		public const int Constant311 = 36;
		public const int Constant312 = 37;
		public const int Constant313 = 38;
		public const int Constant314 = 39;
		public const int Constant315 = 40;
		public const int Constant316 = 41;
		public const int Constant317 = 42;
		public const int Constant318 = 43;
		public const int Constant319 = 44;
		public const int Constant320 = 45;
		public const int Constant321 = 46;
		public const int Constant322 = 47;
		public const int Constant323 = 100;
		public const int Constant324 = 0;
		public const int Constant325 = 1;
		public const int Constant326 = 0;
		public const int Constant327 = 0;
		public const int Constant328 = 1;
		public const int Constant329 = 2;
		public const int Constant330 = 3;
		public const int Constant331 = 4;
		public const int Constant332 = 5;
		public const int Constant333 = 6;
		public const int Constant334 = 7;
		public const int Constant335 = 0;
		public const int Constant336 = 1;
		public const int Constant337 = 2;
		public const int Constant338 = 4;
		public const int Constant339 = 0;
		/// <summary>
		/// Constant339 is 0 and Constant340 through Constant343 are the bits 1, 2, 4 and 8, so 0 is
		/// the value of an int with none of these bits set when they are combined with |.
		/// </summary>
		public const int Constant340 = 1;
		public const int Constant341 = 2;
		public const int Constant342 = 4;
		public const int Constant343 = 8;
		public const int Constant344 = 0;
		public const int Constant345 = 1;
		public const int Constant346 = 2;
		public const int Constant347 = 3;
		public const int Constant348 = 10;
		public const int Constant349 = 11;
		public const int Constant350 = 12;
		public const int Constant351 = 13;
		public const int Constant352 = 14;
		public const int Constant353 = 15;
		public const int Constant354 = 16;
		public const int Constant355 = 17;
		public const int Constant356 = 0;
		public const int Constant357 = 1;
		public const int Constant358 = 2;
		public const int Constant359 = 0;
		public const int Constant360 = 1;
		public const int Constant361 = 2;
		public const int Constant362 = 3;
		public const int Constant363 = 0;
		public const int Constant364 = 1;
		public const int Constant365 = 2;
		public const int Constant366 = 0;
		public const int Constant367 = 1;
		public const int Constant368 = 2;
		public const int Constant369 = 3;
		public const int Constant370 = 4;
		public const int Constant371 = 5;
		public const int Constant372 = 6;
		public const int Constant373 = 7;
		public const int Constant374 = 8;
		public const int Constant375 = 0;
		public const int Constant376 = 1;
		public const int Constant377 = 2;
		public const int Constant378 = 3;
		public const int Constant379 = 4;
		/// <summary>
		/// Equal to cPropertyNone, so a -1 read back from storage matches both names.
		/// </summary>
		public const int cInherit = -1;
		/// <summary>
		/// 1073741824 is 1 shifted left by 30, a single bit above every other positive constant in
		/// this class, so &amp; on an int can test it without touching the bits of those constants.
		/// </summary>
		public const int cCellPadding = 1073741824;
		public const int Constant382 = 0;
		public const int Constant383 = 1;
		public const int Constant384 = 0;
		public const int Constant385 = 1;
		public const int Constant386 = 0;
		public const int Constant387 = 1;
		public const int Constant388 = 2;
		public const int Constant389 = 3;
		public const int Constant390 = 0;
		public const int Constant391 = 1;
		public const int Constant392 = 2;
		public const int Constant393 = 0;
		public const int Constant394 = 1;
		public const int Constant395 = 2;
		public const int Constant396 = 0;
		public const int Constant397 = 1;
		public const int Constant398 = 2;
		public const int Constant399 = 3;
		public const int Constant400 = 4;

		// Reference count property hash table.
		private static Hashtable sHashCSSValueLookup;
		/// <summary>
		/// Counts Initialize calls not yet matched by DecRef. The hashtable is built when the count
		/// goes from 0 to 1 and dropped when it returns to 0.
		/// </summary>
		private static int sHashTablesRefCount;

		/// <summary>
		/// Strings corresponding to each property enum value
		/// </summary>
		public static string[] cssPropertyNames =
			{
			 "media"
			,"-wx-page-break"
			,"-wx-orphans"
			,"-wx-page-horizontal-alignment"
			,"-wx-page-vertical-alignment"
			,"-wx-page-units"
			,"page-width"
			,"page-height"
			,"margin-left"
			,"margin-right"
			,"margin-top"
			,"margin-bottom"
			,"-wx-preview-dialog-x-origin"
			,"-wx-preview-dialog-y-origin"
			,"-wx-preview-dialog-width"
			,"-wx-preview-dialog-height"
			,"-wx-preview-screen-x-origin"
			,"-wx-preview-screen-y-origin"
			,"-wx-preview-screen-width"
			,"-wx-preview-screen-height"
			,"-wx-preview-buttonbar"
			,"font-size"
			,"font-family"
			,"font-weight"
			,"font-style"
			,"font-variant"
			,"display"
			,"float"
			,"padding"
			,"padding-top"
			,"padding-right"
			,"padding-bottom"
			,"padding-left"
			,"margin"
			,"src"
			,"text-align"
			,"color"
			,"background-color"
			,"background-image"
			,"background"
			,"border"
			,"border-top"
			,"border-right"
			,"border-left"
			,"border-bottom"
			,"border-style"
			,"border-top-style"
			,"border-right-style"
			,"border-bottom-style"
			,"border-left-style"
			,"border-color"
			,"border-top-color"
			,"border-right-color"
			,"border-bottom-color"
			,"border-left-color"
			,"border-width"
			,"border-top-width"
			,"border-right-width"
			,"border-bottom-width"
			,"border-left-width"
			,"table-column-gap"
			,"table-text-align"
			,"mso-text-control"
			,"height"
			,"width"
			,"float-right-offset"
			,"float-top-offset"
			,"vertical-align"
			,"right"
			,"bottom"
			,"z-index"
			,"id"
			,"name"
			,"mso-media-specific-table"
			,"mso-font-table"
			,"mso-common1-table"
			,"mso-common2-table"
			,"mso-bg-table"
			,"mso-control-table"
			,"mso-report-table"
			,"mso-text-table"
			,"mso-layout-table"
			,"mso-list-table"
			,"mso-pagination-table"
			,"mso-table-table"
			,"table-row-gap"
			,"table-user-can-edit"
			,"-wx-control-index"
			,"-wx-control-type"
			,"-wx-page-number-type"
			,"-wx-page-totaling"
			,"-wx-report-total-pages"
			,"-wx-report-page-number"
			,"-wx-report-begin-page-number"
			,"-wx-report-end-page-number"
			,"-wx-report-total-records"
			,"-wx-group-total-pages"
			,"-wx-group-page-number"
			,"-wx-group-total-records"
			,"text-rotation"
			,"-wx-table-total-pages"
			,"-wx-table-page-number"
			,"-wx-table-total-records"
			,"runat"
			,"-wx-report-start-date"
			,"-wx-report-end-date"
			,"-wx-report-start-time"
			,"-wx-report-end-time"
		};

		/// <summary>
		/// These arrays have no initializer, so each is null until assigned. Any array passed to
		/// FindValue must hold id/value pairs at indices 0-1, 2-3 and so on, closed by a pair whose
		/// value is negative.
		/// </summary>
		public static int[] Table01;
		public static int[] Table02;
		public static int[] Table03;
		public static int[] Table04;
		public static int[] Table05;
		public static int[] Table06;
		public static int[] Table07;
		public static int[] Table08;
		public static int[] Table09;
		public static int[] Table10;
		public static int[] Table11;
		/// <summary>
		/// Searched by TryGetColorName, which casts each matched id to GlyphCode, so its ids must
		/// be usable as GlyphCode values.
		/// </summary>
		public static int[] cpageType;
		public static int[] Table13;
		public static int[] Table14;
		public static int[] Table15;
		public static int[] Table16;
		public static int[] Table17;
		public static int[] Table18;
		public static int[] Table19;
		public static int[] Table20;
		public static int[] Table21;
		public static int[] Table22;
		public static int[] Table23;
		public static int[] Table24;
		public static int[] Table25;
		public static int[] Table26;
		public static int[] Table27;
		public static int[] Table28;
		public static int[] Table29;
		public static int[] Table30;
		public static int[] Table31;
		public static int[] Table32;
		public static int[] Table33;
		public static int[] Table34;
		public static int[] Table35;
		public static int[] Table36;
		public static int[] Table37;
		public static int[] Table38;
		public static int[] Table39;
		public static int[] Table40;
		public static int[] Table41;
		public static int[] Table42;
		public static int[] Table43;
		public static int[] Table44;
		public static int[] Table45;
		public static int[] Table46;
		public static int[] Table47;
		public static int[] Table48;
		public static int[] Table49;
		public static int[] Table50;
		public static int[] Table51;
		public static int[] Table52;
		public static int[] Table53;
		public static int[] Table54;
		public static int[] Table55;
		public static int[] Table56;
		public static int[] Table57;

		/// <summary>
		/// Increment the reference count and build the lookup table on first use. The names are
		/// the CSS spellings of the CssPropertyId members (see GetPropertyName), the ids StyleDeclaration
		/// stores under.
		/// </summary>
		public static void Initialize()
		{
			// The post-increment tests the old count, so only the call that takes it from 0 to 1
			// builds the table; later calls just count. If DecRef has run more times than
			// Initialize, the count is negative here and this call builds nothing, e.g. -1 becomes
			// 0 with no table.
			if (sHashTablesRefCount++ == 0) {
				// 166 is only the starting capacity; the table grows if needed. Keys compare
				// without case, so "Font-Size" and "font-size" find the same id.
				sHashCSSValueLookup = new Hashtable(166, CaseInsensitiveHashCodeProvider.Default, CaseInsensitiveComparer.Default);
				// Every id from 0 to Count - 1 is added; if two members produced the same name,
				// the later id would overwrite the earlier one.
				for (int i = 0; i < (int)CssPropertyId.Count; i++) {
					sHashCSSValueLookup[GetPropertyName((CssPropertyId)i)] = (CssPropertyId)i;
				}
			}
		}

		/// <summary>
		/// Decrement the reference count and if it's zero free resources
		/// </summary>
		public static void DecRef ( )
		{
			// Calls must pair with Initialize. The table is released only when the count lands exactly
			// on zero.
			sHashTablesRefCount --;
			// Only the call that brings the count from 1 to 0 clears the table; the null check
			// lets that step pass when no table was built.
			if (sHashTablesRefCount == 0 && sHashCSSValueLookup != null) {
				// From here on, lookups by name return -1 until the next Initialize rebuilds the
				// table. GetPropertyName still works because it reads the enum.
				sHashCSSValueLookup = null;
			}
		}

		/// <summary>
		/// Create a property id given a string representation of a propery.
		/// </summary>
		/// <param name="aProperty">The property name's string value.</param>
		/// <returns>the property id</returns>
		public static CssPropertyId GetPropertyId(string aProperty)
		{
			// Without a prior Initialize every name, known or not, yields -1.
			if (sHashCSSValueLookup != null) {
				// Hashtable's indexer returns null for a missing key rather than throwing, which
				// sends unknown names to the -1 path; a null aProperty makes the indexer throw
				// ArgumentNullException.
				Object	lTemp =		sHashCSSValueLookup[aProperty];
				if (lTemp != null) {
					// The stored value is the boxed CssPropertyId put there by Initialize, so this
					// cast unboxes it directly.
					return (CssPropertyId)lTemp;
				}
			}
			// -1 equals cPropertyNone, so callers can test the result against that constant.
			return (CssPropertyId)(-1);
		}

		/// <summary>
		/// The CSS name of a property id: its CssPropertyId member name hyphenated and in lower case,
		/// e.g. FontSize gives "font-size". -1 and Count give an empty string.
		/// </summary>
		public static string GetPropertyName(CssPropertyId aProperty)
		{
			// The range check keeps -1, Count and any other out-of-range cast away from
			// Enum.GetName.
			if ((int)aProperty > -1 && aProperty < CssPropertyId.Count)
			{
				// Underscores are dropped before hyphenation, so an underscore never turns into a
				// hyphen; hyphens come only from upper-case letters.
				string name = Enum.GetName(typeof(CssPropertyId), aProperty).Replace("_", "");
				// The lookbehind (?<!^) skips the first character, each later capital gets a
				// hyphen before it, and the whole result is lowered: BorderTopColor gives
				// Border-Top-Color, then border-top-color. Each capital counts on its own, so
				// ZIndex gives z-index.
				return Regex.Replace(name, "(?<!^)([A-Z])", "-$1").ToLowerInvariant();
			}
			return String.Empty;
		}

		/// <summary>
		/// The keywords each property stores as an Ident value, with the numbers the CssConverter
		/// From/To methods use for them.
		/// </summary>
		private static readonly Hashtable keywordValues = BuildKeywordValues(
			CssPropertyId.FontStyle, "italic=1 oblique=2",
			CssPropertyId.FontVariant, "small-caps=1",
			CssPropertyId.FontWeight, "bold=700 bolder=1 lighter=-1",
			CssPropertyId.FontSize, "xx-small=0 x-small=1 small=2 medium=3 large=4 x-large=5 xx-large=6 larger=7 smaller=8",
			CssPropertyId.TextAlign, "left=1 right=2 center=3 justify=4",
			CssPropertyId.VerticalAlign, "baseline=10 sub=11 super=12 top=13 text-top=14 middle=15 bottom=16 text-bottom=17",
			CssPropertyId.TextDecoration, "none=0 underline=1 overline=2 line-through=4 blink=8",
			CssPropertyId.WhiteSpace, "pre=1 nowrap=2");

		/// <summary>
		/// Reads data as alternating items: a CssPropertyId, then a string of space-separated
		/// name=number pairs. For "bold=700 bolder=1 lighter=-1" the inner table holds bold 700,
		/// bolder 1 and lighter -1. This runs as keywordValues' initializer, so a malformed pair
		/// (no '=', a non-integer number, or an empty entry from a double space) throws while the
		/// type is initialized.
		/// </summary>
		private static Hashtable BuildKeywordValues(params object[] data)
		{
			Hashtable result = new Hashtable();
			// Items must come in pairs, since i steps by 2 and each pass reads data[i + 1].
			for (int i = 0; i < data.Length; i += 2)
			{
				// Inner tables ignore case, so TryGetKeywordValue matches "Bold" as bold; the
				// outer table compares the boxed property ids by value.
				Hashtable keywords = new Hashtable(CaseInsensitiveHashCodeProvider.Default, CaseInsensitiveComparer.Default);
				foreach (string pair in ((string)data[i + 1]).Split(' '))
				{
					string[] parts = pair.Split('=');
					// A name repeated in one string keeps the last number given for it.
					keywords[parts[0]] = int.Parse(parts[1]);
				}
				// A property listed twice keeps only its last keyword set.
				result[data[i]] = keywords;
			}
			return result;
		}

		/// <summary>
		/// The number stored for a keyword of aProperty, or false when the property has no such
		/// keyword.
		/// </summary>
		public static bool TryGetKeywordValue(CssPropertyId aProperty, string aKeyword, out int aValue)
		{
			// A property with no entry yields null here, and the method then returns false with
			// aValue 0, the same as for an unknown keyword.
			Hashtable keywords = (Hashtable)keywordValues[aProperty];
			object value = keywords == null ? null : keywords[aKeyword];
			// For FontWeight and "BOLD" this gives 700 and true; for FontWeight and "normal" it
			// gives 0 and false. So aValue 0 alone does not mean a miss, because FontSize's
			// xx-small is also stored as 0.
			aValue = value == null ? 0 : (int)value;
			return value != null;
		}

		/// <summary>
		/// The keyword written for an Ident value of aProperty, or an empty string.
		/// </summary>
		public static string GetKeywordName(CssPropertyId aProperty, int aValue)
		{
			// Reverse lookup by value is a linear scan over the few keywords of one property.
			Hashtable keywords = (Hashtable)keywordValues[aProperty];
			if (keywords != null)
			{
				// Hashtable enumeration order is not defined, so if two keywords of one property
				// shared a number, which one came back would not be fixed; in the lists above each
				// number is used once per property.
				foreach (DictionaryEntry entry in keywords)
				{
					// Example: VerticalAlign with 15 returns middle; FontStyle with 0 falls
					// through to the empty string, since none of its keywords has 0.
					if ((int)entry.Value == aValue)
						return (string)entry.Key;
				}
			}
			return String.Empty;
		}

		/// <summary>
		/// Looks for aPropValue among the value fields of cpageType and, on a hit, writes the
		/// keyword for the matching id into aStr. On a miss aStr is left as the caller passed it
		/// and false comes back.
		/// </summary>
		public static bool TryGetColorName(int aPropValue, ref string aStr)
		{
			bool isSuccess = false;
			int keywordID = -1;
			keywordID = FindValue(aPropValue, cpageType);
			if (keywordID >= 0)
			{
				// The name is fetched between StyleInitializer.Initialize and ReleaseReference,
				// which are called in that order around GetKeywordName.
				StyleInitializer.Initialize();
				aStr = StyleInitializer.GetKeywordName((GlyphCode)keywordID);
				StyleInitializer.ReleaseReference();
				isSuccess = true;
			}
			return isSuccess;
		}//end GetPropertyAsString

		/// <summary>
		/// Compare aValue to each Value field in aTable's name/value pairs.
		/// </summary>
		/// <param name="aValue">The value to be matched.</param>
		/// <param name="aTable">The table of name/value pairs.</param>
		/// <returns>
		/// The Id field of the matching name/value pair or -1 if it doesn't find one.
		/// </returns>
		private static int FindValue(int aValue, int[] aTable)
		{
			// The loop visits only odd indices, the value fields, and each id sits just before its
			// value. With {5, 10, 7, 20, -1, -1}, aValue 20 misses at index 1, matches at index 3
			// and returns aTable[2], which is 7; aValue 30 reaches index 5, sees -1 and returns
			// -1.
			for (int i = 1; ;) // start with aTable[1], the first value that might be a value (0 is the count)
			{
				// A negative value ends the search, so values before the terminator must be
				// non-negative, and a negative aValue never matches. With no negative value the
				// index runs past the end and the array access throws IndexOutOfRangeException.
				if (aTable[i] < 0) // last one is {-1,-1}
				{ 
					break;
				}
				else if (aValue == aTable[i]) // check the value field
				{ 
					// When a value appears more than once, the first pair wins.
					return aTable[i - 1]; // return the id field
				}

				i+=2; //step past the id and value fields.
			}
			return -1; // the last element was reached, no id found
		}//FindValue

		/// <summary>
		/// Compare aValue to each Value field in aTable's name/value pairs.
		/// </summary>
		/// <param name="aValue">The value to be matched.</param>
		/// <param name="aTable">The table of name/value pairs.</param>
		/// <returns>
		/// The name of the matching keyword or an empty string 
		/// if it doesn't find one.
		/// </returns>
		private static string FindValueString(int aValue, int[] aTable)
		{
			// Unlike TryGetColorName, this makes no StyleInitializer.Initialize or
			// ReleaseReference calls around GetKeywordName. A miss gives an empty string.
			int id = FindValue(aValue, aTable);
			if (id < 0)
			{
				return String.Empty;
			}
			return StyleInitializer.GetKeywordName((GlyphCode)id);
		}//end FindValueString

		/// <summary>
		/// All members are static, and this instance constructor does no work.
		/// </summary>
		public StyleHelper ()
		{
		}

	}//end StyleHelper
}
