/*
 * Wraps a picture from the page layout as a LayoutElement that writes itself into a spreadsheet
 * sheet as an embedded image. The constructors reject a null image and keep an empty link when
 * none is given. Render passes the picture, a fixed image description and the cell span it
 * receives to the sheet's AddImage. RenderStyle only carries the merge flag and the outer border
 * over to the cell.
 */
using System;
using System.Drawing;
using Image = System.Drawing.Image;

using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Export.Xls;
using CanvasIteration;

namespace Layout
{
	/// <summary>
	/// Representation of an Image in the page layout.
	/// </summary>
	internal class ImageItem : LayoutElement
	{
		internal RectangleF ImageBounds;
		public ImageItem(RectangleF bounds, StyleContext styleContext, Image image)
			: this(bounds, styleContext, image, "")
		{
		}

		protected Image Picture = null;
		protected string HyperLink = "";

		public ImageItem(RectangleF bounds, StyleContext styleContext, Image image, string hyperLink)
			: base(bounds, styleContext)
		{
			if (image == null) throw new ArgumentNullException("image");

			// A null link leaves the field's empty default, so Render never hands AddImage a null
			// link.
			if (hyperLink != null)
				HyperLink = hyperLink;
			Picture = image;
		}

		public override void Render(DataDynamics.SpreadBuilder.DDSheet sheet, int xlStartRow, int xlStartCol, int xlEndRow, int xlEndCol, bool useCellMerging)
		{
			DataDynamics.SpreadBuilder.Imaging.ImageInfo pictureInfo = new DataDynamics.SpreadBuilder.Imaging.ImageInfo();
			pictureInfo.AutoFill = false;
			pictureInfo.AutoSize = true;
			pictureInfo.FillPattern = false;
			pictureInfo.LineStyle = DataDynamics.SpreadBuilder.Imaging.ImageLineStyle.Null;
			pictureInfo.MoveWithCells = true;
			pictureInfo.QuadrantIndex = DataDynamics.SpreadBuilder.Imaging.ObjectDirection.UpperLeftToLowerRight;

			// The start and end columns and rows come straight from the caller's span, narrowed to
			// short; each is paired with a fixed offset constant.
			sheet.AddImage(Picture, pictureInfo, System.Drawing.Color.Red, System.Drawing.Color.White, (short)xlStartCol, 0x0a, (short)xlStartRow, 0x05, (short)xlEndCol, 0x3f6, (short)xlEndRow, 0x3f2, HyperLink);
		}

		public override void RenderStyle(CellRenderer cell)
		{
			// Elements flagged hasBeenRendered (table cells outside Xls95 in PageSheetConverter)
			// set the cell's forceMerge flag.
			if (hasBeenRendered)
			{
				cell.forceMerge = true;
			}

			if (Border != null)
			{
				cell.OuterBorder = Border;
			}

		}

		public override bool HasContent
		{
			get
			{
				return false;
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
