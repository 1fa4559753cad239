using System.Drawing;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Toolbar
{
	/// <summary>
	/// A separator is drawn as a line bewteen tools, with no other behavior.
	/// This separator line is the client side of the equation...that's
	/// where it belongs.
	/// </summary>
	public class Separator:Tool
	{
		#region Properties

		/// <summary>
		/// Internal operation to set size.  Because the .NET mechanism
		/// for assigning default values doesn't work, we have to
		/// initialize manually.
		/// </summary>
		[System.ComponentModel.Category("Layout")]
		internal Size InternalSize
		{
			get{return base.Size;}
			set{base.Size=value;}
		}

		/// <summary>
		/// Public version of size appears read-only, but the InternalSize
		/// property can be used to set size under controlled circumstances.
		/// </summary>
		[System.ComponentModel.Category("Layout")]
		public new Size Size
		{
			get{return base.Size;}
		}
		#endregion

		/// <summary>
		/// Fixed size of the separator.
		/// </summary>
		/// <returns>Size.</returns>
		public override Size CalcSize()
		{
			// The size is fixed at 3x20 whatever the toolbar holds. It is set here because the
			// public Size has no setter.
			base.Size=new Size(3,20);
			return base.Size;
		}

		/// <summary>
		/// Draw is simple.  It shows a line.
		/// </summary>
		/// <param name="theGraphics">Graphics object used to draw.</param>
		public override void Draw(Graphics theGraphics)
		{
			Pen penLine=new Pen(Color.Gray);
			Rectangle rcBounds=new Rectangle(Location,Size);
			// Moving in 1 pixel puts the line in the middle column of the 3-pixel width, at X =
			// Location.X + 1.
			rcBounds.Inflate(-1, 0);        
			// The line is vertical, running from the top of the bounds to the bottom at a single
			// X.
			theGraphics.DrawLine (
				penLine,
				rcBounds.Location,
				new Point(rcBounds.Location.X, rcBounds.Bottom));
			penLine.Dispose();
		}
	}
}
