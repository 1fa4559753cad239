using System;
using System.Drawing;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing.Imaging;
using Imaging;
using Image = System.Drawing.Image;
using UnitConverter = Imaging.UnitConverter;

namespace App.Drawing
{
	internal partial class ClipGeometry
	{
		//----------------------------------------------------------------
		// Rectangle Helper Functions
		//----------------------------------------------------------------
		public static bool RectanglesNearlyEqual(RectangleF a, RectangleF b)
		{
			// Compares to thousandths after rounding, so 1.0004 and 1.0001 both become 1000 and
			// match.
			int ax = (int)((a.X + 0.0005f) * 1000);
			int bx = (int)((b.X + 0.0005f) * 1000);
			if (ax != bx)
				return false;
			
			int ay = (int)((a.Y + 0.0005f) * 1000);
			int by = (int)((b.Y + 0.0005f) * 1000);
			if (ay != by)
				return false;
			
			int aWidth = (int)((a.Width + 0.0005f) * 1000);
			int bWidth = (int)((b.Width + 0.0005f) * 1000);
			if (aWidth != bWidth)
				return false;
			
			// for some reason the height formats give noticeable rounding errors.
			int aheight = (int)((a.Height + 0.0005f) * 1000);			
			int bheight = (int)((b.Height + 0.0005f)*1000);
			// Heights only have to agree within 35 thousandths, a looser test than X, Y and Width.
			if (Math.Abs(aheight - bheight) > 35)
				return false;

			return true;
		}


		//----------------------------------------------------------------
		// Returns true if an item lies wholly outside the parent
		// page clip rect.
		//----------------------------------------------------------------
		internal static bool IsOutsideClip(RectangleF pcr,float elementX,float elementY,float elementWidth,float elementHeight)
		{
			// A negative size is never reported as outside, so such items are not dropped here.
			if (elementWidth < 0 || elementHeight < 0)
				return false;

			// Edges are inclusive: an item that only touches the clip border counts as inside.
			if (elementX+elementWidth >= pcr.Left && elementX <= pcr.Right && elementY+elementHeight >= pcr.Top && elementY <= pcr.Bottom)
				return false;

			return true;
		}

		/// <summary>
		/// True only when the whole rectangle lies within pcr, edges included.
		/// </summary>
		internal static bool IsInsideClip(RectangleF pcr,float x,float y,float w,float h)
		{
			// Don't output items with a negative width or height.
			if (w < 0 || h < 0)
				return false;
			
			RectangleF itemRect = new RectangleF(x, y, w, h);
			if (itemRect.Left < pcr.Left) return false;
			if (itemRect.Right > pcr.Right) return false;
			if (itemRect.Bottom > pcr.Bottom) return false;
			if (itemRect.Top < pcr.Top) return false;

			return true;
		}

