/*
 * An owner-drawn list box that shows an image to the left of each item's text. It switches to
 * several columns when the client width fits the widest entry more than once. Items that are
 * ImageItem instances pick their picture by ImageIndex from ImageList; other items are drawn as
 * text only. AutoMultiColumn recalculates the columns on resize and font change, and callers can
 * run it again after items change.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	internal class ImageListBox : ListBox
	{
		private const int MARGIN = 2;

		public ImageListBox() : base()
		{
			this.DrawMode = DrawMode.OwnerDrawFixed;
			this.SetStyle(ControlStyles.DoubleBuffer, true);
		}

		#region Properties

		public Size ImageSize
		{
			get { return imageSize; }
			// The four extra pixels leave the two-pixel MARGIN above and below the image.
			set { imageSize = value; ItemHeight = imageSize.Height+4; }
		}

		private Size imageSize = Size.Empty;

		[TypeConverter(typeof(System.ComponentModel.ReferenceConverter))]
		public IList ImageList
		{
			get { return imageList; }
			set { imageList = value; Invalidate(); }
		}

		private IList imageList = null;

		/// <summary>
		/// Yields null when the index is out of range, the item is not an ImageItem, no ImageList
		/// is set, or the ImageIndex falls outside the list.
		/// </summary>
		private Image GetItemImage(int index)
		{
			int imageIndex = -1;
			if (0 <= index && index<Items.Count && Items[index] is ImageItem)
				imageIndex = (Items[index] as ImageItem).ImageIndex;
			if (imageList!=null && 0<=imageIndex && imageIndex<imageList.Count)
				return imageList[imageIndex] as Image;
			return null;
		}
		#endregion

		#region Events

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();

			if (e.Index<0 || e.Index>=Items.Count)
				return;

			Rectangle imageBounds = Rectangle.Empty;
			Image image = GetItemImage(e.Index);
			if (image!=null)
			{
				imageBounds = new Rectangle(e.Bounds.Location, imageSize);
				imageBounds.Offset(MARGIN, MARGIN);
				e.Graphics.DrawImage(image, imageBounds);
			}

			// With no image, imageBounds stays empty, so the text starts 2 pixels in and is 4
			// pixels narrower. A 16-wide image moves it 18 pixels in and makes it 20 narrower.
			Rectangle textBounds = e.Bounds;
			textBounds.X += imageBounds.Width+MARGIN;
			textBounds.Width -= imageBounds.Width+MARGIN+MARGIN;

			StringFormat strFormat = new StringFormat(StringFormat.GenericDefault);
			strFormat.Alignment = StringAlignment.Near;
			strFormat.LineAlignment = StringAlignment.Center;
			strFormat.FormatFlags |= StringFormatFlags.NoWrap;
			e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, 
				SystemBrushes.WindowText, textBounds, strFormat);

			e.DrawFocusRectangle();
		}

		/// <summary>
		/// Always owner drawn with a fixed item height
		/// </summary>
		[Browsable(false)]
		public override DrawMode DrawMode
		{
			get { return base.DrawMode; }
			// Any assigned mode is replaced by OwnerDrawFixed, because OnDrawItem and ItemHeight
			// rely on fixed-height owner drawing.
			set { base.DrawMode = DrawMode.OwnerDrawFixed; }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			AutoMultiColumn();			
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged (e);
			AutoMultiColumn();
		}
		#endregion

		/// <summary>
		/// The column width is the widest text plus three margins and the image width. For example,
		/// text 60 wide and an image 16 wide give 82, so a 200-pixel client fits floor(200/82)=2
		/// columns, turns MultiColumn on and sets ColumnWidth to 200/2-1=99. When the client is
		/// narrower than one column, colCount is 0 and the divisor is clamped to 1.
		/// </summary>
		public void AutoMultiColumn()
		{
			int maxWidth = 0;
			try
			{
				using (System.Drawing.Graphics graphics = this.CreateGraphics())
				{
					foreach (object item in Items)
					{
						object text = item is ImageItem ? 
							(item as ImageItem).Text : item;
						maxWidth = Math.Max(maxWidth, (int)graphics.MeasureString(
							text.ToString(), this.Font).Width);
					}
				}
			}
			catch (Exception ex)
			{
				// A measuring failure is written to the console, and the layout goes on with the
				// widest width found so far.
				Console.WriteLine(ex.ToString());
			}
			int width = maxWidth+MARGIN+MARGIN+MARGIN+imageSize.Width;
			int colCount = (int)Math.Floor((double)ClientSize.Width/width);
			// MultiColumn is assigned only when its value would change.
			if (MultiColumn != (colCount>1))
				MultiColumn = colCount>1;
			width = ClientSize.Width/Math.Max(colCount, 1)-1;
			ColumnWidth = Math.Max(width, 0);
		}
	}
}
