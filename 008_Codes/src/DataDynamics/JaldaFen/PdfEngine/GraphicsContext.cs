using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DataDynamics.JaldaFen.PdfEngine
{
	/// <summary>
	/// The state while page operators are turned into PDF content: the writer, the page height,
	/// the document's fonts, images and patterns, and the graphics state last written, so that
	/// operators write a colour, dash or width only when it changes. The state is pushed and
	/// popped with the q and Q operators.
	/// </summary>
	internal class GraphicsContext
	{
		internal PdfObjectWriter writer;
		internal Graphics _graphics;
		internal float visibleHeight;
		internal FontTable fontCache;
		internal float xoffset, yoffset;
		internal ImageResources Images;
		internal PatternTable Patterns;
		internal float mAngle;

		internal Color currentPenColor = Color.Empty;
		internal Color currentBrushColor = Color.Empty;
		internal DashStyle currentDash = DashStyle.Solid;
		internal float currentLineWidth = -1;

		private readonly Hashtable imageObjectIds = new Hashtable();
		private readonly Stack states = new Stack();

		internal PdfObjectWriter renderImpl { get { return writer; } }
		internal Graphics graphics { get { return _graphics; } }
		internal float pageHeight { get { return visibleHeight; } }
		internal FontTable FontRegistry { get { return fontCache; } }
		internal FontTable pdfFonts { get { return fontCache; } }
		internal PatternTable pdfPatterns { get { return Patterns; } }
		internal PatternTable patternResources { get { return Patterns; } }

		/// <summary>The fill colour last written (text and fills use it).</summary>
		internal Color strokeColor { get { return currentBrushColor; } set { currentBrushColor = value; } }
		internal Color fillColor { get { return currentBrushColor; } set { currentBrushColor = value; } }
		/// <summary>The stroke colour last written.</summary>
		internal Color nonStrokeColor { get { return currentPenColor; } set { currentPenColor = value; } }
		internal DashStyle dashPatternStyle { get { return currentDash; } set { currentDash = value; } }
		internal DashStyle strokeDashStyle { get { return currentDash; } set { currentDash = value; } }
		internal float lineWidth { get { return currentLineWidth; } set { currentLineWidth = value; } }
		internal float strokeThickness { get { return currentLineWidth; } set { currentLineWidth = value; } }

		/// <summary>The object id an image was written under, or -1 when it is not written yet.</summary>
		internal int GetImageObjectID(int imageIndex)
		{
			object id = imageObjectIds[imageIndex];
			return id == null ? -1 : (int)id;
		}

		internal void SetImageObjectID(int imageIndex, int objectId)
		{
			imageObjectIds[imageIndex] = objectId;
		}

		/// <summary>The font operator; the size is set by the text matrix, so the font is selected at size 1.</summary>
		internal string GetFontReference(int fontIndex)
		{
			return "/F" + (fontCache.GetEntry(fontIndex).FontNumber + 1) + " 1 Tf";
		}

		internal void PushState()
		{
			states.Push(new object[] { currentPenColor, currentBrushColor, currentDash, currentLineWidth });
		}

		internal void PopState()
		{
			if (states.Count == 0)
				return;
			object[] s = (object[])states.Pop();
			currentPenColor = (Color)s[0];
			currentBrushColor = (Color)s[1];
			currentDash = (DashStyle)s[2];
			currentLineWidth = (float)s[3];
		}

		/// <summary>Starts a new page: the PDF graphics state is back to its defaults.</summary>
		internal void ResetClip()
		{
			states.Clear();
			currentPenColor = currentBrushColor = Color.Empty;
			currentDash = DashStyle.Solid;
			currentLineWidth = -1;
			mAngle = 0;
		}
	}
}
