/*
 * Lets a user drag a toolbox item off a toolbar. A left press marks the tool under the pointer,
 * and moving beyond the system drag distance starts a copy drag-and-drop of the ToolboxItem kept
 * in that tool's Tag. The tracker rectangle is the state the mouse handlers share: press sets it
 * and release clears it, so only a press made on this toolbar can start a drag. An accepted copy
 * hides the popup service given to the constructor. Painting adds a highlight-colored frame over
 * the base toolbar drawing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using DataDynamics.ActiveReports.Toolbar;

namespace DataDynamics.ActiveReports.Viewer
{
	internal class AnnotationsToolbar : DataDynamics.ActiveReports.Toolbar.Toolbar
	{
		#region Fields (Private)

		private DataDynamics.ActiveReports.Toolbar.Tool _popupTool;

		private AnnotationsToolboxService _annotationsPopup;

		/// <summary>
		/// Empty means no drag is armed; otherwise it holds a DragSize box centred on the press
		/// point.
		/// </summary>
		Rectangle rectTracker = Rectangle.Empty;

		#endregion

		#region Ctor

		public AnnotationsToolbar(AnnotationsToolboxService annotationsPopup)
		{
			_annotationsPopup = annotationsPopup;
		}

		#endregion

		#region Methods (Protected)

		/// <summary>
		/// A press on a tool starts tracking it: leaving a drag-sized box about the press drags
		/// the tool.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// ActiveTool is replaced on every press, even by null when no tool is hit, but only a
			// left press on a tool arms the tracker.
			ActiveTool = GetToolFromPoint(e.X, e.Y);
			if (ActiveTool == null || e.Button != MouseButtons.Left)
				return;
			ActiveTool.Pressed = true;
			Size drag = SystemInformation.DragSize;
			rectTracker = new Rectangle(e.X - drag.Width / 2, e.Y - drag.Height / 2, drag.Width, drag.Height);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if(e.Button == MouseButtons.Left)
			{
				// Example: with a 4x4 drag size and a press at (10,10) the box covers x and y 8
				// through 11, so the drag starts once the pointer reaches 12 or drops below 8 on
				// either axis.
				if ( rectTracker != Rectangle.Empty && !rectTracker.Contains( e.X, e.Y ) )
				{
					if(this.ActiveTool != null)
					{
						object tag;
						
						tag = this.ActiveTool.Tag;
						// A Tag that is not a ToolboxItem gives null, which is then passed on
						// unchanged.
						ToolboxItem tool = tag as ToolboxItem;

						if ( this._annotationsPopup != null )
							this._annotationsPopup.SelectedToolboxItem = tool;

						// DoDragDrop blocks until the drop finishes, so the lines after it run
						// only once the drag is over.
						DragDropEffects dde = this.DoDragDrop(tool, DragDropEffects.Copy);
						OnMouseUp(e); // the drag took the release
						if(dde == DragDropEffects.Copy)
						{
							if ( this._annotationsPopup != null )
								this._annotationsPopup.Visible = false;
						}
					}
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{			
			base.OnMouseUp(e);
			rectTracker = Rectangle.Empty;
			if (ActiveTool != null)
				ActiveTool.Pressed = false;
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint(e);

 			// The top edge starts 23 pixels in from the left; the other edges use Right-1 and
 			// Bottom-1 so they land on the last visible column and row.
 			e.Graphics.DrawLine(System.Drawing.SystemPens.Highlight,ClientRectangle.X+23, ClientRectangle.Y, ClientRectangle.Right, ClientRectangle.Y); 	 	
			e.Graphics.DrawLine(System.Drawing.SystemPens.Highlight,ClientRectangle.X,ClientRectangle.Y,ClientRectangle.X,ClientRectangle.Bottom-1);  	
 			e.Graphics.DrawLine(System.Drawing.SystemPens.Highlight,ClientRectangle.Right-1,ClientRectangle.Y,ClientRectangle.Right-1,ClientRectangle.Bottom-1);  
 			e.Graphics.DrawLine(System.Drawing.SystemPens.Highlight,ClientRectangle.X,ClientRectangle.Bottom-1,ClientRectangle.Right-1,ClientRectangle.Bottom-1);
		}	
		
		#endregion
		
		#region Disposal

		protected override void Dispose( bool disposing )
		{
			base.Dispose (disposing);
		}

		#endregion
	}
}