		//----------------------------------------------------------------
		// Ensure the LineItem is cropped
		//  returns true if fully outside of the clip.
		//  returns false if partial clipping occured.
		//----------------------------------------------------------------
		internal static bool ClipLineItem(RectangleF pCR, out LineItem pNew, LineItem pOld)
		{
			
			// Find the top left and bottom right points (possibly beyond the clip rect)
			float left		= Math.Min(pOld.X1, pOld.X2);
			float right		= Math.Max(pOld.X1, pOld.X2);
			float top		= Math.Min(pOld.Y1, pOld.Y2);
			float bottom	= Math.Max(pOld.Y1, pOld.Y2);
			float w			= right - left;
			float h			= bottom - top;

			RectangleF oLineRect = new RectangleF(left, top, w, h);
			// Rule 1: The line is wholly contained in the region
			if (pCR.Contains(oLineRect))
			{
				pNew = new LineItem(pOld.X1, pOld.Y1, pOld.X2, pOld.Y2);
				return false;
			}

			// Rule 2: The line is wholly outside the region
			if (IsOutsideClip(pCR, left, top, w, h))
			{
				pNew = null;
				return true;
			}

			// Rule 2.1: It is possible that the line is just on the
			// edge of the clipping rectangle.  Trim these edge cases to the clip.
			if (left == pCR.Left || left == pCR.Right)
			{
				if (0 == w)
				{
					pNew = new LineItem(left, 
						Math.Max(Math.Min(pCR.Bottom, pCR.Top), Math.Min(pOld.Y1, pOld.Y2)),
						left, 
						Math.Min(Math.Max(pCR.Bottom, pCR.Top), Math.Max(pOld.Y1, pOld.Y2)));
					return false;
				}
			}
			// A horizontal line lying on the top or bottom edge is kept and trimmed in X to the
			// clip span.
			if (top == pCR.Top || top == pCR.Bottom)
			{
				if ( 0 == h )
				{
					pNew = new LineItem( 
						Math.Max(Math.Min(pOld.X1, pOld.X2), pCR.Left), 
						top,
						Math.Min(Math.Max(pOld.X1, pOld.X2), pCR.Right),
						top);
					return false;
				}
			}

			// Rule 3: The line has at least one endpoint outside
			// the clipping region.
			// Find the intersection points on all four sides of the
			// clip region (ignoring data outside the rect)
			PointF p1, p2, p3;
			int	count, prevCount;
			RectangleF tRect;

			// Both endpoints lie outside, so the kept segment runs between two points on the clip
			// border.
			if (IsOutsideClip(pCR, pOld.X1, pOld.Y1, 0, 0) && IsOutsideClip(pCR, pOld.X2, pOld.Y2, 0, 0)) 
			{
				ArrayList pList = new ArrayList();
				
				if(FindLineIntersection(out p1, pOld.X1, pOld.Y1, pOld.X2, pOld.Y2, pCR.Left, pCR.Top, pCR.Left, pCR.Bottom))
					pList.Add(p1);
				if(FindLineIntersection(out p2, pOld.X1, pOld.Y1, pOld.X2, pOld.Y2, pCR.Right, pCR.Top, pCR.Right, pCR.Bottom))
					pList.Add(p2);
				if(FindLineIntersection(out p3, pOld.X1, pOld.Y1, pOld.X2, pOld.Y2, pCR.Left, pCR.Top, pCR.Right, pCR.Top))
					pList.Add(p3);
				if(FindLineIntersection(out p1, pOld.X1, pOld.Y1, pOld.X2, pOld.Y2, pCR.Left, pCR.Bottom, pCR.Right, pCR.Bottom))
					pList.Add(p1);

				count	 = pList.Count;
				tRect	 = pCR;
				ArrayList pPoints = new ArrayList();
				prevCount = 0;
				// Intersection points can fall just outside pCR through float error, so the test
				// rectangle grows by 0.01 each pass until exactly two distinct points are found.
				// The loop ends once two points are found or no candidates are left.
				while (prevCount < 2 && count > 0)
				{
					for (int j = 0; j < count; j++)
					{
						p1 = (PointF) pList[j];
						if (tRect.Contains(p1))
						{
							if (!pPoints.Contains(p1))
								pPoints.Add(p1);
							pList.RemoveAt(j);
							j--;
							count--;
						}
					}
					prevCount = pPoints.Count;
					tRect.Inflate(new SizeF(0.01f, 0.01f));
				}
				if (pPoints.Count < 2)
				{
					pNew = null;
					return true;
				}
				p1 = (PointF) pPoints[0];
				p2 = (PointF) pPoints[1];
				pNew = new LineItem(p1.X, p1.Y, p2.X, p2.Y);

				return false;
			}

			// Here at least one endpoint is inside the clip, so one border crossing is joined to
			// that endpoint.
			ArrayList perimeterList = new ArrayList();
			
			if(FindLineIntersection(out p1, pOld.X1, pOld.Y1, pOld.X2, pOld.Y2, pCR.Left, pCR.Top, pCR.Left, pCR.Bottom))
				perimeterList.Add(p1);
			if(FindLineIntersection(out p2, pOld.X1, pOld.Y1, pOld.X2, pOld.Y2, pCR.Right, pCR.Top, pCR.Right, pCR.Bottom))
				perimeterList.Add(p2);
			if(FindLineIntersection(out p3, pOld.X1, pOld.Y1, pOld.X2, pOld.Y2, pCR.Left, pCR.Top, pCR.Right, pCR.Top))
				perimeterList.Add(p3);
			if(FindLineIntersection(out p1, pOld.X1, pOld.Y1, pOld.X2, pOld.Y2, pCR.Left, pCR.Bottom, pCR.Right, pCR.Bottom))
				perimeterList.Add(p1);

			count	 = perimeterList.Count;
			tRect	 = pCR;
			ArrayList perimeterPointList = new ArrayList();

			prevCount = 0;
			while (prevCount < 2)
			{
				for (int j = 0; j < count; j++)
				{
					p1 = (PointF) perimeterList[j];
					if (tRect.Contains(p1) && !perimeterPointList.Contains(p1))
					{
						perimeterPointList.Add(p1);
						perimeterList.RemoveAt(j);
						j--;
						count--;
					}
				}
				prevCount = perimeterPointList.Count;
				tRect.Inflate(new SizeF(0.01f, 0.01f));
			}

			RectangleF itemRect = new RectangleF(left, top, w, h);
			p1 = (PointF) perimeterPointList[0];

			// A crossing that lies off the line's own bounding box is rejected in favour of the
			// second one.
			if(IsOutsideClip(itemRect, p1.X, p1.Y, 0, 0)) 
			{
				p1 = (PointF) perimeterPointList[1];
			} 
			else 
			{
				PointF p = (PointF) perimeterPointList[1];
				// Both crossings lie on the line, so they make up the kept segment.
				if(IsInsideClip(itemRect, p.X, p.Y, 0, 0)) 
				{
					pNew = new LineItem(p1.X, p1.Y, p.X, p.Y);
					return false;
				}
			}

			// The inside endpoint is the one kept.
			if(IsOutsideClip(pCR, pOld.X1, pOld.Y1, 0, 0)) 
			{
				p2 = new PointF(pOld.X2, pOld.Y2);
			} 
			else 
			{
				p2 = new PointF((pOld.X1), (pOld.Y1));
			}
			pNew = new LineItem(p1.X, p1.Y, p2.X, p2.Y);
			return false;
		}

