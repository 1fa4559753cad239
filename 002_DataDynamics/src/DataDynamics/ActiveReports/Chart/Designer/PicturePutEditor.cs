/*
 * A toolbar button holding a PicturePutStyle that paints a small diagram of where a picture sits
 * in its frame. Its drop-down is a PicturePutPicker seeded with PutStyle; when the picker raises
 * Picked, OnPicked copies the picker's selectedStyle back, and the next Draw shows it.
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
	/// <summary>
	/// The PicturePutStyle gadget manager
	/// </summary>
	class PicturePutEditor : HostedToolBarButton, IItemPainter
	{
        /// <summary>
        /// Public field read by Draw, copied into a new picker, and overwritten by OnPicked.
        /// </summary>
        public PicturePutStyle PutStyle = PicturePutStyle.Top;


		protected override Control createHostedControl()
		{
			PicturePutPicker list = new PicturePutPicker();
			list.selectedStyle = this.PutStyle;

			list.Picked += new EventHandler(OnPicked);
			return list;
		}

		void IItemPainter.Draw(System.Drawing.Graphics g, Rectangle bounds, bool enabled, bool pressed, bool hot)
		{
			// Bail if we don't have a Parent
			if (Parent == null)
				return;

			// Inflate and offset for border drawing
			Rectangle rcImg = Rectangle.Inflate(bounds, -2, -2);
			rcImg.Offset(-1, 0);
			
			// Calc the rect we'll draw
			Rectangle rc = new Rectangle(rcImg.Left, rcImg.Top, rcImg.Width / 2, rcImg.Height / 2);
			int cx = rcImg.Width / 4;
			int cy = rcImg.Height / 4;

			switch (PutStyle)
			{
				case PicturePutStyle.Bottom:
					rc.Offset(cx, rcImg.Height - rc.Height);
					break;
				case PicturePutStyle.Top:
					rc.Offset(cx, 0);
					break;
				case PicturePutStyle.Left:
					rc.Offset(0, cy);
					break;
				case PicturePutStyle.Right:
					rc.Offset(rcImg.Width - rc.Width, cy);
					break;
				case PicturePutStyle.Centered:
					rc.Offset(cx, cy);
					break;
				case PicturePutStyle.Stretched:
					rc = rcImg;
					break;
			}

			// Draw it
			if (PicturePutStyle.Tiled == PutStyle)			// Tiled
			{
				g.FillRectangle(SystemBrushes.ControlLightLight, rcImg);
				g.DrawRectangle(SystemPens.ControlText, rcImg);
				rc.Location = rcImg.Location;
				g.DrawRectangle(SystemPens.ControlText, rc);
				rc.Offset(rc.Width, rc.Height);
				rc.Width = rcImg.Width - rc.Width;
				rc.Height = rcImg.Height - rc.Height;
				g.DrawRectangle(SystemPens.ControlText, rc);
			}
			else										// Stretched or otherwise positioned
			{
				g.FillRectangle(SystemBrushes.ControlLightLight, rcImg);
				g.DrawRectangle(SystemPens.ControlText, rc);
				g.DrawRectangle(SystemPens.ControlText, rcImg);
			}

			// Gray out when disabled
			if (!enabled)
			{
				FillHatchedBackground(g, bounds);
			}
		}
		
		/// <summary>
		/// Ignores senders that are not a PicturePutPicker.
		/// </summary>
		private void OnPicked(object sender, EventArgs e)
		{
			PicturePutPicker picker = sender as PicturePutPicker;
			if (picker != null)
				PutStyle = picker.selectedStyle;
		}
	}
}
