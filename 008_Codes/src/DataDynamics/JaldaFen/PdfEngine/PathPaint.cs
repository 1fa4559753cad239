/*
 * Turns a stored path with its fill, stroke and pattern settings into PDF content-stream text, and
 * saves or loads those settings in a binary form. Render compares each setting with the values
 * cached in the shared GraphicsContext and writes a colour, width or dash operator only when it
 * differs, then updates the cache. Its output therefore depends on which operators rendered
 * earlier on the same context. The path text follows, then one painting operator chosen from the
 * pattern, fill and stroke state.
 */
using System.Globalization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using GFX = DataDynamics.GDI;

namespace DataDynamics.JaldaFen.PdfEngine
{
	#region PathPaint
	
	internal class PathPaint: PdfOperator
	{
		public PathPaint(
			PdfPath path,
			Color fillColor, 
			GFX.PolyFillMode polyFillMode,
			Color strokeColor, 
			DashStyle strokeDashStyle, 
			float strokeThickness): base(PdfElementKind.IfNotInPattern)
		{
			_path = path; 
			_fillColor = fillColor; 
			_strokeColor = strokeColor; 
			_strokeDashStyle = strokeDashStyle;
			_strokeThickness = strokeThickness;
			_polyFillMode = polyFillMode;
			// A value of -1 means no pattern, and Render tests for it to choose between pattern
			// and plain colour operators.
			_patternIndex = -1;
		}

		public PathPaint(
			PdfPath path,
			int patternIndex,
			GFX.PolyFillMode polyFillMode,
			Color monoChromeFillColor): base(PdfElementKind.IfNotInPattern)
		{
			_path = path; 
			_fillColor = monoChromeFillColor; 
			// With an empty stroke colour, Render never strokes a pattern-filled path.
			_strokeColor = Color.Empty; 
			
			_polyFillMode = polyFillMode;
			_patternIndex = patternIndex;
		}


		public int PatternIndex
		{
			get { return _patternIndex;}
		}
	
		/// <summary>
		/// FromReader uses this constructor, so every field comes from Read.
		/// </summary>
		internal PathPaint(): base(PdfElementKind.IfNotInPattern){}

		public override string Render(GraphicsContext context)
		{
			StringBuilder renderString = new StringBuilder(); 
			
			// Both Color.Empty and Color.Transparent count as no colour, so neither emits stroke
			// or fill setup.
			bool strokePath = _strokeColor != Color.Empty && _strokeColor != Color.Transparent;
			bool fillPath = (_fillColor != Color.Empty && _fillColor != Color.Transparent);

			// set for pattern or color?
			if (_patternIndex != -1)
			{
				PatternTable.PatternInfo pr = context.patternResources[this._patternIndex];
				// The pattern replaces the fill colour space, so the cached fill colour no longer holds.
				context.fillColor = Color.Empty;

				if (pr.isColor)
				{
					// Resource names are one-based, so pattern index 0 is written as /Cs1 and /P1.
					renderString.AppendFormat("\r\n/Cs{0} cs\r\n", _patternIndex + 1);
					renderString.Append(PdfColorFormatter.RGBComponents(_fillColor));
					renderString.AppendFormat(" /P{0} scn\r\n", _patternIndex + 1);
				}
				else
				{
					renderString.AppendFormat(" /Pattern cs /P{0} scn\r\n", _patternIndex + 1);
				}
			}
			else
			{
				// set up for stroking path outline
				if (strokePath)
				{
					if (_strokeDashStyle != context.strokeDashStyle || _strokeThickness != context.strokeThickness)
					{
						// Both line attributes and width are emitted here and cached together, so
						// the next path with equal settings emits neither.
						renderString.Append(PdfColorFormatter.LineAttributes(_strokeDashStyle, _strokeThickness));
						renderString.Append(" ");
						context.strokeDashStyle = _strokeDashStyle;
						context.strokeThickness = _strokeThickness;
						// The width is the thickness times 72, printed with up to five decimals in
						// the invariant culture, so a thickness of 0.5 gives "36 w".
						renderString.AppendFormat(CultureInfo.InvariantCulture, "{0:0.#####} w\r\n", _strokeThickness * 72f);
					}
					else if (_strokeThickness != context.strokeThickness)
					{
						renderString.AppendFormat(CultureInfo.InvariantCulture, "{0:0.#####} w\r\n", _strokeThickness * 72f);
						context.strokeThickness = _strokeThickness;
					}

					if (context.currentPenColor != _strokeColor)
					{
						renderString.Append(PdfColorFormatter.RGBStrokeValues(_strokeColor));
						context.currentPenColor = _strokeColor;
					}
				}

				// set up to fill path interior
				if (fillPath)
				{
					// set fill color
					if (context.fillColor != _fillColor)
					{
						renderString.Append(PdfColorFormatter.RGBValues(_fillColor));
						context.fillColor = _fillColor;
					}
				}
			}

			// path data
			renderString.Append(_path.ToString()); 

			// add operator to stroke and/or fill
			if (_patternIndex != -1)
			{
				// Pattern paths are always filled with the nonzero rule and never stroked,
				// whatever the fill mode.
				renderString.Append(" f "); 
			}
			else if (fillPath && strokePath)
			{
				// When a path is both filled and stroked, it uses the even-odd rule regardless of
				// _polyFillMode.
				renderString.Append(" B* "); 
			}
			else if (fillPath)
			{
				if (_polyFillMode == GFX.PolyFillMode.Alternate)
				{
					renderString.Append(" f* "); 
				}
				else
				{
					renderString.Append(" f "); 
				}
			}
			else if (strokePath)
			{
				renderString.Append(" S "); 
			}
				
			renderString.Append("\r\n");

			return renderString.ToString();
		}