		//----------------------------------------------------------------
		// Utility method to get rid of box borders that land outside the
		// parent's page clipping region
		//----------------------------------------------------------------
		internal static bool ClipBorderItem(BorderItem oBorder, RectangleF clipRect)
		{
			if (clipRect.Contains(oBorder.Bounds)) 
			{
				return true;
			}

			if (IsOutsideClip(clipRect, oBorder.Bounds.Left, oBorder.Bounds.Top, oBorder.Bounds.Width, oBorder.Bounds.Height)) 
			{
				return false;
			}

			// Top and Left move the near edge in to the clip and keep the far edge, so the Right
			// and Bottom tests below then trim any overhang.
			if (oBorder.Bounds.Top < clipRect.Top)
			{
				float x	= oBorder.Bounds.Left;
				float y	= clipRect.Top;
				oBorder.Bounds = RectangleF.FromLTRB(x, y, oBorder.Bounds.Right, oBorder.Bounds.Bottom);
				oBorder.InternalBorder.TopStyle = BorderLineStyle.None;
			}

			if (oBorder.Bounds.Left < clipRect.Left)
			{
				float x	= clipRect.Left;
				float y	= oBorder.Bounds.Top;
				oBorder.Bounds = RectangleF.FromLTRB(x, y, oBorder.Bounds.Right, oBorder.Bounds.Bottom);
				oBorder.InternalBorder.LeftStyle = BorderLineStyle.None;
			}

			if (oBorder.Bounds.Right > clipRect.Right)
			{
				float right		= clipRect.Right;
				float bottom	= oBorder.Bounds.Bottom;
				float left		= oBorder.Bounds.Left;
				float top		= oBorder.Bounds.Top;

				oBorder.Bounds = RectangleF.FromLTRB(left, top, right, bottom);
				oBorder.InternalBorder.RightStyle = BorderLineStyle.None;
			}

			if (oBorder.Bounds.Bottom > clipRect.Bottom)
			{
				float bottom	= clipRect.Bottom;
				float left		= oBorder.Bounds.Left;
				float top		= oBorder.Bounds.Top;
				float right		= oBorder.Bounds.Right;

				oBorder.Bounds = RectangleF.FromLTRB(left, top, right, bottom);
				oBorder.InternalBorder.BottomStyle = BorderLineStyle.None;
			}
			return true;
		}

