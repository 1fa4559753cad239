using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Design.Dialogs
{
	/// <summary>
	/// Container that draws a raised 3D frame around its edges.
	/// </summary>
	internal class BorderContainer : ContainerControl
	{
		public BorderContainer()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// ResizeRedraw repaints the frame at the new size. DoubleBuffer with
			// AllPaintingInWmPaint reduces flicker.
			SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | 
				ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true); 
		}

		private System.ComponentModel.Container components = null;

		

		protected override void OnPaint(PaintEventArgs args)
		{
			Graphics g = args.Graphics;

			Rectangle r = new Rectangle (0,0,Width, Height);
			// Only the frame is drawn here.
			ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedOuter, Border3DSide.All);
		}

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
	
	}
}
