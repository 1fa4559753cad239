using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Toolbar
{
	/// <summary>
	/// <see cref="PlaceHolder"/> is a subclass of Tool which allows you
	/// add a child <see cref="System.Windows.Forms.Control"/> to an ActiveReports.Preview.Main.
	/// </summary>
	public class PlaceHolder : Tool
	{
		#region private data

		/// <summary>
		/// Only the reference is dropped on dispose; the control itself is hidden and disposed by
		/// ToolsCollection.OnRemove when the tool leaves its collection.
		/// </summary>
		private System.Windows.Forms.Control	control;
		/// <summary>
		/// Created on demand the first time a control and a tip text meet, so a placeholder with no
		/// control never allocates a ToolTip.
		/// </summary>
		private ToolTip							toolTip;

		#endregion private data

		#region destruction

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( control != null )
				{
					control = null;
				}
				if ( toolTip != null )
				{
					// RemoveAll detaches the tip from the hosted control before the ToolTip is
					// disposed.
					toolTip.RemoveAll();
					toolTip.Dispose();
					toolTip = null;
				}
			}
			base.Dispose(disposing);
		}

		#endregion destruction

		#region public properties

		/// <summary>
		/// Gets or sets the control used as a tool.
		/// </summary>
		/// <value>A Control.</value>
		[Category("Behavior")]
		public System.Windows.Forms.Control Control
		{
			get { return control; }

			set
			{
				control = value;
				// if we're being assigned a control then take it over
				// so that we can control its size and usage etc.
				if ( control != null )
				{
					// Parenting the control to the toolbar makes it a real child window, so it
					// paints and takes input itself while Draw only keeps its bounds in step with
					// the tool.
					control.Parent = Owner;
				}
				// and return the tooltip if one has been specified and is
				// available.
				if ( control != null )
				{
					if ( toolTip == null )
						toolTip = new ToolTip();
					// The tip text comes from the ToolTip property; setting that property later
					// rewrites the tip on the same control.
					toolTip.SetToolTip( control, ToolTip );
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the tool is enable.
		/// </summary>
		/// <value>A boolean indicating whether the control is enabled.</value>
		[Category("Behavior")]
		[DefaultValue(true)]
		public override bool Enabled
		{
			get { return base.Enabled; }

			set
			{
				base.Enabled = value;

				// The hosted control follows the tool's enabled state, since the toolbar does not
				// draw it.
				if ( control != null ) control.Enabled = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets whether the tool is visible.
		/// </summary>
		/// <value>A boolean indicating whether the control is visible.</value>
		[Category("Behavior")]
		[DefaultValue(true)]
		public override bool Visible
		{
			get { return base.Visible; }

			set
			{
				base.Visible = value;

				// Visibility is passed on too, otherwise a hidden tool would leave its child
				// control showing on the toolbar.
				if ( control != null ) control.Visible = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the tool tip to be displayed for the ActiveReports.Preview.Main.
		/// </summary>
		/// <value>A String.</value>
		[DefaultValue(true)]
		[Category("Appearance")]
		public override string ToolTip
		{
			get { return base.ToolTip; }

			set
			{
				base.ToolTip = value;

				if ( control != null )
				{
					if ( toolTip == null )
						toolTip = new ToolTip();
					// A tip set before any control exists is only stored in the base; it is
					// applied when Control is assigned.
					toolTip.SetToolTip( control, base.ToolTip );
				}
			}
		}

		#endregion public properties

		#region public methods

		/// <summary>
		/// Returns the preferred size of the tool.
		/// </summary>
		/// <returns>The size of the tool.</returns>
		public override Size CalcSize()
		{
			// With no control the slot reserves 20 by 20 pixels; otherwise it takes whatever size
			// the control has, so resize the control to change the slot.
			if ( control == null )
				Size = new System.Drawing.Size(20,20);
			else
				Size = control.Size;
			return Size;
		}

		/// <summary>
		/// Moves the control to the location of the tool
		/// </summary>
		/// <param name="theGraphics">The graphics context in which the drawing will occur.</param>
		public override void Draw(Graphics theGraphics)
		{
			// Nothing is painted here; layout only sets Location and Size, and this keeps the
			// child control's bounds matched to them.
			if ( control != null )
			{
				// if the control has moved then we need to move it.
				if ( Location != control.Location || Size != control.Size )
				{
					// The bounds are pushed only when they differ, which avoids a resize and
					// repaint of the child control on every toolbar paint.
					Rectangle	r = new Rectangle( Location, Size );
					control.SetBounds( r.Left, r.Top, r.Width, r.Height );
				}
			}
		}

		#endregion public methods
	}
}


namespace DataDynamics.ActiveReports.Toolbar
{
	#region FlatToolButton class
	/// <summary>
	/// Single size push button.
	/// </summary>
	internal class FlatToolButton : Button
	{
		#region properties

		/// <summary>
		/// Pop up menu associated with this button.
		/// </summary>
		protected ToolPopupForm popupForm;

		public ToolPopupForm Popup 
		{ 
			get { return popupForm; } 
			set { popupForm = value; }
		}

		public bool Highlighted
		{
			get { return isHighlighted; }
			set { isHighlighted = value; }
		}

		/// <summary>
		/// Sets whether this tool should be highlighted or not
		/// </summary>
		protected bool isHighlighted = false;
		#endregion properties

		#region public functions

		/// <summary>
		/// Draws the graphical representation of the tool.
		/// </summary>
		/// <param name="g">A <see cref="Graphics"/> handle representing the destination of the drawing</param>
		public override void Draw(Graphics g)
		{
			Rectangle	rect = new Rectangle(Location, Size);

			// The frame is drawn while this button is the toolbar's active tool or is flagged as
			// highlighted, so a button with an open popup can stay lit.
			if ( ( this == Owner.ActiveTool ) || isHighlighted )
			{
				g.DrawLine(SystemPens.Highlight, rect.X, rect.Y, rect.Right, rect.Y);
				g.DrawLine(SystemPens.Highlight, rect.X, rect.Y, rect.X, rect.Bottom);
				// The right edge is drawn one pixel in, since Rectangle.Right lies just outside
				// the button.
				g.DrawLine(SystemPens.Highlight, rect.Right - 1, rect.Y, rect.Right - 1, rect.Bottom);
				SolidBrush fillBrush;
				// When pressed, the bottom edge is left open and the fill uses the background
				// colour, so the button looks sunk rather than raised.
				if (this.Pressed)
				{
					fillBrush = new SolidBrush(Owner.Background);
				}
				else
				{
					g.DrawLine(SystemPens.Highlight, rect.X, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
					fillBrush = new SolidBrush(Owner.Selected);
				}
				// The fill is shrunk by one pixel on each side so it leaves the highlight edges
				// visible.
				rect.Inflate(-1, -1);
				g.FillRectangle(fillBrush, rect);
				fillBrush.Dispose();
			}

			// This inset is added to any from the highlight branch, so text centring uses a
			// rectangle 2 or 3 pixels in from each edge.
			rect.Inflate(-2, -2);

			// Draw the Icon if one is available
			Point	pt = Location;
			pt.X += 1;
			pt.Y += 1;
			// An icon needs an image list on the owner, an ImageIndex other than -1, and an Icon
			// or TextAndIcon style.
			bool	hasIcon = Owner != null && Owner.Images != null && -1 != ImageIndex
				&& ( ButtonStyle.Icon == currentStyle || ButtonStyle.TextAndIcon == currentStyle );

			bool	hasText = Caption != null 
				&& ( ButtonStyle.Text == currentStyle || ButtonStyle.TextAndIcon == currentStyle );

			if ( hasIcon )
			{
				// The icon sits 3 pixels right of and below the button's top-left corner: 1 from
				// the start and 2 more here.
				pt.X += 2;
				pt.Y += 2;
				DrawIcon( g, pt );
			}
			if ( hasText )
			{
				if ( hasIcon )
					pt.X += Owner.Images.ImageSize.Width;
				// center the text verticaly.
				pt.Y = rect.Top + ( rect.Height - CaptionHeight ) / 2;

				SolidBrush		brush = new SolidBrush( Enabled ? Owner.ForeColor : SystemColors.GrayText );
				if ( Pressed )
				{
					// A pressed button moves its text down and right by one pixel, matching the
					// sunken look.
					pt.X += 1;
					pt.Y += 1;
				}
				StringFormat	format = new StringFormat();
				// With HotkeyPrefix.Show, an ampersand in the caption underlines the next letter
				// instead of being drawn.
				format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
				g.DrawString(Caption, Owner.Font, brush, pt, format );
				brush.Dispose();
			}
		}
		#endregion public functions
	}
	#endregion FlatToolButton class
}

namespace DataDynamics.ActiveReports.Toolbar
{
    #region ToolEnumerator class
    /// <summary>
    /// Enumerator implementation for <see cref="ToolsCollection"/>
    /// class.
    /// </summary>
    public class ToolEnumerator : System.Collections.IEnumerator
    {
        #region data

        private ToolsCollection _tools;
        /// <summary>
        /// The start is -1, so Current is only valid after the first successful MoveNext.
        /// </summary>
        private int index = -1;

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of <see cref="ToolEnumerator"/>.
        /// </summary>
        public ToolEnumerator()
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ToolEnumerator"/> from
        /// the <see cref="ToolsCollection"/>.
        /// </summary>
        /// <param name="tools">The reference to <see cref="ToolsCollection"/>.</param>
        public ToolEnumerator(ToolsCollection tools)
        {
            _tools = tools;
        }

        #endregion

        #region methods

        /// <summary>
        /// Indicates whether to move to the next tool.
        /// </summary>
        /// <returns>Boolean flag.</returns>
        public bool MoveNext()
        {
            // The count is read on every call, so items added while enumerating are still visited;
            // the parameterless constructor leaves _tools null and MoveNext then throws.
            if (index < _tools.Count - 1)
            {
                index++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Resets the collection of <see cref="Tool"/>.
        /// </summary>
        public void Reset()
        {
            index = -1;
        }

        object System.Collections.IEnumerator.Current
        {
            get
            {
                // Indexes straight into the collection with no version check, so removing an item
                // while enumerating shifts or skips tools instead of throwing.
                return _tools[index];
            }
        }

        /// <summary>
        /// The <see cref="Tool"/> object at the current position.
        /// </summary>
        public Tool Current
        {
            get
            {
                return _tools[index];
            }
        }

        #endregion
    }
    #endregion ToolEnumerator class
}

namespace DataDynamics.ActiveReports.Toolbar.InternalC
{
	/// <summary>
	/// Summary description for ToolsTypeEditor.
	/// </summary>
	public class ToolsTypeEditor : System.ComponentModel.Design.CollectionEditor
	{
		/// <summary>
		/// These are the types the designer's collection dialog lets you add; a new Tool subclass
		/// only appears there once it is listed here.
		/// </summary>
		private System.Type[] newItemTypes = new Type[] { typeof(Button), typeof(CheckButton), typeof(Separator), typeof(PlaceHolder), typeof(FlatToolButton)};
		/// <summary>
		/// Constructor.
		/// </summary>
		public ToolsTypeEditor() : base(typeof(ToolsCollection))
		{
		}
		/// <summary>
		///  Constructor.
		/// </summary>
		public ToolsTypeEditor(System.Type theType) : base(theType)
		{
		}
	
		protected override System.Type[] CreateNewItemTypes()
		{
			return newItemTypes;
		}

		protected override object CreateInstance( Type itemType )
		{
			return base.CreateInstance( itemType );
		}
		/// <summary>
		/// Gets the edit style possible for this context.
		/// </summary>
		/// <param name="context">The context of the edit.</param>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// A modal dialog is offered only when editing a property of a real instance; otherwise
			// the base editor decides the style.
			if ( context != null && context.Instance != null ) 
			{
				return UITypeEditorEditStyle.Modal;
			}
			return base.GetEditStyle (context);
		}
	}
}

namespace DataDynamics.ActiveReports.Toolbar
{
	#region ToolsCollection class
	/// <summary>
	/// Collection of <see cref="Tool"/> objects.
	/// </summary>
	[Editor(typeof(DataDynamics.ActiveReports.Toolbar.InternalC.ToolsTypeEditor), typeof(UITypeEditor))]
	public class ToolsCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Set by the owning toolbar through Parent; while it is null, inserted tools get a null
		/// Parent and changes trigger no relayout.
		/// </summary>
		private Toolbar _parent;
		#region constructors
		/// <summary>
		/// Initializes a new instance of <see cref="ToolsCollection"/> class.
		/// </summary>
		public ToolsCollection()
		{
		}
		#endregion constructors

		#region methods
		// this enables us to go through the tools with foreach
		/// <summary>
		/// Forward .NET 2.0 compatibility.
		/// </summary>
		public ToolEnumerator GetEnumerator()
		{
			// A typed enumerator lets foreach give Tool items without casting.
			return new ToolEnumerator( this );
		}

		/// <summary>
		/// Gets or sets a parent.
		/// </summary>
		/// <value>The reference to the <see cref="Toolbar"/>.</value>
		internal Toolbar Parent
		{
			set { _parent = value; }
		}
		/// <summary>
		/// Accesses a tool in the collection.
		/// </summary>
		/// <param name="index">The index within the collection to access.</param>
		/// <value>A <see cref="Tool"/>.</value>
		public Tool this[int index]
		{
			get { return (Tool)List[index]; }
		}
		/// <summary>
		/// Gets a tool based on its Id.
		/// </summary>
		/// <param name="id">The Id to search for.</param>
		/// <returns>A <see cref="Tool"/> or null.</returns>
		public Tool ToolById( int id )
		{
			// Returns the first tool whose Id matches, or null when none does.
			Tool	tool = null;
			foreach ( Tool theTool in List )
			{
				if ( id == theTool.Id )
				{
					tool = theTool;
					break;
				}
			}

			return tool;
		}
		/// <summary>
		/// Determines whether a tool is in the collection.
		/// </summary>
		/// <param name="value">The tool to search for.</param>
		/// <returns>true or false indicating whether the tool was found.</returns>
		public bool Contains(Tool value)
		{
			return List.Contains(value);
		}
		/// <summary>
		/// Returns the index of a tool in the collection. -1 is returned
		/// when the tool is not found.
		/// </summary>
		/// <param name="value">The <see cref="Tool"/> to locate.</param>
		/// <returns>The index of the tool.</returns>
		public int IndexOf(Tool value)
		{
			return List.IndexOf(value);
		}
		/// <summary>
		/// Copies the elements of the collection to an Tool array, starting 
		/// at a particular index.
		/// </summary>
		/// <param name="tools">The destination array.</param>
		/// <param name="index">The index to start from.</param>
		public void CopyTo(Tool[] tools, int index)
		{
			List.CopyTo(tools, index);
		}
		/// <summary>
		/// Adds a Tool to the collection.
		/// </summary>
		/// <param name="value">The tool add.</param>
		/// <returns>The position into which the new element was inserted.</returns>
		public int Add(Tool value)
		{
			return List.Add(value);
		}
		public void AddRange(Tool[] avalue)
		{
			foreach(Tool value in avalue)
			{
				List.Add(value);
			}
		}
		public void Insert(int index, Tool value)
		{
			List.Insert(index, value);
		}
		/// <summary>
		/// Removes a tool from the collection.
		/// </summary>
		/// <param name="value">The tool to remove.</param>
		public void Remove(Tool value)
		{
			List.Remove(value);
		}

		#endregion methods
		#region events
		protected override void OnRemove(Int32 index, Object value)
		{
			// Removing a placeholder disposes its hosted control, so a control must not be shared
			// or reused after its placeholder is removed.
			if ( value is PlaceHolder && ((PlaceHolder)value).Control != null )
			{
				( (PlaceHolder)value).Control.Visible = false;
				((PlaceHolder)value).Control.Dispose();
				((PlaceHolder)value).Control = null;
			}
		}
		protected override void OnClear()
		{
			// Clearing releases hosted controls the same way removing each tool does.
			for ( int i = 0; i < List.Count; i++ )
				OnRemove( i, List[i] );
		}
		protected override void OnInsert( int index, Object value )
		{
			Tool	tool = (Tool)value;
			foreach ( Tool t in List )
			{
				// Ids must be unique among tools so ToolById stays unambiguous; a Separator being
				// inserted is exempt, so any number of separators may share an Id.
				if ( tool.Id == t.Id && !(tool is Separator) )
					throw new ArgumentException("Duplicate Tool Id");
			}
			((Tool)value).Parent = _parent;
		}
		protected override void OnInsertComplete(int index, Object value)
		{
			if ( _parent != null )
			{
				// Any insert, remove or clear reflows and repaints the owning toolbar.
				_parent.PerformLayout();
				_parent.Invalidate();
			}
		}
		protected override void OnRemoveComplete( Int32 index, Object value )
		{
			if ( _parent != null )
			{
				_parent.PerformLayout();
				_parent.Invalidate();
			}
		}
		protected override void OnClearComplete( )
		{
			if ( _parent != null )
			{
				_parent.PerformLayout();
				_parent.Invalidate();
			}
		}
		#endregion events
	}

	#endregion ToolsCollection class
}

namespace DataDynamics.ActiveReports.Toolbar
{
	/// <summary>
	/// Overlay control to manage a drop down button.
	/// </summary>
	internal class ToolbarOverlay : System.Windows.Forms.Control
	{
		private Toolbar _toolbar;
		/// <summary>
		/// Constructor.
		/// </summary>
		public ToolbarOverlay( Toolbar toolbar )
		{
			this._toolbar = toolbar;
			// UserMouse means this control processes mouse input itself; a transparent back colour
			// lets the overlay cover the toolbar without hiding it.
			this.SetStyle(ControlStyles.UserMouse | ControlStyles.SupportsTransparentBackColor, true);
			// The handle is created now so Capture can be set as soon as PressTool is called.
			CreateControl();
		}

		/// <summary>
		/// Captures the pressed state.
		/// </summary>
		/// <param name="tool">The tool tat got the event.</param>
		internal void PressTool(Tool tool)
		{
			// Taking the capture routes all mouse moves and the release to this overlay, even
			// outside the toolbar.
			Capture = true;

			// The pressed tool becomes the active tool, so OnMouseMove and OnMouseUp track it.
			if (null == _toolbar.ActiveTool || tool != _toolbar.ActiveTool)
			{
				_toolbar.ActiveTool = tool;
			}

			if (_toolbar.ActiveTool != null)
			{
				_toolbar.ActiveTool.Pressed = true;

				Rectangle rect = Rectangle.Empty;
				rect.Location = _toolbar.ActiveTool.Location;
				rect.Size = _toolbar.ActiveTool.Size;

				_toolbar.Invalidate(rect);
			}
		}

		/// <summary>
		/// Handles the onmousemove event.
		/// </summary>
		/// <param name="e">A MouseEventArgs</param>
		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			// When capture is gone the overlay hides, but this move is still processed.
			if(!Capture)
				Hide();

			Point p = new Point(e.X, e.Y);
			p = this.PointToScreen(p);
			// Mouse points are in overlay coordinates; they go through screen coordinates because
			// tool bounds are in toolbar client coordinates.
			p = _toolbar.PointToClient(p);

			if (_toolbar.ActiveTool != null)
			{
				Rectangle rect = Rectangle.Empty;
				rect.Location = _toolbar.ActiveTool.Location;
				rect.Size = _toolbar.ActiveTool.Size;

				// Dragging off the tool releases the pressed look and dragging back on restores
				// it; only the tool's rectangle is repainted when the state changes.
				if (rect.Contains(p))
				{
					if (!_toolbar.ActiveTool.Pressed)
					{
						_toolbar.ActiveTool.Pressed = true;
					
						rect.Location = _toolbar.ActiveTool.Location;
						rect.Size = _toolbar.ActiveTool.Size;
						_toolbar.Invalidate(rect);
					}
					return;
				}
				else if (_toolbar.ActiveTool.Pressed)
				{
					_toolbar.ActiveTool.Pressed = false;

					rect.Location = _toolbar.ActiveTool.Location;
					rect.Size = _toolbar.ActiveTool.Size;
					_toolbar.Invalidate(rect);
				} 
			}
		}
		/// <summary>
		/// Handles the mouse up event.
		/// </summary>
		/// <param name="e">A MouseEventArgs.</param>
		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			Point pt = _toolbar.PointToClient(this.PointToScreen(new Point(e.X, e.Y)));

			// The hit test uses the point where the button is released, not where it was pressed.
			Tool tool = _toolbar.GetToolFromPoint(pt.X, pt.Y);

			if (_toolbar.ActiveTool != null)
				_toolbar.ActiveTool.Pressed = false;

			// A tool runs only when the release lands on the same tool that was pressed, which
			// allows cancelling by dragging away.
			if (_toolbar.ActiveTool != null && tool == _toolbar.ActiveTool)
			{
				if (tool is CheckButton)
				{
					// Only Checked and Unchecked toggle; any other CheckState is left unchanged.
					switch ( ( (CheckButton)tool ).CheckState )
					{
						case CheckState.Checked:
							// we're checked and should be unchecked.
							( (CheckButton)tool ).CheckState = CheckState.Unchecked;
							break;
						case CheckState.Unchecked:
							// we're unchecked and should be checked
							( (CheckButton)tool ).CheckState = CheckState.Checked;
							break;
					}
				}
				Rectangle rect = new Rectangle(_toolbar.ActiveTool.Location, _toolbar.ActiveTool.Size);
				// The active tool is cleared before DoTool, so a handler that redraws sees the
				// button in its normal state.
				_toolbar.ActiveTool = null;

				_toolbar.Invalidate(rect);

				_toolbar.DoTool(tool);
			} 
			else if ( null != tool )
			{
				// A release over a different tool only makes that tool active and does not run it.
				_toolbar.ActiveTool = tool;
				Rectangle rect = new Rectangle(tool.Location, tool.Size);
				_toolbar.Invalidate(rect);
			}
			else if (_toolbar.ActiveTool != null)
			{
				Rectangle rect = new Rectangle(_toolbar.ActiveTool.Location, _toolbar.ActiveTool.Size);

				_toolbar.ActiveTool = null;

				_toolbar.Invalidate(rect);
			}
			Capture = false;
			// The overlay always releases capture and hides after a release, so each press needs a
			// new PressTool.
			Hide();
		}

		/// <summary>
		/// Handles the KeyDown event.
		/// </summary>
		/// <param name="e">A KeyEventArgs.</param>
		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyData == Keys.Escape)
			{
				// Escape drops capture without running anything; ActiveTool and its pressed state
				// stay until the next mouse event.
				Capture = false;
				Hide();
			}
		}
	}
}

namespace DataDynamics.ActiveReports.Toolbar
{
	internal abstract class ToolPopupForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Methods must provide a way to show the popup form.
		/// </summary>
		public abstract void ShowPopup(System.Windows.Forms.Control parent, FlatToolButton tool, Rectangle toolButton, Point pt);
		#region constructor and destructor
		protected ToolPopupForm()
		{
			// don't want to show in taskbar
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			// A 74 by 74 default client area; subclasses size and place the form in ShowPopup.
			this.ClientSize = new System.Drawing.Size(74, 74);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "ToolBarPopup";
			// A borderless, top-most form that stays out of the taskbar and is placed by code, as
			// a popup should.
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.Text = "Popup";
			this.TopMost = true;
		}

		/// <summary>
		/// Clean up resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
		#endregion constructor and destructor
	}
}


namespace TextLineBreaking
{
	// this class contains definition of special characters which should not be used
	// for the beginning or the end of line in Japanese 

	internal class LineBreakRules
	{
		/// <summary>
		/// Returns false for closing brackets, punctuation, small kana, prolonged sound and
		/// iteration marks, in both full and half width; a break must not put these at a line
		/// start.
		/// </summary>
		internal static bool CanStartLine(char ch)
		{
			switch (ch)
			{
				case '!':
				case '"':
				case '%':
				case ')':
				case ',':
				case '.':
				case ':':
				case ';':
				case '?':
				case ']':
				case '}':
				case '¢':
				case '°':
				case '’':
				case '‰':
				case '′':
				case '″':
				case '℃':
				case '、':
				case '。':
				case '々':
				case '〉':
				case '》':
				case '」':
				case '』':
				case '】':
				case '〕':
				case 'ぁ':
				case 'ぃ':
				case 'ぅ':
				case 'ぇ':
				case 'ぉ':
				case 'っ':
				case 'ゃ':
				case 'ゅ':
				case 'ょ':
				case 'ゎ':
				case '゛':
				case '゜':
				case 'ゝ':
				case 'ゞ':
				case 'ァ':
				case 'ィ':
				case 'ゥ':
				case 'ェ':
				case 'ォ':
				case 'ッ':
				case 'ャ':
				case 'ュ':
				case 'ョ':
				case 'ヮ':
				case 'ヵ':
				case 'ヶ':
				case '・':
				case 'ー':
				case 'ヽ':
				case 'ヾ':
				case '！':
				case '％':
				case '）':
				case '，':
				case '．':
				case '：':
				case '；':
				case '？':
				case '］':
				case '｝':
				case '｡':
				case '｣':
				case '､':
				case '･':
				case 'ｧ':
				case 'ｨ':
				case 'ｩ':
				case 'ｪ':
				case 'ｫ':
				case 'ｬ':
				case 'ｭ':
				case 'ｮ':
				case 'ｯ':
				case 'ｰ':
				case 'ﾞ':
				case 'ﾟ':
				case '￠':
					return false;
			}
			return true;
		}

		/// <summary>
		/// Returns false for opening brackets and currency signs that come before a number, which
		/// must stay with the text that follows them.
		/// </summary>
		internal static bool CanEndLine(char ch)
		{
			switch(ch) 
			{
				// The straight double quote is in both lists, so it can neither start nor end a
				// line.
				case '"':
				case '$':
				case '(':
				case '[':
				case '\\':
				case '{':
				case '£':
				case '¥':
				case '‘':
				case '〈':
				case '《':
				case '「':
				case '『':
				case '【':
				case '〔':
				case '＄':
				case '（':
				case '［':
				case '｛':
				case '｢':
				case '￡':
				case '￥':
					return false;
			} 
			return true;
		}
	}
}

namespace DataDynamics.ActiveReports.Toolbar
{
	/// <summary>
	/// Summary description for AccessibleToolbar.
	/// </summary>
	public class ToolbarAccessible : System.Windows.Forms.Control.ControlAccessibleObject
	{
		public ToolbarAccessible( System.Windows.Forms.Control ownerControl ) : base( ownerControl )
		{
		}

		public override System.Windows.Forms.AccessibleRole Role
		{
			get
			{
				return AccessibleRole.ToolBar;
			}
		}

		public override string Name
		{
			get
			{
				// This name is fixed for screen readers and the setter ignores any value given.
				return "ActiveReport's Viewer Toolbar";
			}
			set
			{
			}
		}

		public override string Description
		{
			get
			{
				return "ActiveReport's Viewer Toolbar";
			}
		}

		public override int GetChildCount()
		{
			Toolbar toolbar = ( this.Owner as Toolbar );
			// Assumes the owner is a Toolbar; any other owner gives a null reference here.
			return toolbar.Tools.Count;
		}

		public override AccessibleObject GetChild( int index )
		{
			Toolbar toolbar = ( this.Owner as Toolbar );
			// A new wrapper is built on every call, so callers should not compare children by
			// reference.
			return new AccessibleToolbarButton( toolbar.Tools[ index ] );
		}

		public override AccessibleObject Parent
		{
			get
			{
				// Needs the toolbar to have a parent control when asked.
				return this.Owner.Parent.AccessibilityObject;
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				Rectangle rect = this.Owner.ClientRectangle;
				// Accessibility bounds are in screen coordinates, so the client rectangle is
				// converted.
				rect = this.Owner.RectangleToScreen( rect );
				return rect;
			}
		}
	}
}
namespace DataDynamics.ActiveReports.Toolbar
{
	public delegate void ToolClickEventHandler(object sender, DataDynamics.ActiveReports.Toolbar.ToolClickEventArgs e);
}
