/*
 * Paints a push-button face with a centered image and treats mouse capture as its pressed state. A
 * left press sets Capture and a left release clears it. Every press, release and focus change
 * invalidates the control, so OnPaint redraws a sunken frame while captured, a raised one
 * otherwise, and a focus rectangle while focused.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
namespace DataDynamics.ActiveReports.Design.Dialogs
{
	internal class PictureButton : UserControl
	{
		public PictureButton()
		{
			image = null; 

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | 
				ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true); 
		}

		private System.Drawing.Image image;  
		private System.ComponentModel.Container components = null;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	
		protected override void OnMouseDown(MouseEventArgs args)
		{
			if (args.Button == MouseButtons.Left)
				Capture = true;
			base.OnMouseDown(args);
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs args)
		{
			if (args.Button == MouseButtons.Left)
				Capture = false;
			base.OnMouseUp(args);
			Invalidate();
		}

		protected override void OnGotFocus (EventArgs e) 
		{
			base.OnGotFocus(e);
			Invalidate();
		}

		protected override void OnLostFocus (EventArgs e) 
		{
			base.OnLostFocus (e);
			Invalidate();
		}



		protected override void OnPaint(PaintEventArgs args)
		{
			// Any exception during painting is swallowed, so a failing draw leaves the face partly
			// painted instead of throwing out of the paint handler.
			try
			{
				Graphics g = args.Graphics;
				Rectangle r = Rectangle.Empty;
				r.Width = Width;
				r.Height = Height;
				if (Capture)
				
					ControlPaint.DrawBorder3D(g, r, Border3DStyle.SunkenInner, Border3DSide.All);
				
				else
					ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedOuter, Border3DSide.All);
				
				Rectangle Ri;
				if (PictureImage != null)
				{
					// The image is centered without scaling: a 16x16 image in a 32x24 button sits
					// at (8,4). An image larger than the button gets negative offsets and is
					// clipped on both sides.
					Ri = new Rectangle ((r.Width-image.Width)/2, (r.Height - image.Height)/2, image.Width, image.Height);
				
					g.DrawImageUnscaled (image, Ri);

				}
			
				if (Focused)
					ControlPaint.DrawFocusRectangle(g, Rectangle.Inflate(r, -2,-2));
				
			}
			catch (Exception)
			{
			}
		}

		public System.Drawing.Image PictureImage
		{
			get
			{
				return image;
			}
			// Setting the image does not invalidate, so the new picture appears only at the next
			// repaint.
			set
			{
				image = value;
			}
		}

	}
}
