/*
 * Routes mouse events to per-item handlers and supplies a right-click context menu for chart items
 * that can be custom-drawn. Each OnMouse method raises the matching event with the item as sender.
 * IMouseEnabled.NeedMouseHandling reports whether the item has anything to respond with.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Chart.Graphics;


namespace DataDynamics.ActiveReports.Chart
{
    /// <summary>
    /// Base class for most graphic objects in sharpGraph
    /// </summary>
	public abstract class MouseEnabledItem : DrawCustomizableItem, IMouseEnabled, IMouseHandler
	{
		#region constructors

		protected MouseEnabledItem()
		{}

		protected MouseEnabledItem(AntiAliasMode antiAliasMode) : base(antiAliasMode)
		{}

		#endregion

		#region Events

		public event GraphMouseEventHandler MouseMove;
		public event GraphMouseEventHandler MouseDown;
		public event GraphMouseEventHandler MouseEnter;
		public event GraphMouseEventHandler MouseHover;
		public event GraphMouseEventHandler MouseLeave;
		public event GraphMouseEventHandler MouseUp;
	    public event GraphMouseEventHandler MouseWheel;

		bool IMouseEnabled.NeedMouseHandling()
		{
			return NeedMouseHandling();
		}

		protected virtual bool NeedMouseHandling()
		{
			// True when any mouse handler or a context menu is set, or when ContextMenuBuilder
			// reports the item's context menu as customizable.
			return ContextMenu != null || MouseDown != null || MouseEnter != null
                || MouseHover != null || MouseLeave != null || MouseMove != null || MouseUp != null || MouseWheel != null
                || ContextMenuBuilder.IsContextCustomizable(this);
		}

		public virtual void OnMouseMove(GraphMouseEventArgs e)
		{
			if (MouseMove != null)
				MouseMove(this, e);
		}

		public virtual void OnMouseDown(GraphMouseEventArgs e)
		{
			// A subscribed MouseDown handler replaces the built-in behaviour, so the right-click
			// menu is shown only when no handler is attached.
			if (MouseDown != null)
				MouseDown(this, e);
			else if (e.Button == MouseButtons.Right)
			{
				ContextMenu cm = ContextMenu;
				// Without an assigned menu, one is built from the hosting SharpGraph. The menu
				// appears at the mouse coordinates relative to the event's control.
				if (cm == null && e.Control is SharpGraph)
					cm = GetContextMenuFrom((SharpGraph) e.Control);
				if (cm != null)
				{
					cm.Show(e.Control, new System.Drawing.Point(e.X, e.Y));
				}
			}
		}

		public virtual void OnMouseEnter(GraphMouseEventArgs e)
		{
			if (MouseEnter != null)
				MouseEnter(this, e);
		}

		public virtual void OnMouseHover(GraphMouseEventArgs e)
		{
			if (MouseHover != null)
				MouseHover(this, e);
		}

		public virtual void OnMouseLeave(GraphMouseEventArgs e)
		{
			if (MouseLeave != null)
				MouseLeave(this, e);
		}

		public virtual void OnMouseUp(GraphMouseEventArgs e)
		{
			if (MouseUp != null)
				MouseUp(this, e);
		}

        public virtual void OnMouseWheel(GraphMouseEventArgs e)
        {
            if (MouseWheel != null)
                MouseWheel(this, e);
        }

		#endregion

		#region Context menu

		private ContextMenu contextMenu = null;

		[RefreshProperties(RefreshProperties.All), DefaultValue( null )]
		public ContextMenu ContextMenu
		{
			get { return contextMenu;}
			// Assigning a menu does not mark the item dirty, unlike AntiAliasMode.
			set { contextMenu = value;}
		}

		private ContextMenu GetContextMenuFrom(SharpGraph control)
		{
			return ContextMenuBuilder.CreateContextMenu(control, this);
		}
		#endregion
	}
}
