/*
 * A small custom-painted control that shows one scroll arrow and starts automatic scrolling when
 * pressed with the left mouse button. A press marks the button deactivated and passes its client
 * area to the AutoScroller built around it. The timer it owns is switched off whenever the button
 * becomes hidden or disabled. Direction and DeActivate repaint only on a real change, and
 * ScrollButtonPainter supplies both the drawing and the default size.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace DataDynamics.ActiveReports.Design.Toolbox
{
	/// <summary>
	/// Not selectable, so clicking it never takes focus away from the list. Painting is done in ScrollButtonPainter.
	/// </summary>
	[ToolboxItem(false)]
	internal class ScrollButton : Control
	{
		#region Variables
		/// <summary>
		/// Container that owns the timer; Dispose disposes both together.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Timer timer;
		ScrollDirection direction = ScrollDirection.Bottom;
		bool deactivated = false;
		AutoScroller autoScroller;
		ButtonClickEventHandler buttonClick; 
		#endregion

		/// <summary>
		/// Raised through OnButtonClick, which is internal, so only code in this assembly can fire
		/// it.
		/// </summary>
		public event ButtonClickEventHandler ButtonClick { add { buttonClick += value; } remove { buttonClick -= value; } }

		#region Constructor/Destructor
		public ScrollButton(ScrollDirection theDirection)
		{
			// Double buffering, all painting in WM_PAINT and user painting together avoid flicker
			// when the arrow is redrawn.
			SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint,true);
			SetStyle(ControlStyles.Selectable,false);
			InitializeComponent();
			autoScroller = new AutoScroller(this);
			direction = theDirection;
		}
		#endregion
		#region Other Methods
		internal void OnButtonClick()
		{
			if(buttonClick != null)
			{
				buttonClick(this,EventArgs.Empty);
			}
		}
		public ScrollDirection Direction
		{
			get
			{
				return direction;
			}
			set
			{
				if(direction != value)
				{
					direction = value;
					Invalidate();
				}
			}
		}
		public bool DeActivate
		{
			get
			{
				return deactivated;
			}
			set
			{
				if(deactivated!=value)
				{
					deactivated = value;
					Invalidate();
				}
			}
		}
		protected override void OnVisibleChanged(EventArgs e)
		{
			if(!Visible)
			{
				timer.Enabled = false;
			}
		}
		protected override void OnEnabledChanged(EventArgs e)
		{
			if(!Enabled)
			{
				timer.Enabled = false;
			}
		}
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		protected override Size DefaultSize
		{
			get 
			{
				return ScrollButtonPainter.ScrollButtonSize.ToSize();
			}
		}
		/// <summary>
		/// Exposes the owned timer to other classes in the assembly.
		/// </summary>
		internal Timer ComTimer
		{
			get
			{
				return timer;
			}
		}
		/// <summary>
		/// Only the left button reacts; presses with any other button are ignored.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			switch(e.Button)
			{
				case MouseButtons.Left:
					DeActivate = true;
					autoScroller.OnStartAuctomaticScroll(ClientRectangle);
					break;
			}
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			Rectangle rect = ClientRectangle;
			// The deactivated flag is passed on, so the painter can draw the pressed look.
			ScrollButtonPainter.DrawScrollButton(e.Graphics, rect, direction, deactivated);
		}
		void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			timer = new Timer(components);
		}
		#endregion
	}
}
