/*
 * A text element of a page layout that writes itself into a spreadsheet cell. The constructor can
 * reflow the text through ClipGeometry.SplitTextIntoLines, join the lines with spaces and mark the
 * element as multi-line. Render then puts single-line text that parses as a number into the cell
 * as a number with a format, and anything else as a string. RenderStyle pushes the element's
 * style, fill and border onto a CellRenderer, taking the background from the earlier layer when
 * this one is transparent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using DataDynamics.SpreadBuilder.Cells;

namespace Layout
{
	internal class TextCell : LayoutElement
	{
		#region Statics
		/// <summary>
		/// Builds the shared static format from GenericTypographic with wrapping turned off.
		/// </summary>
		internal static void InitializeStringFormat()
		{
			stringFormat = new StringFormat(StringFormat.GenericTypographic);
			stringFormat.FormatFlags |= StringFormatFlags.NoWrap;//disable wrapping
		}
		#endregion

		#region Fields

		
		protected string Text = "";
		protected string HyperLink = "";
		private System.Drawing.Color fillColor = System.Drawing.Color.Empty;
		private bool hasFillColor = false;
		protected bool IsMultiLine = false;
		#endregion

		public TextCell( System.Drawing.RectangleF bounds, CanvasIteration.StyleContext styleContext, string text,
			string hyperLink, Graphics referenceGraphics, bool performMultiLineTextClipping ,StringFormat strFormat) : base( bounds, styleContext )
		{
			if ( text == null )
			{
				throw new ArgumentNullException( "text" );
			}
			else
			{
				Text = text;

				// A null hyperLink also passes this check and is stored as null; Render checks for
				// both null and empty.
				if (hyperLink!=string.Empty)
				{
					this.HyperLink = hyperLink;
				}
				if(performMultiLineTextClipping)
				{
					float maxWidth;
					// bounds is passed by ref and may be changed by the split, so it is copied
					// back into this.bounds.
					string[] words = App.Drawing.ClipGeometry.SplitTextIntoLines( Text, referenceGraphics, strFormat, ref bounds, styleContext.ToDrawState()
                        , out maxWidth);
					this.bounds = bounds;
					// A null split result clears the text, so Render sets wrap and hyperlink and
					// then writes no value.
					if(words == null)
					{
						Text = "";
					}
					else
					{
						System.Text.StringBuilder result = new System.Text.StringBuilder();
						int length  = words.Length;
						for (int i = 0; i < length; i ++)
						{
							result.Append(words[i]);
							if (i < length - 1)
								result.Append(' ');
						}
						// Only a result of more than one line makes the cell multi-line and widens
						// it by a fixed 0.084.
						if(length > 1)
						{
							IsMultiLine = true;
							this.bounds.Width += 0.084f; 
						}
						Text = result.ToString();
					}
				}
			}
		}

		public string Content
		{
			get
			{
				return Text;
			}
		}

		public override void Render( DataDynamics.SpreadBuilder.DDSheet sheet, int xlStartRow, int xlStartCol, int xlEndRow, int xlEndCol, bool useCellMerging )
		{
			DDCell cell;
			// With merging, or once rendered, the value goes to the top-left cell. Otherwise
			// right-aligned text goes to the end column so it lines up at the right edge.
			if( useCellMerging || hasBeenRendered )
			{
				cell = sheet.Cell( xlStartRow, xlStartCol );
			}
			else
			{
                int iStartAlignToCol = styleContext.TextAlignment == TextAlignment.Right ? xlEndCol : xlStartCol;
				int startCol = iStartAlignToCol;
				int row = xlStartRow;
				cell = sheet.Cell( row, startCol );
			}		
			if (IsMultiLine || hasBeenRendered)
			{
				cell.WrapText = true;
			}
			if (this.HyperLink != null && this.HyperLink != "")
			{
				cell.Hyperlink = this.HyperLink;
			}
			// Empty text leaves the cell without a value, but after wrap and hyperlink have
			// already been applied.
			if( this.Text == null || this.Text == String.Empty )
				return;

			int iLength = this.Text.Length;
			bool ok = true;
			double d = 0;
			string myFormat = "";
			// Only single-line text is tried as a number, using the current thread's culture.
			if (!IsMultiLine && iLength > 0)
			{
				ok = NumberFormatParser.TryParseNumberFormat(Text, out d, out myFormat, System.Threading.Thread.CurrentThread.CurrentCulture);
			}
			else
			{
				ok = false;
			}

			if (ok)
			{
				App.Diagnostics.TraceLog.TraceFormat("Formatted [{0}] into Number=[{1}] and Format=[{2}].", new Object[] { this.Text, d, myFormat });
				cell.SetValue(d);
				cell.NumberFormat = myFormat;
			}
			else
			{
				string s = this.Text;
				if (IsMultiLine)
				{
					// Newlines are replaced with spaces because the cell wraps on its own.
					s = this.Text.Replace("\n"," ");
				}
				cell.SetValue(s);
			}
		}
					
		public override void RenderStyle( CellRenderer cell )
		{
			// Keeps the earlier layer's format before overwriting it, so its background can be
			// inherited below.
			CanvasIteration.StyleContext cs = cell.TextFormat;
			//Quick value copy for current layer.
			cell.TextFormat = styleContext;
			if (hasBeenRendered)
			{
				cell.forceMerge = hasBeenRendered;
			}
			// An explicit fill wins. Otherwise a transparent element takes the earlier layer's
			// background, and with no earlier layer the cell stays transparent.
			if( hasFillColor )
			{
				cell.TextFormat.BackColor = fillColor;
				cell.TextFormat.IsTransparent = false;
			}
			else if( cs != null )
			{
				if( styleContext.IsTransparent || styleContext.BackColor == Color.Transparent )
				{
					cell.TextFormat.BackColor = cs.BackColor;
					cell.TextFormat.IsTransparent = cs.IsTransparent;
				}
			}
			else
			{
				cell.TextFormat.BackColor = Color.Transparent;
				cell.TextFormat.IsTransparent = true;
			}
			if ((object)Border != null )
			{
				cell.OuterBorder = Border;
			}
		}

		#region Statics
		private static StringFormat stringFormat = null;
		#endregion

		public System.Drawing.Color FillColor
		{
			get
			{
				return fillColor;
			}
			// Any assignment, even Color.Empty, turns the fill on.
			set
			{
				this.fillColor = value;
				this.hasFillColor = true;
			}
		}

		public override bool HasContent
		{
			get
			{
				return true;
			}
		}

		public virtual bool WrapText
		{
			get
			{
				return IsMultiLine;
			}
		}

		public override bool IsBackground
		{
			get
			{
				return false;
			}
		}
	}
}
