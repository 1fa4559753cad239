/*
 * Static geometry helpers that trim report drawing items to a clip rectangle. IsOutsideClip and
 * IsContainedInClip are the tests the other methods build on. Each clipper first rejects an item
 * wholly outside the clip and passes through an item wholly inside it. Only then does it compute a
 * trimmed line, border, rectangle or bitmap. WrapTextLines splits text on newlines and measures
 * each line with MeasureTextFit. It keeps only the lines that fit the clipped area vertically,
 * each cut to the characters that fit its width.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using App.Support;
using WinColor = System.Drawing.Color;
using WinPoint = System.Drawing.Point;
using Image = System.Drawing.Image;
using UnitConverter = App.Support.UnitConverter;
using WinFont = System.Drawing.Font;

namespace App.Rendering
{
    internal partial class ClipHelper
    {
        /// <summary>
        /// Compares rectangles to thousandths. Adding 0.0005 before scaling by 1000 and truncating
        /// rounds non-negative values to the nearest thousandth. X, Y and Width must then match
        /// exactly, but Height may differ by up to 35. Example: heights 1.000 and 1.030 give 1000
        /// and 1030, a gap of 30, so they count as equal.
        /// </summary>
        public static bool AreBoundsEqual( RectangleF a, RectangleF b )
        {
            int n1 = (int) ((a.X + 0.0005f) * 1000f);
            int n2 = (int) ((b.X + 0.0005f) * 1000f);
            if (n1 != n2)
                return false;
            n1 = (int) ((a.Y + 0.0005f) * 1000f);
            n2 = (int) ((b.Y + 0.0005f) * 1000f);
            if (n1 != n2)
                return false;
            n1 = (int) ((a.Width + 0.0005f) * 1000f);
            n2 = (int) ((b.Width + 0.0005f) * 1000f);
            if (n1 != n2)
                return false;
            n1 = (int) ((a.Height + 0.0005f) * 1000f);
            n2 = (int) ((b.Height + 0.0005f) * 1000f);
            if (Math.Abs(n1 - n2) > 35)
                return false;
            return true;
        }
        
        /// <summary>
        /// True only when the box shares no point with the clip. The comparisons are inclusive, so
        /// a box that merely touches an edge counts as overlapping. A negative width or height
        /// returns false. With zero size it tests a single point, which is how ClipLine uses it.
        /// </summary>
        internal static bool IsOutsideClip(RectangleF pcr, float elementX, float elementY, float elementWidth, float elementHeight)
		{
			if (elementWidth < 0 || elementHeight < 0)
				return false;

            if ((elementX + elementWidth >= pcr.Left) && (elementX <= pcr.Right) && (elementY + elementHeight >= pcr.Top) && (elementY <= pcr.Bottom))
            {
                return false;
            }
            else
            {
                return true;
            }
		}

		/// <summary>
		/// True when the box lies wholly within the clip, edges included. A negative size returns
		/// false, and a zero-size box tests whether a point lies inside.
		/// </summary>
		internal static bool IsContainedInClip(RectangleF pcr, float x, float y, float w, float h)
		{
			if (w < 0 || h < 0)
				return false;

			RectangleF rectTemp = new RectangleF(x, y, w, h);

			if (rectTemp.Left < pcr.Left)
			{
				return false;
			}
			if (rectTemp.Right > pcr.Right)
			{
				return false;
			}
			if (rectTemp.Bottom > pcr.Bottom)
			{
				return false;
			}
			else if (rectTemp.Top < pcr.Top)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Returns true when nothing remains to draw, with pNew set to null. Returns false when
		/// pNew holds the line to draw, which may be an unchanged copy of pOld. x, y, width and
		/// height describe the line's bounding box.
		/// </summary>
		internal static bool ClipLine(RectangleF pCR, out LineItem pNew, LineItem pOld)
		{
			float x = Math.Min(pOld.X1, pOld.X2);
			float x1 = Math.Max(pOld.X1, pOld.X2);

			float y = Math.Min(pOld.Y1, pOld.Y2);
			float y1 = Math.Max(pOld.Y1, pOld.Y2);
			float width = x1 - x;
			float height = y1 - y;

            RectangleF bounds = new RectangleF(x, y, width, height);
            // RectangleF.Contains is inclusive and accepts a zero-width or zero-height box, so a
            // straight vertical or horizontal line inside the clip is kept whole here.
            if (pCR.Contains(bounds))
            {
                pNew = new LineItem( pOld.X1, pOld.Y1, pOld.X2, pOld.Y2 );
                return false;
            }

			if (ClipHelper.IsOutsideClip(pCR, x, y, width, height))
			{
				pNew = null;
				return true;
			}

			// A vertical line lying on the left or right edge keeps its X, and its Y span is
			// clamped to the clip's vertical span.
			if ((x == pCR.Left || x == pCR.Right) && (0 == width))
			{
				pNew = new LineItem(x, Math.Max(Math.Min(pCR.Bottom, pCR.Top), Math.Min(pOld.Y1, pOld.Y2)),
					x, Math.Min(Math.Max(pCR.Bottom, pCR.Top), Math.Max(pOld.Y1, pOld.Y2)));
				return false;
			}

			// Likewise, a horizontal line on the top or bottom edge keeps its Y, and its X span is
			// clamped to the clip's left and right.
			if ((y == pCR.Top || y == pCR.Bottom) && (0 == height))
			{
				pNew = new LineItem(Math.Max(Math.Min(pOld.X1, pOld.X2), pCR.Left), y,
					Math.Min(Math.Max(pOld.X1, pOld.X2), pCR.Right), y);
				return false;
			}

            // Both ends are outside the clip while the bounding box overlaps it. Any drawable part
            // therefore runs between two points where the line crosses the clip's sides. Each of
            // the four sides is passed as a segment, and each hit is collected.
            if (IsOutsideClip(pCR, pOld.X1, pOld.Y1, 0, 0) && IsOutsideClip(pCR, pOld.X2, pOld.Y2, 0, 0))
            {
                ArrayList alIntersections = new ArrayList();
                PointF ptTemp;
                if (GetLineIntersection(out ptTemp, pOld.X1, pOld.Y1, pOld.X2, pOld.Y2, pCR.Left, pCR.Top, pCR.Left, pCR.Bottom))
                    alIntersections.Add(ptTemp);
                if (GetLineIntersection(out ptTemp, pOld.X1, pOld.Y1, pOld.X2, pOld.Y2, pCR.Right, pCR.Top, pCR.Right, pCR.Bottom))
                    alIntersections.Add(ptTemp);
                if (GetLineIntersection(out ptTemp, pOld.X1, pOld.Y1, pOld.X2, pOld.Y2, pCR.Left, pCR.Top, pCR.Right, pCR.Top))
                    alIntersections.Add(ptTemp);
                if (GetLineIntersection(out ptTemp, pOld.X1, pOld.Y1, pOld.X2, pOld.Y2, pCR.Left, pCR.Bottom, pCR.Right, pCR.Bottom))
                    alIntersections.Add(ptTemp);

                int nSize = alIntersections.Count;
                RectangleF rInflatedPCR = pCR;
                ArrayList alReturn = new ArrayList();

                // The clip is grown by 0.01 on each pass so that intersections lost to float error
                // are still accepted. The loop ends once two distinct points are found or no
                // intersections remain; repeated points are dropped.
                while (alReturn.Count < 2 && nSize > 0)
                {
                    for (int i = 0; i < nSize; i++)
                    {
                        ptTemp = (PointF)alIntersections[i];
                        if (rInflatedPCR.Contains(ptTemp))
                        {
                            if (!alReturn.Contains(ptTemp))
                                alReturn.Add(ptTemp);
                            alIntersections.RemoveAt(i);
                            --i;
                            --nSize;
                        }
                    }
                    rInflatedPCR.Inflate(new SizeF(0.01f, 0.01f));
                }
                // With fewer than two distinct crossing points no segment lies inside, so the line
                // is treated as fully clipped.
                if (alReturn.Count < 2)
                {
                    pNew = null;
                    return true;
                }
                ptTemp = (PointF)alReturn[0];
                PointF ptOne = (PointF)alReturn[1];
                pNew = new LineItem(ptTemp.X, ptTemp.Y, ptOne.X, ptOne.Y);
                return false;
            }
            else
            {
                // At least one end is inside the clip. The crossings are collected the same way,
                // and one of them is later joined to the inside end.
                ArrayList alIntersections = new ArrayList();
                PointF ptTemp;
                if (GetLineIntersection(out ptTemp, pOld.X1, pOld.Y1, pOld.X2, pOld.Y2, pCR.Left, pCR.Top, pCR.Left, pCR.Bottom))
                    alIntersections.Add(ptTemp);
                if (GetLineIntersection(out ptTemp, pOld.X1, pOld.Y1, pOld.X2, pOld.Y2, pCR.Right, pCR.Top, pCR.Right, pCR.Bottom))
                    alIntersections.Add(ptTemp);
                if (GetLineIntersection(out ptTemp, pOld.X1, pOld.Y1, pOld.X2, pOld.Y2, pCR.Left, pCR.Top, pCR.Right, pCR.Top))
                    alIntersections.Add(ptTemp);
                if (GetLineIntersection(out ptTemp, pOld.X1, pOld.Y1, pOld.X2, pOld.Y2, pCR.Left, pCR.Bottom, pCR.Right, pCR.Bottom))
                    alIntersections.Add(ptTemp);

                int nSize = alIntersections.Count;
                RectangleF rInflatedPCR = pCR;
                ArrayList alReturn = new ArrayList();

                // Here a point is removed only when it is newly added. The loop keeps growing the
                // rectangle until it holds two distinct points.
                while (alReturn.Count < 2)
                {
                    for (int i = 0; i < nSize; i++)
                    {
                        ptTemp = (PointF)alIntersections[i];
                        if (rInflatedPCR.Contains(ptTemp) && !alReturn.Contains(ptTemp))
                        {
                            alReturn.Add(ptTemp);
                            alIntersections.RemoveAt(i);
                            --i;
                            --nSize;
                        }
                    }
                    rInflatedPCR.Inflate(0.01f, 0.01f);
                }

                // rOld is the line's own bounding box. A crossing outside it cannot lie on the
                // drawn segment, so the other crossing is taken instead.
                RectangleF rOld = new RectangleF(x, y, width, height);

                PointF ptRefined = (PointF)alReturn[0];
                if (IsOutsideClip(rOld, ptRefined.X, ptRefined.Y, 0, 0))
                    ptRefined = (PointF)alReturn[1];
                else
                {
                    PointF ptOld = (PointF)alReturn[1];
                    // When both crossings lie within the segment's box, the part between them is
                    // the result.
                    if (IsContainedInClip(rOld, ptOld.X, ptOld.Y, 0, 0))
                    {
                        pNew = new LineItem(ptRefined.X, ptRefined.Y, ptOld.X, ptOld.Y);
                        return false;
                    }
                }
                // Otherwise the kept crossing is joined to the original endpoint that is inside
                // the clip. If the first end is outside, the second end is used.
                PointF ptPCR;
                if (IsOutsideClip(pCR, pOld.X1, pOld.Y1, 0, 0))
                    ptPCR = new PointF(pOld.X2, pOld.Y2);
                else
                    ptPCR = new PointF(pOld.X1, pOld.Y1);

                pNew = new LineItem(ptRefined.X, ptRefined.Y, ptPCR.X, ptPCR.Y);
                return false;
            }
        }

		/// <summary>
		/// Trims a border item in place to clipRect. It sets the style of each cut side to None, so
		/// no edge line is drawn along the clip boundary. Returns false only when the border lies
		/// wholly outside; true means something remains, whether changed or not.
		/// </summary>
		internal static bool ClipBorderItem(BorderItem oBorder, RectangleF clipRect)
		{
			if (clipRect.Contains(oBorder.Bounds)) return true;
			if (IsOutsideClip(clipRect, oBorder.Bounds.Left, oBorder.Bounds.Top, oBorder.Bounds.Width, oBorder.Bounds.Height)) return false;

			// The top and left sides are moved in, keeping the far edges. Right and bottom are then
			// trimmed by LTRB.
			if (oBorder.Bounds.Top < clipRect.Top)
			{
				float left = oBorder.Bounds.Left, top = clipRect.Top;
				oBorder.Bounds = RectangleF.FromLTRB(left, top, oBorder.Bounds.Right, oBorder.Bounds.Bottom);
				oBorder.InternalBorder.TopStyle = BorderLineStyle.None;
			}
			if (oBorder.Bounds.Left < clipRect.Left)
			{
				float left = clipRect.Left, top = oBorder.Bounds.Top;
				oBorder.Bounds = RectangleF.FromLTRB(left, top, oBorder.Bounds.Right, oBorder.Bounds.Bottom);
				oBorder.InternalBorder.LeftStyle = BorderLineStyle.None;
			}

			// Example: bounds (0,0,4,3) in a clip at (1,1) sized 2×5 become (1,1,2,2). The top,
			// left and right styles are cleared, and the bottom is kept because 3 is not below 6.
			if (oBorder.Bounds.Right > clipRect.Right)
			{
				float right = clipRect.Right, bottom = oBorder.Bounds.Bottom;
				float left = oBorder.Bounds.Left, top = oBorder.Bounds.Top;
				oBorder.Bounds = RectangleF.FromLTRB(left, top, right, bottom);
				oBorder.InternalBorder.RightStyle = BorderLineStyle.None;
			}
			if (oBorder.Bounds.Bottom > clipRect.Bottom)
			{
				float bottom = clipRect.Bottom;
				float left = oBorder.Bounds.Left, top = oBorder.Bounds.Top;
				float right = oBorder.Bounds.Right;
				oBorder.Bounds = RectangleF.FromLTRB(left, top, right, bottom);
				oBorder.InternalBorder.BottomStyle = BorderLineStyle.None;
			}
			return true;
		}
        
        /// <summary>
        /// Narrows itemBounds to its overlap with clipRect. Returns false and leaves itemBounds
        /// unchanged when no area of positive size remains. Example: item (0,0,2,2) and clip
        /// (1,1,4,4) give (1,1,1,1).
        /// </summary>
        public static bool ClipBounds(ref RectangleF itemBounds, RectangleF clipRect)
		{
			float x, y, width, height;
			x = itemBounds.X;							
			y = itemBounds.Y;							
			width = itemBounds.Width;					
			height = itemBounds.Height;

			//See if no part of the element is within the clipping region. If not, return false.
			if (ClipHelper.IsOutsideClip(clipRect, x, y, width, height))
				return false;
				
			//See if the more brief case of the element being contained within the clipping region, which means no clipping changes are required.
			if (ClipHelper.IsContainedInClip(clipRect, x, y, width, height))
				return true;

			//If neither of the above cases are true then we need to do some work to figure out how to draw the element within the clipping region.
			RectangleF rectRender;

			rectRender = RectangleF.Intersect(clipRect, itemBounds);	
			// When the boxes only touch at an edge, IsOutsideClip reports an overlap but Intersect
			// yields a zero-area strip. That case is rejected here.
			if (rectRender.Height <= 0 || rectRender.Width <= 0)
				return false;

			itemBounds = rectRender;

			return true;
		}

        /// <summary>
		/// Clips the given image and returns the change in bounds as well as if there is anything of the image to draw within the clip rectangle.
		/// </summary>
		/// <param name="sourceImage">The source image to clip.</param>
		/// <param name="imageBounds">The source image bounds to clip.</param>
		/// <param name="clipRect">The clipping rectangle.</param>
		/// <returns>Returns a boolean specifying if any part of the <i>sourceImage</i> is left after clipping.</returns>
		public static bool ClipImage(ref Image sourceImage, ref RectangleF imageBounds, RectangleF clipRect)
		{
            float fX = imageBounds.X, fY = imageBounds.Y, fWidth = imageBounds.Width, fHeight = imageBounds.Height;
            //See if no part of the element is within the clipping region. If not, return false.
			if (ClipHelper.IsOutsideClip(clipRect, fX, fY, fWidth, fHeight))
				return false;
				
			//See if the more brief case of the element being contained within the clipping region, which means no clipping changes are required.
            if (ClipHelper.IsContainedInClip(clipRect, fX, fY, fWidth, fHeight))
				return true;

			//If neither of the above cases are true then we need to do some work to figure out how to draw the element within the clipping region.

			RectangleF rectRender = RectangleF.Intersect(clipRect, imageBounds);

			Bitmap bmpDest; 
			
			if (rectRender.Height <= 0 || rectRender.Width <= 0) 
				return false; 

			try
			{
				// The bitmap is sized to the visible part at the default 96 DPI. A part under
				// about half a pixel rounds to 0, and the image is then dropped.
				int nWidth	= UnitConverter.InchesToPixelsAtDpi(rectRender.Width, UnitConverter.DefaultDpi); 
				int nHeight	= UnitConverter.InchesToPixels(rectRender.Height); 
				 
				if (nWidth == 0 || nHeight == 0) 
					return false; 

				bmpDest = new Bitmap( nWidth, nHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb ); 
				Graphics gDest = Graphics.FromImage(bmpDest);

				int x, y, w, h;
				// The whole source image is drawn at full pixel size, shifted by the offset
				// between the image's and the clip's top-left corners. Only the part over the clip
				// lands in the bitmap. Example: an image at X 1.0 and a clip at X 1.5 give x = -48
				// pixels.
				if (clipRect.X < imageBounds.X) 
					x = 0; 
				else 
					x = UnitConverter.InchesToPixels(imageBounds.X - clipRect.X); 

	            if (clipRect.Y < imageBounds.Y)
					y = 0; 
				else 
					y = UnitConverter.InchesToPixels(imageBounds.Y - clipRect.Y);

	            w = UnitConverter.InchesToPixels(imageBounds.Width);
	            h = UnitConverter.InchesToPixels(imageBounds.Height);
	            gDest.DrawImage(sourceImage, x, y, w, h);

				gDest.Dispose();

				// On success the caller's image and bounds are both replaced by the clipped bitmap
				// and its rectangle.
				sourceImage = bmpDest;
	            imageBounds = rectRender;
				return true;
			}
			catch (Exception ex)
			{
				// Any failure while building or drawing the bitmap is rethrown with the original
				// exception as the inner one.
				throw new ApplicationException("An unexpected error occured while clipping a CanvasItem.", ex);
			}
		}

		/// <summary>
		/// Returns the Text of the four listed text item types, or an empty string for any other
		/// item, including null.
		/// </summary>
		public static string GetItemText(CanvasItem canvasItem)
		{
			if (canvasItem is DrawText2)
			{
				DrawText2 text = canvasItem as DrawText2;
				return text.Text;
			}

			if (canvasItem is DrawTextLink)
			{
				DrawTextLink text = canvasItem as DrawTextLink;
				return text.Text;
			}

			if (canvasItem is TextOut)
			{
				TextOut text = canvasItem as TextOut;
				return text.Text;
			}

			if (canvasItem is DrawText)
			{
				DrawText text = canvasItem as DrawText;
				return text.Text;
			}

			return string.Empty;
		}

        /// <summary>
        /// Null returns at once. Every exception is swallowed, including the cast failure for an
        /// object that is not IDisposable.
        /// </summary>
        private static void DisposeObject(object objectToDispose)
		{
			if (objectToDispose == null)
				return;

			try
			{
				IDisposable disp = (IDisposable)objectToDispose;
				disp.Dispose();
			}
			catch (InvalidCastException)
			{
				//This shouldn't happend
			}
			catch (Exception)
			{
				//CR: Error on disposing.
			}
		}

		/// <summary>
		/// Cloning leaves the shared GenericTypographic instance untouched. The copy turns wrapping
		/// off and trims at character level.
		/// </summary>
		public static StringFormat CreateTextFormat()
		{
			StringFormat newFormat = (StringFormat)StringFormat.GenericTypographic.Clone();
            newFormat.FormatFlags |= StringFormatFlags.NoWrap;	
			newFormat.Trimming = StringTrimming.Character;

			return newFormat;
		}

		/// <summary>
		/// Measures the text, then adds characterSpacing once between each pair of fitted
		/// characters. Example: 10 fitted characters at 0.1 inch spacing add 0.9 inch. If the
		/// widened text no longer fits, characters are dropped from the end one per pass until the
		/// width plus spacing fits. charactersFitted is then lowered to match.
		/// </summary>
		internal static SizeF MeasureTextFit(Graphics gRef, string text,  WinFont font, SizeF size, StringFormat stringFormat, float characterSpacing, out int charactersFitted, out int linesFilled)
		{
			SizeF measure = App.Drawing.ClipGeometry.MeasureStringInInches(gRef, text, font, size, stringFormat, out charactersFitted, out linesFilled);

			if (characterSpacing != 0)
			{
				if (charactersFitted > 1)
					measure.Width += characterSpacing * (charactersFitted - 1);

				if (measure.Width > size.Width)
				{
					string shorterString = text.Substring(0, charactersFitted - 1);

					while (shorterString.Length > 0)
					{
						measure = App.Drawing.ClipGeometry.MeasureStringInInches(gRef, shorterString, font, size, stringFormat, out _, out _);
						
						if (shorterString.Length > 1)
							measure.Width += characterSpacing * (shorterString.Length - 1);

						if (measure.Width <= size.Width)
							break;

						shorterString = shorterString.Substring(0, (shorterString.Length - 1));
					}

					// If no prefix fits, the loop ends on an empty string and charactersFitted
					// becomes 0.
					charactersFitted = shorterString.Length;
				}
			}

			return measure;
		}

        /// <summary>
        /// Splits text on '\n' and returns the lines that fit vertically, each cut to the
        /// characters that fit its width. Returns null when the control is clipped away or no line
        /// fits. Vertical alignment moves all lines by one shared offset.
        /// </summary>
        internal static string[] WrapTextLines(string text, Graphics referenceGraphics, StringFormat stringFormat, ref RectangleF controlRect, GraphicsState context, out float outLineHeightInches)
		{
			string[] texts = text.Split('\n');

			// controlRect grows by one point (1/72 inch) each way before any test. If null is
			// returned, the caller keeps this grown rectangle.
			controlRect.Width += 1 / 72f;
			controlRect.Height += 1 / 72f;

			// rectOldControl is the area that lines are measured and tested against. It is the
			// grown rectangle, cut to the clip when clipping is on and the overlap is only
			// partial.
			RectangleF rectOldControl = controlRect;
            if (context.IsClipping)
            {
                if (ClipHelper.IsOutsideClip(context.ClipRect, controlRect.Left, controlRect.Top, controlRect.Width, controlRect.Height))
                {
                    outLineHeightInches = 0;
                    return null;
                }
                else if (!ClipHelper.IsContainedInClip(context.ClipRect, controlRect.Left, controlRect.Top, controlRect.Width, controlRect.Height))
                    rectOldControl.Intersect(context.ClipRect);
            }
			FontFamily fontFamily = context.Font.FontFamily;
			int lineSpace = fontFamily.GetLineSpacing(context.Font.Style);
			float size = context.Font.SizeInPoints;

			// The line height is the font's line spacing over its em height, times the point size
			// in inches. Example: 2355 over 2048 at 12 points gives about 1.15 × 12/72 ≈ 0.192
			// inch.
			float lineHeight = ((float)lineSpace / (float)fontFamily.GetEmHeight(context.Font.Style)) * (size / 72);
			outLineHeightInches = lineHeight;

			float offset = 0;
			float totalHeight = texts.Length * lineHeight;
			if (texts.Length > 1)
				totalHeight += (texts.Length - 1) * context.LineSpacing;

			switch (context.VerticalAlignment)
			{
				case VerticalTextAlignment.Middle:
					// The offset uses controlRect's full height rather than the clipped area, so
					// alignment stays relative to the whole control.
					offset = (controlRect.Height - totalHeight) / 2;
					break;
				case VerticalTextAlignment.Bottom:
					offset = controlRect.Height - totalHeight;
					break;
				default://VerticalTextAlignment.Top:
					break;
			}

			GraphicsUnit origPageUnit = referenceGraphics.PageUnit;
			// Measurement is done in inches so the results compare directly with the rectangles.
			referenceGraphics.PageUnit = GraphicsUnit.Inch;

			StringCollection alOutputValue = new StringCollection();
			
			int len = texts.Length;
			for (int i = 0; i < len; i++)
			{
				int charsFitted, linesFilled;
				SizeF measure = MeasureTextFit(referenceGraphics, texts[i], context.Font, rectOldControl.Size, stringFormat, context.CharacterSpacing, out charsFitted, out linesFilled);

				float x = controlRect.Left;
				float y = (lineHeight * i) + controlRect.Top + offset;
				
				if (i > 0)
					y += i * context.LineSpacing;

				RectangleF lineWidth = new RectangleF(x, y, measure.Width, measure.Height);
				// A line is kept when its top is no more than a quarter line height above the
				// area's top. Its bottom must also overrun the area's bottom by less than a
				// quarter line height. Each line is tested on its own, so a skipped line does not
				// stop later ones.
				float smudge = lineWidth.Height * 0.25f;

				if (rectOldControl.Top <= lineWidth.Top + smudge && lineWidth.Bottom - rectOldControl.Bottom < smudge)
				{
					if (charsFitted < texts[i].Length)
						alOutputValue.Add(texts[i].Substring(0, charsFitted));
					else
						alOutputValue.Add(texts[i]);

				}
			}
			
			//restore the printer graphics page unit
			referenceGraphics.PageUnit = origPageUnit;

			int cnt = alOutputValue.Count;
			if(cnt > 0)
			{
				string[] texts1 = new string[cnt];
				for (int i = 0; i < cnt; i++)
					texts1[i] = alOutputValue[i];

				// controlRect becomes the clipped area only when at least one line is returned.
				controlRect = rectOldControl;

				return texts1;
			}
			return null;
		}
	}
}
