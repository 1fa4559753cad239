/*
 * A toolbar button that hosts an alpha-level picker and draws its current alpha as a translucent
 * red square over a checkerboard. The value lives in _cachedAlphaLevel, so it exists before the
 * picker is created. Creating the picker seeds it from that cache, and the picker's Picked event
 * writes back through AlphaLevel.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	internal class AlphaLevelEditor : HostedToolBarButton, IItemPainter
	{
		/// <summary>
		/// 0xff is fully opaque.
		/// </summary>
		private byte _cachedAlphaLevel = 0xff;

		#region Private Methods

		protected override Control createHostedControl()	
		{
			AlphaLevelPicker ctl = new AlphaLevelPicker();
			ctl.AlphaLevel = this.AlphaLevel;
			ctl.Picked += new EventHandler(this.PickerCtl_Picked);
			return ctl;
		}

		void IItemPainter.Draw(System.Drawing.Graphics g, Rectangle bounds, bool enabled, bool pressed, bool hot) 
		{
			if (Parent == null) return;

			Rectangle r = bounds;
			r.Inflate(-3, -3);

			using(Brush brush = new HatchBrush(HatchStyle.LargeCheckerBoard, Color.White, Color.DarkGray))
			{
				g.FillRectangle(brush, r);
				g.DrawRectangle(SystemPens.ControlText, r);
			}

			using(Brush brush = new SolidBrush(Color.FromArgb(AlphaLevel, Color.Red)))
			{
				// Shrinking by a quarter per side halves the square, e.g. 20x20 becomes 10x10,
				// leaving checkerboard visible around the red.
				r.Inflate(-r.Width / 4, -r.Height / 4);
				g.FillRectangle(brush, r);
			}

			if (!enabled)
				FillHatchedBackground(g, bounds);
		}

		private void PickerCtl_Picked(object sender, EventArgs e)
		{
			AlphaLevelPicker ctl = sender as AlphaLevelPicker;
			if (ctl != null)
				AlphaLevel = ctl.AlphaLevel;
		}

		#endregion

		public byte AlphaLevel
		{
			get
			{
				return _cachedAlphaLevel;
			}
			set
			{
				_cachedAlphaLevel = value;
				AlphaLevelPicker ctl = this.hostedControl as AlphaLevelPicker;
				// Skips the assignment when the picker already holds the value, as it does when
				// the value came from Picked.
				if (ctl != null && ctl.AlphaLevel != value)
					ctl.AlphaLevel = value;
			}
		}
	}
}