		//----------------------------------------------------------------
		//Utility method to remove text messages if they land outside the
		//parent's page clipping region
		//----------------------------------------------------------------
		public static bool ClipRectangle(ref RectangleF itemBounds, RectangleF clipRect)
		{
			float x			= itemBounds.X;
			float y			= itemBounds.Y;
			float width		= itemBounds.Width;
			float height	= itemBounds.Height;

			// Rule 1: Item is outside the clip rect, exclude it.
			if (IsOutsideClip(clipRect, x, y, width, height)) 
			{
				return false;
			}

			// Rule 2: Item is inside the clip rect, include it.
			if (IsInsideClip(clipRect, x, y, width, height)) 
			{
				return true;
			}

			// Rule 3: Item must be clipped, modify it then include it.
			RectangleF iCrop = RectangleF.Intersect(clipRect, itemBounds);
			// An item that only touches the clip edge gives an empty overlap and is dropped.
			if (iCrop.Height <= 0 || iCrop.Width <= 0) return false; 
			itemBounds = iCrop;

			return true;
		}


		//----------------------------------------------------------------
		// Utility method to remove images if they land outside the
		// parent's page clipping region
		//----------------------------------------------------------------
		public static bool ClipImage(ref Image sourceImage, ref RectangleF imageBounds, RectangleF clipRect)
		{
			float x			= imageBounds.X;
			float y			= imageBounds.Y;
			float width		= imageBounds.Width;
			float height	= imageBounds.Height;

			// Rule 1: Item is outside the clip rect, exclude it.
			if (IsOutsideClip(clipRect, x, y, width, height)) 
			{
				return false;
			}

			// Rule 2: Item is inside the clip rect, include it.
			if (IsInsideClip(clipRect, x, y, width, height)) 
			{
				return true;
			}

			// Rule 3: Item must be clipped, modify it then include it.
			RectangleF iCrop = RectangleF.Intersect(clipRect, imageBounds);
			if (iCrop.Height <= 0 || iCrop.Width <= 0) return false; 
			try 
			{
				int clippedWidth = UnitConverter.ToPixels(iCrop.Width, UnitConverter.DefaultDpi);
				int clippedHeight = UnitConverter.ToDefaultPixels(iCrop.Height);
				// An overlap that rounds to under one pixel is dropped, since a bitmap needs a
				// non-zero size.
				if((0 == clippedWidth) || (0 == clippedHeight))
				{
					return false;
				}


				Bitmap bitmap	= new Bitmap(clippedWidth, clippedHeight, PixelFormat.Format32bppArgb);
				Graphics graphics	= Graphics.FromImage(bitmap);

				int l;
				// When the image starts left of or above the clip, the offset comes out negative,
				// so only the visible part lands in the bitmap.
				if (clipRect.X < imageBounds.X)
				{
					l = 0;
				} else {
					l = UnitConverter.ToDefaultPixels(imageBounds.X - clipRect.X);
				}
				int l2;
				if (clipRect.Y < imageBounds.Y)
				{
					l2 = 0;
				} else {
					l2 = UnitConverter.ToDefaultPixels(imageBounds.Y - clipRect.Y);
				}
				int w2	= UnitConverter.ToDefaultPixels(imageBounds.Width);
				int h2	= UnitConverter.ToDefaultPixels(imageBounds.Height);
				
				graphics.DrawImage(sourceImage, l, l2, w2, h2);
				graphics.Dispose();

				sourceImage	= bitmap;
				imageBounds	= iCrop;

				return true;
			} 
			catch (Exception e) 
			{
				throw new ApplicationException("An unexpected error occured while clipping a CanvasItem.", e);
			}
		}

