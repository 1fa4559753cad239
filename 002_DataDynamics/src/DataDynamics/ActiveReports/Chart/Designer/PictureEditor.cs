/*
 * A toolbar button that holds an optional image and draws it as a thumbnail, or the text "pic"
 * when it has none. Its drop-down is a PicturePicker. The picker's Picked event copies the
 * picker's image back through the Picture setter, and setting Picture pushes the image into the
 * picker if one already exists.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Resources;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	using Image = System.Drawing.Image;
	/// <summary>
	/// The picture gadget manager
	/// </summary>
	class PictureEditor : HostedToolBarButton, IItemPainter
	{
        private Image _value = null;


        public Image Picture
        {
            get { return _value; }
            set 
            {
                _value = value;
                // If no picker exists yet, createHostedControl seeds it from Picture when it is
                // built.
                if (HasHostedControl)
                {
                    PicturePicker list = HostedControl as PicturePicker;
                    list.Picture = _value;
                }
            }
        }


		protected override Control createHostedControl()
		{
			PicturePicker list = new PicturePicker();
			list.Picture = this.Picture;

			list.Picked += new EventHandler(OnPicked);
			return list;
		}

		void IItemPainter.Draw(System.Drawing.Graphics g, Rectangle bounds, bool enabled, bool pressed, bool hot)
		{
			// Bail if we don't have a Parent
			if (Parent == null)
				return;

			// Draw the picture if there is one
			if (_value != null)
			{
				// Draw image
				Rectangle rcImg = Rectangle.Inflate(bounds, -2, -2);
				// The thumbnail is sized to the 2px-inset box and disposed after each paint;
				// _value itself is kept.
				using (Image thumbnail = _value.GetThumbnailImage(rcImg.Width, rcImg.Height, null, IntPtr.Zero))
					g.DrawImage(thumbnail, rcImg);
			}
			else
			{
				// Show the default text
				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Center;
				g.DrawString("pic", Parent.Font, SystemBrushes.ControlText, bounds, sf);
			}

			// Gray out when disabled
			if (!enabled)
			{
				// Drawn after the image or text so the hatch covers them when the button is
				// disabled.
				FillHatchedBackground(g, bounds);
			}
		}
		
		private void OnPicked(object sender, EventArgs e)
		{
			PicturePicker picker = sender as PicturePicker;
			if (picker != null)
				Picture = picker.Picture;
		}
	}
}
