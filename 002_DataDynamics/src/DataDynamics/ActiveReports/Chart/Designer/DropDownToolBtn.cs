/*
 * A toolbar button that shows a control in a DropDownHost popup just below itself. Subclasses
 * supply the control through createHostedControl. Component builds it on first use and keeps it
 * for later opens, unless NoCache is set; then Edit drops it after each popup, so the next Edit
 * builds a fresh one. DoPaint gives subclasses a hatched fill for the button face.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	internal abstract class DropDownToolBtn : ToolBarButton
	{
		protected Control m_comp = null;
		private bool m_noCache = false;
		public DropDownToolBtn()	{}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool NoCache
		{
			get { return m_noCache; }
			set { m_noCache = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Control Component
		{
			get 
			{
				if (!HasComponent)
					m_comp = createHostedControl(); 
				return m_comp;
			}
		}

		public bool HasComponent
		{
			get
			{
				return m_comp!=null;
			}
		}

		/// <summary>
		/// Does nothing, and creates no control, unless the button sits on a ToolBar that has a
		/// top-level control.
		/// </summary>
		public void Edit()
		{
			if (Parent==null || ((ToolBar)Parent).TopLevelControl==null)
				return;

			using (DropDownHost popup = new DropDownHost())
			{
				// The button bounds are in toolbar coordinates. Adding the height puts the popup's
				// corner at the button's bottom-left before the point is converted to screen
				// coordinates.
				Point pt = Rectangle.Location;
				pt.Y += Rectangle.Height;
				popup.Location = ((ToolBar)Parent).PointToScreen(pt);

				popup.HostControl(Component);
				popup.ShowHost(((ToolBar)Parent).TopLevelControl);
			}

			if (m_noCache)
				m_comp = null;
		}

		protected abstract Control createHostedControl();

		/// <summary>
		/// Shrinks the bounds by one pixel on each side before filling, so 24x22 becomes 22x20 at
		/// offset 1,1.
		/// </summary>
		protected void DoPaint(System.Drawing.Graphics g, Rectangle bounds)
		{
			using (Brush brush = new HatchBrush(HatchStyle.Percent50, 
			   SystemColors.ControlLight, Color.Transparent))
			{
				g.FillRectangle (brush,Rectangle.Inflate(bounds,-1,-1));
			}

		}
	}
}