		//----------------------------------------------------------------
		// Utility method that returns the text of a canvas item
		//----------------------------------------------------------------
		public static string GetCanvasItemText(CanvasItem canvasItem)
		{
			if (canvasItem is DrawText2)
			{
				DrawText2 dt	= canvasItem as DrawText2;
				return dt.Text;
			}

			if (canvasItem is DrawTextLink)
			{
				DrawTextLink dt	= canvasItem as DrawTextLink;
				return dt.Text;
			}

			if (canvasItem is TextOut)
			{
				TextOut dt = canvasItem	as TextOut;
				return dt.Text;
			}

			if (canvasItem is DrawText)
			{
				DrawText dt	= canvasItem as DrawText;
				return dt.Text;
			}

			return string.Empty;
		}
		/// <summary>
		/// Typographic format with no wrapping, so each measure covers a single line, cut at a
		/// character.
		/// </summary>
		public static StringFormat CreateGenericStringFormat()
		{
			StringFormat sf	= (StringFormat) StringFormat.GenericTypographic.Clone();
			sf.FormatFlags |= StringFormatFlags.NoWrap;
			sf.Trimming		= StringTrimming.Character;
			return sf;
		}

		/// <summary>
		/// Returns the size in DrawingUnits
		/// </summary>
		/// <param name="characterSpacing">Character Spacing in Inches</param>
		internal static SizeF MeasureStringWithSpacing(Graphics gRef, string text, Font font, SizeF size, StringFormat stringFormat, float characterSpacing, out int charactersFitted, out int linesFilled)
		{
			SizeF sizef = MeasureStringInInches(gRef, text, font, size, stringFormat, out charactersFitted, out linesFilled);
			if (characterSpacing != 0)
			{

				if (charactersFitted > 1)
				{
					sizef.Width += characterSpacing * (charactersFitted-1);
				}
				// now if the width is over, back up one character at a time and recalculate

				if (sizef.Width > size.Width)
				{
					// Leaves the last fitted character out, then keeps dropping one character at a
					// time until the spaced width fits or nothing is left.
					string allFittedText = text.Substring(0,charactersFitted-1);

					while (allFittedText.Length > 0)
					{

						sizef = MeasureStringInInches(gRef, allFittedText, font, size, stringFormat, out _, out _);
						if (allFittedText.Length > 1)
						{
							sizef.Width += characterSpacing * (allFittedText.Length-1);
						}

						if (sizef.Width <= size.Width)
						{
							break;
						}
						else
						{
							allFittedText = allFittedText.Substring(0,allFittedText.Length-1);
						}
					}
				
					charactersFitted = allFittedText.Length;
				}
			}
			
			return sizef;
		}