		public static PathPaint FromReader(BinaryReader reader)
		{
			PathPaint primitive = new PathPaint();
			primitive.Read(reader);
			return primitive;
		}

		internal override void Write(BinaryWriter writer)
		{
			writer.Write((short)PrimitiveType.FilledPath);
			_path.Write(writer);
			// fill
			bool hasFill = (_fillColor == Color.Empty || _fillColor == Color.Transparent);
			writer.Write(hasFill);
			if (!hasFill)
			{
				writer.Write(_fillColor.ToArgb());
			}
			// stroke
			bool hasStroke = (_strokeColor == Color.Empty || _strokeColor == Color.Transparent);
			writer.Write(hasStroke);
			if (!hasStroke)
			{
				writer.Write(_strokeColor.ToArgb());
			}
			// Dash style, thickness and pattern index are always written, even for pattern fills.
			writer.Write((int)this._strokeDashStyle);
			writer.Write(this._strokeThickness);
			writer.Write(this._patternIndex);
		}

		/// <summary>
		/// Reading starts at the path, so the type tag that Write puts first must already have been
		/// consumed from the stream.
		/// </summary>
		internal override void Read(BinaryReader reader)
		{
			_path = new PdfPath();
			_path.Read(reader);
			bool noFill = reader.ReadBoolean();
			if (!noFill)
			{
				_fillColor = Color.FromArgb(reader.ReadInt32());
			}
			else
			{
				_fillColor = Color.Empty;
			}
			bool noStroke = reader.ReadBoolean();
			if (!noStroke)
			{
				_strokeColor = Color.FromArgb(reader.ReadInt32());
			}
			else
			{
				_strokeColor = Color.Empty;
			}
			_strokeDashStyle = (DashStyle)reader.ReadInt32();
			_strokeThickness = reader.ReadSingle();
			_patternIndex = reader.ReadInt32();
		}

		internal PdfPath Path
		{
			get { return _path;}
			set { _path = value; }
		}

		// internal state
		private PdfPath _path; 
		private Color _fillColor; 
		private Color _strokeColor; 
		private DashStyle _strokeDashStyle;
		private float _strokeThickness;
		private int _patternIndex;
		/// <summary>
		/// Only the two public constructors assign this field, so an instance built by Read keeps
		/// Winding and fills with " f ".
		/// </summary>
		private GFX.PolyFillMode _polyFillMode = GFX.PolyFillMode.Winding;
	}

	#endregion PathPaint

}
