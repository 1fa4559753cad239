/*
 * Turns RTF text, read from a string or a seekable byte stream, into calls on an IRtfWriter for
 * text, paragraph breaks, formats, tables and pictures. parseTokens reads one character at a time.
 * Braces push and pop GroupState snapshots, backslashes go through parseKeyword to
 * translateKeyword, and other characters go to parseChar, which routes them by the current
 * destination. Font, color and style tables are collected into lists while their group is open.
 * When the group closes, popGroup calls endDestination, which merges them into the writer and
 * fills the maps that later \f, \cf and \s lookups depend on. Character and paragraph formats are
 * sent to the writer lazily, through the two changed flags, just before the next inserted
 * character, picture or paragraph end. Table state (tableOpen, rowStarted, the current cell and
 * rowStyle) persists across keywords until closeTable sees inTable cleared.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using App.Documents.Formatting;
using Localization;
using Image = System.Drawing.Image;
using Rectangle = System.Drawing.Rectangle;
namespace App.Rtf
{
/// <summary>
/// All parse state lives in instance fields, so one decoder handles one input at a time;
/// parseTokens calls reset() to clear destination, fonts, colors and formats before each run.
/// </summary>
internal class RtfDecoder
{
private const int CodePageAnsi = 0;
private const int CodePageOem = 1;
private const int CodePageMac = 2;
private const int CodePageThreadAnsi = 3;
private const int CodePageSymbol = 42;
private const int CharsetAnsi = 0;
private const int CharsetDefault = 1;
private const int CharsetSymbol = 2;
private const int CharsetShiftJis = 128;
private const int CharsetHangeul = 129;
private const int CharsetHangul = 129;
private const int CharsetGb2312 = 134;
private const int CharsetChineseBig5 = 136;
private const int CharsetOem = 255;
private const int CharsetJohab = 130;
private const int CharsetHebrew = 177;
private const int CharsetArabic = 178;
private const int CharsetGreek = 161;
private const int CharsetTurkish = 162;
private const int CharsetVietnamese = 163;
private const int CharsetThai = 222;
private const int CharsetEastEurope = 238;
private const int CharsetRussian = 204;
private const int CharsetMac = 77;
private const int CharsetBaltic = 186;
/// <summary>
/// Equals the length of pictureKeywords and pictureSymbols; parsePictureKeyword loops to the
/// literal 25, so these three must change together.
/// </summary>
private const int PictureKeywordCount = 25;
/// <summary>
/// Current paragraph and character formats; reset() replaces them, pushGroup copies them into a
/// GroupState and popGroup copies them back.
/// </summary>
private ParaFormat paraFormat;
private CharFormat charFormat;
private ScanInfo scanInfo = new ScanInfo();
private bool checkBraces = false;
/// <summary>
/// Set when a starred destination or an unknown starred keyword is met; while true, backslashes and
/// plain characters are dropped until popGroup clears it.
/// </summary>
private bool skipping = false;
/// <summary>
/// Raised in pushGroup and lowered in popGroup and on EndOfFile; checked against zero at the end
/// only when checkBraces is true.
/// </summary>
private int groupDepth = 0;
/// <summary>
/// Normal, Hex or Binary; decides how parseTokens treats a character that is not a brace or
/// backslash.
/// </summary>
private RtfInputState inputState = RtfInputState.Normal;
private RtfDestination destination = RtfDestination.Normal;
/// <summary>
/// Counted down once per character in parseChar while the input state is Binary; reaching zero
/// returns to Normal.
/// </summary>
private long binaryBytesLeft;
/// <summary>
/// First byte of a double-byte character taken from a \'hh escape, held until the next escape
/// supplies the second byte.
/// </summary>
private bool leadByteSeen = false;
private byte leadByte = 0;
private int ansiCodePage = 0;
private bool rtfHeaderSeen;
/// <summary>
/// Color table components; -1 in red means no component has been seen since the color table
/// started, and parseChar then stores Black for the entry.
/// </summary>
private int red = -1;
private int green = -1;
private int blue = -1;
/// <summary>
/// Created by changeDestination for a picture group, filled by parseChar or readPictureData, and
/// handed to the writer and cleared in endDestination.
/// </summary>
private ImageState picture = null;
/// <summary>
/// Tab kind and leader gathered for the next tab position; applyPropertyTo packs them into one byte
/// and sets both back to 0.
/// </summary>
private int tabKind;
private int tabLeader;
private int fontIndex = -1;
private int unicodeSkip = 0;
private int unicodeSkipped = 0;
/// <summary>
/// Font entry most recently started by "f" in the font table; name text, charset, family and pitch
/// are written to it, and readTrailByte reads its charset.
/// </summary>
private FontEntry currentFont = null;
/// <summary>
/// Raised by any format change and cleared when insertChar sends the format to the writer, so
/// unchanged formats are not resent.
/// </summary>
private bool paraFormatChanged = false;
private bool charFormatChanged = false;
/// <summary>
/// Maps a color table position (short) to the writer's color index (short); filled by mergeColors.
/// </summary>
private Hashtable colorMap;
private int unicodeCount;
/// <summary>
/// Keyed by the RTF font number as a string, giving the writer's font index as a string;
/// fontIndexMap below maps the number as int to its position in fonts.
/// </summary>
private Hashtable fontMap;
private Hashtable fontIndexMap;
private ArrayList colors = null;
private ArrayList fonts = null;
private bool skippingUnicode = false;
private IRtfWriter writer = null;
private int rtfVersion;
private int charsetKind;
private int defaultFont;
private int defaultLanguage;
private int listLevel;
private bool rightToLeft = false;
private int defaultTabWidth;
/// <summary>
/// Count of characters consumed; for a string it is the read index, for a stream it tracks the
/// stream position and is compared with streamLength.
/// </summary>
private int position;
private long streamLength;
/// <summary>
/// Collects font and style names between their keywords and the closing ';'.
/// </summary>
private readonly StringBuilder text = new StringBuilder();
private readonly Stack groups = new Stack();
private System.IO.Stream stream = null;
private string source = null;
private int keywordCount = 0;
/// <summary>
/// inTable is set by the in-table keyword and cleared by row defaults and row end; tableOpen means
/// the writer has a table started that closeTable has not ended.
/// </summary>
private bool inTable = false;
private bool tableOpen = false;
/// <summary>
/// Row bookkeeping: newRow asks the next row-defaults keyword to start a writer row, rowStarted
/// allows cell definitions to be inserted, cellEnded and rowDefined steer the in-table keyword.
/// </summary>
private bool newRow = true;
private bool rowStarted = false;
private bool cellEnded = false;
private bool rowDefined = false;
private BoxStyle rowStyle = null;
private TableCell cell = null;
/// <summary>
/// Raised for each cell inserted by a cell-right keyword and lowered at each cell end.
/// </summary>
private int cellIndex = 0;
/// <summary>
/// Right edge in twips of the previous cell in the row; each cell width is the difference from it.
/// </summary>
private int lastCellRight = 0;
private DataDynamics.ActiveReports.BorderLineStyle borderStyle;
private int borderWidth = -1;
private Color borderColor = Color.Black;
/// <summary>
/// Keyword entry of the last property keyword; the padding and inset cases read its DefaultValue to
/// pick which side a value applies to.
/// </summary>
private RtfKeywords.KeywordEntry lastKeyword;
/// <summary>
/// Selecting a cell side clears the row side and the reverse, so border style, width and color go
/// to exactly one target.
/// </summary>
private BorderSide cellBorderSide = BorderSide.None;
private BorderSide rowBorderSide = BorderSide.None;
private DataDynamics.ActiveReports.NumericUnit unitValue = new DataDynamics.ActiveReports.NumericUnit();
private DataDynamics.ActiveReports.UnitType unitType = DataDynamics.ActiveReports.UnitType.Auto;
private int pendingShading = -1;
private int currentStyle;
/// <summary>
/// Parallel to pictureSymbols: the keyword at index i maps to the symbol at the same index.
/// </summary>
private static string[] pictureKeywords = new string[]{
"emfblip", "pngblip", "jpegblip", "macpict", "pmmetafile", "wmetafile", "dibitmap", "wbitmap", "wbmbitspixel", "wbmplanes", "wbmwidthbytes", "picw", "pich", "picwgoal", "pichgoal", "picscalex", "picscaley", "picscaled", "piccropt", "piccropb", "piccropr", "piccropl", "picbmp", "picbpp", "bin"};
private static SymbolCode[] pictureSymbols = new SymbolCode[]{
SymbolCode.EmfBlip, SymbolCode.PngBlip, SymbolCode.JpegBlip, SymbolCode.MacPict, SymbolCode.PmMetafile, SymbolCode.WMetafile, SymbolCode.DiBitmap, SymbolCode.WBitmap, SymbolCode.WbmBitsPixel, SymbolCode.WbmPlanes, SymbolCode.WbmWidthBytes, SymbolCode.PicW, SymbolCode.PicH, SymbolCode.PicWGoal, SymbolCode.PicHGoal, SymbolCode.PicScaleX, SymbolCode.PicScaleY, SymbolCode.PicScaled, SymbolCode.PicCropT, SymbolCode.PicCropB, SymbolCode.PicCropR, SymbolCode.PicCropL, SymbolCode.PicBmp, SymbolCode.PicBpp, SymbolCode.PicBin};
private ArrayList styles = new ArrayList();
private Hashtable styleMap = new Hashtable();
private StyleEntry currentStyleEntry = null;
/// <summary>
/// Snapshot taken at each '{' and restored at the matching '}'; savedFormat holds scanInfo and
/// savedFlag holds rightToLeft.
/// </summary>
internal class GroupState
{
internal CharFormat savedCharFormat = new CharFormat();
internal ParaFormat savedParaFormat = new ParaFormat();
internal ScanInfo savedFormat;
internal RtfDestination savedDestination;
internal RtfInputState savedSkipState;
internal int savedFontIndex;
internal int savedUnicodeSkip;
internal int savedListLevel;
internal bool savedFlag;
}
/// <summary>
/// styleId is the number given by "s" in the stylesheet; styleNumber is the index the writer
/// returned when the style was merged.
/// </summary>
internal class StyleEntry
{
public int styleNumber;
public int styleId;
public string styleName;
public ParaFormat styleParaFormat = new ParaFormat();
}
private enum BorderSide
{
None = 0,
Top = 1,
Left = 2,
Bottom = 3,
Right = 4
}
/// <summary>
/// Decodes pairs of hex digits from a string or a stream into a target stream, skipping whitespace
/// between pairs and stopping at the first character that is no hex digit.
/// </summary>
private class HexDecoder
{
/// <summary>
/// 256 entries indexed by character code, holding a digit value or 255 for "not hex"; built on
/// first use under tableLock.
/// </summary>
private static byte[] hexTable = null;
private static object tableLock = new object();
private Stream target;
private Stream sourceStream;
private string sourceText;
private int sourcePos;
public HexDecoder(Stream source, Stream dest)
{
this.sourceStream = source;
this.sourceText = null;
this.target = dest;
}
public HexDecoder(string sourceStr, int sourcePos, Stream dest)
{
this.sourceStream = null;
this.sourceText = sourceStr;
this.sourcePos = sourcePos;
this.target = dest;
}
/// <summary>
/// Every entry starts at 255, then the three digit ranges are filled; for example 'B' (66) maps to
/// 11 and 'b' (98) also maps to 11.
/// </summary>
private static void buildTable()
{
hexTable = new byte[256];
for (int i = 0; i < 256; i++)
{
hexTable[i] = 255;
}
for (int i = '0'; i <= '9'; i++)
{
hexTable[i] = (byte)(i - '0');
}
for (int i = 'a'; i <= 'f'; i++)
{
hexTable[i] = (byte)(i - 'a' + 10);
}
for (int i = 'A'; i <= 'F'; i++)
{
hexTable[i] = (byte)(i - 'A' + 10);
}
}
/// <summary>
/// Same as decodeHexInto but discards the count of characters read.
/// </summary>
public bool decodeHex()
{
int bytesRead;
if (sourceStream == null)
{
bytesRead = 0;
return decodeHexString(out bytesRead);
}
bytesRead = 0;
return decodeHexStream(out bytesRead);
}
public bool decodeHexInto(out int bytesRead)
{
if (sourceStream == null)
{
return decodeHexString(out bytesRead);
}
else
{
return decodeHexStream(out bytesRead);
}
}
/// <summary>
/// Returns false when a first digit is followed by a non-hex character; bytesRead counts characters
/// consumed including whitespace. Example: "4f 0a}" from position 0 writes 0x4F and 0x0A, stops
/// before '}', and reports 5.
/// </summary>
public bool decodeHexString(out int bytesRead)
{
byte bInByte, bOutByte;
int nExtra;
int initialPos;
lock (tableLock)
{
if (hexTable == null)
{
buildTable();
}
}
bytesRead = 0;
initialPos = sourcePos;
while (sourcePos < sourceText.Length)
{
// Casting to byte keeps the low 8 bits, so any char can index the 256-entry table.
bInByte = (byte)sourceText[sourcePos++];
bOutByte = hexTable[bInByte];
if (bOutByte == 255)
{
if (bInByte == 13 || bInByte == 10 || bInByte == 9 || bInByte == 32)
{
continue;
}
// The stopping character is left unconsumed so the caller's parser sees it next.
sourcePos--;
break;
}
else
{
bOutByte <<= 4;
bInByte = (byte)sourceText[sourcePos++];
nExtra = hexTable[bInByte];
if (nExtra == 255)
{
return false;
}
bOutByte += (byte)nExtra;
target.WriteByte(bOutByte);
}
}
bytesRead = sourcePos - initialPos;
return true;
}
public bool decodeHexStream(out int bytesRead)
{
byte bInByte, bOutByte;
int nExtra;
lock (tableLock)
{
if (hexTable == null)
{
buildTable();
}
}
bytesRead = 0;
while (sourceStream.CanRead)
{
// bytesRead counts consumed bytes; when a non-hex byte ends the run the count is lowered and the
// stream stepped back so the caller's position matches.
bInByte = (byte)sourceStream.ReadByte();
bytesRead++;
bOutByte = hexTable[bInByte];
if (bOutByte == 255)
{
if (bInByte == 13 || bInByte == 10 || bInByte == 9 || bInByte == 32)
{
continue;
}
bytesRead--;
sourceStream.Seek(-1, SeekOrigin.Current);
break;
}
else
{
// Line breaks between the two digits of a pair are skipped.
bInByte = (byte)sourceStream.ReadByte();
while (bInByte == 13 || bInByte == 10)
{
bInByte = (byte)sourceStream.ReadByte();
}
// A '}' right after a single digit ends the data: the lone digit's value is written as is,
// unshifted, and the brace is put back for parseTokens to close the group.
if (bInByte == (byte)'}')
{
sourceStream.Seek(-1, SeekOrigin.Current);
target.WriteByte(bOutByte);
return true;
}
bytesRead++;
nExtra = hexTable[bInByte];
if (nExtra == 255)
{
bytesRead--;
return false;
}
bOutByte <<= 4;
bOutByte += (byte)nExtra;
target.WriteByte(bOutByte);
}
}
return true;
}
}
public RtfDecoder()
{
}
/// <summary>
/// After clearing, the character properties of the style at currentStyle are copied in, so a reset
/// returns to that style's look; currentStyle must be a valid index into styles.
/// </summary>
private void resetCharFormat()
{
this.charFormat.Reset();
if (styles != null && styles.Count != 0)
{
int index = currentStyle;
StyleEntry style = (StyleEntry) this.styles[index];
style.styleParaFormat.CharProps.CopyTo(this.charFormat);
}
markCharFormatChanged();
}
private void resetParaFormat()
{
this.paraFormat.Reset();
markParaFormatChanged();
}
private void resetSection()
{
}
private void markCharFormatChanged()
{
this.charFormatChanged = true;
}
private void markParaFormatChanged()
{
this.paraFormatChanged = true;
}
/// <summary>
/// Ends the writer's table only when one is open and the last table keyword left inTable false;
/// text after the in-table keyword keeps the table going.
/// </summary>
private void closeTable()
{
if (!inTable)
{
if (tableOpen)
{
tableOpen = false;
writer.ExternalTableEnd();
}
}
}
/// <summary>
/// Paragraph format is sent before character format, and both before the character, so the writer
/// applies them to this character.
/// </summary>
private RtfErrorCode insertChar(char ch)
{
closeTable();
if (this.paraFormatChanged)
{
writer.SyncParaFormat(paraFormat);
this.paraFormatChanged = false;
}
if (this.charFormatChanged)
{
writer.SyncCharFormat(charFormat);
this.charFormatChanged = false;
}
writer.ExternalInsertChar(ch);
return RtfErrorCode.Ok;
}
/// <summary>
/// Maps a font charset number to a code page; 77 and 255 follow the current culture's Mac and OEM
/// code pages, and unlisted charsets fall back to 1252. Example: CharsetShiftJis (128) gives 932.
/// </summary>
internal static int charsetToCodePage(int charset)
{
switch (charset)
{
case 2:
return 42;
case 77:
return System.Globalization.CultureInfo.CurrentCulture.TextInfo.MacCodePage;
case 128:
return 932;
case 129:
return 949;
case 130:
case 131:
case 132:
case 133:
return 1252;
case 134:
return 936;
case 135:
return 1252;
case 136:
return 950;
case 255:
return System.Globalization.CultureInfo.CurrentCulture.TextInfo.OEMCodePage;
case 178:
return 1256;
case 177:
return 1255;
case 161:
return 1253;
case 162:
return 1254;
case 163:
return 1252;
case 222:
return 874;
case 238:
return 1250;
case 204:
return 1251;
case 186:
return 1257;
default:
return 1252;
}
}
/// <summary>
/// Handles one decoded character: dropped, inserted as text, or added to the font, color or style
/// table or to the picture bytes, depending on destination.
/// </summary>
private RtfErrorCode parseChar(char ch)
{
if (inputState == RtfInputState.Binary)
{
// The character that brings the count to zero is still routed below; the following one is read in
// Normal state.
if ((binaryBytesLeft = (--binaryBytesLeft)) <= 0)
{
inputState = RtfInputState.Normal;
}
}
switch (destination)
{
case RtfDestination.Skip:
return RtfErrorCode.Ok;
case RtfDestination.Normal:
FontEntry fontItem;
Encoding encoding;
Color parsedColor;
string fontName;
int nameEnd;
if (skippingUnicode && unicodeSkip > 0)
{
unicodeSkipped++;
if (unicodeSkipped == unicodeSkip)
{
skippingUnicode = false;
}
return RtfErrorCode.Ok;
}
// With no lead byte pending and a font charset other than 1 or 2, the character's low byte is
// decoded with that charset's code page; for example 0xE0 in a charset-204 font is decoded through
// code page 1251.
if (!leadByteSeen && this.charFormat.m_fontTableIndex < fonts.Count)
{
fontItem = (FontEntry) this.fonts[(int) this.charFormat.m_fontTableIndex];
if (fontItem.m_charset != 1 && fontItem.m_charset != 2)
{
int codePage;
codePage = charsetToCodePage(fontItem.m_charset);
encoding = Encoding.GetEncoding(codePage);
ch = encoding.GetChars(new byte[] {
((byte) ch)
})[0];
}
}
leadByteSeen = false;
return insertChar(ch);
case RtfDestination.ColorTable:
// Each ';' closes one color entry, using the components gathered since the previous one; any other
// plain character in the color table throws.
if (ch == ';')
{
if (this.red != -1)
{
parsedColor = Color.FromArgb(this.red, this.green, this.blue);
colors.Add(parsedColor);
}
else
{
colors.Add(Color.Black);
}
}
else
{
throw new LayoutException(ResourceStrings.GetString("RTFDecoderException1", "Unknown item RTF color table"));
}
break;
case RtfDestination.StyleSheet:
// A ';' completes the style being built with the trimmed name text and starts a new entry with id
// 0, so a style without "s" keeps id 0.
if (ch == ';')
{
currentStyleEntry.styleName = text.ToString().Trim();
this.styles.Add(currentStyleEntry);
currentStyleEntry = new StyleEntry();
currentStyleEntry.styleId = 0;
text.Remove(0, text.Length);
}
else
{
text.Append(ch);
}
break;
case RtfDestination.FontTable:
// The name is trimmed and cut at the first '(', so "Arial (Western)" is stored as "Arial"; a ';'
// before any font entry throws through raiseError.
if (ch == ';')
{
if (currentFont == null)
{
raiseError(RtfErrorCode.MissingFont);
}
fontName = text.ToString().Trim();
nameEnd = fontName.IndexOf('(');
if (nameEnd != -1)
{
currentFont.m_name = fontName.Substring(0, nameEnd).Trim();
}
else
{
currentFont.m_name = fontName;
}
text.Remove(0, text.Length);
}
else
{
text.Append(ch);
}
break;
case RtfDestination.Info:
return RtfErrorCode.Ok;
case RtfDestination.ListTable:
return RtfErrorCode.Ok;
case RtfDestination.Picture:
// Characters that reach a picture group outside hex decoding, such as \bin data, are written to
// the picture stream as one low byte each.
if (picture == null || picture.BaseStream == null)
{
throw new System.Exception();
}
picture.BaseStream.WriteByte((byte) ch);
return RtfErrorCode.Ok;
}
return RtfErrorCode.Ok;
}
/// <summary>
/// Formats are copied into new objects, so changes inside the group leave the saved copy untouched.
/// </summary>
private RtfErrorCode pushGroup()
{
GroupState rs = new GroupState();
charFormat.CopyTo(rs.savedCharFormat);
paraFormat.CopyTo(rs.savedParaFormat);
rs.savedFormat = scanInfo;
rs.savedDestination = destination;
rs.savedSkipState = inputState;
rs.savedFontIndex = fontIndex;
rs.savedUnicodeSkip = unicodeSkip;
rs.savedListLevel = listLevel;
rs.savedFlag = rightToLeft;
groups.Push(rs);
groupDepth++;
return RtfErrorCode.Ok;
}
/// <summary>
/// An extra '}' with an empty stack is ignored and leaves groupDepth as it is.
/// </summary>
private RtfErrorCode popGroup()
{
if (groups.Count == 0)
{
return RtfErrorCode.Ok;
}
GroupState rs = (GroupState) groups.Pop();
rs.savedCharFormat.CopyTo(charFormat);
rs.savedParaFormat.CopyTo(paraFormat);
scanInfo = rs.savedFormat;
// Both formats are marked changed because the restored values may differ from what the writer last
// received.
markCharFormatChanged();
markParaFormatChanged();
// Leaving a destination finishes it: for "{\fonttbl{\f0 Arial;}}" the inner '}' restores FontTable
// to FontTable and does nothing, while the outer '}' goes back to Normal and calls mergeFonts.
if (destination != rs.savedDestination)
{
RtfErrorCode ec = endDestination(destination);
if (ec != RtfErrorCode.Ok)
{
return ec;
}
}
destination = rs.savedDestination;
inputState = rs.savedSkipState;
fontIndex = rs.savedFontIndex;
unicodeSkip = rs.savedUnicodeSkip;
listLevel = rs.savedListLevel;
rightToLeft = rs.savedFlag;
skippingUnicode = false;
groupDepth--;
skipping = false;
return RtfErrorCode.Ok;
}
/// <summary>
/// Always throws a LayoutException whose message ends with the error code, so code after a call to
/// it does not run; an unknown font index gets a message about the font table.
/// </summary>
private void raiseError(RtfErrorCode ec)
{
if (ec == RtfErrorCode.UnknownFontIndex)
{
throw new LayoutException(ResourceStrings.GetString("RTFDecoderException3", "Unknown RTF font index.  Please Verify that font index (\\fN control word) in the rtf is defined in {\\fonttbl ..} construct.") + ec);
}
throw new LayoutException(ResourceStrings.GetString("RTFDecoderException2", "RTF parse error ") + ec);
}
/// <summary>
/// Clears per-run state and creates empty font and color lists and maps; styles and styleMap are
/// not touched here.
/// </summary>
private void reset()
{
rtfHeaderSeen = false;
skipping = false;
groupDepth = 0;
destination = RtfDestination.Normal;
inputState = RtfInputState.Normal;
leadByteSeen = false;
ansiCodePage = 0;
red = -1;
green = -1;
blue = -1;
picture = null;
paraFormatChanged = false;
charFormatChanged = false;
skippingUnicode = false;
inTable = false;
tableOpen = false;
colorMap = new Hashtable();
fontMap = new Hashtable();
fontIndexMap = new Hashtable();
fonts = new ArrayList();
colors = new ArrayList();
charFormat = new CharFormat();
paraFormat = new ParaFormat();
}
/// <summary>
/// For a stream, ReadByte's result is cast to char, so each byte becomes one character.
/// </summary>
private char readChar()
{
if (stream == null)
{
return source[position++];
}
else
{
position++;
return (char) stream.ReadByte();
}
}
/// <summary>
/// Steps back one character; a stream input must support Seek.
/// </summary>
private void unreadChar()
{
position--;
if (stream != null)
{
stream.Seek(-1, SeekOrigin.Current);
}
}
/// <summary>
/// A null string counts as already at its end.
/// </summary>
private bool isEndOfInput()
{
if (stream == null)
{
return (source == null || position >= source.Length) ? true : false;
}
else
{
return position >= streamLength ? true : false;
}
}
public void parseString(string str, IRtfWriter target)
{
stream = null;
source = str;
position = 0;
parseTokens(target);
}
/// <summary>
/// The stream length is read once here, so the stream must report Length and must not grow during
/// parsing.
/// </summary>
public void parseStream(Stream dataStream, IRtfWriter target)
{
stream = dataStream;
streamLength = stream.Length;
source = null;
position = 0;
parseTokens(target);
}
/// <summary>
/// Main loop. Binary data bypasses brace and backslash handling, keywords go through parseKeyword,
/// and plain characters are dispatched by input state until input ends or a keyword reports
/// EndOfFile.
/// </summary>
internal void parseTokens(IRtfWriter target)
{
char ch;
RtfErrorCode ec;
// Gathers two hex digits outside picture data; for example '4' then '1' gives 0x41, which is
// passed to parseChar before both are reset.
int hexQuad = 2;
int hexByte = 0;
bool endOfInput = false;
reset();
writer = target;
while (!isEndOfInput())
{
ch = readChar();
if (groupDepth < 0)
{
raiseError(RtfErrorCode.StackUnderflow);
}
// Inside \bin data a '{' or '\' is data, not syntax, so every character goes straight to
// parseChar.
if (inputState == RtfInputState.Binary)
{
ec = parseChar(ch);
if (ec != RtfErrorCode.Ok)
{
raiseError(ec);
}
continue;
}
switch (ch)
{
// NUL, carriage return and line feed carry no content outside binary data and are dropped.
case '\0':
case '\n':
case '\r':
continue;
case '{':
ec = pushGroup();
if (ec != RtfErrorCode.Ok)
{
raiseError(ec);
}
continue;
case '}':
ec = popGroup();
if (ec != RtfErrorCode.Ok)
{
raiseError(ec);
}
continue;
case '\\':
// While skipping, the keyword is not parsed; its letters then arrive as plain characters and are
// dropped by the skipping test below.
if (skipping)
{
continue;
}
ec = parseKeyword();
if (ec == RtfErrorCode.Ok)
{
continue;
}
// EndOfFile comes from a second rtf header or from input ending right after a backslash.
if (ec != RtfErrorCode.EndOfFile)
{
raiseError(ec);
continue;
}
groupDepth--;
endOfInput = true;
break;
}
if (endOfInput)
{
break;
}
RtfErrorCode hexEC;
if (!skipping)
{
switch (inputState)
{
case RtfInputState.Normal:
ec = parseChar(ch);
if (ec != RtfErrorCode.Ok)
{
raiseError(ec);
}
break;
case RtfInputState.Hex:
{
// The character is put back so HexDecoder consumes the whole run of hex digits at once, and
// position moves by the count it reports.
if (destination == RtfDestination.Picture)
{
unreadChar();
ec = this.readPictureData();
if (ec != RtfErrorCode.Ok)
{
raiseError(ec);
}
}
else
{
hexByte <<= 4;
// Digits and letters a–f or A–F add their value; any other character raises InvalidHex while the
// input state is Hex.
if (char.IsDigit(ch))
{
hexByte += ch - '0';
}
else if (char.IsLower(ch))
{
if (ch < 'a' || ch > 'f')
{
raiseError(RtfErrorCode.InvalidHex);
}
hexByte += 10 + (ch - 'a');
}
else
{
if (ch < 'A' || ch > 'F')
{
raiseError(RtfErrorCode.InvalidHex);
}
hexByte += 10 + (ch - 'A');
}
hexQuad--;
if (hexQuad == 0)
{
if ((hexEC = parseChar((char) hexByte)) != RtfErrorCode.Ok)
{
raiseError(hexEC);
}
hexQuad = 2;
hexByte = 0;
}
}
}
break;
// Binary is handled before the switch, so only other states land here and raise an error.
default:
raiseError(RtfErrorCode.InvalidHex);
break;
}
}
}
// A table that ends the text is closed like one that a paragraph follows.
closeTable();
if (checkBraces)
{
if (groupDepth < 0)
{
raiseError(RtfErrorCode.StackUnderflow);
}
if (groupDepth > 0)
{
raiseError(RtfErrorCode.UnmatchedBrace);
}
}
}
/// <summary>
/// Reads what follows a backslash: a control symbol, a "\*\" prefixed keyword, or letters with an
/// optional signed number. A space after it is consumed as delimiter and any other character put
/// back. Example: "\fs24 x" gives keyword "fs", parameter 24, and leaves "x" to read.
/// </summary>
private RtfErrorCode parseKeyword()
{
char ch;
bool foundParam = false;
bool isNeg = false;
int param = 0;
++keywordCount;
StringBuilder keyword = new StringBuilder();
StringBuilder parameter = new StringBuilder();
if (isEndOfInput())
{
return RtfErrorCode.EndOfFile;
}
ch = readChar();
// A non-alphanumeric character such as '\', '{', '}' or '\'' becomes the whole keyword; for '\''
// translateKeyword then reads the hex digits itself.
if (!char.IsLetterOrDigit(ch))
{
bool starred = false;
if (ch == '*')
{
// For "\*\name" the keyword text becomes "*\" plus the name, which translateKeyword recognises by
// its leading '*'; a '*' not followed by '\' is treated as a control symbol.
if (readChar() == '\\')
{
ch = readChar();
keyword.Append("*\\");
starred = true;
}
else
{
unreadChar();
}
}
if (!starred)
{
return translateKeyword(ch.ToString(), 0, foundParam);
}
}
while (!isEndOfInput() && char.IsLetter(ch))
{
keyword.Append(ch);
ch = readChar();
}
if (ch == '-')
{
isNeg = true;
if (isEndOfInput())
{
return RtfErrorCode.EndOfFile;
}
ch = readChar();
}
if (char.IsDigit(ch))
{
foundParam = true;
while (char.IsDigit(ch))
{
parameter.Append(ch);
ch = readChar();
}
try
{
// Numbers of 16 or more digits become 0; shorter ones beyond Int32 make ToInt32 throw, the empty
// catch keeps param at 0, and foundParam stays true. Example: "\fs99999999999" gives 0.
if (parameter.ToString().Length < 16)
{
param = System.Convert.ToInt32(parameter.ToString());
if (isNeg)
{
param = -param;
}
}
else
{
param = 0;
}
}
catch (System.Exception)
{
}
}
if (ch != ' ')
{
unreadChar();
}
return translateKeyword(keyword.ToString(), param, foundParam);
}
/// <summary>
/// Resolves one keyword: first \' hex escapes, then keywords belonging to a table or picture
/// destination, then the global keyword table for everything else.
/// </summary>
private RtfErrorCode translateKeyword(string szKeyword, int param, bool fParam)
{
if (szKeyword[0] == (char) '\'')
{
char tempChar;
char hexchar1, hexchar2, hexchar3;
if (isEndOfInput())
{
return RtfErrorCode.InvalidCharCode;
}
// Line breaks inside a \'hh escape are skipped for both digits.
hexchar1 = readChar();
while (hexchar1 == '\r' || hexchar1 == '\n')
{
hexchar1 = readChar();
}
if (isEndOfInput())
{
return RtfErrorCode.InvalidCharCode;
}
hexchar2 = readChar();
while (hexchar2 == '\r' || hexchar2 == '\n')
{
hexchar2 = readChar();
}
if (hexchar1 >= '0' && hexchar1 <= '9')
{
tempChar = (char) ((hexchar1 - '0') * 16);
}
else
{
// OR-ing 0x20 folds 'A'–'F' to lowercase before the range test; 'E' (0x45) becomes 'e' (0x65).
hexchar1 = (char) (hexchar1 | 0x20);
if (hexchar1 >= 'a' && hexchar1 <= 'f')
{
tempChar = (char) ((hexchar1 - 'a' + 10) * 16);
}
else
{
return RtfErrorCode.InvalidCharCode;
}
}
if (hexchar2 >= '0' && hexchar2 <= '9')
{
tempChar += (char) (hexchar2 - '0');
}
else
{
hexchar3 = (char) (hexchar2 | 0x20);
if (hexchar3 >= 'a' && hexchar3 <= 'f')
{
tempChar += (char) ((hexchar3 - 'a' + 10));
}
else
{
// A space or backslash in the second place leaves only the high nibble, so "\'4 " yields 0x40;
// that character has already been consumed.
switch (hexchar2)
{
case ' ':
case '\\':
break;
default:
return RtfErrorCode.InvalidCharCode;
}
}
}
byte[] newBytes = null;
char newChar = '\0';
bool fContinue = false;
// In the font table, a font with charset 128 or 129 may pair this byte with a following \'hh
// escape, so double-byte font names are decoded as one character.
if (destination == RtfDestination.FontTable && !skippingUnicode && !this.leadByteSeen)
{
RtfErrorCode errcode;
int finalLanguageCode = 1;
if ((errcode = readTrailByte(out newChar, out finalLanguageCode)) == RtfErrorCode.InvalidCharCode)
{
throw new LayoutException("Exception occured while parsing double byte character");
}
else
{
if ((newChar) != 0 && finalLanguageCode != 1)
{
newBytes = new byte[2] {
(byte) tempChar, (byte) newChar
};
tempChar = Encoding.GetEncoding(finalLanguageCode).GetChars(newBytes)[0];
fContinue = true;
}
}
}
// In the font table the decoded character must go through parseChar into the name text, not into
// the document, so the direct insert is turned off.
if (destination == RtfDestination.FontTable)
{
fContinue = false;
}
if (skippingUnicode && this.unicodeSkip > 0)
{
unicodeSkipped++;
if (unicodeSkipped == this.unicodeSkip)
{
skippingUnicode = false;
}
return RtfErrorCode.Ok;
}
// Second byte of a pair: both bytes are decoded with a code page chosen from the paragraph
// language, 932 for 1041 and 0 for every other language; parseChar then clears leadByteSeen.
if (this.leadByteSeen)
{
byte[] chArray;
chArray = new byte[3];
if (this.leadByteSeen)
{
chArray[0] = this.leadByte;
chArray[1] = (byte) tempChar;
int languageCode = 0;
int rawlcid;
rawlcid = this.paraFormat.m_language;
switch (rawlcid)
{
case 1041:
languageCode = 932;
break;
}
Encoding encodingType = Encoding.GetEncoding(languageCode);
char[] convertedChar = encodingType.GetChars(chArray, 0, 2);
if (convertedChar.Length == 1)
{
return parseChar(convertedChar[0]);
}
}
}
else
{
// A byte in the lead range for the paragraph language is held instead of inserted. Example: with
// language 1041, "\'82\'a0" stores 0x82 here and decodes both bytes at the next escape.
if (isLeadByte(this.paraFormat.m_language, tempChar))
{
leadByte = (byte) tempChar;
leadByteSeen = true;
return RtfErrorCode.Ok;
}
}
if (fContinue)
{
return insertChar(tempChar);
}
return parseChar(tempChar);
}
if (szKeyword[0] != '*')
{
switch (destination)
{
case RtfDestination.ColorTable:
return parseColorKeyword(szKeyword, param, fParam);
case RtfDestination.FontTable:
RtfKeywords.KeywordEntry dokw = new RtfKeywords.KeywordEntry();
// Keywords that the keyword table lists as destinations leave this switch and are handled
// globally, so they can change the destination away from the font table.
if (RtfKeywords.TryGetKeyword(szKeyword, ref dokw) && dokw.Kind == RtfKeywordKind.Destination)
{
break;
}
return parseFontKeyword(szKeyword, param, fParam);
case RtfDestination.StyleSheet:
return parseStyleKeyword(szKeyword, param, fParam);
case RtfDestination.Picture:
return parsePictureKeyword(szKeyword, param, fParam);
case RtfDestination.Info:
case RtfDestination.ListTable:
return parseInfoKeyword(szKeyword, param, fParam);
}
}
RtfKeywords.KeywordEntry ki = new RtfKeywords.KeywordEntry();
// An unknown keyword is ignored, but an unknown starred one makes the whole group skipped.
if (!RtfKeywords.TryGetKeyword(szKeyword, ref ki))
{
if (szKeyword[0] == '*')
{
destination = RtfDestination.Skip;
skipping = true;
}
return RtfErrorCode.Ok;
}
else
{
skipping = false;
switch (ki.Kind)
{
case RtfKeywordKind.Property:
// A property keyword written without a number takes the table's default value when the entry has
// one.
if (ki.HasValue == true && fParam == false)
{
param = ki.DefaultValue;
}
lastKeyword = ki;
return applyProperty(ki.Id, param);
case RtfKeywordKind.Char:
return parseChar(System.Convert.ToChar(ki.DefaultValue));
case RtfKeywordKind.DirectChar:
return insertChar(System.Convert.ToChar(ki.DefaultValue));
case RtfKeywordKind.Destination:
return changeDestination(ki.Id);
case RtfKeywordKind.Special:
return handleSpecial(ref ki, param);
case RtfKeywordKind.DocumentProperty:
switch (ki.Id)
{
case SymbolCode.Rtf:
// A second rtf header ends the parse through EndOfFile.
if (rtfHeaderSeen)
{
return RtfErrorCode.EndOfFile;
}
rtfHeaderSeen = true;
rtfVersion = param;
break;
case SymbolCode.Ansi:
case SymbolCode.Mac:
case SymbolCode.Pc:
case SymbolCode.Pca:
// Gives 0 for Ansi and the enum distance from Ansi for the other three symbols.
charsetKind = ((int)ki.Id) - ((int)SymbolCode.Ansi);
break;
case SymbolCode.AnsiCodePage:
ansiCodePage = param;
break;
case SymbolCode.DefaultFont:
defaultFont = param;
break;
case SymbolCode.DefaultLanguage:
defaultLanguage = param;
listLevel = param;
break;
case SymbolCode.DefaultTab:
defaultTabWidth = param;
if (writer != null)
{
writer.SetDefaultTabWidth(defaultTabWidth);
}
break;
}
return RtfErrorCode.Ok;
default:
return RtfErrorCode.BadTable;
}
}
}
/// <summary>
/// Inside a skipped group every nested destination also stays skipped; destinations not handled
/// here are skipped as well.
/// </summary>
private RtfErrorCode changeDestination(SymbolCode propID)
{
if (destination == RtfDestination.Skip)
{
return RtfErrorCode.Ok;
}
switch (propID)
{
case SymbolCode.Picture:
this.destination = RtfDestination.Picture;
picture = new ImageState();
picture.BaseStream = new MemoryStream();
break;
case SymbolCode.FontTable:
this.destination = RtfDestination.FontTable;
break;
case SymbolCode.ColorTable:
this.destination = RtfDestination.ColorTable;
// Marks that no color component has been seen yet, so an empty first entry is stored as Black.
this.red = -1;
break;
case SymbolCode.StyleSheet:
this.destination = RtfDestination.StyleSheet;
// A stylesheet starts a new style list and a first entry with id 0; mergeStyles later reads this
// list.
this.currentStyle = 0;
this.styles = new ArrayList();
currentStyleEntry = new StyleEntry();
currentStyleEntry.styleId = 0;
break;
default:
this.destination = RtfDestination.Skip;
break;
}
return RtfErrorCode.Ok;
}
private RtfErrorCode applyProperty(SymbolCode iprop, int val)
{
return applyPropertyTo(paraFormat, charFormat, iprop, val);
}
/// <summary>
/// Writes into the style entry being built, so stylesheet keywords describe the style instead of
/// the current text.
/// </summary>
private RtfErrorCode applyStyleProperty(SymbolCode iprop, int val)
{
return applyPropertyTo(currentStyleEntry.styleParaFormat, currentStyleEntry.styleParaFormat.CharProps, iprop, val);
}
/// <summary>
/// Applies one property to the given paragraph and character formats, or to table, tab, list or
/// page state; ignored while the destination is Skip.
/// </summary>
private RtfErrorCode applyPropertyTo(ParaFormat pap, CharFormat chp, SymbolCode iprop, int val)
{
if (destination == RtfDestination.Skip)
{
return RtfErrorCode.Ok;
}
ushort ucVal;
switch (iprop)
{
case SymbolCode.Bold:
// A value of 1 flips the current state and any other value clears it, so "\b1\b1" ends not bold
// while "\b0" always clears.
if (val == 1)
{
chp.m_bold = !chp.m_bold;
}
else
{
chp.m_bold = false;
}
markCharFormatChanged();
break;
case SymbolCode.Italic:
if (val == 1)
{
chp.m_italic = !chp.m_italic;
}
else
{
chp.m_italic = false;
}
markCharFormatChanged();
break;
case SymbolCode.ForeColor:
// Color index 0 is stored as 0 without a lookup; other indices go through colorMap, which exists
// only after the color table has been merged, and an unknown one returns UnknownColorIndex.
if (0 == val)
{
chp.m_color = 0;
}
else
{
if (!colorMap.ContainsKey((short) val))
{
return RtfErrorCode.UnknownColorIndex;
}
chp.m_color = (short) colorMap[(short) val];
}
markCharFormatChanged();
break;
case SymbolCode.BackColor:
if (0 == val)
{
chp.m_highlightIndex = 0;
}
else
{
if (!colorMap.ContainsKey((short) val))
{
return RtfErrorCode.UnknownColorIndex;
}
chp.m_highlightIndex = (short) colorMap[(short) val];
}
markCharFormatChanged();
break;
case SymbolCode.Strike:
chp.m_hidden = !chp.m_hidden;
markCharFormatChanged();
break;
case SymbolCode.Outline:
chp.m_deleted = !chp.m_deleted;
markCharFormatChanged();
break;
case SymbolCode.Shadow:
chp.m_protected = !chp.m_protected;
markCharFormatChanged();
break;
case SymbolCode.Underline:
if (val == 1)
{
chp.m_strikeout = !chp.m_strikeout;
}
else
{
chp.m_strikeout = false;
}
markCharFormatChanged();
break;
case SymbolCode.Superscript:
chp.m_vertAdjustment = 2;
markCharFormatChanged();
break;
case SymbolCode.Subscript:
chp.m_vertAdjustment = 1;
markCharFormatChanged();
break;
case SymbolCode.NoSuperSub:
chp.m_vertAdjustment = 0;
markCharFormatChanged();
break;
case SymbolCode.Up:
chp.m_verticalOffset = val / 2;
markCharFormatChanged();
break;
case SymbolCode.Down:
chp.m_verticalOffset = -val;
markCharFormatChanged();
break;
case SymbolCode.UnicodeCount:
unicodeCount = val;
break;
case SymbolCode.UnicodeSkip:
unicodeSkip = val;
unicodeSkipped = 0;
break;
case SymbolCode.Unicode:
// Negative parameters are masked to 16 bits: -4064 & 0xFFFF gives 61472.
ucVal = (ushort) (val & 0xFFFF);
insertChar(System.Convert.ToChar(ucVal));
// Without an explicit skip count, UTF-16 byte count minus one is used, which is 1 for any single
// char.
if (unicodeSkip == 0)
{
char currentChar = System.Convert.ToChar(ucVal);
UnicodeEncoding encoding = new System.Text.UnicodeEncoding();
unicodeSkip = encoding.GetByteCount(currentChar.ToString()) - 1;
}
unicodeSkipped = 0;
skippingUnicode = true;
break;
case SymbolCode.FontSize:
chp.m_underline = ((short) val);
markCharFormatChanged();
break;
case SymbolCode.FontNumber:
// Both maps are filled by mergeFonts, so a font number not declared in the font table returns
// UnknownFontIndex.
if (!fontIndexMap.ContainsKey(val))
{
return RtfErrorCode.UnknownFontIndex;
}
fontIndex = (int) fontIndexMap[val];
if (!fontMap.ContainsKey(val.ToString()))
{
return RtfErrorCode.UnknownFontIndex;
}
chp.m_fontTableIndex = System.Convert.ToInt16(fontMap[val.ToString()]);
markCharFormatChanged();
break;
case SymbolCode.Language:
if (val == 0)
{
System.Console.WriteLine("");
}
chp.m_fontSize = ((short) val);
markCharFormatChanged();
break;
case SymbolCode.Caps:
if (val == 2)
{
// A value of 2 toggles, 0 clears and any other value sets.
chp.m_allCaps = !chp.m_allCaps;
}
else
{
chp.m_allCaps = (val == 0 ? (false) : (true));
}
markCharFormatChanged();
break;
case SymbolCode.Style:
// The style id from "s" is mapped to the writer's index through styleMap; an unknown id gives
// index 0.
if (styleMap[val] != null)
{
pap.m_styleIndex = ((int) styleMap[val]);
}
else
{
pap.m_styleIndex = 0;
}
pap.CharProps.CopyTo(chp);
markCharFormatChanged();
markParaFormatChanged();
break;
case SymbolCode.CharDefault:
resetCharFormat();
break;
case SymbolCode.LeftIndent:
pap.m_leftIndent = val;
markParaFormatChanged();
break;
case SymbolCode.RightIndent:
pap.m_rightIndent = val;
markParaFormatChanged();
break;
case SymbolCode.FirstLineIndent:
pap.m_firstLineIndent = val;
markParaFormatChanged();
break;
case SymbolCode.RightToLeft:
pap.m_rtl = (val == 0) ? (false) : (true);
markParaFormatChanged();
break;
case SymbolCode.Alignment:
if (val == 6)
{
val = 0;
}
if (val == 3)
{
val = 0;
}
pap.m_alignment = (byte) val;
markParaFormatChanged();
break;
case SymbolCode.WidowControl:
// The writer is told widow control is on whatever the parameter is.
if (writer != null)
{
writer.SetWidowCtrl(true);
}
break;
case SymbolCode.OutlineLevel:
pap.m_widowControlParagraph = val;
markParaFormatChanged();
break;
case SymbolCode.SideBySide:
pap.m_autoSpaceAlpha = 1;
break;
case SymbolCode.NoHyphenate:
pap.m_autoSpaceNumber = 1;
break;
case SymbolCode.PageBreakBefore:
pap.m_keepWithNext = val == 0;
markParaFormatChanged();
break;
case SymbolCode.KeepWithNext:
pap.m_widowControl = val == 0;
markParaFormatChanged();
break;
case SymbolCode.KeepTogether:
pap.m_keepTogether = val == 0;
markParaFormatChanged();
break;
case SymbolCode.ShadingPercent:
pap.m_fontAlignment = (byte)val;
break;
case SymbolCode.SpaceBefore:
pap.m_spaceBefore = val;
markParaFormatChanged();
break;
case SymbolCode.SpaceAfter:
pap.m_spaceAfter = val;
markParaFormatChanged();
break;
case SymbolCode.LineSpacing:
pap.m_lineSpacing.m_iSpacing = val;
markParaFormatChanged();
break;
case SymbolCode.LineSpacingMultiple:
pap.m_lineSpacing.m_type = (val == 0 ? false : true);
markParaFormatChanged();
break;
case SymbolCode.ParaLanguage:
pap.m_language = val;
// Paragraph language 1037 makes the paragraph right-to-left, and any other language clears the
// group flag. Note that pap.m_rtl itself is not cleared.
if (pap.m_language == 1037)
{
rightToLeft = true;
pap.m_rtl = true;
}
else
{
rightToLeft = false;
}
markParaFormatChanged();
break;
case SymbolCode.TabKind:
tabKind = val;
markParaFormatChanged();
break;
case SymbolCode.TabLeader:
tabLeader = val;
markParaFormatChanged();
break;
case SymbolCode.TabPosition:
case SymbolCode.TabBar:
if (iprop == SymbolCode.TabBar)
{
tabKind = 4;
}
if (pap.m_tabPositions == null)
{
pap.m_tabPositions = new ArrayList();
}
if (pap.m_tabKinds == null)
{
pap.m_tabKinds = new ArrayList();
}
pap.m_tabPositions.Add(System.Convert.ToInt16(val));
// Kind fills the low three bits and leader sits above them: kind 2 with leader 1 gives 2 | 8 = 10.
// Both are then reset, so tab keywords apply to the one position that follows them.
pap.m_tabKinds.Add(System.Convert.ToByte(tabKind | (tabLeader << 3)));
tabKind = 0;
tabLeader = 0;
markParaFormatChanged();
break;
case SymbolCode.ParagraphDefault:
resetParaFormat();
break;
case SymbolCode.LeftMargin:
if (writer != null)
{
writer.SetLeftMargin(val);
}
break;
case SymbolCode.RightMargin:
if (writer != null)
{
writer.SetRightMargin(val);
}
break;
case SymbolCode.PaperWidth:
if (writer != null)
{
writer.SetPaperWidth(val);
}
break;
case SymbolCode.PaperHeight:
if (writer != null)
{
writer.SetPaperHeight(val);
}
break;
case SymbolCode.ListStart:
scanInfo.Start = val;
break;
case SymbolCode.ListLength:
scanInfo.Length = val;
break;
case SymbolCode.ListIndex:
scanInfo.Index = val;
break;
case SymbolCode.ListSource:
scanInfo.Source = (ListKind) val;
break;
case SymbolCode.ListTarget:
scanInfo.Target = (ColorIndex) val;
break;
case SymbolCode.SectionDefault:
resetSection();
break;
case SymbolCode.RowDefaults:
// Opens the writer's table if needed and leaves in-table mode. After a row end it starts a writer
// row at once; a second row-defaults inside a started row starts a fresh row style and cell
// instead.
openTable();
inTable = false;
if (newRow)
{
writer.ExternalInsertTableRow(rowStyle);
rowStarted = true;
newRow = false;
lastCellRight = 0;
}
else if (rowStarted)
{
rowStarted = false;
lastCellRight = 0;
rowStyle = new BoxStyle();
cell = new TableCell();
}
rowDefined = true;
cellEnded = false;
break;
case SymbolCode.InTable:
// An in-table keyword with no row definition starts a writer row with a null style, either right
// away or, after a cell end, when a new row is due.
openTable();
inTable = true;
if (!rowDefined && inTable && !cellEnded)
{
writer.ExternalInsertTableRow(null);
newRow = false;
}
if (!rowDefined && inTable && cellEnded)
{
cellEnded = false;
if (newRow)
{
writer.ExternalInsertTableRow(null);
rowStarted = true;
newRow = false;
lastCellRight = 0;
}
}
break;
case SymbolCode.RowEnd:
// Ends the row and prepares a fresh row style and cell, so the next row-defaults keyword starts a
// new writer row.
newRow = true;
rowDefined = false;
openTable();
inTable = false;
rowStyle = new BoxStyle();
cell = new TableCell();
writer.ExternalTableRowEnd();
break;
case SymbolCode.CellEnd:
// The cell takes the current paragraph alignment; the writer must be a RichTextDocument here or
// the cast throws.
if (cell != null)
{
cell.Format.m_alignment = pap.m_alignment;
if (pendingShading != -1)
{
cell.BackColor = getColor(pendingShading);
pendingShading = -1;
}
((RichTextDocument) writer).ExternalSetCellValignment(cell, cellIndex);
}
writer.ExternalTableCellEnd();
cellIndex--;
cellEnded = true;
break;
case SymbolCode.RowAutoFit:
switch ((int) val)
{
case 0:
rowStyle.Content.AutoFit = false;
break;
case 1:
rowStyle.Content.AutoFit = true;
break;
}
break;
case SymbolCode.RowPadding:
// The padding keywords share one symbol; the table entry's DefaultValue picks the side. Twips
// become inches by dividing by 1440, so 720 gives 0.5.
if (lastKeyword.Kind == RtfKeywordKind.Property)
{
unitValue = new DataDynamics.ActiveReports.NumericUnit();
unitValue.Value = (float) val;
switch (lastKeyword.DefaultValue)
{
case 0:
rowStyle.Spacing.Top.Value = (float) unitValue.Value / 1440f;
break;
case 1:
rowStyle.Spacing.Bottom.Value = (float) unitValue.Value / 1440f;
break;
case 2:
rowStyle.Spacing.Left.Value = (float) unitValue.Value / 1440f;
break;
case 3:
rowStyle.Spacing.Right.Value = (float) unitValue.Value / 1440f;
break;
}
}
break;
case SymbolCode.RowPaddingUnit:
if (lastKeyword.Kind == RtfKeywordKind.Property)
{
// Unit 3 selects inches and every other value selects Auto.
switch ((int) val)
{
case 0:
unitType = DataDynamics.ActiveReports.UnitType.Auto;
break;
case 3:
unitType = DataDynamics.ActiveReports.UnitType.Inches;
break;
default:
unitType = DataDynamics.ActiveReports.UnitType.Auto;
break;
}
switch (lastKeyword.DefaultValue)
{
case 0:
rowStyle.Spacing.Top.Type = unitType;
break;
case 1:
rowStyle.Spacing.Bottom.Type = unitType;
break;
case 2:
rowStyle.Spacing.Left.Type = unitType;
break;
case 3:
rowStyle.Spacing.Right.Type = unitType;
break;
}
}
break;
case SymbolCode.CellPadding:
if (lastKeyword.Kind == RtfKeywordKind.Property)
{
unitValue = new DataDynamics.ActiveReports.NumericUnit();
unitValue.Value = (float) val;
switch (lastKeyword.DefaultValue)
{
case 0:
cell.Attributes2.Padding.Left.Value = (float) unitValue.Value / 1440f;
break;
case 1:
cell.Attributes2.Padding.Bottom.Value = (float) unitValue.Value / 1440f;
break;
case 2:
cell.Attributes2.Padding.Top.Value = (float) unitValue.Value / 1440f;
break;
case 3:
cell.Attributes2.Padding.Right.Value = (float) unitValue.Value / 1440f;
break;
}
}
break;
case SymbolCode.CellPaddingUnit:
if (lastKeyword.Kind == RtfKeywordKind.Property)
{
switch ((int) val)
{
case 0:
unitType = DataDynamics.ActiveReports.UnitType.Auto;
break;
case 3:
unitType = DataDynamics.ActiveReports.UnitType.Inches;
break;
default:
unitType = DataDynamics.ActiveReports.UnitType.Auto;
break;
}
switch (lastKeyword.DefaultValue)
{
case 0:
cell.Attributes2.Padding.Top.Type = unitType;
break;
case 1:
cell.Attributes2.Padding.Bottom.Type = unitType;
break;
case 2:
cell.Attributes2.Padding.Left.Type = unitType;
break;
case 3:
cell.Attributes2.Padding.Right.Type = unitType;
break;
}
}
break;
case SymbolCode.RowInset:
if (lastKeyword.Kind == RtfKeywordKind.Property)
{
unitValue = new DataDynamics.ActiveReports.NumericUnit();
unitValue.Value = (float) val;
switch (lastKeyword.DefaultValue)
{
case 0:
rowStyle.Inset.Top.Value = (float) unitValue.Value / 1440f;
break;
case 1:
rowStyle.Inset.Bottom.Value = (float) unitValue.Value / 1440f;
break;
case 2:
rowStyle.Inset.Left.Value = (float) unitValue.Value / 1440f;
break;
case 3:
rowStyle.Inset.Right.Value = (float) unitValue.Value / 1440f;
break;
}
}
break;
case SymbolCode.RowInsetUnit:
if (lastKeyword.Kind == RtfKeywordKind.Property)
{
switch ((int) val)
{
case 0:
unitType = DataDynamics.ActiveReports.UnitType.Auto;
break;
case 3:
unitType = DataDynamics.ActiveReports.UnitType.Inches;
break;
default:
unitType = DataDynamics.ActiveReports.UnitType.Auto;
break;
}
switch (lastKeyword.DefaultValue)
{
case 0:
rowStyle.Inset.Top.Type = unitType;
break;
case 1:
rowStyle.Inset.Bottom.Type = unitType;
break;
case 2:
rowStyle.Inset.Left.Type = unitType;
break;
case 3:
rowStyle.Inset.Right.Type = unitType;
break;
}
}
break;
case SymbolCode.RowLeft:
rowStyle.Content.RowLeft = (short) val;
break;
case SymbolCode.RowGap:
rowStyle.Content.RowGap = val;
break;
case SymbolCode.CellMerge:
cell.Format.IsMerged = true;
break;
case SymbolCode.CellMergeFirst:
cell.Format.IsMergeFirst = true;
break;
case SymbolCode.CellRight:
openTable();
// Cells are inserted only after a row has started. Width is the distance from the previous right
// edge: \cellx2000 then \cellx5000 give widths 2000 and 3000 twips.
if (rowStarted)
{
cell.Format.CellRight = val;
unitValue.Value = val - lastCellRight;
unitValue.Type = DataDynamics.ActiveReports.UnitType.Twips;
lastCellRight = val;
cell.Attributes2.Width.Value = (float) unitValue.Value;
cell.Attributes2.Width.Type = DataDynamics.ActiveReports.UnitType.Twips;
writer.ExternalInsertTableCell(cell);
cellIndex++;
}
// A fresh cell and unit follow, so cell keywords must come before the cell-right keyword they
// describe.
unitValue = new DataDynamics.ActiveReports.NumericUnit();
cell = new TableCell();
break;
case SymbolCode.CellWidth:
unitValue.Value = (float) val;
cell.Format.m_cellWidth.Value = (float) unitValue.Value;
cell.Attributes2.Width.Value = (float) unitValue.Value;
break;
case SymbolCode.CellWidthUnit:
switch ((int) val)
{
case 0:
cell.Format.m_cellWidth.Type = DataDynamics.ActiveReports.UnitType.Auto;
break;
case 1:
cell.Format.m_cellWidth.Type = DataDynamics.ActiveReports.UnitType.Auto;
break;
case 2:
cell.Format.m_cellWidth.Type = DataDynamics.ActiveReports.UnitType.Twips;
break;
case 3:
cell.Format.m_cellWidth.Type = DataDynamics.ActiveReports.UnitType.Twips;
break;
default:
cell.Format.m_cellWidth.Type = DataDynamics.ActiveReports.UnitType.Auto;
break;
}
cell.Attributes2.Width.Type = cell.Format.m_cellWidth.Type;
unitValue.Type = cell.Format.m_cellWidth.Type;
break;
case SymbolCode.RowHeight:
rowStyle.Content.RowHeight = val;
break;
case SymbolCode.RowAlignment:
switch ((int) val)
{
case 0:
rowStyle.Content.RowAlignment = (byte) 0;
break;
case 2:
rowStyle.Content.RowAlignment = (byte) 1;
break;
case 1:
rowStyle.Content.RowAlignment = (byte) 2;
break;
}
break;
case SymbolCode.RowHeader:
rowStyle.Content.IsHeader = true;
break;
case SymbolCode.CellBorderSide:
rowBorderSide = BorderSide.None;
switch ((int) val)
{
case 0:
cellBorderSide = BorderSide.Top;
break;
case 1:
cellBorderSide = BorderSide.Bottom;
break;
case 2:
cellBorderSide = BorderSide.Left;
break;
case 3:
cellBorderSide = BorderSide.Right;
break;
default:
cellBorderSide = BorderSide.None;
break;
}
break;
case SymbolCode.RowBorderSide:
cellBorderSide = BorderSide.None;
switch ((int) val)
{
case 0:
rowBorderSide = BorderSide.Top;
break;
case 1:
rowBorderSide = BorderSide.Bottom;
break;
case 2:
rowBorderSide = BorderSide.Left;
break;
case 3:
rowBorderSide = BorderSide.Right;
break;
default:
rowBorderSide = BorderSide.None;
break;
}
break;
case SymbolCode.BorderStyle:
// Values not listed, including 17, set no border line.
switch ((int) val)
{
case 0:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
break;
case 1:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Dash;
break;
case 2:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
break;
case 3:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
break;
case 4:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Double;
break;
case 5:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Dash;
break;
case 6:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
break;
case 7:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Dash;
break;
case 8:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
break;
case 9:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
break;
case 10:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
break;
case 11:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
break;
case 12:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
break;
case 13:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
break;
case 14:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
break;
case 15:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
break;
case 16:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
break;
case 18:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
break;
case 19:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
break;
case 20:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
break;
case 21:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
break;
case 22:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
break;
case 23:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
break;
case 24:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
break;
default:
borderStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
break;
}
switch (cellBorderSide)
{
case BorderSide.Top:
cell.Attributes2.Border.TopStyle = borderStyle;
break;
case BorderSide.Left:
cell.Attributes2.Border.LeftStyle = borderStyle;
break;
case BorderSide.Bottom:
cell.Attributes2.Border.BottomStyle = borderStyle;
break;
case BorderSide.Right:
cell.Attributes2.Border.RightStyle = borderStyle;
break;
case BorderSide.None:
break;
}
switch (rowBorderSide)
{
case BorderSide.None:
break;
case BorderSide.Top:
rowStyle.RowBorder.TopStyle = borderStyle;
break;
case BorderSide.Left:
rowStyle.RowBorder.LeftStyle = borderStyle;
break;
case BorderSide.Bottom:
rowStyle.RowBorder.BottomStyle = borderStyle;
break;
case BorderSide.Right:
rowStyle.RowBorder.RightStyle = borderStyle;
break;
}
break;
case SymbolCode.BorderWidth:
// Twips are divided by 1440 and stored as cell margins or row layout for the selected side; 15
// twips gives about 0.0104.
borderWidth = val;
switch (cellBorderSide)
{
case BorderSide.Top:
cell.Margins.Top = (float) borderWidth / 1440f;
break;
case BorderSide.Left:
cell.Margins.Left = (float) borderWidth / 1440f;
break;
case BorderSide.Bottom:
cell.Margins.Bottom = (float) borderWidth / 1440f;
break;
case BorderSide.Right:
cell.Margins.Right = (float) borderWidth / 1440f;
break;
case BorderSide.None:
break;
}
switch (rowBorderSide)
{
case BorderSide.None:
break;
case BorderSide.Top:
rowStyle.Layout.Top = (float) borderWidth / 1440f;
break;
case BorderSide.Left:
rowStyle.Layout.Left = (float) borderWidth / 1440f;
break;
case BorderSide.Bottom:
rowStyle.Layout.Bottom = (float) borderWidth / 1440f;
break;
case BorderSide.Right:
rowStyle.Layout.Right = (float) borderWidth / 1440f;
break;
}
break;
case SymbolCode.CellTextFlow:
if (cell != null)
{
cell.Format.TextFlow = val;
}
break;
case SymbolCode.CellVerticalMergeFirst:
if (cell != null)
{
cell.Format.IsVertMergeFirst = true;
}
break;
case SymbolCode.CellVerticalMerge:
if (cell != null)
{
cell.Format.IsVertMerged = true;
}
break;
case SymbolCode.CellFitText:
if (cell != null)
{
cell.Format.FitText = true;
}
break;
case SymbolCode.CellNoWrap:
if (cell != null)
{
cell.Format.NoWrap = true;
}
break;
case SymbolCode.BorderColor:
// Uses the color table position directly, not colorMap; positions outside the table give Black.
borderColor = getColor((short) val);
switch (cellBorderSide)
{
case BorderSide.Top:
cell.Attributes2.Border.TopColor = borderColor;
break;
case BorderSide.Left:
cell.Attributes2.Border.LeftColor = borderColor;
break;
case BorderSide.Bottom:
cell.Attributes2.Border.BottomColor = borderColor;
break;
case BorderSide.Right:
cell.Attributes2.Border.RightColor = borderColor;
break;
case BorderSide.None:
break;
}
switch (rowBorderSide)
{
case BorderSide.None:
break;
case BorderSide.Top:
rowStyle.RowBorder.TopColor = borderColor;
break;
case BorderSide.Left:
rowStyle.RowBorder.LeftColor = borderColor;
break;
case BorderSide.Bottom:
rowStyle.RowBorder.BottomColor = borderColor;
break;
case BorderSide.Right:
rowStyle.RowBorder.RightColor = borderColor;
break;
}
break;
case SymbolCode.CellVerticalAlign:
if (cell != null)
{
switch ((int) val)
{
case 0:
cell.Attributes2.VAlign = DataDynamics.ActiveReports.CellAlignmentTypes.Near;
break;
case 1:
cell.Attributes2.VAlign = DataDynamics.ActiveReports.CellAlignmentTypes.Center;
break;
case 2:
cell.Attributes2.VAlign = DataDynamics.ActiveReports.CellAlignmentTypes.Far;
break;
case 3:
cell.Attributes2.VAlign = DataDynamics.ActiveReports.CellAlignmentTypes.Near;
break;
case 4:
cell.Attributes2.VAlign = DataDynamics.ActiveReports.CellAlignmentTypes.Near;
break;
case 5:
cell.Attributes2.VAlign = DataDynamics.ActiveReports.CellAlignmentTypes.Near;
break;
case 6:
cell.Attributes2.VAlign = DataDynamics.ActiveReports.CellAlignmentTypes.Near;
break;
case 7:
cell.Attributes2.VAlign = DataDynamics.ActiveReports.CellAlignmentTypes.Near;
break;
}
}
break;
case SymbolCode.RowIndex:
rowStyle.Content.RowIndex = val;
break;
case SymbolCode.RowWidth:
rowStyle.Content.RowWidth = val;
break;
case SymbolCode.RowWidthUnit:
rowStyle.Content.RowWidthUnit = (byte) val;
break;
case SymbolCode.RowWidthBefore:
rowStyle.Content.WidthBefore = val;
break;
case SymbolCode.RowWidthBeforeUnit:
rowStyle.Content.WidthBeforeUnit = (byte) val;
break;
case SymbolCode.RowWidthAfter:
rowStyle.Content.WidthAfter = val;
break;
case SymbolCode.RowWidthAfterUnit:
rowStyle.Content.WidthAfterUnit = (byte) val;
break;
case SymbolCode.RowPaddingTop:
rowStyle.Content.PaddingTop = val;
break;
case SymbolCode.RowPaddingLeft:
rowStyle.Content.PaddingLeft = val;
break;
case SymbolCode.RowPaddingBottom:
rowStyle.Content.PaddingBottom = val;
break;
case SymbolCode.RowPaddingRight:
rowStyle.Content.PaddingRight = val;
break;
case SymbolCode.RowPaddingTopUnit:
rowStyle.Content.PaddingTopUnit = val;
break;
case SymbolCode.RowPaddingLeftUnit:
rowStyle.Content.PaddingLeftUnit = val;
break;
case SymbolCode.CellShading:
// Shading sets the cell color outright, while pattern and fill colors only fill a cell that has no
// color yet.
if (cell != null)
{
cell.BackColor = getColor(val);
}
break;
case SymbolCode.CellPatternColor:
if (cell != null)
{
if (cell.BackColor == Color.Empty)
{
cell.BackColor = getColor(val);
}
}
break;
case SymbolCode.CellFillColor:
if (cell != null)
{
if (cell.BackColor == Color.Empty)
{
cell.BackColor = getColor(val);
}
}
break;
}
return RtfErrorCode.Ok;
}
/// <summary>
/// Four passes: find the highest style id, renumber later duplicates above it, register every style
/// with the writer and styleMap, then make the style with id 0 current. Example: ids 0, 1, 1 become
/// 0, 1, 2.
/// </summary>
private void mergeStyles()
{
int iCount, iStyle;
StyleEntry item;
int iMaxNum, i, j;
iCount = styles.Count;
iMaxNum = -1;
i = 0;
while (i < iCount)
{
item = (StyleEntry) this.styles[i];
if (item.styleId > iMaxNum)
{
iMaxNum = item.styleId;
}
i++;
}
i = 0;
while (i < iCount)
{
item = (StyleEntry) this.styles[i];
for (j = 0; j < i; j++)
{
StyleEntry preItem = (StyleEntry) this.styles[j];
if (item.styleId == preItem.styleId)
{
iMaxNum++;
item.styleId = iMaxNum;
}
}
i++;
}
i = 0;
while (i < iCount)
{
iStyle = i;
item = (StyleEntry) this.styles[i];
if (writer != null)
{
writer.ExternalMergeStyle(item.styleName, item.styleId, item.styleParaFormat, out iStyle);
}
item.styleNumber = iStyle;
// Ids are unique after the renumbering pass, so this Add meets no duplicate within one stylesheet.
styleMap.Add(item.styleId, iStyle);
i++;
}
i = 0;
while (i < styles.Count)
{
if (((StyleEntry) this.styles[i]).styleId == 0)
{
break;
}
i++;
}
// With no style of id 0, the first style becomes current; its formats are then copied into the
// current paragraph and character formats.
if (i == styles.Count)
{
currentStyle = 0;
}
else
{
currentStyle = i;
}
if (styles.Count != 0)
{
((StyleEntry) this.styles[currentStyle]).styleParaFormat.CopyTo(paraFormat);
((StyleEntry) this.styles[currentStyle]).styleParaFormat.CharProps.CopyTo(charFormat);
}
}
/// <summary>
/// Registers each font with the writer; a writer index of -1 keeps the list position. A font number
/// listed twice makes Hashtable.Add throw.
/// </summary>
private void mergeFonts()
{
int iCount, iStyle;
FontEntry item;
iCount = this.fonts.Count;
for (int i = 0; i < iCount; i++)
{
iStyle = i;
item = (FontEntry) this.fonts[i];
if (writer != null)
{
writer.ExternalMergeFont(item, out iStyle);
}
if (iStyle == -1)
{
iStyle = i;
}
fontMap.Add(item.m_number.ToString(), iStyle.ToString());
fontIndexMap.Add(item.m_number, i);
}
}
/// <summary>
/// Registers each color with the writer, keyed by its table position; a writer index of -1 keeps
/// that position.
/// </summary>
private void mergeColors()
{
int iCount, iStyle;
Color colorItem;
iCount = this.colors.Count;
for (int i = 0; i < iCount; i++)
{
iStyle = i;
colorItem = (Color) this.colors[i];
if (writer != null)
{
writer.ExternalMergeColor(colorItem, out iStyle);
}
if (iStyle == -1)
{
iStyle = i;
}
colorMap.Add((short) i, (short) iStyle);
}
}
/// <summary>
/// Called by popGroup with the destination being left; the table merges here must happen before
/// later keywords look fonts, colors or styles up.
/// </summary>
private RtfErrorCode endDestination(RtfDestination destination)
{
switch (destination)
{
case RtfDestination.StyleSheet:
mergeStyles();
break;
case RtfDestination.FontTable:
mergeFonts();
break;
case RtfDestination.ColorTable:
mergeColors();
break;
case RtfDestination.Picture:
// A picture is inserted like text: any finished table is closed and formats are sent before the
// writer receives the image and its state; the byte stream is then disposed.
closeTable();
if (writer != null)
{
Image image = loadPicture(picture);
writer.SyncCharFormat(charFormat);
writer.SyncParaFormat(paraFormat);
writer.InsertPicture(image, picture);
picture.BaseStream.Dispose();
if (image != null)
{
picture.BaseStream = null;
}
}
picture = null;
break;
}
return RtfErrorCode.Ok;
}
/// <summary>
/// Only EMF and Windows metafile data are decoded; the stream is rewound because writing left it at
/// its end. Failed decoding and every other kind give null, and the writer still receives the
/// picture state.
/// </summary>
private Image loadPicture(ImageState pict)
{
switch (pict.Kind)
{
case ImageState.SegmentKind.Emf:
case ImageState.SegmentKind.WindowsMetafile:
Image metafile;
try
{
pict.BaseStream.Seek(0, SeekOrigin.Begin);
metafile = new Metafile(pict.BaseStream);
}
catch
{
metafile = null;
}
return metafile;
default:
return null;
}
}
/// <summary>
/// Opening a table also starts a fresh row style and cell and marks both formats changed, so the
/// first cell's text resends them.
/// </summary>
private void openTable()
{
if (!tableOpen)
{
tableOpen = true;
rowStyle = new BoxStyle();
cell = new TableCell();
writer.ExternalTableStart();
markParaFormatChanged();
markCharFormatChanged();
}
}
private RtfErrorCode handleSpecial(ref RtfKeywords.KeywordEntry keywordItem, int param)
{
// In a skipped group only \bin is still honoured, so binary data there is counted off and not read
// as braces or keywords.
if (destination == RtfDestination.Skip)
{
if (keywordItem.Id != SymbolCode.Bin)
{
return RtfErrorCode.Ok;
}
}
switch (keywordItem.Id)
{
case SymbolCode.Bin:
inputState = RtfInputState.Binary;
binaryBytesLeft = param;
break;
case SymbolCode.SkipDestination:
destination = RtfDestination.Skip;
skipping = true;
break;
case SymbolCode.Hex:
inputState = RtfInputState.Hex;
break;
case SymbolCode.Par:
closeTable();
if (writer != null)
{
writer.SyncCharFormat(charFormat);
writer.SyncParaFormat(paraFormat);
writer.ExternalEndParagraph();
}
break;
// A line break ends the paragraph the same way as a paragraph mark.
case SymbolCode.Line:
closeTable();
if (writer != null)
{
writer.SyncCharFormat(charFormat);
writer.SyncParaFormat(paraFormat);
writer.ExternalEndParagraph();
}
break;
default:
// A special keyword not handled here returns BadTable, which parseTokens raises.
return RtfErrorCode.BadTable;
}
return RtfErrorCode.Ok;
}
/// <summary>
/// Color components are stored until the next ';'; any other keyword is written to the console and
/// ignored.
/// </summary>
private RtfErrorCode parseColorKeyword(string szKeyword, int param, bool fParam)
{
switch (szKeyword)
{
case "red":
red = param;
break;
case "green":
green = param;
break;
case "blue":
blue = param;
break;
default:
System.Console.WriteLine("Unknown color table control word [{0}]", szKeyword);
break;
}
return RtfErrorCode.Ok;
}
/// <summary>
/// "s" sets the id of the style being built; other keywords follow translateKeyword's handling,
/// except that properties go to the style entry and document properties are ignored.
/// </summary>
private RtfErrorCode parseStyleKeyword(string szKeyword, int param, bool fParam)
{
switch (szKeyword)
{
case "s":
currentStyleEntry.styleId = param;
return RtfErrorCode.Ok;
}
RtfKeywords.KeywordEntry ki = new RtfKeywords.KeywordEntry();
if (!RtfKeywords.TryGetKeyword(szKeyword, ref ki))
{
if (szKeyword[0] == '*')
{
destination = RtfDestination.Skip;
skipping = true;
}
return RtfErrorCode.Ok;
}
else
{
skipping = false;
switch (ki.Kind)
{
case RtfKeywordKind.Property:
if (ki.HasValue == true && fParam == false)
{
param = ki.DefaultValue;
}
return applyStyleProperty(ki.Id, param);
case RtfKeywordKind.Char:
return parseChar(System.Convert.ToChar(ki.DefaultValue));
case RtfKeywordKind.DirectChar:
return insertChar(System.Convert.ToChar(ki.DefaultValue));
case RtfKeywordKind.Destination:
return changeDestination(ki.Id);
case RtfKeywordKind.Special:
return handleSpecial(ref ki, param);
case RtfKeywordKind.DocumentProperty:
default:
return RtfErrorCode.Ok;
}
}
}
/// <summary>
/// "f" starts a new font entry and clears the collected name text; the other keywords modify the
/// entry it started and return MissingFont when none exists yet.
/// </summary>
private RtfErrorCode parseFontKeyword(string szKeyword, int param, bool fParam)
{
switch (szKeyword)
{
case "f":
FontEntry fontItem = new FontEntry();
fontItem.m_number = param;
fontIndex = fonts.Count;
fonts.Add(fontItem);
currentFont = fontItem;
text.Remove(0, text.Length);
break;
case "fnil":
if (currentFont == null)
{
return RtfErrorCode.MissingFont;
}
currentFont.m_family = 0;
break;
case "froman":
if (currentFont == null)
{
return RtfErrorCode.MissingFont;
}
currentFont.m_family = 1;
break;
case "fswiss":
if (currentFont == null)
{
return RtfErrorCode.MissingFont;
}
currentFont.m_family = 2;
break;
case "fmodern":
if (currentFont == null)
{
return RtfErrorCode.MissingFont;
}
currentFont.m_family = 3;
break;
case "fscript":
if (currentFont == null)
{
return RtfErrorCode.MissingFont;
}
currentFont.m_family = 4;
break;
case "fdecor":
if (currentFont == null)
{
return RtfErrorCode.MissingFont;
}
currentFont.m_family = 5;
break;
case "ftech":
if (currentFont == null)
{
return RtfErrorCode.MissingFont;
}
currentFont.m_family = 6;
break;
case "fbidi":
if (currentFont == null)
{
return RtfErrorCode.MissingFont;
}
currentFont.m_family = 7;
break;
case "fcharset":
if (currentFont == null)
{
return RtfErrorCode.MissingFont;
}
currentFont.m_charset = param;
break;
case "charset":
if (currentFont == null)
{
return RtfErrorCode.MissingFont;
}
currentFont.m_charset = param;
break;
case "fprq":
if (currentFont == null)
{
return RtfErrorCode.MissingFont;
}
currentFont.m_pitch = param;
break;
default:
System.Console.WriteLine("Unknown font table control word [{0}]", szKeyword);
break;
}
return RtfErrorCode.Ok;
}
/// <summary>
/// Unknown picture keywords are ignored. Each format keyword switches the input to Hex, so the
/// digits that follow are decoded by readPictureData.
/// </summary>
private RtfErrorCode parsePictureKeyword(string szKeyword, int val, bool fParam)
{
int i;
for (i = 0; i < 25; i++)
{
if (szKeyword == pictureKeywords[i])
{
break;
}
}
if (i == 25)
{
return RtfErrorCode.Ok;
}
switch (pictureSymbols[i])
{
case SymbolCode.EmfBlip:
picture.Kind = ImageState.SegmentKind.Emf;
picture.Columns = val;
inputState = RtfInputState.Hex;
break;
case SymbolCode.PngBlip:
picture.Kind = ImageState.SegmentKind.Png;
inputState = RtfInputState.Hex;
break;
case SymbolCode.JpegBlip:
picture.Kind = ImageState.SegmentKind.Jpeg;
inputState = RtfInputState.Hex;
break;
case SymbolCode.MacPict:
picture.Kind = ImageState.SegmentKind.MacPict;
inputState = RtfInputState.Hex;
break;
case SymbolCode.PmMetafile:
picture.Kind = ImageState.SegmentKind.PmMetafile;
picture.Columns = val;
inputState = RtfInputState.Hex;
break;
case SymbolCode.WMetafile:
picture.Kind = ImageState.SegmentKind.WindowsMetafile;
picture.Columns = val;
inputState = RtfInputState.Hex;
break;
case SymbolCode.DiBitmap:
picture.Kind = ImageState.SegmentKind.Dib;
inputState = RtfInputState.Hex;
break;
case SymbolCode.WBitmap:
picture.Kind = ImageState.SegmentKind.Bitmap;
inputState = RtfInputState.Hex;
break;
case SymbolCode.WbmBitsPixel:
picture.Rows = val;
break;
case SymbolCode.WbmPlanes:
picture.BitsPerPixel = val;
break;
case SymbolCode.WbmWidthBytes:
picture.Stride = val;
break;
case SymbolCode.PicW:
picture.Length = val;
break;
case SymbolCode.PicH:
picture.Offset = val;
break;
case SymbolCode.PicWGoal:
picture.DataLength = val;
break;
case SymbolCode.PicHGoal:
picture.DataOffset = val;
break;
case SymbolCode.PicScaleX:
picture.Position = val;
break;
case SymbolCode.PicScaleY:
picture.TotalSize = val;
break;
case SymbolCode.PicScaled:
picture.Checksum = val;
break;
case SymbolCode.PicCropT:
picture.Bounds.Y = val;
break;
case SymbolCode.PicCropB:
picture.Bounds.Height = val;
break;
case SymbolCode.PicCropR:
picture.Bounds.Width = val;
break;
case SymbolCode.PicCropL:
picture.Bounds.X = val;
break;
case SymbolCode.PicBmp:
picture.IsCompressed = (val == 0) ? false : true;
break;
case SymbolCode.PicBpp:
picture.Version = (byte) val;
break;
case SymbolCode.PicBin:
inputState = RtfInputState.Binary;
// Raw binary picture bytes are then counted off in parseChar and written to the picture stream.
binaryBytesLeft = val;
break;
default:
break;
}
return RtfErrorCode.Ok;
}
private RtfErrorCode parseInfoKeyword(string szKeyword, int param, bool fParam)
{
return RtfErrorCode.Ok;
}
/// <summary>
/// The decoder starts at the current read point: for a string it is given position, for a stream it
/// reads the stream directly, and position is then advanced by its count to stay in step.
/// </summary>
private RtfErrorCode readPictureData()
{
if (picture.BaseStream == null)
{
picture.BaseStream = new MemoryStream();
}
HexDecoder converter;
if (stream != null)
{
converter = new HexDecoder(stream, picture.BaseStream);
}
else
{
converter = new HexDecoder(source, position, picture.BaseStream);
}
int bytesRead;
bool success = converter.decodeHexInto(out bytesRead);
// A character that is no hex digit is left unread, so reading on would meet it again without end.
if (!success || bytesRead == 0)
{
return RtfErrorCode.InvalidPicture;
}
position += bytesRead;
return RtfErrorCode.Ok;
}
/// <summary>
/// Lead byte ranges by language id: for 1041, 0x81–0x9F and 0xE0–0xFC, so 0x82 is a lead byte; for
/// the other listed ids, 0x81–0xFE.
/// </summary>
private bool isLeadByte(int langid, char ch)
{
switch (langid)
{
case 1041:
if ((ch >= 0x81 && ch <= 0x9F || (ch >= 0xE0 && ch <= 0xFC)))
{
return true;
}
break;
case 2052:
case 1028:
case 3076:
case 4100:
case 4:
case 1042:
if ((ch >= 0x81 && ch <= 0xFE))
{
return true;
}
break;
default:
return false;
}
return false;
}
private Color getColor(int index)
{
Color color;
if (index < colors.Count && index >= 0)
{
color = (Color) colors[index];
return color;
}
return Color.Black;
}
/// <summary>
/// Code page 1 tells the caller no pairing was done; it changes only for fonts with charset 128 or
/// 129, and ch stays '\0' when no trail byte follows.
/// </summary>
private RtfErrorCode readTrailByte(out char ch, out int codePage)
{
char c0, c1;
codePage = 1;
ch = '\0';
// currentFont must have been set by "f" in the font table before any \' escape there.
FontEntry font = currentFont;
if (font.m_charset != 128 && font.m_charset != 129)
{
return RtfErrorCode.Ok;
}
codePage = charsetToCodePage(font.m_charset);
if (isEndOfInput())
{
return RtfErrorCode.InvalidCharCode;
}
c0 = readChar();
if (isEndOfInput())
{
return RtfErrorCode.InvalidCharCode;
}
c1 = readChar();
if (isEndOfInput())
{
return RtfErrorCode.InvalidCharCode;
}
// A trail byte is read only when the next two characters form another \' escape. If they do not,
// they are put back, ch stays '\0' and the caller treats the first byte alone.
if (c0 != '\\' || c1 != '\'')
{
unreadChar();
unreadChar();
return RtfErrorCode.Ok;
}
if (isEndOfInput())
{
return RtfErrorCode.InvalidCharCode;
}
c0 = readChar();
while (c0 == '\r' || (c0 == '\n'))
{
c0 = readChar();
}
if (isEndOfInput())
{
return RtfErrorCode.InvalidCharCode;
}
c1 = readChar();
while (c1 == '\r' || (c1 == '\n'))
{
c1 = readChar();
}
// Decodes the two digits the same way as translateKeyword, including the space or backslash that
// leaves only the high nibble.
if ('0' <= c0 && c0 <= '9')
{
ch = (char) ((c0 - '0') * 16);
}
else
{
c0 = (char) (c0 | 0x20);
if ('a' <= c0 && c0 <= 'f')
ch = (char) ((c0 - 'a' + 10) * 16);
else return RtfErrorCode.InvalidCharCode;
}
if ('0' <= c1 && c1 <= '9')
{
ch += (char) (c1 - '0');
}
else
{
c0 = (char) (c1 | 0x20);
if ('a' <= c0 && c0 <= 'f')
{
ch += (char) (c0 - 'a' + 10);
}
else
{
switch (c1)
{
case ' ':
case '\\':
break;
default:
return RtfErrorCode.InvalidCharCode;
}
}
}
return RtfErrorCode.Ok;
}
}
}
