/*
 * A transparent, opaque-styled overlay that holds mouse capture while a selection is dragged in
 * the designer. BeginDrag resets the last point and captures the mouse; each later move asks the
 * drag session to redraw feedback only when the screen cursor has moved. Releasing the button
 * drops the controls, while Escape or lost capture abandons the drag; each of these endings
 * destroys the handle, hides the overlay and raises MoveFinished.
 */
namespace DataDynamics.ActiveReports.Design
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;

	using Microsoft.Win32;

	internal class ObjectSizing : Control
	{
		internal event System.EventHandler MoveFinished;
		private Point m_point = Point.Empty;
        private Control m_designView;
        public SelectionDragSession DragTarget
        {
            set { m_dragObject = value; }
        }

        private SelectionDragSession m_dragObject;

        public ObjectSizing(Control designView, SelectionDragSession dragObject)
		{
			m_point = Point.Empty;
			m_dragObject = dragObject;
			m_designView = designView;
			SetStyle(ControlStyles.Opaque,true);
            BackColor = Color.Transparent;
			CreateControl();
		}

        public void BeginDrag()
        {
            m_point = Point.Empty;
            Capture = true;
            base.Show();
        }

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
            Point currentPoint = Cursor.Position;
			// Capture taken away by something else ends the drag without dropping anything.
			if (!Capture)
			{
				DestroyHandle();
				Hide();
				if (MoveFinished != null)
				{
					MoveFinished(this,EventArgs.Empty);
				}
				return;
			}
			// The first move only records the position, so feedback starts with the second move to
			// a different point.
			if (m_point == Point.Empty)
			{
				m_point = currentPoint;
			}
			else
			{
                if (m_point != currentPoint)
				{
					m_dragObject.UpdateDragFeedback();
				}
                m_point = currentPoint;
			}
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus (e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
        {
			Capture = false;
            Cursor.Current = Cursors.Default;

            Point p = Cursor.Position;
            // The target section stays null unless the drag's design view is itself a control on a
            // DesignSurface.
            DesignSurface surface = m_dragObject.DesignView.Parent as DesignSurface;
			SectionDesignControl sec = null;
			if ( surface != null )
			{
				foreach (Control c in surface.Controls)
				{
					if ( c != null && c.Equals(m_dragObject.DesignView) ) 
					{
						sec = c as SectionDesignControl;
						break;
					}
				}
			}
			// Coordinates are screen positions from Cursor.Position, not client ones.
			m_dragObject.DropControls(p.X, p.Y, sec, false);

			DestroyHandle();
			Hide();
			if (MoveFinished != null)
			{
				MoveFinished(this,EventArgs.Empty);
			}
		}

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if ( Keys.Escape == e.KeyData )
            {
                Capture = false;
                Cursor.Current = Cursors.Default;

                DestroyHandle();
                Hide();

                if ( MoveFinished != null )
                {
                    MoveFinished(this, EventArgs.Empty);
                }
            }
        }
	}
}