		/// <summary>
		/// Returns the lines of text that fit inside the clip, each cut to what fits its width, or
		/// null when none fit. When lines come back, controlRect is replaced by the clipped mask.
		/// </summary>
		internal static string[] SplitTextIntoLines(string text, Graphics referenceGraphics, StringFormat stringFormat, ref RectangleF controlRect, DrawState context, out float outLineHeightInches)
		{
			string[] finalTextLines	= text.Split('\n');
			
			// Adjust to a virtual offset in order to eliminate character clipping
			controlRect.Width += 0.5f / 36;
			controlRect.Height += 0.5f / 36;

			RectangleF drawMask = controlRect;
			if (context.IsClipped)
			{
				if (IsOutsideClip(context.ClipRect, controlRect.Left, controlRect.Top, controlRect.Width, controlRect.Height))
				{
					outLineHeightInches = 0.0f;
					return null;
				}

				if (!IsInsideClip(context.ClipRect, controlRect.Left, controlRect.Top, controlRect.Width, controlRect.Height)) 
				{
					drawMask.Intersect(context.ClipRect);
				}

			}

			// Use the font's native line spacing to compute the height of one line in inches.
			FontFamily fontFamily	= context.Font.FontFamily;
			int iFontLineSpacing	= fontFamily.GetLineSpacing (context.Font.Style);
			float fFontSize			= context.Font.SizeInPoints;
			// Line height in inches is (line spacing / em height) times the size in points / 72;
			// for example 2355/2048 at 12 pt gives about 0.192 in.
			float fLineHeightInches	= ((float) iFontLineSpacing / (float) fontFamily.GetEmHeight(context.Font.Style)) * (fFontSize / 72f);

			outLineHeightInches		= fLineHeightInches;
			
			// Now align vertically as part of the bulk calculation as well
			float yOffsetPixels		= 0;
			
			// Extra line spacing is counted only between lines, so there are n-1 gaps for n lines.
			float textHeight		= finalTextLines.Length * fLineHeightInches;
			if(finalTextLines.Length > 1)
			{
				textHeight			+= (finalTextLines.Length - 1) * context.LineSpacing;
			}

			switch (context.VerticalAlignment)
			{
				case VerticalTextAlignment.Middle:
					yOffsetPixels = (controlRect.Height - textHeight) / 2;
					break;

				case VerticalTextAlignment.Bottom:
					yOffsetPixels = controlRect.Height - textHeight;
					break;

				case VerticalTextAlignment.Top:
				default:
					break;
			}

			GraphicsUnit oldUnits				= referenceGraphics.PageUnit;
			// Measuring is done in inches to match controlRect; the old unit is put back after the
			// loop.
			referenceGraphics.PageUnit			= GraphicsUnit.Inch;			
			StringCollection displayCollection	= new StringCollection();

			// Figure out which lines we can fit, and update the cache with that information
			for (int i = 0, c = finalTextLines.Length; i < c; i++) 
			{
				SizeF fontSizef2				= MeasureStringWithSpacing(referenceGraphics, finalTextLines[i], context.Font, drawMask.Size, stringFormat, context.CharacterSpacing, out int charactersFitted, out int linesFilled);
				float textLeft				= controlRect.Left;
				float textTop				= (i*fLineHeightInches) + controlRect.Top + yOffsetPixels;

				if (i > 0)
				{
					textTop					+= i * context.LineSpacing;
				}

				RectangleF glypthBounds		= new RectangleF(textLeft, textTop, fontSizef2.Width, fontSizef2.Height);
				float tolerance				= glypthBounds.Height * 0.25f;

				// A line is kept when it sits inside the mask vertically, allowing a quarter of a
				// line's height to stick out at the top or bottom.
				if (drawMask.Top <= glypthBounds.Top + tolerance && glypthBounds.Bottom - drawMask.Bottom < tolerance)
				{
					if (charactersFitted < finalTextLines[i].Length)
					{
						displayCollection.Add(finalTextLines[i].Substring(0, charactersFitted));
					}
					else
					{
						displayCollection.Add(finalTextLines[i]);
					}
				}
			}

			referenceGraphics.PageUnit			= oldUnits;

			int newCount						= displayCollection.Count;

			// Returns the lines that were valid for display within the containing controlRect
			if (newCount > 0)
			{
				string[] results = new string[newCount];
				for (int i=0; i < newCount; i++)
				{
					results[i] = displayCollection[i];
				}
				controlRect = drawMask;
				return results;
			}

			return null;

		}

	}
}
