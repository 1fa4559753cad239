/*
 * Shows a localized "no items" message inside an empty list box by letting the normal paint run
 * first and then drawing over it.
 */
namespace DataDynamics.ActiveReports.Chart.Designer
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Data;
	using System.Windows.Forms;
	
	using DataDynamics.ActiveReports.Chart.Globalization;


	internal class EmptyListBox : System.Windows.Forms.ListBox
	{
		#region ctor
		
		public EmptyListBox()
		{
			this.SetStyle(ControlStyles.DoubleBuffer,true);
		}

		#endregion

		#region WndProc

		protected override void WndProc(ref Message m)
		{
			// the control's own drawing surface (managed: user32's GetWindowDC is not there under Mono)
			System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(Handle);

			switch(m.Msg)
			{
				case 0x000F: // WM_PAINT
					base.WndProc(ref m);

					if (this.Items.Count == 0)
					{
						Rectangle rect = this.ClientRectangle;
						// The message area is inset by 5 pixels on each side, e.g. a 100x50 client
						// area becomes 90x40 at (5,5), so the control's border is left alone.
						rect.Inflate(-5,-5);
						using (Brush bknd = new SolidBrush(this.BackColor))
						{
							g.FillRectangle(bknd, rect);
						}
						
						StringFormat sf = new StringFormat();
						// Only horizontal alignment is set, so the text is centered across the
						// area but sits at its top.
						sf.Alignment = StringAlignment.Center;
						using (Brush text = new SolidBrush(ForeColor))
						{
							g.DrawString(ResourceLoader.GetString("ListBoxEx_NoItems"),this.Font,text,rect,sf);
						}
					}
					break;
				default:
					base.WndProc(ref m);
					break;
			}

			g.Dispose();
		}

		#endregion
	}
}
