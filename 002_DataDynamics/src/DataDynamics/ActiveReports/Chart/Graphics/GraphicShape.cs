using System.Drawing;

namespace DataDynamics.ActiveReports.Chart.Graphics
{
	internal abstract class GraphicShape
	{
		// Abstract method for drawing the shape
		protected abstract void DrawInternal(GraphicsDevice device);

		internal int ItemIndex
		{
			get { return m_itemIndex; }
			set { m_itemIndex = value; }
		}

		internal IMouseHandler MouseHandler
		{
			get { return m_InteractionHandler; }
			set { m_InteractionHandler = value; }
		}

		// Function called to draw the shape
		internal virtual void Draw(GraphicsDevice d) 
		{ 
			if(MouseHandler != null) 
				d.RegisteredDrawStart();

			DrawInternal(d);

			//now after drawing, attach the mouse handler if it is available
			if(MouseHandler != null) 
				d.AttachInteractionHandlerToRegisteredDrawing(MouseHandler, ItemIndex);
		}

		private IMouseHandler m_InteractionHandler = null;
		/// <summary>
		/// -1 means no associated data point.
		/// </summary>
		private int m_itemIndex = -1;

		protected GraphicShape() { }
		internal GraphicShape(int itemIndex, IMouseHandler mouseHandler)
		{
			m_itemIndex = itemIndex;
			m_InteractionHandler = mouseHandler;
		}

		public virtual float GetVerticalPosition()
		{
			return 0;
		}
	}
}
