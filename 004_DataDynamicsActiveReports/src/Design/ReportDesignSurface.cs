/*
 * Hosts the report designer: a container with a horizontal and a vertical ruler and a scrolling
 * canvas that holds one DesignSurface per report section, separated by painted section bands. Two
 * parallel lists, surfaces and sections (SectionInfo), are indexed the same way as
 * report.Sections, and nearly every method relies on that alignment. Mouse, keyboard, ruler and
 * drag-drop input becomes selection changes, control insertion, section and margin resizing, and
 * clipboard operations. Selection is held in one of three modes (report, section, controls); in
 * controls mode the per-surface selections are merged into one index space with the primary object
 * last. Edits go through property descriptors and composite undo entries on DesignUndo.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Design.Dialogs;

using System.Xml;
using System.IO;
using System.Text;
using System.Reflection;
using System.ComponentModel.Design;
using System.Globalization;
using Resources;
using Tooltips;

namespace DataDynamics.ActiveReports.Design
{
	using Localizer = global::Resources.Localizer;
	[ToolboxItem(false)]
	[System.Runtime.InteropServices.ComVisible( false )]
	internal partial class ReportDesignSurface : ContainerControl, ISelectionService
	{
		/// <summary>
		///  Size of the rulers
		/// </summary>
		private const int RulerSize = 22;

		/// <summary>
		///  Height of the section band
		/// </summary>
		private const int SectionBandHeight = 20;
		/// <summary>
		/// Pixel slack added to the canvas scroll width beyond the print width, and the smallest
		/// margin position OnMarginMoveCompleted accepts.
		/// </summary>
		private const int MarginSize = 16;

		/// <summary>
		/// Custom clipboard format name: CopySelection stores its XML stream under it, and CanPaste
		/// and PasteSelection look for it.
		/// </summary>
		private const string ClipboardFormat = "7841881E-DCB5-46ad-8C0A-D45A5D3DD167";

		private const int HitPadding = 3;

		/// <summary>
		/// Drag data format whose payload is an ArrayList of field name strings; dropping it
		/// creates one TextBox per entry.
		/// </summary>
		private const string FieldListFormat = "{5CED4213-77BB-42ec-8358-0482CEDDA50B}";

		/// <summary>
		/// Drag data format whose payload is a stream of UTF-16 characters naming a toolbox
		/// control, read by ReadToolboxItemName.
		/// </summary>
		private const string ToolboxItemFormat = "{5CC8D95A-E5F4-4882-996B-926DA0816C68}";

		private const string ToolboxItemName = ".NET Toolbox Item";


		/// <summary>
		/// Holds one band per section; AddSection, RemoveSection and ClearSections keep its bands
		/// in the same order as surfaces and sections.
		/// </summary>
		private BandRuler verticalRuler = null;
		/// <summary>
		/// Shows the print width as its section length; dragging the right margin starts from here
		/// or from the canvas.
		/// </summary>
		private BandRuler horizontalRuler = null;

		/// <summary>
		/// Scale factor pushed to both rulers; the Zoom setter rejects zero and negative values.
		/// </summary>
		private float zoom = 1f;

		/// <summary>
		/// Backing field for Units; it is also copied into every surface and switches the rulers'
		/// fine ticks.
		/// </summary>
		private bool useMetric = false;
		/// <summary>
		/// Toolbox choice awaiting placement: a control name string or a Type for a custom control;
		/// null means the pointer tool.
		/// </summary>
		private object pendingTool = null;
		public bool ShowDataSourceIcon = true;

		/// <summary>
		/// print width in inches
		/// </summary>
		private float printWidth = 8;
		/// <summary>
		/// Screen DPI captured once in the constructor and used by every inch-to-pixel conversion
		/// here; AddSection also copies it into DesignSurface's static DPI fields.
		/// </summary>
		private float dpiX;
		private float dpiY;
		/// <summary>
		/// One DesignSurface per section, in the same order as sections and report.Sections; an
		/// index into one list is used directly as an index into the others.
		/// </summary>
		private ArrayList surfaces = new ArrayList();
		/// <summary>
		/// A single shared instance: AddSection hands this same object to every surface, so a
		/// change made through one reaches all.
		/// </summary>
		internal GridSettings gridSettings = new GridSettings();

		/// <summary>
		/// When true, keyboard moves, grid snapping and mouse moves or sizes of controls are
		/// refused.
		/// </summary>
		internal bool selectionLocked = false;

		private KeyEventHandler keyDownHandler;
		private DesignCanvas canvas;
		private LayoutChangedHandler layoutChangedHandler;

		private EventHandler updateDefaultCursorHandler;
		private RichEditDesignTarget richEditor = null;

		/// <summary>
		/// Surface and object of the primary selection, set through
		/// ISelectionService.SetPrimarySelection; GetSelectedObjectWithSurface reports this object
		/// at the last merged index.
		/// </summary>
		private IDesignCanvas primarySurface = null;

		private IDesignObject primaryObject = null;
		private LockChangedHandler lockBrowserHandler;

		private CodeModelChangeHandler codeNavigateHandler;

		/// <summary>
		/// Cache flag for selectionState: cleared by InvalidateSelectionState and selection
		/// changes, set again when UpdateSelectionState recomputes.
		/// </summary>
		private bool selectionStateValid = false;

		/// <summary>
		/// Aggregated font, alignment, class name and colour facts about the current selection,
		/// read by the toolbar query methods.
		/// </summary>
		private SelectionState selectionState = new SelectionState();

		/// <summary>
		/// SectionInfo per section, parallel to surfaces: the height, collapsed flag, band name,
		/// cookie and data source flag used by layout, hit testing and painting.
		/// </summary>
		private ArrayList sections = new ArrayList();

		private EventHandler designerDoubleClickHandler;
		private EventHandler designerClickHandler;
		private ToolbarUpdateHandler updateToolbarsHandler;

		/// <summary>
		/// Font for section names in the bands; PaintSections uses its height to centre the text
		/// vertically in the 20-pixel band.
		/// </summary>
		private Font bandFont = new Font("Tahoma", 8);

		private SelectionChangedHandler selChangedHandler;

		internal DataDynamics.ActiveReports.ActiveReport report;

		private VsContextMenuHandler vsContextMenuHandler;

		/// <summary>
		/// When true, both context menus are handed to vsContextMenuHandler and the editing
		/// shortcuts in ProcessDesignKey are not handled here.
		/// </summary>
		public bool ShowCodeItems = false;

		private EventHandler codeDomDirtyHandler;

		private BeforeContextMenuHandler beforeContextMenuHandler;

		/// <summary>
		/// Index of the section whose bottom edge is being dragged; set by BeginSectionTracking and
		/// read by the tracker callbacks.
		/// </summary>
		private int trackedSection = 0;
		private SelectionMode selectionMode = SelectionMode.Report;
		/// <summary>
		/// Section highlighted in Section mode, or -1 for none.
		/// </summary>
		private int selectedSection = -1;
		/// <summary>
		/// Section last clicked, right-clicked or dropped on; paste and AddControlByName use it as
		/// their target, and -1 means none.
		/// </summary>
		private int activeSection = -1;
		private int pasteSection = -1;

		/// <summary>
		/// Must be assigned before any edit: keyboard moves, paste, delete and control insertion
		/// all call into it without a null check.
		/// </summary>
		public UndoManager DesignUndo;

		/// <summary>
		/// true means drag in progress
		/// </summary>
		private bool dragInProgress = false;
		/// <summary>
		/// Last screen point where the dashed drag frame was drawn; the frame is drawn reversibly,
		/// so drawing again at this point erases it before it moves.
		/// </summary>
		private Point dragPoint = new Point();
		private bool dragToolboxItem = false;
		private bool dragDataField = false;
		private bool dragCustomControl = false;
		/// <summary>
		/// Drag frame size in inches: empty for a toolbox item, 1 x 1 for a custom control, 1 x
		/// 0.25 for data fields.
		/// </summary>
		private SizeF dragSize = new SizeF();
		/// <summary>
		/// Only compared against PageBreak in DrawDragFrame; OnSurfaceDragEnter resets it to null.
		/// </summary>
		private Type dragType = null;

		private EventHandler notifyFocusHandler;

		private VsAddRfHandler vsAddRefHandler;
		private EventHandler resetToolboxHandler;
		private ComponentChangedEventHandler componentChangedHandler;

		/// <summary>
		/// Reads the screen DPI from a temporary Graphics, builds both rulers and the canvas,
		/// routes the canvas input events into this control's base event handlers, then loads grid
		/// and unit settings from the registry.
		/// </summary>
		public ReportDesignSurface()
		{
			BackColor = System.Drawing.SystemColors.AppWorkspace;

			// Only the two DPI values are kept; the Graphics is disposed right after.
			Graphics g = CreateGraphics();
			dpiX = g.DpiX;
			dpiY = g.DpiY;
			g.Dispose();

			//
			// ruler parts
			//

			verticalRuler = new BandRuler();
			verticalRuler.Location = new Point(0, 0);
			verticalRuler.Orientation = BandRuler.RulerOrientation.Vertical;
			verticalRuler.ShowFineTicks = this.useMetric;

			Controls.Add(verticalRuler);
			verticalRuler.SizeBand += new BandRuler.BandSizeHandler(this.OnRulerSizeBand);
			verticalRuler.SelectBand += new BandRuler.BandSelectHandler(this.OnVerticalRulerSelect);

			horizontalRuler = new BandRuler();
			horizontalRuler.Location = new Point(0, 0);
			horizontalRuler.Orientation = BandRuler.RulerOrientation.Horizontal;
			horizontalRuler.ShowFineTicks = this.useMetric;
			// The ruler starts at the 8-inch default printWidth; UpdateRulers later replaces it
			// with the report's print width.
			horizontalRuler.SetSectionInches(printWidth);

			horizontalRuler.SizeBand += new BandRuler.BandSizeHandler(this.OnRulerSizeBand);
			horizontalRuler.SelectBand += new BandRuler.BandSelectHandler(this.OnHorizontalRulerSelect);
			horizontalRuler.BorderClick += new System.EventHandler(this.OnRulerBorderClick);
			Controls.Add(horizontalRuler);

			//
			// child canvas
			//
			canvas = new DesignCanvas(this);
			// Canvas input is re-raised on this control, so subscribers to this control's key and
			// mouse events also see canvas input.
			canvas.KeyDown += new KeyEventHandler(OnCanvasKeyDown);
			canvas.KeyPress += new KeyPressEventHandler(OnCanvasKeyPress);
			canvas.KeyUp += new KeyEventHandler(OnCanvasKeyUp);
			canvas.MouseDown += new MouseEventHandler(OnCanvasMouseDown);
			canvas.MouseEnter += new EventHandler(OnCanvasMouseEnter);
			canvas.MouseHover += new EventHandler(OnCanvasMouseHover);
			canvas.MouseLeave += new EventHandler(OnCanvasMouseLeave);
			canvas.MouseMove += new MouseEventHandler(OnCanvasMouseMove);
			canvas.MouseUp += new MouseEventHandler(OnCanvasMouseUp);
			canvas.MouseWheel += new MouseEventHandler(OnCanvasMouseWheel);
			canvas.Validating += new CancelEventHandler(OnCanvasValidating);

			Controls.Add(canvas);

			// A registry failure resets only the grid values; Units is then left at its default,
			// US, because its assignment is the last statement in the try block.
			try
			{
				gridSettings.snapToGrid = RegistryStorage.RegistrySettings.GetBool("DrawGrid", true);
				gridSettings.gridWidth = RegistryStorage.RegistrySettings.GetInt("GridX", 16);
				gridSettings.gridHeight = RegistryStorage.RegistrySettings.GetInt("GridY", 16);
				gridSettings.showGrid = RegistryStorage.RegistrySettings.GetBool("SnapGrid", true);
				// Running the Units setter here loops over surfaces, which is still empty, so only
				// the rulers change.
				Units = (MeasurementUnits)RegistryStorage.RegistrySettings.GetInt("RulerUnits", 0);
			}
			catch (Exception)
			{
				gridSettings.snapToGrid = true;
				gridSettings.gridWidth = 16;
				gridSettings.gridHeight = 16;
				gridSettings.showGrid = true;
			}
		}


		/// <summary>
		/// Setting a tool sets isLocked on every existing surface while any tool is pending, and
		/// lineMode only when the tool is the string "Line"; setting null clears both on all
		/// surfaces.
		/// </summary>
		public object PendingTool
		{
			get
			{
				return pendingTool;
			}
			set
			{
				if (value is Type)
				{
					pendingTool = (Type)value;
				}
				else
				{
					// A value that is not a Type must be a string or the cast throws; the string
					// is copied into a new instance.
					pendingTool = (value == null) ? null :
						new string(((string)value).ToCharArray());
				}

				bool bTool = (value != null);
				bool bLine = (bTool && pendingTool is string &&
					((string)pendingTool) == "Line");

				// Only surfaces that exist at this moment are updated; AddSection does not copy
				// isLocked or lineMode into a new surface.
				if (surfaces != null)
				{
					for (int i = 0; i < surfaces.Count; i++)
					{
						((DesignSurface)surfaces[i]).isLocked = bTool;
						((DesignSurface)surfaces[i]).lineMode = bLine;
					}
				}
			}
		}

		/// <summary>
		/// Resets the canvas, both parallel lists and the ruler bands together so their indexes
		/// stay aligned for the next AddSection calls.
		/// </summary>
		internal void ClearSections()
		{
			canvas.ClearControls();
			surfaces = new ArrayList();
			sections = new ArrayList();
			verticalRuler.ClearBands();
		}

		/// <summary>
		/// Allow switching between Inches and Centimeters
		/// </summary>
		public MeasurementUnits Units
		{
			get
			{
				return (useMetric == false) ? MeasurementUnits.US : MeasurementUnits.Metric;
			}
			set
			{
				this.useMetric = (value == MeasurementUnits.Metric) ? true : false;
				for (int q = 0; q < surfaces.Count; q++)
				{
					((DesignSurface)surfaces[q]).useMetricUnits = useMetric;
				}

				if (verticalRuler != null)
					verticalRuler.ShowFineTicks = useMetric;
				if (horizontalRuler != null)
					horizontalRuler.ShowFineTicks = useMetric;
			}
		}

		/// <summary>
		/// Only the rulers are rescaled and repainted; the surfaces are not touched by this setter.
		/// </summary>
		public float Zoom
		{
			get
			{
				return zoom;
			}
			set
			{
				if (value <= 0.0)
				{
					throw new System.ArgumentException("Invalid zoom value.");
				}

				zoom = value;
				horizontalRuler.Scale = zoom;
				verticalRuler.Scale = zoom;
				RefreshRulers();
			}
		}

		public void RefreshRulers()
		{
			// refresh the surfaces.
			horizontalRuler.Refresh();
			verticalRuler.Refresh();
		}

		public void RefreshCanvas()
		{
			canvas.Refresh();
		}

		/// <summary>
		/// Invalidate the surface
		/// </summary>
		/// <param name="sectionIndex"></param>
		internal void InvalidateSection(int sectionIndex)
		{
			((DesignSurface)surfaces[sectionIndex]).Invalidate();
		}

		/// <summary>
		/// Adds the object to the section's surface and repaints its area; the index must be valid
		/// or the list indexer throws.
		/// </summary>
		public void ResetSectionObject(int sectionIndex, IDesignObject desObject)
		{
			DesignSurface c = (DesignSurface)surfaces[sectionIndex];
			c.AddObject(desObject);
			c.InvalidateObject(desObject);
		}

		/// <summary>
		/// Invalidates the object's area while it is still on the surface and its bounds are known,
		/// then removes it.
		/// </summary>
		public void RefreshSectionObject(int sectionIndex, IDesignObject desObject)
		{
			DesignSurface c = (DesignSurface)surfaces[sectionIndex];
			c.InvalidateObject(desObject);
			c.RemoveObject(desObject);
		}

		/// <summary>
		/// Reassigns each TextBox, Label and CheckBox ClassName to its own value so the property
		/// setter runs again; other control types are skipped.
		/// </summary>
		public void RefreshControlClassNames()
		{
			SectionCollection col = report.Sections;
			for (int i = 0, ic = col.Count; i < ic; i++)
			{
				for (int n = 0, nc = col[i].Controls.Count; n < nc; n++)
				{
					ARControl c = col[i].Controls[n];
					if (c is TextBox)
					{
						TextBox tb = (TextBox)c;
						tb.ClassName = tb.ClassName;
					}
					else if (c is Label)
					{
						Label lb = (Label)c;
						lb.ClassName = lb.ClassName;
					}
					else if (c is CheckBox)
					{
						CheckBox cb = (CheckBox)c;
						cb.ClassName = cb.ClassName;
					}
				}
			}
		}

		/// <summary>
		/// Returns null for an index past the end; negative indexes are not checked.
		/// </summary>
		public IDesignObject[] GetSectionObjects(int sectionIndex)
		{
			if (sectionIndex >= surfaces.Count)
				return null;
			return ((DesignSurface)surfaces[sectionIndex]).GetObjects();
		}

		#region child canvas UI events
		/// <summary>
		/// Calls base.OnKeyDown directly, not the override, so canvas keys reach KeyDown
		/// subscribers without going through ProcessDesignKey a second time.
		/// </summary>
		private void OnCanvasKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			base.OnKeyDown(e);
		}

		private void OnCanvasKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
		}

		private void OnCanvasKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			base.OnKeyUp(e);
		}

		/// <summary>
		/// Mouse handlers do the same; OnMouseMove is overridden empty below, but calling
		/// base.OnMouseMove here still raises MouseMove for canvas moves.
		/// </summary>
		private void OnCanvasMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseDown(e);
		}

		private void OnCanvasMouseEnter(object sender, System.EventArgs e)
		{
			base.OnMouseEnter(e);
		}

		private void OnCanvasMouseHover(object sender, System.EventArgs e)
		{
			base.OnMouseHover(e);
		}

		private void OnCanvasMouseLeave(object sender, System.EventArgs e)
		{
			base.OnMouseLeave(e);
		}

		private void OnCanvasMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseMove(e);
		}

		private void OnCanvasMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp(e);
		}

		private void OnCanvasMouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseWheel(e);
		}

		private void OnCanvasValidating(object sender, CancelEventArgs e)
		{
			base.OnValidating(e);
		}
		#endregion


		/// <summary>
		/// Keys pressed on this control itself are handled as design commands first, then passed to
		/// DesignWinKeyDown subscribers and the base KeyDown event.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			ProcessDesignKey(e.KeyData);
			if (keyDownHandler != null)
				keyDownHandler((object)this, e);
			base.OnKeyDown(e);
		}

		internal event System.Windows.Forms.KeyEventHandler DesignWinKeyDown
		{
			add
			{
				keyDownHandler += value;
			}
			remove
			{
				keyDownHandler -= value;
			}
		}

		/// <summary>
		/// Dispatch order: Tab and Shift+Tab cycle the selection, Apps and Shift+F10 open a context
		/// menu, then the editing shortcuts (skipped when ShowCodeItems is set), and finally the
		/// arrow keys with any Shift or Control combination move or resize.
		/// </summary>
		public void ProcessDesignKey(System.Windows.Forms.Keys keyData)
		{
			if (keyData == System.Windows.Forms.Keys.Tab
				|| keyData == (System.Windows.Forms.Keys.Shift
				| System.Windows.Forms.Keys.Tab))
			{
				// Shift picks the direction: Shift+Tab steps backwards.
				CycleSelection((((int)keyData & (int)System.Windows.Forms.Keys.Shift) != 0) ?
					true : false);
				return;
			}

			if (keyData == System.Windows.Forms.Keys.Apps || keyData == (System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F10))
			{
				ShowContextMenuForKey();
				return;
			}

			if (!ShowCodeItems)
			{
				switch (keyData)
				{
					case Keys.Delete:
						DeleteSelection();
						break;
					case Keys.Control | Keys.Z:
						// Each shortcut also checks the live modifier state, so a key code that
						// has Control in keyData while Control is not actually held is ignored.
						if (((int)Control.ModifierKeys & (int)Keys.Control) != 0)
							DesignUndo.Undo();
						break;
					case Keys.Control | Keys.Y:
					case Keys.Control | Keys.Shift | Keys.Z:
						if (((int)Control.ModifierKeys & (int)Keys.Control) != 0)
							DesignUndo.Redo();
						break;
					case Keys.Control | Keys.B:
						if (((int)Control.ModifierKeys & (int)Keys.Control) != 0)
							ToggleBold();
						break;
					case Keys.Control | Keys.I:
						if (((int)Control.ModifierKeys & (int)Keys.Control) != 0)
							ToggleItalic();
						break;
					case Keys.Control | Keys.U:
						if (((int)Control.ModifierKeys & (int)Keys.Control) != 0)
							ToggleUnderline();
						break;
					// Ctrl+L, Ctrl+R and Ctrl+E pass alignment codes 0, 1 and 2, which
					// SetAlignment turns into Left, Right and Center.
					case Keys.Control | Keys.L:
						if (((int)Control.ModifierKeys & (int)Keys.Control) != 0)
							SetAlignment(0);
						break;
					case Keys.Control | Keys.E:
						if (((int)Control.ModifierKeys & (int)Keys.Control) != 0)
							SetAlignment(2);
						break;
					case Keys.Control | Keys.R:
						if (((int)Control.ModifierKeys & (int)Keys.Control) != 0)
							SetAlignment(1);
						break;
					case Keys.Control | Keys.C:
						if (((int)Control.ModifierKeys & (int)Keys.Control) != 0)
							CopySelection();
						break;
					case Keys.Control | Keys.V:
						if (((int)Control.ModifierKeys & (int)Keys.Control) != 0)
							PasteSelection();
						break;
					case Keys.Control | Keys.X:
						if (((int)Control.ModifierKeys & (int)Keys.Control) != 0)
							CutSelection();
						break;

				}
			}

			// Shift and Control are masked off so Shift+arrow and Ctrl+arrow also reach
			// MoveSelectionByKey, which reads the modifiers from keyData itself.
			switch (keyData & ~(Keys.Shift | Keys.Control))
			{
				case Keys.Down: case Keys.Up:
				case Keys.Left: case Keys.Right:
					MoveSelectionByKey(keyData);
					return;
			}
		}
		/// <summary>
		/// Marks arrows, Tab and the two context menu keys as input keys so this control receives
		/// them instead of focus navigation.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			return IsDesignKey(keyData);
		}
		internal bool IsDesignKey(Keys keyData)
		{
			switch (keyData & ~(Keys.Shift | Keys.Control))
			{
				case Keys.Down:
				case Keys.Up:
				case Keys.Left:
				case Keys.Right:
					return true;
			}

			if (keyData == Keys.Tab || keyData == (Keys.Shift | Keys.Tab) ||
				keyData == Keys.Apps || keyData == (Keys.Shift | Keys.F10))
				return true;

			return false;
		}
		/// <summary>
		/// Arrows and Tab are handled here and reported as processed so dialog navigation never
		/// acts on them; Apps and Shift+F10 are excluded and fall through to base processing.
		/// </summary>
		protected override bool ProcessDialogKey(System.Windows.Forms.Keys keyData)
		{
			if (IsDesignKey(keyData) && keyData != System.Windows.Forms.Keys.Apps && keyData != (System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F10))
			{
				ProcessDesignKey(keyData);
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}
		/// <summary>
		/// Steps are in inches: an arrow moves or resizes by 1/16 inch, and with Control by a
		/// quarter of that. With Shift the size changes instead of the location. Each change goes
		/// through the property's descriptor, and the whole batch is wrapped in one composite undo
		/// with the property browser locked.
		/// </summary>
		private void MoveSelectionByKey(System.Windows.Forms.Keys keyData)
		{
			if (selectionLocked)
				return;

			// no keyboard operation in report or section
			// mode
			if (selectionMode == SelectionMode.Report || selectionMode == SelectionMode.Section)
				return;

			// Example: Ctrl+Left gives dX = -(1/16) / 4 = -0.015625 inch; Shift+Down adds 0.0625
			// inch to the height.
			float dX = 0f, dY = 0f;

			switch (keyData & ~(System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control))
			{
				case System.Windows.Forms.Keys.Up:
					dY = -(1f / 16f);
					break;
				case System.Windows.Forms.Keys.Down:
					dY = (1f / 16f);
					break;
				case System.Windows.Forms.Keys.Left:
					dX = -(1f / 16f);
					break;
				case System.Windows.Forms.Keys.Right:
					dX = (1f / 16f);
					break;
			}

			// Control key is pressed
			if (((int)keyData & (int)System.Windows.Forms.Keys.Control) != 0)
			{
				// fine resize / move
				dY /= 4.0f;
				dX /= 4.0f;
			}



			// find out if resize is in order and control's section index
			this.RaiseBrowserLock(true);

			// The first surface holding any selection supplies the count and name for the undo
			// label; selected controls on other surfaces are still moved by the loop below.
			SelectionManager selection = null;

			// gather selection count
			if (selectionMode != SelectionMode.Report && selectionMode != SelectionMode.Section)
			{
				// get the first group surface selection
				for (int i = 0; i < surfaces.Count; i++)
				{
					DesignSurface surface = (DesignSurface)surfaces[i];
					if (surface.selectionState.Count > 0)
					{
						selection = surface.selectionState;
						break;
					}
				}
			}

			this.BeginMoveUndo(selection);

			for (int q = GetSelectionCount(), p = 0; p < q; p++)
			{
				DataDynamics.ActiveReports.ARControl c = this.GetSelectedObject(p) as DataDynamics.ActiveReports.ARControl;
				if (c == null) continue;

				// Shift key resizes
				if (((int)keyData & (int)System.Windows.Forms.Keys.Shift) != 0)
				{
					// Width and height are clamped at zero, and the new size is applied only when
					// it differs, so a shrink already at zero records no change.
					SizeF nSize = c.Size;
					nSize.Width += dX;

					if (nSize.Width < 0.0f)
						nSize.Width = 0.0f;

					nSize.Height += dY;

					if (nSize.Height < 0.0f)
						nSize.Height = 0.0f;

					if (nSize != c.Size)
					{
						// A line has endpoints instead of a size: on each axis the endpoint with
						// the larger coordinate moves, so the line stretches away from its other
						// end. Example: X1 = 2, X2 = 1 with Shift+Right sets X1 to 2.0625; on a
						// tie X1 or Y1 moves.
						if (c is DataDynamics.ActiveReports.Line)
						{
							float X1, Y1, X2, Y2;
							DataDynamics.ActiveReports.Line l = c as DataDynamics.ActiveReports.Line;
							X1 = l.X1;
							Y1 = l.Y1;
							X2 = l.X2;
							Y2 = l.Y2;

							PropertyDescriptor pd = TypeDescriptor.GetProperties(c)["X1"];
							if ((pd != null) && (X1 >= X2))
								pd.SetValue(c, X1 + dX);

							pd = TypeDescriptor.GetProperties(c)["Y1"];
							if ((pd != null) && (Y1 >= Y2))
								pd.SetValue(c, Y1 + dY);

							pd = TypeDescriptor.GetProperties(c)["X2"];
							if ((pd != null) && (X1 < X2))
								pd.SetValue(c, X2 + dX);

							pd = TypeDescriptor.GetProperties(c)["Y2"];
							if ((pd != null) && (Y1 < Y2))
								pd.SetValue(c, Y2 + dY);
						}
						else
						{
							PropertyDescriptor pd = TypeDescriptor.GetProperties(c)["Size"];
							if (pd != null)
								pd.SetValue(c, nSize);
						}
					}
				}
				else
				{
					// A move shifts all four line endpoints by the same delta; other controls get
					// a new Location.
					if (c is DataDynamics.ActiveReports.Line)
					{
						float X1, Y1, X2, Y2;
						DataDynamics.ActiveReports.Line l = c as DataDynamics.ActiveReports.Line;
						X1 = l.X1;
						Y1 = l.Y1;
						X2 = l.X2;
						Y2 = l.Y2;

						PropertyDescriptor pd = TypeDescriptor.GetProperties(c)["X1"];
						if (pd != null)
							pd.SetValue(c, X1 + dX);

						pd = TypeDescriptor.GetProperties(c)["Y1"];
						if (pd != null)
							pd.SetValue(c, Y1 + dY);

						pd = TypeDescriptor.GetProperties(c)["X2"];
						if (pd != null)
							pd.SetValue(c, X2 + dX);

						pd = TypeDescriptor.GetProperties(c)["Y2"];
						if (pd != null)
							pd.SetValue(c, Y2 + dY);
					}
					else
					{
						PropertyDescriptor pd = TypeDescriptor.GetProperties(c)["Location"];
						if (pd != null)
							pd.SetValue(c, new PointF(c.Location.X + dX, c.Location.Y + dY));
					}
				}
			}

			// EndMoveUndo also raises LayoutChanged for a control move and clears the ruler
			// highlights.
			this.EndMoveUndo(selection);

			this.RaiseBrowserLock(false);

			report.IsDirty = true;
		}

		/// <summary>
		/// Linear search over the report sections; returns null when no section contains the
		/// control.
		/// </summary>
		private DataDynamics.ActiveReports.Section FindSectionOf(DataDynamics.ActiveReports.ARControl control)
		{
			SectionCollection col = report.Sections;
			for (int i = col.Count, n = 0; n < i; n++)
				if (col[n].Controls.Contains(control))
					return col[n];
			return null;
		}

		/// <summary>
		/// Places a keyboard-opened menu: near the top-left for the report, the centre of this
		/// control's size for controls, and the selected section's position for a section.
		/// </summary>
		private void ShowContextMenuForKey()
		{
			switch (selectionMode)
			{
				case SelectionMode.Report:
					this.ShowSectionContextMenu(new Point(8, 0));
					break;

				case SelectionMode.Controls:
					this.ShowControlContextMenu(new Point(this.Width / 2, this.Height / 2));
					break;

				case SelectionMode.Section:
					if (selectedSection < 0 || selectedSection >= this.surfaces.Count)
						break;

					// GetSectionBounds ignores scrolling, so r.Top is the unscrolled top of the
					// section body below its band.
					System.Drawing.Rectangle r = this.GetSectionBounds(selectedSection);
					this.ShowSectionContextMenu(new Point(8, r.Top));
					break;
			}
		}

		/// <summary>
		/// Report mode enters section mode at the first section, or the last when going backwards.
		/// Section mode steps through sections with wraparound. Controls mode steps through the
		/// controls of the first selected control's section in collection order, wrapping at either
		/// end, and replaces the selection with that one control. Example: 3 sections with section
		/// 2 selected, Tab gives 3, which wraps to 0.
		/// </summary>
		private void CycleSelection(bool bBackwards)
		{
			int index;

			if (selectionMode == SelectionMode.Report)
			{
				// With no sections, going backwards passes -1, which puts the designer into
				// section mode with no section selected.
				SelectSection(bBackwards ? surfaces.Count - 1 : 0);
				return;
			}
			if (selectionMode == SelectionMode.Section)
			{
				index = selectedSection;
				if (bBackwards)
					--index;
				else
					++index;

				if (index < 0) index = surfaces.Count - 1;
				if (index >= surfaces.Count) index = 0;

				SelectSection(index);
				return;
			}
			if (selectionMode == SelectionMode.Controls && this.GetSelectionCount() > 0)
			{
				DataDynamics.ActiveReports.ARControl c = this.GetSelectedObject(0) as DataDynamics.ActiveReports.ARControl;
				if (c == null)
					return;

				DataDynamics.ActiveReports.Section s = this.FindSectionOf(c);
				if (s == null)
					return;

				DataDynamics.ActiveReports.ControlCollection col = s.Controls;
				index = col.IndexOf(c);
				if (bBackwards)
					--index;
				else
					++index;

				if (index < 0)
					index = col.Count - 1;
				if (index >= col.Count)
					index = 0;

				c = s.Controls[index];

				this.SelectObject(c, false);
			}
		}

		~ReportDesignSurface()
		{
			Cleanup();
		}

		private void Cleanup()
		{
		}

		/// <summary>
		/// Removes the section from the designer.
		/// This function doesn't affect report definition.
		/// You can only use this function to remove
		/// a recently added section before the designer
		/// knows about it.
		/// </summary>
		/// <param name="index"></param>
		public void RemoveSection(int index)
		{
			// Removes the entry at the same index from both parallel lists and the ruler so they
			// stay aligned, then disposes the surface.
			DesignSurface surface = (DesignSurface)surfaces[index];
			canvas.Controls.Remove(surface);
			surfaces.RemoveAt(index);
			sections.RemoveAt(index);
			verticalRuler.RemoveBand(index);
			surface.Dispose();
			// selectedSection is never below -1, so any index qualifies when it is -1; in that
			// case, or when the removed index is at or after the selection, both indexes are
			// cleared and the report is selected.
			if (index >= selectedSection)
			{
				selectedSection = -1;
				activeSection = -1;
				this.SelectReport();
			}
		}

		private void OnRulerBorderClick(object sender, EventArgs e)
		{
			SelectReport();
		}

		/// <summary>
		/// Insert a new section
		/// </summary>
		/// <param name="insertPos"></param>
		/// <param name="name"></param>
		/// <param name="bHasDataSource"></param>
		/// <param name="height"></param>
		/// <param name="backColor"></param>
		/// <param name="columnCount"></param>
		/// <param name="columnSpace"></param>
		/// <param name="cookie"></param>
		public void AddSection(int insertPos, string name, bool bHasDataSource, float height,
			System.Drawing.Color backColor, int columnCount, float columnSpace, object cookie)
		{
			// create new surface
			DesignSurface desW = new DesignSurface(canvas);
			desW.useMetricUnits = useMetric;
			// The surface goes into surfaces here and into sections and the ruler below at the
			// same insertPos; it stays hidden until LayoutSections shows every non-collapsed
			// section.
			surfaces.Insert(insertPos, desW);
			desW.Visible = false;
			// Surfaces share this object rather than receiving a copy.
			desW.gridSettings = this.gridSettings;
			desW.designWidth = printWidth;
			desW.designHeight = height;
			// These DPI fields are static on DesignSurface, so every surface uses the same values.
			DesignSurface.DpiX = this.dpiX;
			DesignSurface.DpiY = this.dpiY;

			desW.bottomResizeEnabled = true;

			// Registers this designer as PrimarySelector of the surface's selection manager; the
			// ISelectionService members below serve that role.
			desW.selectionState.PrimarySelector = this;

			// A move on a surface is bracketed by undo: BeforeMoveObjects opens a composite
			// through BeginMoveUndo and AfterMoveObjects closes it through EndMoveUndo.
			desW.BottomResize += new DesignSurface.BottomResizeHandler(OnBottomResize);
			desW.StartMoveObjects += new DesignSurface.StartMoveObjectsHandler(OnStartMoveObjects);
			desW.BeforeMoveObjects += new DesignSurface.MoveObjectsHandler(BeginMoveUndo);
			desW.SelectionMoving += new DesignSurface.SelectionMovingHandler(OnSelectionMoving);
			desW.AfterMoveObjects += new DesignSurface.MoveObjectsHandler(EndMoveUndo);

			desW.selectionState.SelChanged += new System.EventHandler(OnSelChanged);

			desW.selectionState.DeselectAll += new EventHandler(OnDeselectAll);
			// Each drag event gets two handlers: these run the drop logic, and the OnForward
			// handlers below re-raise the event on this control.
			desW.DragOver += new DragEventHandler(OnSurfaceDragOver);
			desW.DragDrop += new DragEventHandler(OnSurfaceDragDrop);
			desW.QueryContinueDrag += new QueryContinueDragEventHandler(OnQueryContinueDrag);
			desW.DragEnter += new DragEventHandler(OnSurfaceDragEnter);
			desW.DragLeave += new EventHandler(OnSurfaceDragLeave);
			desW.GiveFeedback += new GiveFeedbackEventHandler(OnGiveFeedback);
			desW.SizeObjects += new DesignSurface.SizeObjectsHandler(OnSizeObjects);
			desW.UpdateDefaultCursor += new EventHandler(OnUpdateDefaultCursor);
			desW.RubberbandComplete += new EventHandler(OnRubberbandComplete);


			desW.DesignDoubleClick += new DesignSurface.DesignDoubleClickHandler(OnDesignDoubleClick);
			desW.DesignClick += new EventHandler(OnSurfaceClick);
			desW.OpenContextMenu += new EventHandler(OnOpenContextMenu);
			desW.DragDrop += new DragEventHandler(OnForwardDragDrop);
			desW.DragEnter += new DragEventHandler(OnForwardDragEnter);
			desW.DragLeave += new EventHandler(OnForwardDragLeave);
			desW.DragOver += new DragEventHandler(OnForwardDragOver);
			desW.AllowDrop = true;
			canvas.Controls.Add(desW);

			// A transparent or unset back colour is shown as white.
			if (backColor.Equals(Color.Transparent) || backColor.Equals(Color.Empty))
				desW.BackColor = Color.White;
			else
				desW.BackColor = backColor;

			desW.pageColumns = columnCount;
			desW.pageGap = columnSpace;

			//
			// section band
			//
			verticalRuler.InsertBand(insertPos, SectionBandHeight, height);

			//
			// data
			//
			SectionInfo s = new SectionInfo();
			// New sections start expanded; HasDataSource decides whether a data source icon is
			// drawn and hit-tested in the band.
			s.Collapsed = false;
			s.Name = name;
			s.Height = height;
			s.Cookie = cookie;
			s.HasDataSource = bHasDataSource;
			sections.Insert(insertPos, s);
		}

		/// <summary>
		/// Payload of SelChanged: the mode, the selected design objects in Controls mode (null
		/// otherwise) and the section index in Section mode.
		/// </summary>
		internal class SelectionChangedArgs : EventArgs
		{
			public SelectionMode Mode;
			public ArrayList Selection;
			public int Index;

			public SelectionChangedArgs(SelectionMode type, ArrayList list, int index)
			{
				this.Selection = list;
				this.Mode = type;
				this.Index = index;
			}
		}

		internal delegate void SelectionChangedHandler(object sender, SelectionChangedArgs e);

		public event LayoutChangedHandler LayoutChanged
		{
			add
			{
				layoutChangedHandler += value;
			}
			remove
			{
				layoutChangedHandler -= value;
			}
		}

		public event System.EventHandler UpdateDefaultCursor
		{
			add
			{
				updateDefaultCursorHandler += value;
			}
			remove
			{
				updateDefaultCursorHandler -= value;
			}
		}

		public event LockChangedHandler LockBrowser
		{
			add
			{
				lockBrowserHandler += value;
			}
			remove
			{
				lockBrowserHandler -= value;
			}
		}

		public event CodeModelChangeHandler CodeNavigate
		{
			add
			{
				codeNavigateHandler += value;
			}
			remove
			{
				codeNavigateHandler -= value;
			}
		}

		#region child surface UI events

		private void OnSurfaceClick(object sender, System.EventArgs e)
		{
			RaiseDesignerClick();
		}
		/// <summary>
		/// These forwarders re-raise a surface's drag events on this control, so subscribers here
		/// see drags over any section.
		/// </summary>
		private void OnForwardDragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			this.OnDragEnter(e);
		}

		private void OnForwardDragLeave(object sender, System.EventArgs e)
		{
			this.OnDragLeave(e);
		}

		private void OnForwardDragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			this.OnDragDrop(e);
		}

		private void OnForwardDragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			this.OnDragOver(e);
		}
		#endregion

		/// <summary>
		/// Takes a screen point, converts it to canvas coordinates and maps a hit on a band,
		/// collapse box or section body to its report section; edges, margins and empty space give
		/// null.
		/// </summary>
		internal DataDynamics.ActiveReports.Section GetSectionAt(Point p)
		{
			int s = -1;
			Rectangle rect = Rectangle.Empty;

			p = canvas.PointToClient(p);

			HitResult pt = this.HitTest(p, ref s, ref rect);

			if ((pt == HitResult.SectionBody ||
				pt == HitResult.CollapseButton ||
				pt == HitResult.SectionArea)
				&& s != -1)
				return report.Sections[s];

			return null;
		}

		/// <summary>
		/// Converts a point in this control's coordinates to one relative to the section body's
		/// origin after undoing the canvas scroll. Example: scrolled down 100 pixels,
		/// AutoScrollPosition.Y is -100, so p.Y grows by 100 before the section top is subtracted.
		/// </summary>
		internal Point SectionToCanvasPoint(DataDynamics.ActiveReports.Section section, Point p)
		{
			Rectangle r = this.GetSectionBounds(report.Sections.IndexOf(section));
			p = canvas.PointToClient(PointToScreen(p));

			p.X -= canvas.AutoScrollPosition.X;
			p.Y -= canvas.AutoScrollPosition.Y;

			return new Point(p.X - r.X, p.Y - r.Y);
		}

		/// <summary>
		/// A null sender only raises DesignerDoubleClick. A double click on a RichTextBox opens the
		/// in-place rich text editor over it; any other double click asks the code navigator for
		/// the section's Format handler and refreshes the toolbars.
		/// </summary>
		private void OnDesignDoubleClick(object sender, object obj)
		{
			if (sender == null)
			{
				RaiseDesignerDoubleClick();
				return;
			}

			DesignSurface surface = (DesignSurface)sender;

			//Special case for RichTextBox: InPlace Edit.
			if (obj != null && obj is ReportDesignSite.IControlHolder)
			{
				DataDynamics.ActiveReports.RichTextBox richTextBox = ((ReportDesignSite.IControlHolder)obj).ControlRef as
					DataDynamics.ActiveReports.RichTextBox;
				// The editor is created once and reused; it closes on the next SelChanged through
				// OnRichEditEnd, which removes its own handler again.
				if (richTextBox != null)
				{
					if (richEditor == null)
						richEditor = new RichEditDesignTarget();
					// install handler
					this.selChangedHandler += new SelectionChangedHandler(this.OnRichEditEnd);
					// attach the editor to the rich text control
					this.richEditor.Attach(richTextBox,
						surface, surface.GetDeviceBounds(obj as IDesignObject));
					// while the editor is open, it handles its own
					// context menu
					richEditor.OpenContextMenu += new
						RichEditDesignTarget.ContextMenuRequestHandler(OnRichEditContextMenu);

					this.richEditor.SelectionChanged += new
						System.EventHandler(this.OnRichEditSelectionChanged);

					this.richEditor.RTFTextChanged += new EventHandler(this.OnRtfTextChanged);

					richEditor.Activate();
					this.InvalidateSelectionState();
				}
				RaiseDesignerDoubleClick();
				return;
			}

			if (codeNavigateHandler != null)
			{
				// The surface's index in surfaces is its index in report.Sections; the handler
				// name is the section name plus "_Format", for example "Detail_Format".
				string sectionName = report.Sections[surfaces.IndexOf(surface)].Name;

				codeNavigateHandler(CodeNavigationType.Event, sectionName,
					"Format", sectionName + "_" + "Format");
			}
			RefreshToolbars();
			RaiseDesignerDoubleClick();
		}

		internal event System.EventHandler DesignerDoubleClick
		{
			add
			{
				designerDoubleClickHandler += value;
			}
			remove
			{
				designerDoubleClickHandler -= value;
			}
		}

		private void RaiseDesignerDoubleClick()
		{
			if (designerDoubleClickHandler != null)
				designerDoubleClickHandler(this, EventArgs.Empty);
		}

		internal event System.EventHandler DesignerClick
		{
			add
			{
				designerClickHandler += value;
			}
			remove
			{
				designerClickHandler -= value;
			}
		}

		private void RaiseDesignerClick()
		{
			if (designerClickHandler != null)
				designerClickHandler(this, EventArgs.Empty);
		}

		private void OnRtfTextChanged(object sender, System.EventArgs e)
		{
			report.IsDirty = true;
		}

		/// <summary>
		/// Does nothing unless the rich text editor is open; otherwise closes it the same way a
		/// selection change would.
		/// </summary>
		public void EndTextEdit()
		{
			if (richEditor == null || !richEditor.IsActive)
				return;
			OnRichEditEnd(this, null);
		}

		/// <summary>
		/// Removing a newly built delegate works because delegate removal matches by target and
		/// method, not by delegate instance.
		/// </summary>
		private void OnRichEditEnd(object sender, SelectionChangedArgs e)
		{
			richEditor.OpenContextMenu -= new RichEditDesignTarget.ContextMenuRequestHandler(OnRichEditContextMenu);

			this.richEditor.SelectionChanged -=
				new System.EventHandler(this.OnRichEditSelectionChanged);

			this.richEditor.Deactivate();

			this.selChangedHandler -= new SelectionChangedHandler(this.OnRichEditEnd);
			report.IsDirty = true;
		}

		internal event ToolbarUpdateHandler UpdateToolbars
		{
			add
			{
				updateToolbarsHandler += value;
			}
			remove
			{
				updateToolbarsHandler -= value;
			}
		}

		private void OnRichEditSelectionChanged(object sender, EventArgs e)
		{
			//update property grid

			this.InvalidateSelectionState();

			if (updateToolbarsHandler != null)
				updateToolbarsHandler(this, false);
		}

		private void RefreshToolbars()
		{
			//update property grid

			this.InvalidateSelectionState();

			if (updateToolbarsHandler != null)
				updateToolbarsHandler(this, false);
		}

		/// <summary>
		/// Sends an event navigation request for a Section by its name or for the report as
		/// "$this"; any other component is ignored, as is every call when nobody subscribes to
		/// CodeNavigate.
		/// </summary>
		internal void NavigateToComponentEvent(System.ComponentModel.IComponent component, EventDescriptor e)
		{
			if (codeNavigateHandler == null)
				return;

			// section
			if (component is Section)
			{
				string name = ((Section)(object)component).Name;
				codeNavigateHandler(CodeNavigationType.Event, name, e.Name, null);
				return;
			}

			// report
			if (component is ActiveReport)
			{
				codeNavigateHandler(CodeNavigationType.Event, "$this", e.Name, null);
				return;
			}
		}

		#region insert control code
		/// <summary>
		/// After a rubberband drag: with a tool pending and a non-empty rectangle, a control is
		/// created in the dragged rectangle snapped to the grid; otherwise the section is selected
		/// and the objects inside the normalized rectangle become the selection. Unless Control or
		/// Shift is held at the end, the toolbox returns to the pointer tool.
		/// </summary>
		private void OnRubberbandComplete(object sender, EventArgs e)
		{
			DesignSurface surface = (DesignSurface)sender;

			// first check if a tool from the toolbox
			// was clicked
			if (pendingTool != null && surface.RubberbandRectangle != Rectangle.Empty)
			{
				// rubberband rect to be used on prop browser
				RectangleF rect = surface.ToDesign(surface.RubberbandRectangle);

				// Snapping happens in inches, after the pixel rectangle has been converted by the
				// surface.
				surface.SnapRectangleToGrid(ref rect);

				// store the section index so we can reset properties once
				// we've added a new control based on the bounds set by
				// the user.
				activeSection = surfaces.IndexOf(surface);

				if (pendingTool is String)
				{
					CreateToolboxControl(surface, (string)pendingTool, rect.Location, rect.Size);
				}
				else
				{
					// create a custom control from the toolbox type
					Type tmp_type = pendingTool as System.Type;
					// A pending Type becomes a CustomControl wrapping that type.
					CustomControl customControl = new CustomControl(tmp_type);

					// The type's assembly is sent to vsAddRefHandler by full name when it is in
					// the global assembly cache and always by location; unless it is
					// System.Windows.Forms, each referenced assembly is loaded and sent by name or
					// location. Any exception here is swallowed and the control is still inserted.
					try
					{
						// add reference
						Assembly asm = tmp_type.Assembly;
						AssemblyName[] names = tmp_type.Assembly.GetReferencedAssemblies();

						if (asm.GlobalAssemblyCache)
							vsAddRefHandler(asm.GetName().FullName);
						vsAddRefHandler(asm.Location);

						if (asm.GetName().Name != "System.Windows.Forms")
						{
							for (int i = 0; i < names.Length; i++)
							{
								Assembly isPresent =
									Assembly.Load(names[i].FullName);

								if (isPresent != null)
								{
									if (isPresent.GlobalAssemblyCache)
										vsAddRefHandler(isPresent.FullName);
									else
										vsAddRefHandler(isPresent.Location);
								}
							}
						}
					}
					catch (Exception)
					{
					}

					if (customControl != null)
						InsertControl(surface, customControl,
							rect.Location, rect.Size);
				}
			}
			else     // select inside a section
			{
				// SelectSection clears every surface's selection first, then SelectObjectsInRect
				// selects within this surface only.
				SelectSection(surfaces.IndexOf(surface));
				RectangleF r = surface.ToDesign(surface.RubberbandRectangle);
				// Dragging up or left gives a negative width or height, which NormalizeRect flips.
				NormalizeRect(ref r);

				surface.SelectObjectsInRect(r, false);
			}

			if (((int)Control.ModifierKeys & (int)Keys.Control) == 0
				&& ((int)Control.ModifierKeys & (int)Keys.Shift) == 0)
			{
				ResetToolboxState();
			}
		}

		/// <summary>
		/// Example: X = 3, Width = -2 becomes X = 1, Width = 2; the same is done for Y and Height.
		/// </summary>
		private void NormalizeRect(ref RectangleF rect)
		{
			if (rect.Width < 0.0)
			{
				rect.X += rect.Width;
				rect.Width = -rect.Width;
			}
			if (rect.Height < 0.0)
			{
				rect.Y += rect.Height;
				rect.Height = -rect.Height;
			}
		}

		/// <summary>
		/// Only mouse-raised requests are handled. The surface becomes the active section; if the
		/// right click missed every control the section is selected and gets the section menu,
		/// otherwise the control menu opens. The point is converted from surface to canvas
		/// coordinates, which both menu methods expect.
		/// </summary>
		private void OnOpenContextMenu(object sender, EventArgs e)
		{
			MouseEventArgs me = e as MouseEventArgs;
			if (me == null) return;

			DesignSurface surface = (DesignSurface)sender;

			// switch to the surface that got the event.
			int index = surfaces.IndexOf(surface);
			if (index != -1)
				activeSection = index;

			// With an index of -1 this leaves the designer in section mode with no section
			// selected.
			if (surface.rightClickHit == false)
				SelectSection(index);

			Point scrP = surface.PointToScreen(new Point(me.X, me.Y));
			// switch to coordinates of designer
			scrP = canvas.PointToClient(scrP);

			if (surface.rightClickHit == true)
			{
				this.ShowControlContextMenu(scrP);
			}
			else
			{
				this.ShowSectionContextMenu(scrP);
			}
		}

		#endregion

		private void OnUpdateDefaultCursor(object sender, EventArgs e)
		{
			if (updateDefaultCursorHandler != null)
				updateDefaultCursorHandler(this, e);
		}

		internal int GetSectionCount()
		{
			return sections.Count;
		}

		/// <summary>
		/// A DeselectAll from any surface clears every surface; null means no object is kept.
		/// </summary>
		private void OnDeselectAll(object sender, EventArgs e)
		{
			for (int i = surfaces.Count, n = 0; n < i; n++)
			{
				DesignSurface surface = (DesignSurface)surfaces[n];
				surface.selectionState.DeselectExcept(null);
			}
		}

		/// <summary>
		/// For each surface, finds the union top nT and bottom nB of its selected controls and
		/// shifts them all so the union is centred in that section's height.
		/// </summary>
		public void CenterSelectedVertically()
		{
			for (int q = surfaces.Count, p = 0; p < q; p++)
			{
				DesignSurface surface = (DesignSurface)surfaces[p];

				if (surface.selectionState.Count == 0)
					continue;

				ARControl c = ((ReportDesignSite.IControlHolder)
					surface.selectionState[0]).ControlRef;
				float nT = c.Top, nB = c.Top + c.Height;

				for (int i = 1; i < surface.selectionState.Count; i++)
				{
					c = ((ReportDesignSite.IControlHolder)surface.selectionState[i]).ControlRef;

					if (c.Top < nT)
						nT = c.Top;
					if ((c.Top + c.Height) > nB)
						nB = c.Top + c.Height;
				}

				// Offset = (height - (nB + nT)) / 2. Example: a 2-inch section with controls
				// spanning 0.2 to 0.6 gives (2 - 0.8) / 2 = 0.6, moving the span to 0.8–1.2,
				// centred at 1.0. A collapsed section counts as height 0.
				float outY = (GetSectionHeight(p) - (nB + nT)) / 2;

				for (int i = 0; i < surface.selectionState.Count; i++)
				{
					c = ((ReportDesignSite.IControlHolder)surface.selectionState[i]).ControlRef;

					// Expects every selected object to be an IControlHolder and the control to
					// have a Location descriptor; otherwise the cast or SetValue throws.
					PropertyDescriptor pd = TypeDescriptor.GetProperties(c)["Location"];
					pd.SetValue(c, new PointF(c.Left, c.Top + outY));
				}
			}
		}

		#region helper methods
		/// <summary>
		/// Repaints the old primary object, records the new pair and repaints it, so the primary
		/// highlight moves. Clearing both to null while two or more controls are selected promotes
		/// the last object in merged order to primary.
		/// </summary>
		void ISelectionService.SetPrimarySelection(IDesignCanvas surface, IDesignObject obj)
		{
			if (primaryObject != null && primarySurface != null)
				primarySurface.InvalidateObject(primaryObject);

			primarySurface = surface;
			primaryObject = obj;

			if (surface == null && obj == null)
			{
				int j = this.GetSelectionCount();
				if (j >= 2 && selectionMode == SelectionMode.Controls)
					this.GetSelectedObjectWithSurface(j - 1, ref primarySurface, ref primaryObject);
			}

			if (primaryObject != null && primarySurface != null)
				primarySurface.InvalidateObject(primaryObject);
		}

		IDesignObject ISelectionService.GetPrimaryDesObject()
		{
			return primaryObject;
		}

		int ISelectionService.GetTotalSelectionCount()
		{
			return GetSelectionCount();
		}
		#endregion

		#region Selection Utilities

		/// <summary>
		/// Rebuilds selectionState only when it is flagged invalid. With the rich text editor open,
		/// values come from the editor. Otherwise, in Controls mode, the first selected control
		/// sets the font, class name and alignment and later ones only raise the matching Mixed
		/// flag when they differ; RichTextBox controls are skipped. Outside Controls mode every Has
		/// flag stays false.
		/// </summary>
		private void UpdateSelectionState()
		{
			if (this.selectionStateValid)
				return;

			selectionState.HasFont = false;
			selectionState.HasAlignment = false;
			selectionState.HasClassName = false;
			selectionState.HasForeColor = false;
			selectionState.HasBackColor = false;
			selectionState.HasLineOrShape = false;
			selectionState.FontNameMixed = false;
			selectionState.FontSizeMixed = false;
			selectionState.BoldMixed = false;
			selectionState.ItalicMixed = false;
			selectionState.UnderlineMixed = false;
			selectionState.AlignmentMixed = false;
			selectionState.ClassNameMixed = false;

			if (IsRtfEditorActive())
			{
				selectionState.HasFont = true;
				selectionState.HasAlignment = true;
				selectionState.HasForeColor = true;
				selectionState.HasBackColor = true;
				selectionState.HasClassName = false;
				selectionState.HasLineOrShape = false;

				selectionState.FontName = richEditor.GetFontName();
				selectionState.FontSize = richEditor.GetFontSize();

				// Editor codes: -1 mixed, 0 left, 1 right, 2 center; any other code leaves
				// Alignment at its previous value.
				switch (richEditor.GetAlignment())
				{
					case -1:		// mixed
						selectionState.Alignment = TextAlignment.Left;
						selectionState.AlignmentMixed = true;
						break;

					case 0:			// left
						selectionState.Alignment = TextAlignment.Left;
						break;

					case 1:			// right
						selectionState.Alignment = TextAlignment.Right;
						break;

					case 2:			// center
						selectionState.Alignment = TextAlignment.Center;
						break;
				}

				selectionState.Bold = richEditor.IsBold;
				selectionState.Italic = richEditor.IsItalic;
				selectionState.Underline = richEditor.IsUnderlined;

				selectionStateValid = true;
				return;

			}

			if (selectionMode != SelectionMode.Controls)
			{
				selectionStateValid = true;
				return;
			}

			for (int c = this.GetSelectionCount(), i = 0; i < c; i++)
			{
				object obj = this.GetSelectedObject(i);
				if (obj is DataDynamics.ActiveReports.RichTextBox)
					continue;

				if ((obj is DataDynamics.ActiveReports.Line) ||
					(obj is DataDynamics.ActiveReports.Shape))
				{
					selectionState.HasLineOrShape = true;
				}


				if (obj is DataDynamics.ActiveReports.ARControl)
				{
					#region Font

					PropertyDescriptor pr = TypeDescriptor.GetProperties(obj)["Font"];
					if (pr != null)
					{
						try
						{
							Font f = pr.GetValue(obj) as Font;
							if (f != null)
							{
								if (selectionState.HasFont == false)
								{
									selectionState.FontName = f.Name;
									// The size is kept as the text of float.ToString(), and
									// GetFontSize hands that text to the caller as is.
									selectionState.FontSize = f.Size.ToString();
									selectionState.Bold = f.Bold;
									selectionState.Italic = f.Italic;
									selectionState.Underline = f.Underline;
								}
								else
								{
									if (selectionState.FontName != f.Name)
										selectionState.FontNameMixed = true;
									if (selectionState.FontSize != f.Size.ToString())
										selectionState.FontSizeMixed = true;
									if (selectionState.Bold != f.Bold)
										selectionState.BoldMixed = true;
									if (selectionState.Italic != f.Italic)
										selectionState.ItalicMixed = true;
									if (selectionState.Underline != f.Underline)
										selectionState.UnderlineMixed = true;
								}

								selectionState.HasFont = true;
							}
						}
						catch (Exception) { }
					}

					pr = TypeDescriptor.GetProperties(obj)["ClassName"];
					if (pr != null)
					{
						if (selectionState.HasClassName == false)
						{
							selectionState.HasClassName = true;
							selectionState.ClassName = pr.GetValue(obj).ToString();
						}
						else
						{
							String s = pr.GetValue(obj).ToString();
							if (s != selectionState.ClassName)
								selectionState.ClassNameMixed = true;
						}
					}


					#endregion
				}

				#region Alignment

				if (obj is DataDynamics.ActiveReports.TextBox)
				{
					TextAlignment a = ((DataDynamics.ActiveReports.TextBox)obj).Alignment;
					if (selectionState.HasAlignment == false)
					{
						selectionState.HasAlignment = true;
						selectionState.Alignment = a;
					}
					else
					{
						if (selectionState.Alignment != a)
							selectionState.AlignmentMixed = true;
					}
				}

				if (obj is DataDynamics.ActiveReports.Label)
				{
					TextAlignment a = ((DataDynamics.ActiveReports.Label)obj).Alignment;
					if (selectionState.HasAlignment == false)
					{
						selectionState.HasAlignment = true;
						selectionState.Alignment = a;
					}
					else
					{
						if (selectionState.Alignment != a)
							selectionState.AlignmentMixed = true;
					}
				}

				#endregion

				PropertyDescriptor colorProperty = TypeDescriptor.GetProperties(obj)["ForeColor"];
				selectionState.HasForeColor = (colorProperty != null);

				colorProperty = TypeDescriptor.GetProperties(obj)["BackColor"];
				selectionState.HasBackColor = (colorProperty != null);
			}
			selectionStateValid = true;
		}
		#endregion

		#region value queries

		/// <summary>
		/// Convert.ToSingle parses with the current culture and throws on text that is not a
		/// number; ApplyFontAction then ignores sizes outside (0, 1000000].
		/// </summary>
		public void SetFontSize(string val)
		{
			if (IsRtfEditorActive())
			{
				richEditor.SetFontSize(val);
				return;
			}

			ApplyFontAction(FontAction.FontSize, Convert.ToSingle(val));
		}

		/// <summary>
		/// An empty string tells the caller the selected controls have different sizes.
		/// </summary>
		public string GetFontSize()
		{
			UpdateSelectionState();
			if (selectionState.FontSizeMixed)
				return "";
			return selectionState.FontSize;
		}

		public string GetFontName()
		{
			UpdateSelectionState();
			if (selectionState.FontNameMixed)
				return "";
			return selectionState.FontName;
		}

		public void SetFontName(string val)
		{
			if (IsRtfEditorActive())
			{
				richEditor.SetFontName(val);
				return;
			}

			ApplyFontAction(FontAction.FontName, val);
		}

		public string GetClassName()
		{
			UpdateSelectionState();
			if (selectionState.ClassNameMixed)
				return "";

			return selectionState.ClassName;
		}

		public void SetClassName(string val)
		{
			if (selectionMode != SelectionMode.Controls)
				return;

			for (int c = this.GetSelectionCount(), i = 0; i < c; i++)
			{
				object obj = this.GetSelectedObject(i);
				try
				{
					if (obj is DataDynamics.ActiveReports.ARControl)
					{
						PropertyDescriptor pr = TypeDescriptor.GetProperties(obj)["ClassName"];
						if (pr != null)
						{
							pr.SetValue(obj, val);
						}
					}
				}
				catch (Exception) { }
			}
		}

		/// <summary>
		/// Codes: 0 left, 1 right, 2 center, 3 justify; any other code sets nothing. The rich text
		/// editor, when open, gets the raw code instead. An exception on one control stops the loop
		/// for the remaining ones.
		/// </summary>
		public void SetAlignment(int val)
		{
			if (IsRtfEditorActive())
			{
				richEditor.SetAlignment(val);
				return;
			}

			if (selectionMode != SelectionMode.Controls)
				return;

			int c = this.GetSelectionCount();

			try
			{
				for (int n = 0; n < c; n++)
				{
					object obj = this.GetSelectedObject(n);

					if (obj is ARControl)
					{
						PropertyDescriptor pr =
							TypeDescriptor.GetProperties(obj)["Alignment"];
						if (pr != null)
						{
							switch (val)
							{
								case 0:
									pr.SetValue(obj, TextAlignment.Left);
									break;

								case 1:
									pr.SetValue(obj, TextAlignment.Right);
									break;

								case 2:
									pr.SetValue(obj, TextAlignment.Center);
									break;

								case 3:
									pr.SetValue(obj, TextAlignment.Justify);
									break;
							}
						}
					}
				}
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Fills two parallel lists, each control and its current Font, for selected controls that
		/// expose a non-null Font; both stay empty outside Controls mode.
		/// </summary>
		private void CollectFonts(ref ArrayList objList, ref ArrayList fontList)
		{
			if (selectionMode != SelectionMode.Controls)
				return;

			int c = this.GetSelectionCount();
			for (int i = 0; i < c; i++)
			{
				object obj = this.GetSelectedObject(i);
				if (obj is DataDynamics.ActiveReports.ARControl)
				{
					PropertyDescriptor pr =
						TypeDescriptor.GetProperties(obj)
						["Font"];
					if (pr != null)
					{
						try
						{
							Font f = pr.GetValue(obj) as Font;
							if (f != null)
							{
								objList.Add(obj);
								fontList.Add(f);
							}
						}
						catch (Exception) { }
					}
				}
			}
		}

		public void ToggleBold()
		{
			if (IsRtfEditorActive())
			{
				richEditor.ApplyBullets();
				return;
			}

			ApplyFontAction(FontAction.Bold, null);
		}

		public void ToggleItalic()
		{
			if (IsRtfEditorActive())
			{
				richEditor.ApplyNumbering();
				return;
			}

			ApplyFontAction(FontAction.Italic, null);
		}

		public void ToggleUnderline()
		{
			if (IsRtfEditorActive())
			{
				richEditor.ApplySubNumbering();
				return;
			}

			ApplyFontAction(FontAction.Underline, null);
		}

		/// <summary>
		/// Toggles follow the first control's font: if it has the style, the style is removed from
		/// all; otherwise it is added to all, so a mixed selection ends up uniform. Example: first
		/// regular, second bold, toggle bold makes both bold. FontName and FontSize keep each
		/// control's own style. A failing control is skipped by the inner catch.
		/// </summary>
		private void ApplyFontAction(FontAction action, object param)
		{
			ArrayList objList = new ArrayList();
			ArrayList fontList = new ArrayList();

			this.CollectFonts(ref objList, ref fontList);
			int count = objList.Count;
			Font oldFont;
			Font firstFont = null;

			this.RaiseBrowserLock(true);

			try
			{
				for (int i = 0; i < count; i++)
				{
					oldFont = (Font)fontList[i];
					if (i == 0)
						firstFont = oldFont;

					Font newFont = null;

					switch (action)
					{
						case FontAction.Bold:
							if (firstFont.Bold)
								newFont = new Font(oldFont, oldFont.Style & ~FontStyle.Bold);
							else
								newFont = new Font(oldFont, oldFont.Style | FontStyle.Bold);
							break;

						case FontAction.Italic:
							if (firstFont.Italic)
								newFont = new Font(oldFont, oldFont.Style & ~FontStyle.Italic);
							else
								newFont = new Font(oldFont, oldFont.Style | FontStyle.Italic);
							break;

						case FontAction.Underline:
							if (firstFont.Underline)
								newFont = new Font(oldFont, oldFont.Style & ~FontStyle.Underline);
							else
								newFont = new Font(oldFont, oldFont.Style | FontStyle.Underline);
							break;

						case FontAction.FontName:
							string name = (string)param;
							newFont = new Font(name, oldFont.Size, oldFont.Style);
							break;

						case FontAction.FontSize:
							float sizeInPoints = (float)param;

							// A size outside this range leaves newFont null, so that control keeps
							// its font.
							if (sizeInPoints > 0 && sizeInPoints <= 1000000.0f)
								newFont = new Font(oldFont.Name, sizeInPoints,
									oldFont.Style);
							break;
					}

					if (newFont != null)
					{
						try
						{
							TypeDescriptor.GetProperties(objList[i])
								["Font"].SetValue(objList[i], newFont);
						}
						catch (Exception) { }
					}
				}
			}
			catch (Exception) { }

			this.RaiseBrowserLock(false);
		}

		/// <summary>
		/// Each Has query recomputes the cached selection state only when it was invalidated, so
		/// repeated reads are cheap.
		/// </summary>
		public bool HasClassName
		{
			get
			{
				UpdateSelectionState();
				return selectionState.HasClassName;
			}
		}

		public bool HasForeColor
		{
			get
			{
				UpdateSelectionState();
				return selectionState.HasForeColor;
			}
		}

		public bool HasBackColor
		{
			get
			{
				UpdateSelectionState();
				return selectionState.HasBackColor;
			}
		}

		public bool HasLineOrShape
		{
			get
			{
				UpdateSelectionState();
				return selectionState.HasLineOrShape;
			}
		}

		public bool HasFontSelection
		{
			get
			{
				if (IsRtfEditorActive())
					return true;

				UpdateSelectionState();

				return selectionState.HasFont;
			}
		}

		public bool IsRtfEditing
		{
			get
			{
				if (IsRtfEditorActive())
					return true;

				return false;
			}
		}

		public bool HasRtfSelection
		{
			get
			{
				if (IsRtfEditorActive())
					return richEditor.IsBulleted;

				return false;
			}
		}

		/// <summary>
		/// Requires the rich text editor to exist; richEditor stays null until the first
		/// RichTextBox double click.
		/// </summary>
		public void RtfCommandOne()
		{
			richEditor.ToggleBulletList();
		}

		public void RtfCommandTwo()
		{
			richEditor.IncreaseIndent();
		}

		public void RtfCommandThree()
		{
			richEditor.DecreaseIndent();
		}

		public bool HasAlignment
		{
			get
			{
				UpdateSelectionState();
				return selectionState.HasAlignment;
			}
		}

		/// <summary>
		/// Returns -1 when the selected controls disagree, otherwise the TextAlignment value as an
		/// int.
		/// </summary>
		public int GetAlignment()
		{
			UpdateSelectionState();
			if (selectionState.AlignmentMixed)
				return -1;
			return (int)selectionState.Alignment;
		}

		/// <summary>
		/// Reports the first font's value even when BoldMixed is set; the same holds for italic and
		/// underline.
		/// </summary>
		public bool IsBold()
		{
			UpdateSelectionState();

			return selectionState.Bold;

		}

		public bool IsItalic()
		{
			UpdateSelectionState();

			return selectionState.Italic;
		}

		public bool IsUnderline()
		{
			UpdateSelectionState();

			return selectionState.Underline;
		}
		#endregion

		/// <summary>
		/// Gathers the selected design objects of every surface that is not empty into one list.
		/// When any exist the designer switches to Controls mode, after SelectSection(-1) drops the
		/// section highlight; with none, the mode is unchanged. Listeners always get a
		/// Controls-mode SelChanged and a toolbar update with bSync true.
		/// </summary>
		private void OnSelChanged(object sender, EventArgs e)
		{
			int i = surfaces.Count;
			ArrayList list = new ArrayList();

			for (int n = 0; n < i; n++)
			{
				DesignSurface surface = (DesignSurface)surfaces[n];

				if (surface.IsEmpty())
					continue;

				for (int p = 0; p < surface.selectionState.Count; p++)
				{
					IDesignObject des = surface.selectionState[p];

					list.Add(des);
				}
			}

			if (list.Count != 0)
			{
				this.SelectSection(-1);
				selectionMode = SelectionMode.Controls;
			}

			this.selectionStateValid = false;

			this.RaiseSelChanged(SelectionMode.Controls, list, 0);

			if (updateToolbarsHandler != null)
				updateToolbarsHandler(this, true);

		}

		public void InvalidateSelectionState()
		{
			selectionStateValid = false;
		}

		private void RaiseSelChanged(
			SelectionMode type,
			ArrayList selection,
			int index)
		{
			if (selChangedHandler != null)
				selChangedHandler(this, new SelectionChangedArgs(type, selection, index));
		}

		internal event SelectionChangedHandler SelChanged
		{
			add
			{
				selChangedHandler += value;
			}
			remove
			{
				selChangedHandler -= value;
			}
		}

		/// <summary>
		/// Designer-side record for one section: Cookie is caller data returned by
		/// GetSectionCookie, Height is in inches, and Collapsed hides the body and makes it count
		/// as zero height.
		/// </summary>
		internal class SectionInfo
		{
			public object Cookie;

			public bool HasDataSource;
			public float Height = 0;
			public bool Collapsed = false;

			public string Name = "Section";

			public SectionInfo()
			{ }
		}

		/// <summary>
		/// Ignores indexes past the end; only the layout data changes, not the surface or the
		/// ruler.
		/// </summary>
		private void SetSectionHeight(int sectionIndex, float newHeight)
		{
			if (sectionIndex >= sections.Count)
				return;
			SectionInfo sEx = (SectionInfo)sections[sectionIndex];
			sEx.Height = newHeight;
		}

		private bool IsSectionCollapsed(int sectionIndex)
		{
			SectionInfo es = (SectionInfo)sections[sectionIndex];
			return es.Collapsed;
		}

		/// <summary>
		/// A collapsed section reports 0 so layout, hit testing and painting skip its body.
		/// </summary>
		private float GetSectionHeight(int sectionIndex)
		{
			if (this.IsSectionCollapsed(sectionIndex) == true)
				return 0.0f;

			SectionInfo es = (SectionInfo)sections[sectionIndex];
			return es.Height;
		}

		internal object GetSectionCookie(int index)
		{
			return ((SectionInfo)sections[index]).Cookie;
		}

		/// <summary>
		/// Swaps only the two designer lists; the ruler bands and report.Sections are not touched
		/// here, so they must be put in the same order elsewhere to keep indexes aligned.
		/// </summary>
		internal void SwapSections(int from,
			int to)
		{
			SectionInfo toSection = (SectionInfo)sections[to];
			sections[to] = sections[from];
			sections[from] = toSection;

			object obj = surfaces[to];
			surfaces[to] = surfaces[from];
			surfaces[from] = obj;
		}

		private string GetSectionName(int sectionIndex)
		{
			SectionInfo es = (SectionInfo)sections[sectionIndex];
			return es.Name;
		}

		private bool SectionHasDataSource(int sectionIndex)
		{
			SectionInfo es = (SectionInfo)sections[sectionIndex];
			return es.HasDataSource;
		}

		/// <summary>
		/// Places each surface at its computed body rectangle shifted by the canvas scroll, shows
		/// only expanded sections, and sets the canvas scroll area to the print width plus
		/// MarginSize by the summed band and body heights. Example at 96 DPI: two 1-inch sections
		/// give (20 + 96) * 2 = 232 pixels of scroll height.
		/// </summary>
		internal void LayoutSections()
		{
			//
			// adjust band and surface locations
			//
			int accumulativeHeight = 0;

			for (int i = 0; i < this.GetSectionCount(); i++)
			{
				DesignSurface surface = (DesignSurface)surfaces[i];
				Rectangle desRect = this.GetSectionBounds(i);
				// AutoScrollPosition is zero or negative, so adding it moves surfaces up and left
				// as the canvas scrolls.
				desRect.X += canvas.AutoScrollPosition.X;
				desRect.Y += canvas.AutoScrollPosition.Y;

				surface.Location = desRect.Location;
				if (surface.Size != desRect.Size)
					surface.Size = desRect.Size;

				// accumulate surface heights
				accumulativeHeight += desRect.Height + SectionBandHeight;

				bool visible = !(this.IsSectionCollapsed(i));
				if (visible != surface.Visible)
					surface.Visible = visible;
			}

			Point oldDesW = canvas.AutoScrollPosition;

			// canvas: total width of sections + band length
			//
			canvas.SetScrollSize(
				new Size(this.ToPixelsX(printWidth) + MarginSize,
				accumulativeHeight));

			if (report != null && report.PageSettings != null)
			{
				// The horizontal ruler's band length follows the report's right margin.
				horizontalRuler.BandInches = report.PageSettings.Margins.Right;
			}

			// A new scroll size can clamp the scroll position; repaint the canvas if it moved.
			if (oldDesW != canvas.AutoScrollPosition)
				canvas.Invalidate();

			// Brings the vertical ruler's offset in line with the possibly changed scroll
			// position.
			this.SyncScrollPosition(true);
		}

		// section and band common functions
		// first get section index at screen location
		private HitResult HitTest(Point p,
			ref int sectionIndex, ref Rectangle collapseRect)
		{
			// Walks the sections top to bottom in canvas coordinates starting at the scroll
			// offset, classifying the point as outside, right margin strip, band (collapse box,
			// data source icon or plain), body, bottom edge, or below all sections. Example at 96
			// DPI, unscrolled, one 1-inch section: y 0–19 is the band, 20–113 the body, 114–118
			// the bottom edge, anything lower is below the sections.
			int x, y;
			y = this.canvas.AutoScrollPosition.Y;
			x = 0;

			// nothing outside of the canvas
			if (p.X < 0 || p.X > canvas.Width ||
				p.Y < 0 || p.Y > canvas.Height)
			{
				return HitResult.Outside;
			}

			// Pixels at the top of each later band, and left of the right margin, that count as an
			// edge.
			int nPad = 3;

			// Right margin position in canvas pixels after horizontal scroll; anything right of it
			// minus nPad is RightEdge, and this is tested before any section.
			int sectionWidth = ToPixelsX(printWidth) - Math.Abs(canvas.AutoScrollPosition.X);
			if (p.X >= sectionWidth - nPad)
			{
				return HitResult.RightEdge;
			}

			int q, i;
			for (q = this.GetSectionCount(), i = 0; i < q; i++)
			{
				// section rect
				y += SectionBandHeight;

				// upper pad  + hit region
				if (p.Y < y)
				{
					// The top nPad pixels of every band after the first belong to the previous
					// section's bottom edge, so the edge can be grabbed from either side of the
					// boundary.
					if (i > 0 && p.Y <= y - SectionBandHeight + nPad
						&& p.Y >= y - SectionBandHeight)
					{
						sectionIndex = i - 1;
						return HitResult.SectionEdge;
					}
					int box = 10;

					// The collapse box is a 10-pixel square 4 pixels below the band top at the
					// left, matching where PaintSections draws it.
					Rectangle r = new Rectangle(x, y - SectionBandHeight + 4, box, box);
					sectionIndex = i;

					if (r.Contains(p))
					{
						collapseRect = r;
						return HitResult.CollapseButton;
					}

					//
					// insert data bound related
					//
					if (this.SectionHasDataSource(i))
					{
						// The data source icon area sits right of the collapse box, 16 pixels
						// wide, and is hit only when ShowDataSourceIcon is set.
						r.Offset(box, 0);
						r.Width = 16;
						if (r.Contains(p) && ShowDataSourceIcon)
						{
							return HitResult.DataSourceIcon;
						}
					}
					return HitResult.SectionBody;
				}

				// section bound

				float sy = GetSectionHeight(i);
				// Body height rounds inches times DPI to the nearest pixel, the same formula
				// GetSectionBounds and PaintSections use, so all three agree.
				int sectionBandHeight = (int)(sy * dpiY + 0.5f);
				Rectangle rectSection = new Rectangle(x, y,
					ToPixelsX(printWidth), sectionBandHeight);

				if (rectSection.Contains(p))
				{
					sectionIndex = i;

					// lower pad
					if (p.Y >= y + sectionBandHeight - 2)
						return HitResult.SectionEdge;
					return HitResult.SectionArea;
				}
				y += sectionBandHeight;
			}

			// Past the last section, a 3-pixel strip just below its body is also its bottom edge;
			// GetSectionBounds ignores scroll, so p is moved to unscrolled coordinates first. With
			// no sections the strip has zero width and never hits.
			Rectangle rect = this.GetSectionBounds(this.GetSectionCount() - 1);
			Rectangle rl = rect;
			rl.Y = rect.Bottom;
			rl.Height = 3;
			p.Y += -canvas.AutoScrollPosition.Y;

			if (rl.Contains(p))
			{
				sectionIndex = this.GetSectionCount() - 1;
				return HitResult.SectionEdge;
			}

			return HitResult.BelowSections;
		}

		/// <summary>
		/// Handles clicks on the canvas outside the surfaces (bands, edges, margins): focuses the
		/// designer, hit-tests and acts on the result. Every path raises exactly one of
		/// DesignerClick or DesignerDoubleClick, chosen by the click count.
		/// </summary>
		internal void ProcessMouseEvent(Point mouseP, MouseEventArgs eArg, bool bDown)
		{
			Focus();

			// to canvas coordinates
			Point p = canvas.PointToClient(mouseP);

			if (eArg.Button == MouseButtons.Left)
			{
				int index = -1;
				Rectangle r = new Rectangle();
				HitResult pt = this.HitTest(p, ref index, ref r);

				if (pt == HitResult.CollapseButton) // collapse box
				{
					// Toggling collapse sets the ruler band to zero or the stored height, lays out
					// again and repaints from this band down, since every section below moves.
					bool bCollapse = !(this.IsSectionCollapsed(index));
					((SectionInfo)sections[index]).Collapsed = bCollapse;
					verticalRuler.SetBandLength(index, bCollapse ? 0.0f : GetSectionHeight(index));
					this.LayoutSections();
					Rectangle invalidArea = GetSectionBounds(index);
					invalidArea.Y -= SectionBandHeight;
					invalidArea.Y += canvas.AutoScrollPosition.Y;
					// Height runs from the band top to the bottom of the visible canvas.
					invalidArea.Height = canvas.Height + canvas.AutoScrollPosition.Y - invalidArea.Top;

					canvas.Invalidate(invalidArea, false);
					verticalRuler.Refresh();

					if (eArg.Clicks > 1)
						RaiseDesignerDoubleClick();
					else
						RaiseDesignerClick();
					return;
				}

				// section resize
				if (pt == HitResult.SectionEdge)
				{
					Rectangle bandRect = this.GetSectionBounds(index);
					// Distance in canvas pixels between the press and the section's bottom; the
					// tracker stores it as its Scroll value.
					int hitOffset = p.Y - (bandRect.Bottom - Math.Abs(canvas.AutoScrollPosition.Y));

					p = canvas.PointToScreen(p);

					this.BeginSectionTracking(index, p, hitOffset);
					if (eArg.Clicks > 1)
						RaiseDesignerDoubleClick();
					else
						RaiseDesignerClick();
					return;
				}

				// A double click on a band goes to OnDesignDoubleClick with that section's surface
				// as sender, which asks for the section's Format handler; EventArgs.Empty is not
				// an IControlHolder, so the rich text branch is skipped.
				if (pt == HitResult.SectionBody)
				{
					// double-click section band switches to script mode
					if (eArg.Button == MouseButtons.Left &&
						eArg.Clicks > 1)
						OnDesignDoubleClick(this.surfaces[index], EventArgs.Empty);
					else
						this.SelectSection(index);

					if (eArg.Clicks > 1)
						RaiseDesignerDoubleClick();
					else
						RaiseDesignerClick();
					return;
				}

				// Double clicking empty space asks for the report's ReportStart handler; a single
				// click selects the report and, when the press is within 3 pixels of the right
				// margin, starts dragging it.
				if (pt == HitResult.BelowSections || pt == HitResult.RightEdge)
				{
					if (eArg.Clicks > 1)
					{
						// show report script
						if (codeNavigateHandler != null)
							codeNavigateHandler(CodeNavigationType.Event,
								"$this", "ReportStart", "ReportStart");
					}
					else
					{
						SelectReport();

						// bounding for animated line
						BeginMarginTracking(p);
					}
				}
				else if (pt == HitResult.DataSourceIcon)
				{
					ShowDataSourceDialog();
					if (eArg.Clicks > 1)
						RaiseDesignerDoubleClick();
					else
						RaiseDesignerClick();
					return;
				}
			}
			else
			{
				if (eArg.Button == MouseButtons.Right)
				{
					// On the press, the hit section becomes active (and is selected when the band
					// was hit) before any menu exists; the menu itself opens on the release, at
					// the event's coordinates.
					if (bDown)
					{
						// switch to the section state before
						// the context menu is constructed
						int index = -1;
						Rectangle r = new Rectangle();
						HitResult pt = this.HitTest(p, ref index, ref r);

						if (pt == HitResult.SectionBody)
							this.SelectSection(index);

						if (index != -1)
							activeSection = index;
					}
					else
						this.ShowSectionContextMenu(new Point(eArg.X, eArg.Y));

					if (eArg.Clicks > 1)
						RaiseDesignerDoubleClick();
					else
						RaiseDesignerClick();
					return;
				}
			}

			if (eArg.Clicks > 1)
				RaiseDesignerDoubleClick();
			else
				RaiseDesignerClick();
		}

		/// <summary>
		/// Starts a horizontal MoveTracker only when p is within 3 pixels of the margin line; the
		/// tracker is bounded by the canvas client area, reports through OnMarginTrackMove and
		/// OnMarginMoveCompleted, and consults OnMarginMoveQueryScroll for scrolling.
		/// </summary>
		private void BeginMarginTracking(Point p)
		{
			int nLineLocation = ToPixelsX(printWidth) + canvas.AutoScrollPosition.X;

			if (p.X >= nLineLocation - 3 && p.X <= nLineLocation + 3)
			{
				MoveTracker mv = new MoveTracker();
				mv.Mode = MoveTracker.MoveMode.Horizontal;		// horizontal mover
				Rectangle rect = canvas.ClientRectangle;
				rect.X += Math.Max(0, canvas.AutoScrollPosition.X);
				rect.Width -= Math.Max(0, canvas.AutoScrollPosition.X);
				Rectangle r = canvas.ClientRectangle;
				r = canvas.RectangleToScreen(r);

				mv.LineCount = 3;
				mv.MoveCompleted += new MoveTracker.MoveEventHandler(OnMarginMoveCompleted);
				mv.MoveQueryScroll += new MoveTracker.MoveQueryHandler(OnMarginMoveQueryScroll);
				mv.TrackMove += new MoveTracker.MoveEventHandler(OnMarginTrackMove);
				mv.BeginTracking(canvas, r,
					rect, new Point(p.X, 0));
			}
		}

		/// <summary>
		/// The dialog's DataSource is written back to the report only on OK, followed by
		/// CodeDomDirty.
		/// </summary>
		internal void ShowDataSourceDialog()
		{
			DatasourceDialog dataDlg = new DatasourceDialog();

			dataDlg.DataSource = report.DataSource;
			DialogResult r = dataDlg.ShowDialog(this);
			if (r == DialogResult.OK)
			{
				report.DataSource = dataDlg.DataSource;
				if (codeDomDirtyHandler != null)
					codeDomDirtyHandler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// With ShowCodeItems, the host menu is requested with type 0 at the screen point and
		/// nothing else happens. Otherwise a BeforeContextMenuOpen subscriber may cancel, and a
		/// menu already open also cancels. The menu is assigned to ContextMenu only while it is
		/// shown, which is what the ContextMenu != null check relies on.
		/// </summary>
		private void ShowControlContextMenu(Point p)
		{
			Point scrP;

			if (ShowCodeItems)
			{
				if (vsContextMenuHandler != null)
				{
					scrP = canvas.PointToScreen(p);
					vsContextMenuHandler(0, scrP.X, scrP.Y);
				}
				return;
			}

			bool bCancel = false;
			if (this.ContextMenu != null)
				bCancel = true;
			if (beforeContextMenuHandler != null)
				beforeContextMenuHandler(this, GetSelectedObject(0), ContextMenuTypes.Control, ref bCancel);
			if (bCancel == true)
				return;

			int i = 0;
			bool bNeedEdit = this.IsSingleEditableOle();
			// Insert, separator, Cut, Copy, Paste, Delete, separator, Bring to Front, Send to
			// Back, separator and Format Border make 11; an editable OLE object adds Edit and a
			// separator at the top.
			int itemCount = 11;
			if (ShowCodeItems)
			{
				itemCount += 3;
			}
			if (bNeedEdit)
			{
				itemCount += 2;
			}

			MenuItem[] items = new MenuItem[itemCount];

			if (bNeedEdit)
			{
				items[i] = new MenuItem(Localizer.GetString("menuEdit", "&Edit"));
				items[i].Enabled = true;
				items[i].Click += new System.EventHandler(this.OnEditOleMenu);
				i++;

				items[i] = new MenuItem("-");
				i++;
			}

			items[i] = new MenuItem(Localizer.GetString("menuInsert", "Insert"));
			items[i].Enabled = true;

			MenuItem[] mi = new MenuItem[3];

			mi[0] = new MenuItem(Localizer.GetString("menuInsertReportHeaderFooter", "Insert Report Header & Footer"));
			mi[0].Enabled = CanInsertReportHeaderFooter();
			mi[0].Click += new System.EventHandler(OnInsertReportHeaderFooter);

			mi[1] = new MenuItem(Localizer.GetString("menuInsertPageHeaderFooter", "Insert Page Header & Footer"));
			mi[1].Enabled = CanInsertPageHeaderFooter();
			mi[1].Click += new System.EventHandler(OnInsertPageHeaderFooter);

			mi[2] = new MenuItem(Localizer.GetString("menuInsertGroupHeaderFooter", "Insert Group Header & Footer"));
			mi[2].Enabled = true;
			mi[2].Click += new System.EventHandler(OnInsertGroupHeaderFooter);

			items[i].MenuItems.AddRange(mi);

			i++;

			items[i] = new MenuItem("-");
			i++;

			items[i] = new MenuItem(Localizer.GetString("menuCut", "Cu&t"));
			items[i].Shortcut = Shortcut.CtrlX;
			items[i].ShowShortcut = true;
			items[i].Enabled = this.CanCutOrCopy();
			items[i].Click += new System.EventHandler(OnCut);
			i++;

			items[i] = new MenuItem(Localizer.GetString("menuCopy", "&Copy"));
			items[i].Shortcut = Shortcut.CtrlC;
			items[i].ShowShortcut = true;
			items[i].Enabled = this.CanCutOrCopy();
			items[i].Click += new System.EventHandler(OnCopy);
			i++;

			items[i] = new MenuItem(Localizer.GetString("menuPaste", "&Paste"));
			items[i].Shortcut = Shortcut.CtrlV;
			items[i].ShowShortcut = true;
			items[i].Enabled = this.CanPaste();
			items[i].Click += new System.EventHandler(OnPaste);
			i++;

			items[i] = new MenuItem(Localizer.GetString("menuDelete", "&Delete"));
			items[i].Shortcut = Shortcut.Del;
			items[i].ShowShortcut = true;
			items[i].Enabled = CanCutOrCopy();
			items[i].Click += new System.EventHandler(OnDelete);
			i++;

			items[i] = new MenuItem("-");
			i++;

			items[i] = new MenuItem(Localizer.GetString("menuBringtoFront", "Bring to &Front"));
			items[i].Enabled = this.CanChangeZOrder();
			items[i].Click += new System.EventHandler(BringToFront);
			i++;

			items[i] = new MenuItem(Localizer.GetString("menuSendToBack", "Send to &Back"));
			items[i].Enabled = this.CanChangeZOrder();
			items[i].Click += new System.EventHandler(SendToBack);
			i++;

			items[i] = new MenuItem("-");
			i++;

			items[i] = new MenuItem(Localizer.GetString("menuFormatBorder", "Format &Border"));
			items[i].Enabled = this.CanFormatBorder();
			items[i].Click += new System.EventHandler(this.FormatBorder);

			if (ShowCodeItems)
			{
				i++;
				items[i] = new MenuItem("-");

				i++;
				items[i] = new MenuItem(Localizer.GetString("menuViewCode", "&View Code"));
				items[i].Shortcut = Shortcut.F7;
				items[i].ShowShortcut = true;
				items[i].Enabled = true;
				items[i].Click += new System.EventHandler(OnViewCode);

				i++;
				items[i] = new MenuItem(Localizer.GetString("menuProperties", "&Properties"));
				items[i].Shortcut = Shortcut.F4;
				items[i].ShowShortcut = true;
				items[i].Enabled = true;
			}

			ContextMenu menu = new ContextMenu(items);
			ContextMenu = menu;

			// Show blocks until the menu closes, so the property is cleared only once the user is
			// done with it.
			ContextMenu.Show(canvas, p);

			ContextMenu = null;
		}


		internal bool IsSingleEditableOle()
		{
			if (this.GetSelectionCount() == 1)
			{
				object obj = this.GetSelectedObject(0);
				OleObject ole = obj as OleObject;
				if (ole != null && ole.CanEdit == true)
					return true;
			}
			return false;
		}

		#region REQUIRED EVENT HANDLERS
		internal bool HasMultipleGroups()
		{
			int g = this.CountGroups();
			return g > 1;
		}

		private void OnReorderGroups(object sender, EventArgs e)
		{
			ReorderGroups();
		}

		/// <summary>
		/// Collects group header names in report order, with nOffset the index of the first. After
		/// the dialog, map[i] names the original header that belongs at position i; every moved
		/// header is inserted at nOffset + i and its footer at the mirrored position. LayoutChanged
		/// is raised whether or not the dialog was accepted.
		/// </summary>
		public void ReorderGroups()
		{
			// gather group headers
			string[] headers = new string[this.CountGroups()];
			int c;
			int i, j = 0;
			int nOffset = -1;
			int nHeaders = 0;

			c = report.Sections.Count;
			for (i = 0; i < c; i++)
			{
				Section s = report.Sections[i];
				if (s.Type == SectionType.GroupHeader)
				{
					if (nOffset == -1)
					{
						nOffset = i;
					}
					nHeaders++;
					headers[j++] = s.Name;
				}
			}

			ReOrderDialog dlg = new ReOrderDialog(headers);
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				int[] map = dlg.GetGroupOrder();

				// map the new order of group headers to
				// the existing report structure
				Section[] rg = new Section[report.Sections.Count];
				for (i = 0; i < rg.Length; i++)
					rg[i] = report.Sections[i];

				for (i = 0; i < map.Length; i++)
				{
					if (map[i] != i)
					{
						Section s = rg[nOffset + map[i]];
						report.Sections.Insert(nOffset + i, s);

						// Footers mirror headers around the block: header k at nOffset + k has its
						// footer at nOffset + 2 * nHeaders - k. Example: nOffset 1 with two groups
						// pairs header 0 at index 1 with the footer at index 5.
						s = rg[nOffset + nHeaders + nHeaders - map[i]];
						report.Sections.Insert(nOffset + nHeaders + nHeaders - i, s);
					}
				}

				// Clears both indexes first so SelectSection does not return early, then selects
				// whatever section now sits at the old index.
				int index = selectedSection;
				if (index != -1)
				{
					selectedSection = -1;
					activeSection = -1;
					SelectSection(index);
				}
			}

			this.RaiseLayoutChanged(LayoutChangeType.SectionMove);
		}

		/// <summary>
		/// True when some surface has a selection and holds more than one object, so there is
		/// something to reorder against.
		/// </summary>
		public bool CanChangeZOrder()
		{
			if (selectionMode != SelectionMode.Controls)
				return false;

			bool bAllow = false;
			for (int q = surfaces.Count, p = 0; p < q; p++)
			{
				DesignSurface surface = (DesignSurface)surfaces[p];
				if (surface.selectionState.Count > 0 && surface.ObjectCount > 1)
					bAllow = true;
			}
			return bAllow;
		}

		/// <summary>
		/// Walks the merged selection from last to first, so the object at index 0 is the last one
		/// brought to the front.
		/// </summary>
		public void BringToFront(object sender, EventArgs e)
		{
			if (!CanChangeZOrder())
				return;

			int n = this.GetSelectionCount();
			for (int i = n - 1; i >= 0; i--)
			{
				ARControl c = this.GetSelectedObject(i) as ARControl;
				if (c != null) c.BringToFront();
			}

			this.RaiseLayoutChanged(LayoutChangeType.ControlZOrder);
		}

		public void SendToBack(object sender, EventArgs e)
		{
			if (!CanChangeZOrder())
				return;

			if (!CanChangeZOrder())
				return;

			int n = this.GetSelectionCount();
			for (int i = 0; i < n; i++)
			{
				ARControl c = this.GetSelectedObject(i) as ARControl;
				if (c != null) c.SendToBack();
			}

			this.RaiseLayoutChanged(LayoutChangeType.ControlZOrder);
		}

		public void ReorderSectionControls(int sectionIndex, int[] map)
		{
			DesignSurface s = surfaces[sectionIndex] as DesignSurface;
			s.ReorderObjects(map);
		}
		#endregion

		private int CountGroups()
		{
			int i, c;
			int g = 0;
			for (i = report.Sections.Count, c = 0; c < i; c++)
				if (report.Sections[c].Type == SectionType.GroupHeader)
					g++;
			return g;
		}

		/// <summary>
		/// Valid only while the rich text editor exists; the chosen field name is inserted into it.
		/// </summary>
		internal void OnInsertField(object sender, EventArgs e)
		{
			// show dialog for inserting a data field token
			RichEditInsertFieldDlg f = new RichEditInsertFieldDlg();
			if (f.ShowDialog(canvas) == DialogResult.OK)
				richEditor.InsertField(f.FieldName);
		}

		internal event VsContextMenuHandler VsContextMenu
		{
			add
			{
				vsContextMenuHandler += value;
			}
			remove
			{
				vsContextMenuHandler -= value;
			}
		}

		internal event EventHandler CodeDomDirty
		{
			add
			{
				codeDomDirtyHandler += value;
			}
			remove
			{
				codeDomDirtyHandler -= value;
			}
		}

		/// <summary>
		/// Menu for an active rich text edit, six items, with the edited control passed to
		/// BeforeContextMenuOpen as the source; scrP arrives in screen coordinates and is converted
		/// to the canvas.
		/// </summary>
		private void OnRichEditContextMenu(object sender, Point scrP)
		{
			bool bCancel = false;
			if (beforeContextMenuHandler != null)
				beforeContextMenuHandler(this, ((RichEditDesignTarget)sender).DesignControl,
					ContextMenuTypes.Control, ref bCancel);
			if (bCancel == true)
				return;

			int i = 0;

			MenuItem[] items = new MenuItem[6];

			items[i] = new MenuItem(Localizer.GetString("menuInsertField", "Insert Field"));
			items[i].Enabled = true;
			items[i].Click += new System.EventHandler(this.OnInsertField);
			i++;

			items[i] = new MenuItem("-");
			i++;

			items[i] = new MenuItem(Localizer.GetString("menuCut", "Cu&t"));
			items[i].Shortcut = Shortcut.CtrlX;
			items[i].ShowShortcut = true;
			items[i].Enabled = this.CanCutOrCopy();
			items[i].Click += new System.EventHandler(OnCut);
			i++;

			items[i] = new MenuItem(Localizer.GetString("menuCopy", "&Copy"));
			items[i].Shortcut = Shortcut.CtrlC;
			items[i].ShowShortcut = true;
			items[i].Enabled = this.CanCutOrCopy();
			items[i].Click += new System.EventHandler(OnCopy);
			i++;

			items[i] = new MenuItem(Localizer.GetString("menuPaste", "&Paste"));
			items[i].Shortcut = Shortcut.CtrlV;
			items[i].ShowShortcut = true;
			items[i].Enabled = this.CanPaste();
			items[i].Click += new System.EventHandler(OnPaste);
			i++;

			items[i] = new MenuItem(Localizer.GetString("menuDelete", "&Delete"));
			items[i].Shortcut = Shortcut.Del;
			items[i].ShowShortcut = true;
			items[i].Enabled = this.CanCutOrCopy();
			items[i].Click += new System.EventHandler(OnDelete);


			ContextMenu menu = new ContextMenu(items);
			ContextMenu = menu;

			Point p = canvas.PointToClient(scrP);
			ContextMenu.Show(canvas, p);

			ContextMenu = null;
		}

		internal event BeforeContextMenuHandler BeforeContextMenuOpen
		{
			add
			{
				beforeContextMenuHandler += value;
			}
			remove
			{
				beforeContextMenuHandler -= value;
			}
		}

		/// <summary>
		/// Same pattern as the control menu, using type 1 for the host menu; the
		/// BeforeContextMenuOpen source is the selected section in Section mode, or null with the
		/// Report menu type otherwise.
		/// </summary>
		private void ShowSectionContextMenu(Point p)
		{
			Point scrP;

			if (ShowCodeItems)
			{
				if (vsContextMenuHandler != null)
				{
					scrP = canvas.PointToScreen(p);
					vsContextMenuHandler(1, scrP.X, scrP.Y);
				}
				return;
			}

			bool bCancel = false;
			if (this.ContextMenu != null)
				bCancel = true;
			if (beforeContextMenuHandler != null)
			{
				// In Section mode selectedSection must be a valid section index, since it is used
				// directly as the indexer.
				if (selectionMode == SelectionMode.Section)
					beforeContextMenuHandler(this, this.report.Sections[selectedSection],
						ContextMenuTypes.Section, ref bCancel);
				else
					beforeContextMenuHandler(this, null, ContextMenuTypes.Report, ref bCancel);
			}
			if (bCancel == true)
				return;

			int i = 0;

			MenuItem[] items;

			// Insert, Reorder Groups, separator, Paste and Delete fill the five slots.
			if (selectionMode == SelectionMode.Section)
			{
				if (ShowCodeItems)
					items = new MenuItem[7];
				else
					items = new MenuItem[5];
			}
			else
			{
				items = new MenuItem[5];
			}

			items[i] = new MenuItem(Localizer.GetString("menuInsert", "Insert"));
			items[i].Enabled = true;

			MenuItem[] mi = new MenuItem[3];

			mi[0] = new MenuItem(Localizer.GetString("menuInsertReportHeaderFooter", "Insert Report Header & Footer"));
			mi[0].Enabled = CanInsertReportHeaderFooter();
			mi[0].Click += new System.EventHandler(OnInsertReportHeaderFooter);

			mi[1] = new MenuItem(Localizer.GetString("menuInsertPageHeaderFooter", "Insert Page Header & Footer"));
			mi[1].Enabled = CanInsertPageHeaderFooter();
			mi[1].Click += new System.EventHandler(OnInsertPageHeaderFooter);

			mi[2] = new MenuItem(Localizer.GetString("menuInsertGroupHeaderFooter", "Insert Group Header & Footer"));
			mi[2].Enabled = true;
			mi[2].Click += new System.EventHandler(OnInsertGroupHeaderFooter);

			items[i].MenuItems.AddRange(mi);

			i++;

			items[i] = new MenuItem(Localizer.GetString("menuReorderGroups", "Reorder Groups"));
			items[i].Enabled = this.HasMultipleGroups();
			items[i].Click += new System.EventHandler(this.OnReorderGroups);

			i++;

			items[i] = new MenuItem("-");
			i++;

			items[i] = new MenuItem(Localizer.GetString("menuPaste", "&Paste"));
			items[i].Shortcut = Shortcut.CtrlV;
			items[i].ShowShortcut = true;
			items[i].Enabled = this.CanPaste();
			items[i].Click += new System.EventHandler(OnPaste);
			i++;

			items[i] = new MenuItem(Localizer.GetString("menuDelete", "&Delete"));
			items[i].Shortcut = Shortcut.Del;
			items[i].ShowShortcut = true;
			items[i].Enabled = this.CanCutOrCopy();
			items[i].Click += new System.EventHandler(OnDelete);

			if (ShowCodeItems)
			{
				i++;
				items[i] = new MenuItem("-");
				i++;
				items[i] = new MenuItem(Localizer.GetString("menuViewCode", "View Code"));
				items[i].Enabled = true;
				items[i].Click += new System.EventHandler(OnViewCode);
			}

			ContextMenu menu = new ContextMenu(items);
			ContextMenu = menu;

			ContextMenu.Show(canvas, p);

			ContextMenu = null;
		}

		private void NavigateToEvent(string eventName)
		{
			if (codeNavigateHandler != null)
				codeNavigateHandler(CodeNavigationType.Event, null,
					eventName, eventName);
		}

		/// <summary>
		/// Report mode opens the ReportStart handler of "$this"; Section mode opens the selected
		/// section's Format handler; Controls mode does nothing.
		/// </summary>
		private void OnViewCode(object sender, EventArgs e)
		{
			if (selectionMode == SelectionMode.Report)
			{
				codeNavigateHandler(CodeNavigationType.ViewCode, "$this",
					"ReportStart", "");
				return;
			}

			if (selectionMode != SelectionMode.Section)
				return;

			if (selectedSection >= 0 && selectedSection < report.Sections.Count)
			{
				Section s = report.Sections[selectedSection];
				codeNavigateHandler(CodeNavigationType.ViewCode, s.Name,
					"Format", "");
			}
		}

		#region IRichEdit interface (partial)
		public bool IsRtfEditorActive()
		{
			if (richEditor == null)
				return false;

			return richEditor.IsActive;
		}

		public void EndRtfEdit()
		{
			richEditor.RefreshForeColor();
		}
		#endregion


		public bool CanFormatBorder()
		{
			return selectionMode == SelectionMode.Controls &&
				this.GetSelectionCount() > 0;
		}

		/// <summary>
		/// Collects the selected objects as ARControl, so a non-control in the selection makes the
		/// cast throw. The dialog receives the undo manager with the controls; on OK the report is
		/// marked dirty and repainted.
		/// </summary>
		internal void FormatBorder(object senderx, EventArgs eArgs)
		{

			int c = this.GetSelectionCount();
			ARControl[] rg = new ARControl[c];
			for (int i = c - 1; i >= 0; i--)
			{
				rg[i] = (ARControl)GetSelectedObject(i);
			}

			FormatBorderDialog dlg = new FormatBorderDialog(
				DesignUndo, rg);
			dlg.StartPosition = FormStartPosition.CenterParent;

			if (dlg.ShowDialog(canvas) == DialogResult.OK)
			{
				report.IsDirty = true;
				this.Refresh();
			}
		}

		/// <summary>
		/// In Section mode the Detail section cannot be cut or deleted; with selectedSection at -1
		/// the first section is checked.
		/// </summary>
		public bool CanCutOrCopy()
		{
			if (IsRtfEditorActive())
				return richEditor.CanCut();

			if (selectionMode == SelectionMode.Report)
				return false;

			if (selectionMode == SelectionMode.Section)
			{
				if (report.Sections[selectedSection == -1 ? 0 : selectedSection].Type == SectionType.Detail)
					return false;
				return true;
			}

			return this.GetSelectionCount() != 0;
		}


		/// <summary>
		/// Copy the entire control list to clipboard.
		/// </summary>
		internal void CopySelection()
		{
			if (IsRtfEditorActive())
			{
				richEditor.Copy2();
				return;
			}

			// Serializes every control selected on any surface into one XML document and puts the
			// saved stream on the clipboard under ClipboardFormat; Report and Section modes and an
			// empty selection copy nothing.
			if (selectionMode != SelectionMode.Controls)
				return;
			int c;
			ArrayList controls = new ArrayList();

			c = surfaces.Count;
			for (int n = 0; n < c; n++)
			{
				DesignSurface surface = (DesignSurface)surfaces[n];
				for (int p = 0; p < surface.selectionState.Count; p++)
				{
					ReportDesignSite.IControlHolder holder = (ReportDesignSite.IControlHolder)surface.selectionState[p];
					controls.Add(holder.ControlRef);
				}
			}

			if (controls.Count == 0)
				return;

			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\" ?><ActiveReportsClipboardV1></ActiveReportsClipboardV1>");

			XmlNode root = doc.DocumentElement;

			c = controls.Count;
			for (int i = 0; i < c; i++)
			{
				// Each control writes itself into its element; the Type attribute records its full
				// type name so PasteSelection can recreate it.
				XmlNode node = doc.CreateNode(XmlNodeType.Element, "Control",
					"DataDynamics");

				ARControl control = controls[i] as ARControl;
				((IPersistControl)control).WriteXml(node as XmlElement);

				XmlAttribute attrib = doc.CreateAttribute("Type");
				attrib.Value = control.GetType().ToString();
				node.Attributes.Append(attrib);
				root.AppendChild(node);
			}

			MemoryStream stream = new MemoryStream();

			doc.Save(stream);
			// Rewind so the clipboard reads the stream from the start.
			stream.Seek(0, SeekOrigin.Begin);

			DataObject t = new DataObject(ClipboardFormat, stream);
			// The second argument asks the clipboard to keep the data after the application exits.
			Clipboard.SetDataObject(t, true);

			stream.Dispose();

			if (doc is IDisposable)
				((IDisposable)doc).Dispose();
		}

		internal bool CanPaste()
		{
			if (IsRtfEditorActive())
				return richEditor.CanPaste();

			IDataObject data = Clipboard.GetDataObject();

			// Mono gives no data object for an empty clipboard.
			bool cg = data != null && data.GetDataPresent(ClipboardFormat);

			return cg;
		}

		/// <summary>
		/// Checks whether the designer or the rich text editor has a selection.
		/// </summary>
		/// <param name="designer"></param>
		/// <returns></returns>
		internal bool HasDesignerSelection(Designer designer)
		{
			if (IsRtfEditorActive())
				return richEditor.HasSelection();

			return designer.GetSelectionCount() != 0;
		}

		internal void ResetRtfState()
		{
			if (IsRtfEditorActive())
			{
				richEditor.Undo2();
				return;
			}
		}

		/// <summary>
		/// Paste a group of controls from clipboard.
		/// </summary>
		internal void PasteSelection()
		{
			if (IsRtfEditorActive())
			{
				richEditor.Paste2();
				return;
			}

			// Reads the XML stream from the clipboard, recreates each control by its Type
			// attribute, shifts the group to a target position and adds it to a target section
			// inside one undo composite, then selects the pasted controls. Both the document and
			// the reader have their XmlResolver cleared.
			IDataObject data = Clipboard.GetDataObject();
			Stream stream = (Stream)data.GetData(ClipboardFormat);
			if (stream == null)
				return;
			// Mono's clipboard hands back the stream the copy put there, closed once copied,
			// where Windows gives a new one each time.
			if (stream is MemoryStream)
				stream = new MemoryStream(((MemoryStream)stream).ToArray());

			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;

			XmlTextReader xr;
			xr = new XmlTextReader(stream);
			xr.XmlResolver = null;

			// Malformed clipboard XML ends the paste without any change.
			try
			{
				doc.Load(xr);
				xr.Close();
			}
			catch (System.Exception)
			{
				return;
			}

			XmlNodeList list = doc.DocumentElement.ChildNodes;

			// Target: the selected section in Section mode, else activeSection when valid, else
			// the first Detail section, else the first section.
			Section section;

			/* if no current sections, use the clicked section, it might
			 * get preset by the caller on right-click.
			 */
			if (selectionMode == SelectionMode.Section)
			{
				section = report.Sections[selectedSection];
			}
			else if (activeSection >= 0 && activeSection < report.Sections.Count)
			{
				try
				{
					section = report.Sections[activeSection];
				}
				catch (Exception)
				{
					section = report.Sections[0];
				}
			}
			else
			{
				section = null;

				foreach (Section s in report.Sections)
				{
					if (s is Detail)
					{
						section = s;
						break;
					}
				}

				if (section == null)
				{
					int n = report.Sections.Count;
					if (n > 0)
						section = report.Sections[0];
				}
			}

			ARControl c;

			// The parent is used as IARNETDesigner only in Controls mode, and must implement it
			// there.
			IARNETDesigner axDes = Parent as IARNETDesigner;
			RectangleF designerBounds = (RectangleF)Rectangle.Empty;

			// we're pasting controls, so first we should calc the offset
			if (selectionMode == SelectionMode.Controls)
			{
				// In Controls mode the paste lands below the current selection: X becomes the
				// selection's smallest left and Y its largest bottom plus one grid step. Example:
				// selection from x 0.5 with bottom 1.0 and 16 grid steps per inch gives (0.5,
				// 1.0625). Otherwise designerBounds stays empty and the group's top-left lands at
				// (0, 0).
				float maxBottom = 0.0f,
					maxRight = 0.0f;

				designerBounds = (RectangleF)Rectangle.Empty;

				RectangleF r = RectangleF.Empty;
				designerBounds.X = designerBounds.Y = -1.0f;
				object[] sels = axDes.GetSelection();
				for (int i = 0; i < sels.Length; i++)
				{
					if (sels[i] is ARControl)
					{
						c = sels[i] as ARControl;
						r = c.GetBounds();
						if ((r.X < designerBounds.X) || (designerBounds.X == -1))
							designerBounds.X = r.X;
						if ((r.Y < designerBounds.Y) || (designerBounds.Y == -1))
							designerBounds.Y = r.Y;
						if (r.Right > maxRight)
							maxRight = r.Right;
						if (r.Bottom > maxBottom)
							maxBottom = r.Bottom;
					}
				}
				designerBounds.Height = maxBottom - r.Top;
				designerBounds.Width = maxRight - r.Right;

				int nGap = RegistryStorage.RegistrySettings.GetInt("GridY", 16);

				designerBounds.X = designerBounds.X;
				designerBounds.Y = maxBottom + 1f / gridSettings.gridHeight;

			}

			// we have to deserialize and add as a collection, otherwise
			// there is no way we can preserve the Z-Order, and tab index.
			ArrayList arl = new ArrayList();
			for (int i = 0; i < list.Count; i++)
			{
				XmlNode item = list[i];
				String type = ((XmlNode)item.Attributes["Type"]).Value;
				object o = null;
				// A CustomControl is created with a null type before reading its XML; any other
				// type name is instantiated from the assembly that defines ActiveReport, and
				// objects that are not ARControl are skipped.
				if (String.Compare(type, "DataDynamics.ActiveReports.CustomControl", true) == 0)
				{
					o = new DataDynamics.ActiveReports.CustomControl((Type)null);
				}
				else
				{
					o = typeof(DataDynamics.ActiveReports.ActiveReport).Assembly.CreateInstance(type);
				}

				if (o is ARControl)
				{
					((IPersistControl)o).ReadXml(item);
					ARControl c1 = (ARControl)o;
					arl.Add(c1);
				}
			}
			int num = arl.Count;

			if (num != 0)
			{
				float pi;
				pi = this.report.PrintWidth;

				RectangleF bounds = RectangleF.Empty;
				bounds.X = bounds.Y = -1.0f;

				ARControl[] pasted = new ARControl[num];

				// Finds the pasted group's smallest left and top, using -1 as "not set yet" the
				// same way designerBounds does.
				for (int i = 0; i < num; i++)
				{
					pasted[i] = (ARControl)arl[i];
					RectangleF r = pasted[i].GetBounds();

					if ((r.X < bounds.X) || (bounds.X == -1))
						bounds.X = r.X;
					if ((r.Y < bounds.Y) || (bounds.Y == -1))
						bounds.Y = r.Y;
				}

				PointF pt = PointF.Empty;
				for (int i = 0; i < num; i++)
				{
					pt = pasted[i].Location;

					// Each control keeps its place relative to the group while the group's corner
					// moves to designerBounds.
					pt.X += (designerBounds.X - bounds.X);
					pt.Y += (designerBounds.Y - bounds.Y);

					pasted[i].Location = pt;
				}

				if (pasteSection != activeSection)
					pasteSection = activeSection;

				// The undo item is recorded after AddRange; its Do removes the controls again. The
				// section is then sized to fit inside the same composite.
				this.DesignUndo.BeginComposite(Localizer.GetString("UNDOPASTECONTROLS", "Paste Controls"));

				PasteControlsUndo cMds = new PasteControlsUndo(
					this, section, pasted);
				section.Controls.AddRange(pasted);
				this.DesignUndo.AddUndoItem(cMds);
				section.SizeToFit(false);
				this.DesignUndo.EndComposite();
				// The first control replaces the selection and the rest are added to it.
				for (int i = 0; i < num; i++)
				{
					this.SelectObject((ARControl)arl[i],
						(i == 0) ? false : true);
				}
			}

			if (doc is IDisposable)
				((IDisposable)doc).Dispose();
		}

		#region Commands
		private void OnCut(object sender, EventArgs e)
		{
			CutSelection();
		}

		private void OnCopy(object sender, EventArgs e)
		{
			CopySelection();
		}

		private void OnPaste(object sender, EventArgs e)
		{
			PasteSelection();
		}

		private void OnDelete(object sender, EventArgs e)
		{
			DeleteSelection();
		}

		/// <summary>
		/// Cut is copy then delete; in Section mode CopySelection does nothing, so cutting a
		/// section deletes it without putting anything on the clipboard.
		/// </summary>
		internal void CutSelection()
		{
			if (IsRtfEditorActive())
			{
				richEditor.Cut2();
				return;
			}
			this.CopySelection();
			this.DeleteSelection();
		}

		/// <summary>
		/// Undo entry for a paste: Do removes the pasted controls and records a RemoveControlsUndo
		/// in its place, so each undo or redo step pushes its opposite. The array is cloned so
		/// later changes to the caller's array do not reach it.
		/// </summary>
		private class PasteControlsUndo : UndoManager.UndoCommand
		{
			private DataDynamics.ActiveReports.Section section;

			private DataDynamics.ActiveReports.ARControl[] controls;
			private ReportDesignSurface owner;
			public PasteControlsUndo(ReportDesignSurface desWin, DataDynamics.ActiveReports.Section section, DataDynamics.ActiveReports.ARControl[] controls)
			{
				this.owner = desWin;
				this.section = section;

				this.controls = (DataDynamics.ActiveReports.ARControl[])controls.Clone();
				this.name = Localizer.GetString("UNDOPASTECONTROL", "Paste control(s)");

			}

			public override void Do()
			{
				RemoveControlsUndo undo = new RemoveControlsUndo(
					this.owner, this.section, this.controls);

				this.owner.DesignUndo.BeginComposite(undo.name);
				this.owner.DesignUndo.AddUndoItem(undo);

				// remove the controls
				for (int q = this.controls.Length, i = 0; i < q; i++)
				{
					this.section.Controls.Remove(this.controls[i]);
				}

				this.owner.SelectReport();

				this.owner.RaiseLayoutChanged(LayoutChangeType.ControlDelete);

				this.owner.DesignUndo.EndComposite();
			}
		}

		/// <summary>
		/// Mirror of PasteControlsUndo: Do adds the controls back, records a PasteControlsUndo and
		/// selects the report.
		/// </summary>
		private class RemoveControlsUndo : UndoManager.UndoCommand
		{
			private DataDynamics.ActiveReports.Section section;
			private DataDynamics.ActiveReports.ARControl[] controls;
			private ReportDesignSurface owner;
			public RemoveControlsUndo(ReportDesignSurface desWin, DataDynamics.ActiveReports.Section section, DataDynamics.ActiveReports.ARControl[] controls)
			{
				this.owner = desWin;
				this.section = section;
				this.controls = (DataDynamics.ActiveReports.ARControl[])controls.Clone();

				this.name = Localizer.GetString("UNDOREMOVECONTROL", "Remove control(s)");
			}

			public override void Do()
			{
				PasteControlsUndo undo = new PasteControlsUndo(
					this.owner, this.section, this.controls);

				this.owner.DesignUndo.BeginComposite(undo.name);
				this.owner.DesignUndo.AddUndoItem(undo);

				this.section.Controls.AddRange(this.controls);

				this.owner.SelectReport();

				this.owner.RaiseLayoutChanged(LayoutChangeType.ControlAdd);
				this.owner.DesignUndo.EndComposite();
			}
		}

		/// <summary>
		/// With the rich text editor open, deletes text. In Section mode, deletes the selected
		/// header and its footer together, never the Detail. In Controls mode, removes each
		/// selected control with its own ControlRemoveUndo inside one composite, then selects the
		/// report when nothing remains selected.
		/// </summary>
		internal void DeleteSelection()
		{
			if (IsRtfEditorActive())
			{
				richEditor.DeleteSelection();
				return;
			}

			if (IsSectionSelected())
			{
				if (selectedSection == -1)
					return;

				Section c = report.Sections[selectedSection];

				switch (c.Type)
				{
					case SectionType.Detail:
						// the detail section cannot be deleted
						return;

					case SectionType.ReportHeader:
					case SectionType.PageHeader:
					case SectionType.GroupHeader:
					case SectionType.GroupFooter:
					case SectionType.PageFooter:
					case SectionType.ReportFooter:
						// a header is always removed together with its footer
						int j = report.Sections.Count - 1 - selectedSection;

						// Header and footer sit at mirrored positions, j = count - 1 - selected;
						// example: 5 sections with the page header at 1 put the footer at 3. The
						// higher index is removed first so the lower one stays valid.
						this.DesignUndo.BeginComposite(Localizer.GetString("UNDODELETESELECTION", "Delete Section"));

						if (selectedSection > j)
						{
							// Each SectionRestoreUndo captures the section and its index before
							// removal, so undoing reinserts it there.
							SectionRestoreUndo cMe = new SectionRestoreUndo(
								this, report.Sections[selectedSection], selectedSection
								);
							report.Sections.Remove(selectedSection);
							this.DesignUndo.AddUndoItem(cMe);

							cMe = new SectionRestoreUndo(
								this, report.Sections[j], j);
							report.Sections.Remove(j);
							this.DesignUndo.AddUndoItem(cMe);
						}
						else
						{
							int t = selectedSection;

							SectionRestoreUndo cMe = new SectionRestoreUndo(
								this, report.Sections[j], j);
							report.Sections.Remove(j);
							this.DesignUndo.AddUndoItem(cMe);

							cMe = new SectionRestoreUndo(
								this, report.Sections[t], t);
							report.Sections.Remove(t);
							this.DesignUndo.AddUndoItem(cMe);
						}
						this.DesignUndo.EndComposite();
						break;
				}
			}
			else if (IsReportSelected())
			{
				return;
			}
			else
			{

				int i;
				bool delete = false;
				int total = 0;
				IDesignObject firstDes = null;
				for (i = 0; i < surfaces.Count; i++)
				{
					DesignSurface surface = (DesignSurface)surfaces[i];
					total += surface.selectionState.Count;
					if (surface.selectionState.Count != 0)
						firstDes = surface.selectionState[0];
				}

				if (total != 0)
				{
					string label;
					if (total == 1)
					{
						ReportDesignSite.IControlHolder l = firstDes as ReportDesignSite.IControlHolder;
						if (l != null)
						{
							label = String.Format(Localizer.GetString("UNDODELETECONTROL", "Delete {0}"), l.ControlRef.Name);
						}
						else
						{
							label = Localizer.GetString("UNDODELETEOBJECT", "Delete Object");
						}
					}
					else
					{
						label = String.Format(Localizer.GetString("UNDODELETEOBJECTS", "Delete {0} objects"), total);
					}

					this.DesignUndo.BeginComposite(label);

					for (i = 0; i < surfaces.Count; i++)
					{
						DesignSurface surface = (DesignSurface)surfaces[i];

						for (int j = 0; j < surface.selectionState.Count; j++)
						{
							ReportDesignSite.IControlHolder holder = (ReportDesignSite.IControlHolder)surface.selectionState[j];

							// last chance before we actually delete the controls.
							CancelEventArgs cancelArgs = new CancelEventArgs();
							// Validation runs once per control, and a subscriber that cancels
							// keeps that control.
							this.OnValidating(cancelArgs);
							if (cancelArgs.Cancel)
							{
								continue;
							}

							// The surface index i is used as the section index, relying on
							// surfaces and report.Sections being aligned.
							ControlRemoveUndo undo = new ControlRemoveUndo(
								this, report.Sections[i], holder.ControlRef);
							this.DesignUndo.AddUndoItem(undo);

							report.Sections[i].Controls.Remove(holder.ControlRef);
							delete = true;
						}

						if (delete == true)
							surface.selectionState.DeselectAllIfAny();
					}
					this.DesignUndo.EndComposite();
				}

				if (GetSelectionCount() == 0 && selectionMode == SelectionMode.Controls)
				{
					SelectReport();
				}
			}
		}

		/// <summary>
		/// Undo entry that removes a section at its index and records a SectionRestoreUndo; the
		/// insert handlers record it so undo removes newly inserted sections. Exceptions are
		/// swallowed, so a failed step leaves no opposite entry.
		/// </summary>
		private class SectionRemoveUndo : UndoManager.UndoCommand
		{
			private DataDynamics.ActiveReports.Section section;
			private ReportDesignSurface owner;
			private int sectionIndex;
			public SectionRemoveUndo(ReportDesignSurface desWin, DataDynamics.ActiveReports.Section section, int secIndex)
			{
				this.section = section;
				owner = desWin;
				sectionIndex = secIndex;

			}

			public override void Do()
			{
				try
				{
					SectionRestoreUndo cMe = new SectionRestoreUndo(
						this.owner, this.section, this.sectionIndex);

					this.owner.report.Sections.Remove(this.sectionIndex);

					this.owner.DesignUndo.AddUndoItem(cMe);
				}
				catch (Exception)
				{
				}
			}

		}

		/// <summary>
		/// Undo entry that reinserts a section at its former index and records a SectionRemoveUndo
		/// as its opposite.
		/// </summary>
		private class SectionRestoreUndo : UndoManager.UndoCommand
		{
			private DataDynamics.ActiveReports.Section section;
			private ReportDesignSurface owner;
			private int sectionIndex;
			public SectionRestoreUndo(ReportDesignSurface desWin, DataDynamics.ActiveReports.Section section, int secIndex)
			{
				this.section = section;
				owner = desWin;
				sectionIndex = secIndex;

			}

			public override void Do()
			{
				try
				{
					SectionRemoveUndo cMf = new SectionRemoveUndo(
						this.owner, this.section, this.sectionIndex);

					this.owner.report.Sections.Insert(this.sectionIndex, this.section);

					this.owner.DesignUndo.AddUndoItem(cMf);
				}
				catch (Exception)
				{
				}
			}

		}

		/// <summary>
		/// Undo entry for a removed control: Do puts it back in its section, records a
		/// ControlAddUndo, raises LayoutChanged and selects it, all in one composite.
		/// </summary>
		private class ControlRemoveUndo : UndoManager.UndoCommand
		{
			private DataDynamics.ActiveReports.Section section;
			private DataDynamics.ActiveReports.ARControl control;
			private ReportDesignSurface owner;
			public ControlRemoveUndo(ReportDesignSurface parent, DataDynamics.ActiveReports.Section section,
				DataDynamics.ActiveReports.ARControl control)
			{
				owner = parent;
				this.section = section;
				this.control = control;
				name = String.Format(Localizer.GetString("UNDOREMOVECONTROL", "Remove {0}"), control.Name);
			}

			public override void Do()
			{
				owner.DesignUndo.BeginComposite(String.Format(Localizer.GetString("UNDOCREATECONTROL", "Create control {0}"), control.Name));

				ControlAddUndo undo = new ControlAddUndo(
					owner, section, control);
				owner.DesignUndo.AddUndoItem(undo);

				section.Controls.Add(control);

				owner.RaiseLayoutChanged(LayoutChangeType.ControlAdd);

				owner.SelectObject(control, false);

				owner.DesignUndo.EndComposite();
			}
		}

		/// <summary>
		/// Undo entry for an added control: Do removes it, records a ControlRemoveUndo and selects
		/// the report.
		/// </summary>
		private class ControlAddUndo : UndoManager.UndoCommand
		{
			private DataDynamics.ActiveReports.Section section;
			private DataDynamics.ActiveReports.ARControl control;
			private ReportDesignSurface owner;
			public ControlAddUndo(ReportDesignSurface desWin, DataDynamics.ActiveReports.Section section,
				DataDynamics.ActiveReports.ARControl control)
			{
				owner = desWin;
				this.section = section;
				this.control = control;

				name = String.Format(Localizer.GetString("UNDOADDCONTROL", "Add control {0}"), control.Name);
			}

			public override void Do()
			{
				ControlRemoveUndo undo = new ControlRemoveUndo(
					owner, section, control);
				owner.DesignUndo.BeginComposite(undo.name);
				owner.DesignUndo.AddUndoItem(undo);

				section.Controls.Remove(control);

				owner.SelectReport();

				owner.RaiseLayoutChanged(LayoutChangeType.ControlDelete);

				owner.DesignUndo.EndComposite();
			}
		}

		private bool IsSectionSelected()
		{
			return selectionMode == SelectionMode.Section;
		}

		private bool IsReportSelected()
		{
			return (selectionMode == SelectionMode.Report);
		}

		public void OnEditOleMenu(object sender, EventArgs e)
		{
			if (this.GetSelectionCount() == 1)
			{
				object obj = this.GetSelectedObject(0);
				OleObject ole = obj as OleObject;
				if (ole != null && ole.CanEdit == true)
					ole.Edit(this);
			}
		}

		/// <summary>
		/// Disposes any open context menu first. When the first section is not a ReportHeader,
		/// InsertReportHF adds the pair, taken to be at the first and last positions, and one
		/// composite records removing both. SelectSection(-1) before SelectSection(0) forces a
		/// fresh selection even when section 0 was already selected.
		/// </summary>
		public void OnInsertReportHeaderFooter(object sender, EventArgs e)
		{
			if (this.ContextMenu != null)
			{
				this.ContextMenu.Dispose();
				this.ContextMenu = null;
			}

			if (!(report.Sections[0] is ReportHeader))
			{
				report.Sections.InsertReportHF();

				//get the index of the report header/footer

				int iFirst = 0;		// ReportHeader
				int iLast = report.Sections.Count - 1;		// Last = ReportFooter

				this.DesignUndo.BeginComposite(Localizer.GetString("UNDOINSERTREPORTHEADERFOOTER", "Insert Report Header/Footer"));

				SectionRemoveUndo cMg = new SectionRemoveUndo(
					this, report.Sections[iFirst], iFirst);

				DesignUndo.AddUndoItem(cMg);

				cMg = new SectionRemoveUndo(
					this, report.Sections[iLast], iLast);

				DesignUndo.AddUndoItem(cMg);

				DesignUndo.EndComposite();
			}

			SelectSection(-1);
			SelectSection(0);
		}

		/// <summary>
		/// InsertPageHF runs even when a page header exists; the undo entries and the forced
		/// reselect happen only when none existed before. The page header's index c is found after
		/// insertion and its footer is taken at the mirrored index count - 1 - c.
		/// </summary>
		public void OnInsertPageHeaderFooter(object sender, EventArgs e)
		{
			int i, c;
			bool pageHeaderExists = false;

			for (i = report.Sections.Count, c = 0; c < i; c++)
				if (report.Sections[c] is PageHeader)
				{
					pageHeaderExists = true;
					break;
				}

			report.Sections.InsertPageHF();

			for (i = report.Sections.Count, c = 0; c < i; c++)
				if (report.Sections[c] is PageHeader)
				{
					SelectSection(c);
					break;
				}

			//get the index of the page header/footer

			if (pageHeaderExists == false )
			{

				this.DesignUndo.BeginComposite(Localizer.GetString("UNDOINSERTPAGEHEADERFOOTER", "Insert Page Header/Footer"));

				SectionRemoveUndo
					cMg = new SectionRemoveUndo(
					this, report.Sections[c], c);

				DesignUndo.AddUndoItem(cMg);

				cMg = new SectionRemoveUndo(
					this, report.Sections[report.Sections.Count - 1 - c],

					(report.Sections.Count - 1 - c));

				DesignUndo.AddUndoItem(cMg);

				DesignUndo.EndComposite();

				SelectSection(-1);
				SelectSection(c);

			}
		}

		/// <summary>
		/// Refuses a 33rd group. The code takes the new pair to be the innermost one, around a
		/// Detail at the middle index. Example: with a page header and footer, 5 sections after
		/// insertion give iFirst = 4 / 2 - 1 = 1 and iLast = 3, on either side of the Detail at 2.
		/// </summary>
		public void OnInsertGroupHeaderFooter(object sender, EventArgs e)
		{
			int n = 0;
			for (int i = report.Sections.Count, c = 0; c < i; c++)
				if (report.Sections[c] is GroupHeader)
					n++;
			if (n >= 32)
			{
				MessageBox.Show(this,
					"Too many groups. ActiveReports supports a maximum of 32 groups");
				return;
			}

			report.Sections.InsertGroupHF();

			//get the index of the group header/footer
			int iFirst = (report.Sections.Count - 1) / 2 - 1;
			int iLast = iFirst + 2;
			selectedSection = -1;
			activeSection = -1;

			// iFirst is -1 only with fewer than 3 sections, e.g. (2 - 1) / 2 - 1 = -1; then no
			// undo is recorded and nothing is selected.
			if (iFirst != -1)
			{

				this.DesignUndo.BeginComposite(Localizer.GetString("UNDOINSERTREGROUPHEADERFOOTER", "Insert Group Header/Footer"));

				SectionRemoveUndo
					cMg = new SectionRemoveUndo(
					this, report.Sections[iFirst], iFirst);

				DesignUndo.AddUndoItem(cMg);

				cMg = new SectionRemoveUndo(
					this, report.Sections[iLast], iLast);

				DesignUndo.AddUndoItem(cMg);

				DesignUndo.EndComposite();

				SelectSection(-1);
				SelectSection(iFirst);
			}
		}

		public bool CanInsertReportHeaderFooter()
		{
			if (report == null)
				return false;

			for (int i = 0; i < report.Sections.Count; i++)
			{
				if (report.Sections[i].Type == SectionType.ReportHeader)
					return false;
			}
			return true;
		}

		public bool CanInsertPageHeaderFooter()
		{
			if (report == null)
				return false;

			for (int i = 0; i < report.Sections.Count; i++)
			{
				if (report.Sections[i].Type == SectionType.PageHeader)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Scroll callback while dragging a section edge: the first call only sets Handled. Moving
		/// down enlarges the scroll height by the step and scrolls down; moving up scrolls up. The
		/// tracker's overlay is then anchored to the tracked section's top in the new scroll
		/// position, with height -1 as unbounded.
		/// </summary>
		private void OnSectionMoveQueryScroll(object sender, MoveTracker.MoveQueryEventArgs e)
		{
			if (e.Handled == false)
			{
				e.Handled = true;
				return;
			}

			if (e.Direction == MoveTracker.MoveDirection.Down)
			{
				int i = canvas.AutoScrollPosition.Y;
				int c = Math.Max(canvas.AutoScrollMinSize.Height,
					canvas.ClientRectangle.Height);
				canvas.AutoScrollMinSize = new Size(canvas.AutoScrollMinSize.Width,
					c + e.Distance);
				// AutoScrollPosition reads negative but is set with positive offsets, so the value
				// read is negated first. Example: scrolled 40 down reads -40, so the new offset is
				// 40 plus the step.
				canvas.AutoScrollPosition = new Point(-canvas.AutoScrollPosition.X,
					i < 0 ? -i + e.Distance : i + e.Distance);

				this.SyncScrollPosition(true);
				canvas.Update();
			}

			if (e.Direction == MoveTracker.MoveDirection.Up)
			{
				// mover state
				int i = canvas.AutoScrollPosition.Y;

				canvas.AutoScrollPosition = new Point(
					-canvas.AutoScrollPosition.X,
					i < 0 ? -i - e.Distance : i - e.Distance);

				Console.WriteLine(e.Position.ToString());

				this.SyncScrollPosition(true);
				canvas.Update();
			}

			Rectangle r = ((MoveTracker)sender).OverlayBounds;
			Rectangle rect = GetSectionBounds(trackedSection);
			r.Y = rect.Top - Math.Abs(canvas.AutoScrollPosition.Y);
			r.Height = -1;
			((MoveTracker)sender).OverlayBounds = r;
		}

		/// <summary>
		/// Fires in the course of horizontal moving, left-hand side is at fixed
		/// coordinates.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnMarginMoveQueryScroll(object sender, MoveTracker.MoveQueryEventArgs e)
		{
			// Right grows the scroll width by the step and scrolls right; Left scrolls left, and
			// at the left edge the first call is dropped without setting Handled. Down and Up
			// scroll vertically and also set the tracked section's ruler band from the cursor
			// position.
			if (e.Direction == MoveTracker.MoveDirection.Right)
			{
				if (e.Handled == false)
				{
					e.Handled = true;
					return;
				}

				// mover state
				int i = canvas.AutoScrollPosition.X;
				int c = Math.Max(canvas.AutoScrollMinSize.Width + e.Distance,
					canvas.ClientRectangle.Width + e.Distance);
				canvas.AutoScrollMinSize = new Size(c,
					canvas.AutoScrollMinSize.Height);
				canvas.AutoScrollPosition = new Point(
					i < 0 ? -i + e.Distance : i + e.Distance,
					-canvas.AutoScrollPosition.Y);

				this.SyncScrollPosition(false);

				horizontalRuler.Refresh();
				canvas.Update();
			}

			if (e.Direction == MoveTracker.MoveDirection.Left)
			{
				// mover state
				int i = canvas.AutoScrollPosition.X;

				if (e.Handled == false)
				{
					// block first call. to the tune of Mouse offset
					if (i == 0)
						return;
					e.Handled = true;
					return;
				}

				canvas.AutoScrollPosition = new Point(
					i < 0 ? -i - e.Distance : i - e.Distance,
					-canvas.AutoScrollPosition.Y);

				this.SyncScrollPosition(false);

				horizontalRuler.Refresh();
				canvas.Update();
			}


			if (e.Direction == MoveTracker.MoveDirection.Down)
			{
				// mover state
				int i = canvas.AutoScrollPosition.Y;
				int c = Math.Max(canvas.AutoScrollMinSize.Height,
					canvas.ClientRectangle.Height);
				canvas.AutoScrollMinSize = new Size(canvas.AutoScrollMinSize.Width,
					c + e.Distance);
				canvas.AutoScrollPosition = new Point(-canvas.AutoScrollPosition.X,
					i < 0 ? -i + e.Distance : i + e.Distance);

				// The band length is the cursor Y minus the negative scroll position, i.e.
				// unscrolled canvas pixels, converted to inches.
				verticalRuler.SetBandLength(trackedSection, ToInchesY(e.Position.Y - canvas.AutoScrollPosition.Y));

				this.SyncScrollPosition(true);
				verticalRuler.Refresh();
				canvas.Update();
			}

			if (e.Direction == MoveTracker.MoveDirection.Up)
			{
				// mover state
				int i = canvas.AutoScrollPosition.Y;

				canvas.AutoScrollPosition = new Point(
					-canvas.AutoScrollPosition.X,
					i < 0 ? -i - e.Distance : i - e.Distance);

				Console.WriteLine(e.Position.ToString());

				verticalRuler.SetBandLength(trackedSection, ToInchesY(e.Position.Y - canvas.AutoScrollPosition.Y));

				this.SyncScrollPosition(true);
				verticalRuler.Refresh();
				canvas.Update();
			}
		}

		/// <summary>
		/// Generic tracker scroll for the canvas; directions are flags and may combine. The scroll
		/// is taken as positive offsets, moved by e.Distance on each set axis, applied, and the
		/// position the canvas accepted is returned in e.Position. Example: offset (0, 50) with
		/// Down|Right and distance 10 requests (10, 60).
		/// </summary>
		public void OnCanvasMoveQueryScroll(object sender, MoveTracker.MoveQueryEventArgs e)
		{
			// no ruler involved
			if (e.Handled == false)
			{
				e.Handled = true;
				return;
			}

			Point p = new Point(Math.Abs(canvas.AutoScrollPosition.X),
				Math.Abs(canvas.AutoScrollPosition.Y));

			if ((e.Direction & MoveTracker.MoveDirection.Right) != 0)
			{
				p.X += e.Distance;
			}

			if ((e.Direction & MoveTracker.MoveDirection.Left) != 0)
			{
				p.X -= e.Distance;
			}

			if ((e.Direction & MoveTracker.MoveDirection.Down) != 0)
			{
				p.Y += e.Distance;
			}

			if ((e.Direction & MoveTracker.MoveDirection.Up) != 0)
			{
				p.Y -= e.Distance;
			}

			canvas.AutoScrollPosition = p;

			if ((e.Direction & MoveTracker.MoveDirection.Left) != 0 ||
				(e.Direction & MoveTracker.MoveDirection.Right) != 0)
			{
				this.SyncScrollPosition(false);
				horizontalRuler.Refresh();
			}

			if ((e.Direction & MoveTracker.MoveDirection.Up) != 0 ||
				(e.Direction & MoveTracker.MoveDirection.Down) != 0)
			{
				verticalRuler.Refresh();
				this.SyncScrollPosition(true);
			}
			canvas.Update();

			e.Position = new Point(Math.Abs(canvas.AutoScrollPosition.X),
				Math.Abs(canvas.AutoScrollPosition.Y));
		}

		#endregion

		#region banding interface
		// ruler handling common code
		private void OnRulerSizeBand(object sender, BandRuler.BandSizeEventArgs e)
		{
			// Vertical ruler: a SizeToFit request fits the section to its controls, otherwise a
			// band drag starts section tracking from the ruler's mouse position. Any size event
			// from the horizontal ruler starts margin tracking, which only proceeds within 3
			// pixels of the margin.
			if (sender.Equals(verticalRuler))
			{
				if (e.SizeToFit == true)		// vertical ruler section band
				{
					if (e.BandIndex >= 0 && e.BandIndex < report.Sections.Count)
					{
						report.Sections[e.BandIndex].SizeToFit();
					}
				}
				else
				{
					if (e.BandIndex != -1)
					{
						this.BeginSectionTracking(e.BandIndex, e.MousePosition, e.HitOffset);
					}
				}
			}
			else
			{
				Point mp = canvas.PointToClient(e.MousePosition);
				BeginMarginTracking(mp);
			}
		}
		#endregion

		#region horizontal ruler events
		// horizontal ruler events
		private void OnHorizontalRulerSelect(object sender, int bandIndex, int startPos, int length)
		{
			// a rather small selection is ignored
			if (length < 3)
				return;

			// for all surfaces, we want the same selection rectangle
			for (int i = 0; i < surfaces.Count; i++)
			{
				// Applies the same horizontal strip from the ruler selection to every surface,
				// spanning each surface's height; selections shorter than 3 pixels were already
				// ignored.
				DesignSurface surface = (DesignSurface)surfaces[i];
				RectangleF rSel = new RectangleF(this.ToInchesX(startPos),
					0,
					this.ToInchesY(length),
					surface.Height);
				surface.SelectObjectsInRect(rSel, false);
			}
		}
		// vertical ruler events
		private void OnVerticalRulerSelect(object sender, int bandIndex, int startPos, int length)
		{
			// Selects the band's section, then the objects inside the ruler span; from the
			// vertical ruler the rectangle covers PageWidth * 10 in width and the span startPos to
			// startPos + length converted to inches.
			DesignSurface surface = (DesignSurface)surfaces[bandIndex];

			RectangleF selection;
			if (sender.Equals(verticalRuler))
			{
				selection = new RectangleF(0,
									this.ToInchesY(startPos),
									PageWidth * 10,
									this.ToInchesY(length));
			}
			else
			{
				selection = new RectangleF(this.ToInchesX(startPos),
					0,
					this.ToInchesY(length),
					surface.Height);
			}

			this.SelectSection(bandIndex);

			surface.SelectObjectsInRect(selection, false);
		}

		#endregion

		/// <summary>
		/// A click on a surface's bottom grab area is handled like a left click on the canvas at
		/// its start point; hovering only shows the north-south cursor.
		/// </summary>
		private void OnBottomResize(object sender, DesignSurface.GrabClickEventArgs e)
		{
			if (e.bClick)
			{
				ProcessMouseEvent(e.pStart, e.mouseArgs, true);
			}
			else
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.SizeNS;
		}

		/// <summary>
		/// Copies the canvas scroll offset, as a positive number, into one ruler and repaints it
		/// only when the value differs.
		/// </summary>
		internal void SyncScrollPosition(bool bVertical)
		{
			if (bVertical == true)
			{
				if (verticalRuler.GetScrollOffset() != -canvas.AutoScrollPosition.Y)
				{
					verticalRuler.SetScrollOffset(Math.Abs(canvas.AutoScrollPosition.Y));
					verticalRuler.Invalidate();
					verticalRuler.Refresh();
					canvas.Update();
				}
			}
			else
			{
				if (horizontalRuler.GetScrollOffset() != -canvas.AutoScrollPosition.X)
				{
					horizontalRuler.SetScrollOffset(-canvas.AutoScrollPosition.X);
					horizontalRuler.Invalidate();
					horizontalRuler.Refresh();
					canvas.Update();
				}
			}
		}

		#region margins

		/// <summary>
		/// Live margin drag: the tracker position plus the horizontal scroll offset, converted to
		/// inches, becomes the horizontal ruler's section length.
		/// </summary>
		private void OnMarginTrackMove(object sender, MoveTracker.MoveEventArgs e)
		{
			int m_p;
			m_p = e.Position;
			m_p += Math.Abs(canvas.AutoScrollPosition.X);
			horizontalRuler.SetSectionInches(this.ToInchesX(m_p));
			horizontalRuler.Refresh();
		}

		/// <summary>
		/// Positions left of MarginSize are raised to MarginSize, the scroll offset is added, and
		/// the result in inches becomes PageWidth and then the report's PrintWidth. Example at 96
		/// DPI, unscrolled, released at 624 pixels: 624 / 96 = 6.5 inches.
		/// </summary>
		private void OnMarginMoveCompleted(object sender, MoveTracker.MoveEventArgs e)
		{
			int m_p = (int)((MoveTracker)sender).Position.X < MarginSize ? MarginSize : ((MoveTracker)sender).Position.X;
			m_p += Math.Abs(canvas.AutoScrollPosition.X);

			this.PageWidth = m_p / (float)dpiX;
			// set the property through the type descriptor so the
			// change notifications are raised and the UI updates
			PropertyDescriptor pd = TypeDescriptor.GetProperties(report)["PrintWidth"];
			pd.SetValue(report, this.PageWidth);
		}

		/// <summary>
		/// Pulls the report's PrintWidth into PageWidth, which lays out again, and refreshes the
		/// horizontal ruler. The middle surface is refreshed when it has more than one column;
		/// indexing it requires at least one surface.
		/// </summary>
		internal void UpdateRulers()
		{
			// reflect browser settings
			PageWidth = report.PrintWidth;
			horizontalRuler.SetSectionInches(printWidth);

			// reflect designer's action
			horizontalRuler.SetScrollOffset(Math.Abs(canvas.AutoScrollPosition.X));
			horizontalRuler.Refresh();

			DesignSurface surface = (DesignSurface)surfaces[(surfaces.Count / 2)];

			if(surface.pageColumns != 1)
				surface.Refresh();
		}

		/// <summary>
		/// Setting the width pushes it to every surface, lays out the sections and repaints the
		/// canvas; the report itself is not written here.
		/// </summary>
		public float PageWidth
		{
			get
			{
				return printWidth;
			}

			set
			{
				printWidth = value;

				/* update the surfaces' layout so the section
				 * bands stay in sync with the report width.
				 */

				for (int i = 0; i < surfaces.Count; i++)
				{
					DesignSurface surface = (DesignSurface)surfaces[i];
					surface.designWidth = printWidth;
				}
				this.LayoutSections();
				canvas.Invalidate(false);
			}
		}
		#endregion margins

		#region section controls
		/// <summary>
		/// Collapsable state has to be implemented here, because the
		/// canvas gives away mouse events for below ruler area.
		/// </summary>
		/// <param name="mouseP"></param>
		internal void UpdateCursor(Point mouseP)
		{
			// right hand slide detection
			int m_n = this.ToPixelsX(this.printWidth) - Math.Abs(canvas.AutoScrollPosition.X);
			// Sets the canvas cursor by position: east-west within 3 pixels of the right margin,
			// north-south over an expanded section's edge, the arrow anywhere else.
			Point p = canvas.PointToClient(mouseP);

			if (p.X >= m_n - 3 && p.X <= m_n + 3)
			{
				canvas.Cursor = System.Windows.Forms.Cursors.SizeWE;
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.SizeWE;
				return;
			}

			int index = -1;
			Rectangle rect;
			rect = new Rectangle();
			HitResult pt = this.HitTest(p, ref index, ref rect);

			// section vertical resizing
			if (pt == HitResult.SectionEdge)
			{
				// Collapsed sections cannot be resized, so the cursor is left as it was.
				if (this.IsSectionCollapsed(index))
					return;

				canvas.Cursor = System.Windows.Forms.Cursors.SizeNS;
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.SizeNS;
				return;
			}

			canvas.Cursor = System.Windows.Forms.Cursors.Arrow;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Arrow;
		}
		#endregion

		#region band tracking
		/// <summary>
		/// Starts a vertical MoveTracker for a section's bottom edge; collapsed sections are
		/// refused. The tracker area spans at most the print width, starts at the section's top in
		/// scrolled coordinates and has unbounded height; hitOffset and the section index are kept
		/// for the callbacks.
		/// </summary>
		private void BeginSectionTracking(int sectionIndex, Point p, int hitOffset)
		{
			if (this.IsSectionCollapsed(sectionIndex))
				return;

			MoveTracker mv = new MoveTracker();
			mv.Mode = MoveTracker.MoveMode.Vertical;		// vertical mover state
			mv.LineCount = 3;

			p = canvas.PointToClient(p);

			Rectangle rDesW = canvas.ClientRectangle;
			rDesW.Width = Math.Min(ToPixelsX(printWidth),
				canvas.ClientRectangle.Width);



			System.Windows.Forms.Cursor.Current = Designer.SizeSectionCursor;
			Rectangle band = this.GetSectionBounds(sectionIndex);

			rDesW.Y = band.Top - Math.Abs(canvas.AutoScrollPosition.Y);
			rDesW.Height = -1;	// infinity;
			Rectangle r = canvas.ClientRectangle;
			r = canvas.RectangleToScreen(r);

			// store for mouse release and query
			mv.Scroll = hitOffset;
			this.trackedSection = sectionIndex;

			mv.MoveQueryScroll += new MoveTracker.MoveQueryHandler(this.OnSectionMoveQueryScroll);
			mv.TrackMove += new MoveTracker.MoveEventHandler(this.OnSectionTrackMove);
			mv.MoveCompleted += new MoveTracker.MoveEventHandler(OnSectionMoveCompleted);

			mv.BeginTracking(canvas, r,
				rDesW, new Point(0, p.Y));
		}

		/// <summary>
		/// Converts the tracker position to a height: position minus the section top plus the
		/// scroll offset, in inches, shown live on the vertical ruler. Example at 96 DPI,
		/// unscrolled: body top 20 and position 164 give (164 - 20) / 96 = 1.5 inches.
		/// </summary>
		private void OnSectionTrackMove(object sender, MoveTracker.MoveEventArgs e)
		{
			// we've not moved the mouse yet to adjust, yet
			if (e.BeforePaint == true)
			{
				return;
			}

			Rectangle rBand = this.GetSectionBounds(trackedSection);
			int n = e.Position - rBand.Top;

			// add the top region constant displacement from the
			// coordinates of the tracker.
			int m_q = Math.Abs(canvas.AutoScrollPosition.Y);
			// now convert pixels into report design coords

			float fHeight = ToInchesY(n + m_q);
			verticalRuler.SetBandLength(trackedSection, fHeight);
			canvas.Update();
			this.SyncScrollPosition(true);

			verticalRuler.Refresh();
		}

		/// <summary>
		/// Out-of-range indexes are ignored; transparent or unset colours show as white.
		/// </summary>
		internal void SetSectionBackColor(int sectionIndex, System.Drawing.Color backColor)
		{
			if (sectionIndex >= 0 && sectionIndex < surfaces.Count)
			{
				DesignSurface surface = (DesignSurface)surfaces[sectionIndex];
				surface.BackColor = (backColor.Equals(Color.Transparent) || backColor.Equals(Color.Empty)) ?
					Color.White : backColor;
			}
		}

		internal void SetSectionColumnCount(int sectionIndex, int columnCount)
		{
			DesignSurface surface = (DesignSurface)surfaces[sectionIndex];
			surface.pageColumns = columnCount;
			surface.Refresh();
		}

		internal void SetSectionColumnSpacing(int sectionIndex, float columnSpacing)
		{
			DesignSurface surface = (DesignSurface)surfaces[sectionIndex];
			surface.pageGap = columnSpacing;
			surface.Refresh();
		}

		/// <summary>
		/// Applies a new height to a report section
		/// </summary>
		/// <param name="sectionIndex"></param>
		/// <param name="newHeight"></param>
		internal void ApplySectionHeight(int sectionIndex, float newHeight)
		{
			// Ignores indexes past the end and heights equal to the surface's current one.
			if (sectionIndex >= surfaces.Count)
				return;

			DesignSurface surface = (DesignSurface)surfaces[sectionIndex];
			if (surface.designHeight == newHeight)
				return;

			// adjust data band size
			this.SetSectionHeight(sectionIndex, newHeight);

			// update surface layout
			surface.designHeight = newHeight;
			this.LayoutSections();

			// notify parent designer of this new change
			this.RaiseLayoutChanged(LayoutChangeType.SectionSize);

			// Clamps the ruler offset to the scrollable range, from 0 to scroll height minus
			// client height, since the new layout may have shortened the canvas.
			int n = Math.Abs(canvas.AutoScrollPosition.Y);
			if (n > canvas.AutoScrollMinSize.Height - canvas.ClientRectangle.Height)
				n = canvas.AutoScrollMinSize.Height - canvas.ClientRectangle.Height;
			if (n < 0)
				n = 0;
			verticalRuler.SetScrollOffset(n);
			verticalRuler.SetBandLength(sectionIndex, newHeight);
			verticalRuler.Refresh();

			canvas.Invalidate();
			canvas.Refresh();
			canvas.Update();
		}

		/// <summary>
		/// Uses the same position-to-inches formula as OnSectionTrackMove, floors the result at 0
		/// and sets it through the Section Height descriptor.
		/// </summary>
		private void OnSectionMoveCompleted(object sender, MoveTracker.MoveEventArgs e)
		{
			Rectangle rBand = this.GetSectionBounds(trackedSection);
			int n = e.Position - rBand.Top;

			// add the top region constant displacement from the
			// coordinates of the tracker.
			float newHeight;

			newHeight = this.ToInchesY(n + Math.Abs(canvas.AutoScrollPosition.Y));
			if (newHeight < 0)
				newHeight = 0;

			// designers will pick up the height
			Section s = report.Sections[trackedSection];
			PropertyDescriptor pd = TypeDescriptor.GetProperties(typeof(Section))["Height"];
			pd.SetValue(s, newHeight);
		}
		#endregion banding

		#region Lock to Browser
		internal void RaiseBrowserLock(bool flag)
		{
			if (lockBrowserHandler != null)
				lockBrowserHandler(flag);
		}

		/// <summary>
		/// Opens an undo composite labelled by selection size: the single control's name, a generic
		/// label, or a count such as "Move 3 objects". A null selection opens nothing and leaves
		/// the browser unlocked.
		/// </summary>
		private void BeginMoveUndo(SelectionManager selection)
		{
			if (selection == null)
				return;

			this.RaiseBrowserLock(true);

			string label;
			if (selection.Count == 1)
			{
				ReportDesignSite.IControlHolder l = selection[0] as ReportDesignSite.IControlHolder;
				if (l != null)
				{
					label = String.Format(Localizer.GetString("UNDOMOVECONTROL", "Move {0}"), l.ControlRef.Name);
				}
				else
				{
					label = Localizer.GetString("UNDOMOVEOBJECT", "Move object");
				}
			}
			else
			{
				label = String.Format(Localizer.GetString("UNDOMOVEOBJECTS", "Move {0} objects"), selection.Count);
			}

			this.DesignUndo.BeginComposite(label);
		}

		// Live Ruler Update
		private void OnSelectionMoving(object sender, RectangleF rect)
		{
			int i = surfaces.IndexOf(sender);

			// hit testing
			horizontalRuler.HighlightBand(0, rect.Left, rect.Right);
			verticalRuler.HighlightBand(i, rect.Top, rect.Bottom);
		}

		private void EndMoveUndo(SelectionManager selection)
		{
			this.DesignUndo.EndComposite();

			this.RaiseBrowserLock(false);

			this.RaiseLayoutChanged(LayoutChangeType.ControlMove);
			report.IsDirty = true;
			horizontalRuler.ClearHighlight();
			verticalRuler.ClearHighlight();


		}

		#endregion

		#region Selection

		/// <summary>
		/// Before a drag on a surface: closes the rich text editor, takes focus and refuses while
		/// selectionLocked. The surface becomes the active section. When more than one surface is
		/// not empty, DesignSurface.MoveGroupedSurfaces moves across all of them and the surface's
		/// own move is cancelled.
		/// </summary>
		private void OnStartMoveObjects(object sender, DesignSurface.PointerEventArgs e)
		{
			if (IsRtfEditorActive())
			{
				richEditor.Deactivate();
			}

			Focus();

			// for the group band...
			if (selectionLocked)
			{
				e.bCanceled = true;
				return;
			}

			int i;
			DesignSurface surface;
			int total = 0;

			for (int c = surfaces.Count, n = 0; n < c; n++)
			{
				surface = (DesignSurface)surfaces[n];
				if (surface.IsEmpty() == false)
					total++;
			}

			DesignSurface desW = (DesignSurface)sender;
			i = surfaces.IndexOf(desW);
			if (i != -1)
				activeSection = i;

			if (total == 1)       // there is exactly one selectable surface
				return;

			// The screen point is made relative to the first surface.
			Point p = e.pLocation;
			// switch to coordinates of
			// designer
			p = ((DesignSurface)surfaces[0]).PointToClient(p);

			DesignSurface.MoveGroupedSurfaces(surfaces, p);

			e.bCanceled = true;

		}
		#endregion
		/// <summary>
		/// Paints the bands between surfaces, scrolled with the canvas: a strip with a top border,
		/// a translucent highlight for the selected section, the collapse box, an optional data
		/// source icon and the section name. y advances by band plus body height per section, then
		/// the space below and right of the sections is filled with the workspace colour. Drawing
		/// errors are swallowed.
		/// </summary>
		internal void PaintSections(PaintEventArgs pevent)
		{
			//
			// section band
			//
			int y = -(Math.Abs(canvas.AutoScrollPosition.Y));
			Graphics g = pevent.Graphics;

			int total = this.GetSectionCount();

			int textOffset = (SectionBandHeight - bandFont.Height) / 2;

			int rightMargin = this.ToPixelsX(printWidth);


			int x = -Math.Abs(canvas.AutoScrollPosition.X);

			try
			{
				for (int i = 0; i < total; i++)
				{
					bool bActive = (selectionMode == SelectionMode.Section && i == selectedSection);

					Rectangle r = new Rectangle(x, y, rightMargin, SectionBandHeight);
					g.FillRectangle(SystemBrushes.Control, r);


					if (bActive)
					{
						// Alpha 144 out of 255 lets the band colour show through the highlight.
						Brush br = new System.Drawing.SolidBrush(Color.FromArgb(144, System.Drawing.SystemColors.Highlight));
						Rectangle rAlpha;
						rAlpha = r;
						g.FillRectangle(br, rAlpha);
						br.Dispose();
					}
					Rectangle border = new Rectangle(x, y, rightMargin, 1);
					g.FillRectangle(SystemBrushes.ControlDark, border);


					// draw section band's collapse box
					int box = 10;

					Pen p;
					if (bActive)
						p = new Pen(SystemColors.ControlLightLight, 1);
					else
						p = new Pen(SystemColors.ControlDarkDark, 1);

					try
					{
						g.DrawRectangle(p, x, y + 4, box, box);
					}
					catch (Exception)
					{
					}

					if (this.IsSectionCollapsed(i))	// collapsed?
					{
						// plus
						int d = y + 4 + box / 2;
						// Collapsed: a horizontal and a vertical stroke form a plus; expanded: the
						// horizontal stroke alone forms a minus.
						g.DrawLine(p, x + 2, d, x + 2 + box - 4, d);
						// vertical
						int c = x + box / 2;
						g.DrawLine(p, c, y + 6, c, y + 4 + box - 2);
					}
					else
					{
						int nY = y + 4 + (box / 2);
						g.DrawLine(p, x + 2, nY, x + 2 + box - 4, nY);
					}

					p.Dispose();

					// section tag
					Point loc = new Point(r.X + box + 4, r.Y + textOffset);

					if (this.SectionHasDataSource(i) && ShowDataSourceIcon)
					{
						Icon icon = new Icon(typeof(Designer), "DataSource.ico");
						g.DrawIcon(icon, r.X + box + 4 + 2, r.Y + (r.Height - 12) / 2);

						loc.X += (16);
						icon.Dispose();
					}

					string xy;
					xy = this.GetSectionName(i);
					if (ShowCodeItems == false && i == 0)
					{
						if (((Designer)Parent).license == null ||
							((Designer)Parent).license.LicenseKey !=
							"LICENSE_KEY_PLACEHOLDER")
						{
							xy += "  -  " + this.GetLicenseString();
						}
					}

					try
					{
						g.DrawString(xy,
							bandFont, (bActive) ? SystemBrushes.ControlLightLight : SystemBrushes.ControlText,
							loc);
					}
					catch (Exception)
					{
					}

					y += SectionBandHeight;

					float r_section = this.GetSectionHeight(i);
					// Same pixel rounding as GetSectionBounds and HitTest, so painted bands line
					// up with hit areas.
					int nBH = (int)(r_section * dpiY + 0.5f);

					y += nBH;
				}

				// clean background
				if (y < canvas.Height)
				{
					Rectangle r = new Rectangle(0,
						y,
						canvas.Width,
						canvas.Height - y);
					g.FillRectangle(SystemBrushes.AppWorkspace, r);
				}

				if (x + rightMargin < canvas.Width)
				{
					Rectangle r2 = new Rectangle(x + rightMargin,
						0,
						canvas.Width - (rightMargin + x),
						canvas.Height);
					g.FillRectangle(SystemBrushes.AppWorkspace, r2);
				}
			}
			catch (Exception)
			{
			}
			g.Dispose();
		}

		/// <summary>
		/// Empty override: this control paints no background of its own.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		#region MEASURE CONVERSION
		// pixel conversion constants
		private int ToPixelsX(float x)
		{
			// Rounds to the nearest pixel: at 96 DPI, 1.3 inches is 124.8 + 0.5 = 125.3, truncated
			// to 125.
			return (int)(x * dpiX + 0.5f);
		}
		private int ToPixelsY(float y)
		{
			return (int)(y * dpiY + 0.5f);
		}

		// report coordinates [inches]
		private float ToInchesY(int yPix)
		{
			// No rounding: pixels divide straight into fractional inches.
			return (float)yPix / dpiY;
		}

		private float ToInchesX(int xPix)
		{
			return (float)xPix / dpiX;
		}

		/// <summary>
		/// Get section rectangle location on the design surface
		/// </summary>
		/// <param name="sectionIndex"></param>
		/// <returns></returns>
		private Rectangle GetSectionBounds(int sectionIndex)
		{
			// Sums band and body heights from the top, ignoring scroll, so the result is in
			// unscrolled canvas pixels with the band just above r.Top. An index out of range
			// yields an empty rectangle. Example at 96 DPI: section 1 after a 1-inch section 0
			// starts at 20 + 96 + 20 = 136.
			int i, c;
			int accumulativeHeight = 0;
			int x = 0;

			for (i = this.GetSectionCount(), c = 0; c < i; c++)
			{
				// section
				accumulativeHeight += SectionBandHeight;

				float heightSect = this.GetSectionHeight(c);
				int nHS = (int)(heightSect * dpiY + 0.5f);

				Rectangle r = new Rectangle(
					x, accumulativeHeight,
					ToPixelsX(printWidth), nHS);

				if (c == sectionIndex)
					return r;

				accumulativeHeight += nHS;
			}

			return new Rectangle();
		}

		#endregion

		protected override void OnMouseMove(MouseEventArgs e)
		{
		}


		/// <summary>
		/// Rulers take a 22-pixel strip along the top and left, the canvas fills the rest, then the
		/// sections are laid out for the new size.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			// Under Mono, making the handle in the constructor (CreateGraphics) raises a resize
			// before the rulers and the canvas exist.
			if (canvas == null)
				return;
			verticalRuler.Location = new Point(0, RulerSize);
			verticalRuler.Size = new Size(RulerSize, Size.Height - verticalRuler.Location.Y);

			horizontalRuler.Size = new Size(Size.Width, RulerSize);
			horizontalRuler.HeaderWidth = RulerSize;

			canvas.Location = new Point(RulerSize, RulerSize);
			canvas.Size = new Size(Width - RulerSize, Height - RulerSize);
			this.LayoutSections();
		}

		/// <summary>
		/// Enters Section mode with the given section, or none for -1, repainting the old and new
		/// bands. For a real section it clears every surface's selection, raises SelChanged in
		/// Section mode and refreshes the toolbars. Reselecting the current section does nothing.
		/// </summary>
		private void SelectSection(int index)
		{
			if (selectionMode == SelectionMode.Section && selectedSection == index)
				return;

			if (selectionMode == SelectionMode.Section && selectedSection != -1)
			{
				int selected = selectedSection;
				selectedSection = index;

				if (index != -1)
					activeSection = index;

				InvalidateSectionArea(selected);
			}

			selectionMode = SelectionMode.Section;
			if (index != -1)
				activeSection = index;
			selectedSection = index;

			if (selectedSection != -1)
			{
				InvalidateSectionArea(selectedSection);

				for (int p = 0; p < surfaces.Count; p++)
				{
					((DesignSurface)surfaces[p]).selectionState.Suspend();
					((DesignSurface)surfaces[p]).selectionState.DeselectAllIfAny();
					((DesignSurface)surfaces[p]).selectionState.Resume();
				}

				RaiseSelChanged(SelectionMode.Section, null, selectedSection);
				InvalidateSelectionState();

				if (updateToolbarsHandler != null)
					updateToolbarsHandler(this, false);
			}
		}

		/// <summary>
		/// Enters Report mode: clears the section highlight and every surface's selection, forgets
		/// the active section and raises SelChanged in Report mode.
		/// </summary>
		private void SelectReport()
		{
			if (selectionMode == SelectionMode.Section && selectedSection != -1)
				InvalidateSectionArea(selectedSection);

			selectionMode = SelectionMode.Report;

			for (int p = 0; p < surfaces.Count; p++)
			{
				((DesignSurface)surfaces[p]).selectionState.Suspend();
				((DesignSurface)surfaces[p]).selectionState.DeselectAllIfAny();
				((DesignSurface)surfaces[p]).selectionState.Resume();
			}

			activeSection = -1;

			RaiseSelChanged(SelectionMode.Report, null, 0);
		}

		#region Multi-selection
		/// <summary>
		/// Report and Section modes always count as one selected object, the report or the section;
		/// Controls mode sums the surfaces' selections and can return 0.
		/// </summary>
		internal int GetSelectionCount()
		{
			if (selectionMode == SelectionMode.Report ||
				selectionMode == SelectionMode.Section)
				return 1;

			int s = 0;

			for (int q = surfaces.Count, p = 0; p < q; p++)
			{
				DesignSurface surface = (DesignSurface)surfaces[p];
				s += surface.selectionState.Count;
			}

			return s;
		}

		internal object GetSelectedObject(int index)
		{
			IDesignCanvas surface = null;
			IDesignObject des = null;

			return this.GetSelectedObjectWithSurface(index, ref surface, ref des);
		}

		/// <summary>
		/// Maps a merged index onto per-surface selections in surface order, holding back the
		/// primary object so it comes last at index total. Example: surface A has [a0, a1], surface
		/// B has [b0, P, b1] with P primary: 0 and 1 give a0, a1; 2 gives b0; 3 gives b1; 4 gives
		/// P; higher indexes give null.
		/// </summary>
		internal object GetSelectedObjectWithSurface(int index,
			ref IDesignCanvas iSurface, ref IDesignObject iDesObject)
		{
			// report mode
			if (selectionMode == SelectionMode.Report)
			{
				return report;
			}

			// section/band mode
			if (selectionMode == SelectionMode.Section)
			{
				return report.Sections[selectedSection == -1 ? 0 : selectedSection];
			}

			int total = 0;
			int current;

			iDesObject = null;

			for (int p = 0; p < surfaces.Count; p++)
			{
				DesignSurface surface = (DesignSurface)surfaces[p];

				current = surface.selectionState.Count;
				// the primary selection is counted last
				if (primarySurface == surface && primaryObject != null)
				{
					if (current != 0)
						--current;
				}

				// found object on surface
				if (current != 0 && index < total + current)
				{
					if (primarySurface != surface)
					{
						iSurface = surface;
						ReportDesignSite.IControlHolder
						holder = (ReportDesignSite.IControlHolder)surface.selectionState[index - total];
						iDesObject = (IDesignObject)holder;
						return holder.ControlRef;
					}

					// special case, need index of primary selection
					int i = surface.selectionState.IndexOf(primaryObject);
					iSurface = surface;
					ReportDesignSite.IControlHolder d;

					if (index - total < i)
						d = (ReportDesignSite.IControlHolder)
							surface.selectionState[index - total];
					else
						d = (ReportDesignSite.IControlHolder)
							surface.selectionState[index - total + 1];

					iDesObject = (IDesignObject)d;
					return d.ControlRef;
				}
				total += current;
			}

			if (index == total && primaryObject != null)
			{
				iSurface = primarySurface;
				iDesObject = primaryObject;
				return ((ReportDesignSite.IControlHolder)primaryObject).ControlRef;
			}

			iSurface = null;
			return null;		// index overflow
		}
		#endregion

		/// <summary>
		/// Copies the report section's current name into the band label and repaints the band.
		/// </summary>
		public void RenameSection(int sectionIndex)
		{
			SectionInfo sEx = sections[sectionIndex] as SectionInfo;

			// store the label for matching. it doesn't have
			// to match full name.
			sEx.Name = report.Sections[sectionIndex].Name;

			this.InvalidateSectionArea(sectionIndex);
		}

		/// <summary>
		/// Repaints only the band above the section body, shifted by the vertical scroll.
		/// </summary>
		public void InvalidateSectionArea(int sectionIndex)
		{
			Rectangle invalidRect = this.GetSectionBounds(sectionIndex);
			invalidRect.Y -= SectionBandHeight;
			invalidRect.Height = SectionBandHeight;
			invalidRect.Offset(0, -Math.Abs(canvas.AutoScrollPosition.Y));
			canvas.Invalidate(invalidRect, false);
		}

		public int FindDetailIndex()
		{
			SectionCollection col = report.Sections;
			for (int q = col.Count, p = 0; p < q; p++)
				if (col[p].Type == SectionType.Detail)
					return p;
			return -1;
		}

		/// <summary>
		/// Adds a control without dragging: the target is the selected section in Section mode,
		/// else the active section, else the Detail. A zero size lets CreateToolboxControl pick the
		/// type's default size, and the section is fitted when the free position lies below its
		/// bottom.
		/// </summary>
		public void AddControlByName(string controlName)
		{
			int n = -1;
			if (selectionMode == SelectionMode.Section)
			{
				n = selectedSection;
				activeSection = n;
			}
			else
			{
				if (activeSection == -1)
				{
					n = this.FindDetailIndex();
				}
				else
				{
					n = activeSection;
				}
			}
			if (n == -1)
				return;

			DesignSurface surface = (DesignSurface)surfaces[n];

			SizeF sz = new SizeF(0, 0);	// default size
			PointF pF = surface.FindFreePosition(sz);

			// setup the control and make sure the initial
			// section band is updated
			ARControl c = CreateToolboxControl(surface, controlName, pF, sz);

			ResetToolboxState();

			if (pF.Y + sz.Height > surface.designHeight)
			{
				report.Sections[n].SizeToFit(false);
			}
		}

		/// <summary>
		/// Draws the drop preview as a reversible dashed frame, so drawing the same rectangle twice
		/// erases it. A page break preview is a 3-pixel strip across the print width aligned with
		/// the first surface; zero sizes become 1 pixel so the frame is visible.
		/// </summary>
		private void DrawDragFrame(Point p)
		{
			Rectangle rect = new Rectangle(p.X, p.Y,
				ToPixelsX(dragSize.Width), ToPixelsY(dragSize.Height));

			if (dragType == typeof(PageBreak))
			{
				// make snap rect across the design surface
				rect.X = 0;
				rect.Width = Math.Min(ToPixelsX(PageWidth),
					canvas.ClientRectangle.Width);
				Rectangle rr = new Rectangle(0, 0, rect.Width, 0);
				rr = ((DesignSurface)surfaces[0]).RectangleToScreen(rr);
				rect.X = rr.X;
				rect.Height = 3;

				dragSize.Width = PageWidth;
				dragSize.Height = this.ToInchesY(3);
			}

			if (rect.Width == 0)
				rect.Width = 1;
			if (rect.Height == 0)
				rect.Height = 1;

			RectangleToScreen(rect);

			ControlPaint.DrawReversibleFrame(rect, BackColor,
				System.Windows.Forms.FrameStyle.Dashed);
		}

		private void OnQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
		{
			e.Action = DragAction.Continue;
		}

		private void OnGiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
		}


		/// <summary>
		/// Erases the frame at its old point, then draws it at the new cursor point.
		/// </summary>
		private void OnSurfaceDragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (dragInProgress == true)
			{
				DrawDragFrame(dragPoint);
				e.Effect = DragDropEffects.All;

				dragPoint.X = e.X;
				dragPoint.Y = e.Y;

				DrawDragFrame(dragPoint);
			}
		}

		/// <summary>
		/// A drag entering a section starts the drop frame for a toolbox item by name
		/// (ToolboxItemFormat), a custom control (a ToolboxItem) or data fields (FieldListFormat).
		/// The toolbox item's name is read on the drop only (reading disposes its stream), so its
		/// frame is the smallest one and the control gets its own default size.
		/// </summary>
		private void OnSurfaceDragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			dragToolboxItem = e.Data.GetDataPresent(ToolboxItemFormat);
			// A custom control is only considered when the toolbox item name format is absent.
			dragCustomControl = !dragToolboxItem && Designer.GetToolboxItemType(e.Data) != null;
			dragDataField = e.Data.GetDataPresent(FieldListFormat);
			dragType = null;
			dragSize = dragToolboxItem ? SizeF.Empty : (dragCustomControl ? new SizeF(1f, 1f) : new SizeF(1f, 0.25f));
			dragInProgress = dragToolboxItem || dragCustomControl || dragDataField;
			e.Effect = dragInProgress ? DragDropEffects.Copy : DragDropEffects.None;
			if (dragInProgress)
			{
				dragPoint = new Point(e.X, e.Y);
				DrawDragFrame(dragPoint);
			}
		}

		/// <summary>
		/// Erases the frame if one is showing and ends the drag.
		/// </summary>
		private void OnSurfaceDragLeave(object sender, System.EventArgs e)
		{
			if (dragInProgress == true)
			{
				DrawDragFrame(dragPoint);
			}
			dragInProgress = false;
		}

		/// <summary>
		/// Reads the whole stream as UTF-16 text minus its last character. Example: a 14-byte
		/// stream holds 7 characters, of which 6 are read.
		/// </summary>
		private string ReadToolboxItemName(IDataObject dataObj)
		{
			object objData = (object)
				dataObj.GetData(ToolboxItemFormat);
			Stream stream = (Stream)objData;

			stream.Seek(0, SeekOrigin.Begin);
			// the stream ends with a terminating null character,
			// which is skipped
			BinaryReader br = new BinaryReader(stream,
				Encoding.Unicode);

			string st;
			st = new string(br.ReadChars(((int)stream.Length / 2) - 1));

			br = null;
			stream = null;

			if (objData is IDisposable)
				((IDisposable)objData).Dispose();

			return st;
		}

		/// <summary>
		/// zero-origin relative to the surface where it should be dropped,
		/// considering the canvas's scroll position.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnSurfaceDragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// 1/16-inch gap left between data field textboxes laid out side by side.
			PointF szMf = new PointF(
				1.0f / 16.0f, 1.0f / 16.0f);

			if (dragInProgress == true)
			{
				string typeName;
				if (dragToolboxItem)
				{
					typeName = this.ReadToolboxItemName(e.Data);
				}
				else
					typeName = "TextBox";

				// Erase the frame before inserting, while dragPoint still holds its last drawn
				// position.
				this.DrawDragFrame(dragPoint);
				// convert from design surface coordinates to relative control coordinates
				dragInProgress = false;
				DesignSurface surface = (DesignSurface)sender;
				Point p = surface.PointToClient(new Point(e.X, e.Y));
				PointF rp = new PointF(surface.ToDesignX(p.X),
					surface.ToDesignY(p.Y));
				// The drop point goes from screen pixels to the surface's inches and is snapped to
				// the grid.
				surface.SnapToGrid(ref rp);

				PointF former = rp;

				if (dragToolboxItem) // normal control
				{
					CreateToolboxControl(surface, typeName, rp, dragSize);

					int n = surfaces.IndexOf(surface);
					if (n != -1)
					{
						// The drop section is fitted to its controls and becomes the active
						// section.
						report.Sections[n].SizeToFit(false);
						activeSection = n;
					}
				}
				else if (dragCustomControl)// custom control
				{
					Type tmp1 = Designer.GetToolboxItemType(e.Data);
					CustomControl tmp0 =
						new DataDynamics.ActiveReports.CustomControl(
						tmp1);

					try
					{
						// add reference to assembly containing the CustomControl
						Assembly asm = tmp1.Assembly;
						AssemblyName[] names = tmp1.Assembly.GetReferencedAssemblies();
						if (asm.GlobalAssemblyCache)
							this.vsAddRefHandler(asm.GetName().FullName);
						this.vsAddRefHandler(asm.Location);

						if (asm.GetName().Name != "System.Windows.Forms")
						{
							for (int i = 0; i < names.Length; i++)
							{
								Assembly isPresent = Assembly.Load(names[i].FullName);

								if (isPresent == null)
									continue;

								if (isPresent.GlobalAssemblyCache)
								{
									this.vsAddRefHandler(isPresent.FullName);
								}
								else
								{
									this.vsAddRefHandler(isPresent.Location);
								}
							}
						}
					}
					catch (Exception)
					{
					}

					if (tmp0 != null)
						InsertControl(surface, tmp0, rp,
							new SizeF(1, 1));
				}
				else
				{
					// data fields from server explorer
					object obj = e.Data.GetData(
						FieldListFormat);

					// One TextBox per field name, bound to the field with the name as its text,
					// laid out left to right from the drop point; after a control whose right end
					// plus the gap passes the print width, the next starts one row down at the
					// drop X. Example with 1-inch textboxes, print width 6.5, drop at x 5: first
					// at 5, second at 6.0625, then 6.0625 + 1.0625 > 6.5, so the third starts a
					// new row.
					ArrayList al = (ArrayList)obj;
					ARControl[] pasted = new ARControl[al.Count];
					for (int i = 0; i < al.Count; i++)
					{
						// create a textbox. position again...
						ARControl c = (ARControl)
							CreateControlInstance(typeName);
						pasted[i] = c;
						c.Location = rp;

						string txt = (string)al[i];
						c.DataField = txt;
						((TextBox)c).Text = txt;

						// Only field names that pass the name syntax check give a generated name;
						// others keep the control's default name.
						if (ActiveReport.ValidateNameSyntax(txt))
						{
							c.Name = report.GenerateNewControlName(
								String.Format("txt{0}", txt));
						}

						// make sure the controls don't overlap: paste starting
						// with the top item, and move left to right
						if (rp.X + c.Size.Width + szMf.X > report.PrintWidth)
						{
							// carriage return at our left margin
							rp.X = former.X;

							// move down one line
							rp.Y += (c.Size.Height + szMf.Y);

						}
						else
						{
							// move over one
							rp.X += (c.Size.Width + szMf.X);
						}
					}

					// Selection notifications are suspended while the controls are added and
					// selected, then OnSelChanged is called once directly.
					for (int i = 0; i < surfaces.Count; i++)
						((DesignSurface)surfaces[i]).selectionState.Suspend();

					int m_n = surfaces.IndexOf(surface);
					report.Sections[m_n].Controls.AddRange(pasted);

					activeSection = m_n;

					this.RaiseLayoutChanged(LayoutChangeType.ControlAdd);

					this.SelectObject(pasted[0], false);
					for (int i = 1; i < pasted.Length; i++)
					{
						this.SelectObject(pasted[i], true);
					}

					for (int i = 0; i < surfaces.Count; i++)
						((DesignSurface)surfaces[i]).selectionState.Resume();

					this.OnSelChanged(this, null);
				}
				// Every drop that was in progress returns the toolbox to the pointer, takes focus
				// and notifies NotifyFocus subscribers.
				ResetToolboxState();

				Focus();

				if (notifyFocusHandler != null)
					notifyFocusHandler(this, EventArgs.Empty);

			}
		}

		/// <summary>
		/// Need this to notify the code designer that we want to show
		/// the code for the selected control
		/// </summary>
		public event EventHandler NotifyFocus
		{
			add
			{
				notifyFocusHandler += value;
			}
			remove
			{
				notifyFocusHandler -= value;
			}
		}

		/// <summary>
		/// Splits an assembly display name: text before the first comma is the name, Version runs
		/// to the next comma, PublicKeyToken is upper-cased. Example: "Lib, Version=X,
		/// PublicKeyToken=ab" gives "Lib", "X" and "AB". Without a comma after the version, parsing
		/// stops and the key stays empty.
		/// </summary>
		private void ParseAssemblyName(string asmName, out string name,
			out string version,
			out string publickey)
		{
			name = "";
			version = "";
			publickey = "";

			int i = asmName.IndexOf(",");
			if (i == -1)
			{
				name = asmName;
				return;
			}

			// there is other stuff. we need to parse
			name = asmName.Substring(0, i);
			string s = asmName.Substring(i + 1);

			i = s.IndexOf("Version");
			if (i != -1)
			{
				version = s.Substring(i + 7);
				i = version.IndexOf("=");
				version = version.Substring(i + 1);

				i = version.IndexOf(",");
				if (i == -1) { version = version.Trim(); return; }

				version = version.Substring(0, i).Trim();

				i = s.IndexOf("PublicKeyToken");
				if (i != -1)
				{
					publickey = s.Substring(i + 14);
					i = publickey.IndexOf("=");
					publickey = publickey.Substring(i + 1);
					i = publickey.IndexOf(",");
					if (i != -1)
					{
						publickey = publickey.Substring(0, i);
					}
					publickey = publickey.Trim().ToUpper(CultureInfo.InvariantCulture);
				}
			}
		}

		/// <summary>
		/// Creates a control of the named toolbox type and adds it to the surface.
		/// </summary>
		/// <param name="surface"></param>
		/// <param name="controlName"></param>
		/// <param name="loc"> in inches </param>
		/// <param name="s"> in inches </param>
		private ARControl CreateToolboxControl(DesignSurface surface, string controlName,
			PointF loc, SizeF s)	// loc in inches
		{
			// An unknown name returns null without inserting anything.
			ARControl c = (ARControl)CreateControlInstance(controlName);
			if (c == null)
				return null;

			// A zero size means no rubberband: the type's DefaultSizeAttribute size is used, or 1
			// x 0.25 inch without one.
			if (s.Width == 0 && s.Height == 0) // user didn't resize
			{
				s = new SizeF(1f, 0.25f);
				try
				{
					AttributeCollection col = TypeDescriptor.GetAttributes(c.GetType());
					DefaultSizeAttribute attr = (DefaultSizeAttribute)col[typeof(DefaultSizeAttribute)];
					if (attr != null)
					{
						s = attr.Size;
					}
				}
				catch (Exception) {/* default .25 X 1.0 */}
			}

			// An OLE object asks the user for a class or file: a ProgID is used when given, else
			// the class ID; no file name creates an embedded object, otherwise one is created from
			// the file. The interop reference is requested whether or not the dialog was
			// confirmed, and the control is inserted either way.
			if (c is OleObject)
			{
				DataDynamics.ActiveReports.Interop.InsertOleObjectDialog dlg =
					new DataDynamics.ActiveReports.Interop.InsertOleObjectDialog();

				if (dlg.Show("Insert Object", Handle))
				{
					OleObject oc = (OleObject)c;

					if (dlg.ProgID != string.Empty)
						oc.Class = dlg.ProgID;
					else
						oc.Class = dlg.ClassID;

					if (vsAddRefHandler != null)
					{
						vsAddRefHandler(".ActiveReports.Interop.dll");
					}

					if (dlg.FileName == null || dlg.FileName == "")
					{
						oc.CreateEmbedded();

					}
					else
					{
						oc.CreateFrom(dlg.FileName);
					}

				}
				else
				{
					if (vsAddRefHandler != null)
					{
						vsAddRefHandler(".ActiveReports.Interop.dll");
					}
				}
			}

			return InsertControl(surface, c, loc, s);
		}

		private string GetLicenseString()
		{
			return Localizer.GetString("ARNETLicenseString", "Unlicensed ActiveReports Designer. Requires ProEdition");
		}

		internal event VsAddRfHandler VsAddRF
		{
			add
			{
				vsAddRefHandler += value;
			}
			remove
			{
				vsAddRefHandler -= value;
			}
		}

		/// <summary>
		/// Places the control, adds it to the surface's section, records a ControlAddUndo, sets
		/// Text to the control's name when the type has a Text property, and selects it, all inside
		/// one undo composite.
		/// </summary>
		private ARControl InsertControl(DesignSurface surface,
			ARControl control, PointF loc, SizeF s)
		{
			if (control is Line)
			{
				// line has no size. it has 2 endpoints
				Line l = (Line)control;
				l.X1 = loc.X;
				l.Y1 = loc.Y;

				// A line runs from loc to loc plus s, so a negative size gives a line pointing up
				// or left instead of being normalized.
				l.X2 = loc.X + s.Width;
				l.Y2 = loc.Y + s.Height;
			}
			else
			{
				// normalize a size dragged in the negative direction
				if (s.Width < 0 || s.Height < 0)
				{
					if (s.Width < 0)
					{
						loc.X += s.Width;
						s.Width = -s.Width;
					}
					if (s.Height < 0)
					{
						loc.Y += s.Height;
						s.Height = -s.Height;
					}
				}
				control.Location = loc;
				// An empty size leaves the control's own size.
				if (s != SizeF.Empty)
					control.Size = s;
			}

			// find the section the surface belongs to
			Section ssectioni;
			ssectioni = report.Sections[surfaces.IndexOf(surface)];
			ssectioni.Controls.Add(control);

			DesignUndo.BeginComposite(String.Format(Localizer.GetString("UNDOCREATECONTROL", "Create control {0}"), control.Name));

			ControlAddUndo undo = new ControlAddUndo(
				this, ssectioni, control);

			DesignUndo.AddUndoItem(undo);

			// Text defaults to the control name
			PropertyDescriptor pd = TypeDescriptor.GetProperties(control)["Text"];
			if (pd != null)
				pd.SetValue(control, control.Name);

			// make sure the property browser is updated with the new selection
			this.SelectObject(control, false);

			DesignUndo.EndComposite();

			return control;
		}

		internal void RaiseLayoutChanged(
			LayoutChangeType type)
		{
			if (layoutChangedHandler != null)
				layoutChangedHandler(this, new LayoutChangedArgs(type));
		}

		#region Toolbox Reset
		public event EventHandler ResetToolbox
		{
			add
			{
				resetToolboxHandler += value;
			}
			remove
			{
				resetToolboxHandler -= value;
			}
		}

		/// <summary>
		/// Setting PendingTool to null also unlocks every surface and clears line mode.
		/// </summary>
		private void ResetToolboxState()
		{
			PendingTool = null;	// indicate pointer interface
			if (resetToolboxHandler != null)
				resetToolboxHandler(this, null);
		}
		#endregion

		/// <summary>
		/// Null or the report selects the report; a section selects that section; a control is
		/// found among its section's surface objects by ControlRef and selected, replacing or
		/// extending the selection per bContinous. An object found nowhere changes nothing.
		/// </summary>
		public void SelectObject(object Object, bool bContinous)
		{
			if (Object == null || Object == report)
			{
				SelectReport();
				return;
			}

			for (int i = report.Sections.Count, n = 0; n < i; n++)
			{
				if (report.Sections[n] == Object)
				{
					SelectSection(n);
					return;
				}
				else if (Object is ARControl &&
					report.Sections[n].Controls.Contains((ARControl)Object))
				{
					DesignSurface surface = (DesignSurface)surfaces[n];

					IDesignObject[] co = surface.GetObjects();

					if (co != null)
					{
						int p;
						for (p = 0; p < co.Length; p++)
						{
							if (co[p] is ReportDesignSite.IControlHolder && ((ReportDesignSite.IControlHolder)co[p]).ControlRef == Object)
								break;
						}

						if (p != co.Length)
							surface.selectionState.Select(co[p], bContinous);
					}

					return;
				}
			}
		}
		#region Toolbox CtorInfo
		/// <summary>
		/// Creates a report control from its toolbox name.
		/// </summary>
		/// <param name="dataName"></param>
		/// <returns></returns>
		private object CreateControlInstance(string dataName)
		{
			// Lookup is case-insensitive through invariant upper-casing; the table is built once
			// and kept in DesignCaches. "RICHTEXT" and "RICHTEXTBOX" both map to a RichTextBox.
			if (DesignCaches.NameCache == null)
			{
				DesignCaches.NameCache = new Hashtable(24, 0.5f)
					{
						{"LABEL", 0},
						{"TEXTBOX", 1},
						{"CHECKBOX", 2},
						{"PICTURE", 3},
						{"LINE", 4},
						{"SHAPE", 5},
						{"RICHTEXT", 6},
						{"RICHTEXTBOX", 6},
						{"BARCODE", 7},
						{"SUBREPORT", 8},
						{"PAGEBREAK", 9},
						{"OLEOBJECT", 10},
						{"CHARTCONTROL", 11}
					};
			}

			object index = DesignCaches.NameCache[dataName.ToUpper(CultureInfo.InvariantCulture)];
			if (index != null)
			{
				switch ((int)index)
				{
					case 0:
						return new Label();
					case 1:
						return new TextBox();
					case 2:
						return new CheckBox();
					case 3:
						return new Picture();
					case 4:
						return new Line();
					case 5:
						return new Shape();
					case 6:
						return new RichTextBox();
					case 7:
						return new Barcode();
					case 8:
						return new SubReport();
					case 9:
						return new PageBreak();
					case 10:
						return new OleObject();
					case 11:
						// A chart also gets its initial graph created before it is returned.
						ChartControl chart = new ChartControl();
						chart.CreateGraph();
						return chart;
				}
			}
			return null;
		}

		/// <summary>
		/// Same table as CreateControlInstance, kept separately in TypeCache; names not in it go to
		/// Type.GetType, which returns null when the type is not found.
		/// </summary>
		private Type GetControlType(string typeName)
		{
			if (DesignCaches.TypeCache == null)
			{
				DesignCaches.TypeCache = new Hashtable(24, 0.5f)
					{
						{"LABEL", 0},
						{"TEXTBOX", 1},
						{"CHECKBOX", 2},
						{"PICTURE", 3},
						{"LINE", 4},
						{"SHAPE", 5},
						{"RICHTEXT", 6},
						{"RICHTEXTBOX", 6},
						{"BARCODE", 7},
						{"SUBREPORT", 8},
						{"PAGEBREAK", 9},
						{"OLEOBJECT", 10},
						{"CHARTCONTROL", 11}
					};
			}

			object index = DesignCaches.TypeCache[typeName.ToUpper(CultureInfo.InvariantCulture)];
			if (index != null)
			{
				switch ((int)index)
				{
					case 0:
						return typeof(Label);
					case 1:
						return typeof(TextBox);
					case 2:
						return typeof(CheckBox);
					case 3:
						return typeof(Picture);
					case 4:
						return typeof(Line);
					case 5:
						return typeof(Shape);
					case 6:
						return typeof(RichTextBox);
					case 7:
						return typeof(Barcode);
					case 8:
						return typeof(SubReport);
					case 9:
						return typeof(PageBreak);
					case 10:
						return typeof(OleObject);
					case 11:
						return typeof(ChartControl);
				}
			}

			// custom type
			return Type.GetType(typeName);
		}
		#endregion

		public event ComponentChangedEventHandler ComponentChanged
		{
			add
			{
				componentChangedHandler += value;
			}
			remove
			{
				componentChangedHandler -= value;
			}
		}

		internal void RaiseComponentChanged(ComponentChangedEventArgs e)
		{
			if (componentChangedHandler != null)
				componentChangedHandler(this, e);
		}

		/// <summary>
		/// Routes a resize gesture from one surface to every surface that is not empty: Begin is
		/// cancelled while selectionLocked, Drag draws an outline on each, End applies the move or
		/// size on each, Cancel does nothing.
		/// </summary>
		private void OnSizeObjects(object sender, DesignSurface.SizeObjectsEventArgs e)
		{
			int i = 0;
			DesignSurface surface;
			switch (e.iMovingType)
			{
				case DesignSurface.SizeAction.Begin:
					if (selectionLocked == true)
					{
						// group band has captured the message already
						e.bCanceled = true;
					}
					return;

				case DesignSurface.SizeAction.Drag:		// adjust positions
					for (i = 0; i < surfaces.Count; i++)
					{
						surface = (DesignSurface)surfaces[i];

						if (surface.IsEmpty())
							continue;

						surface.DrawDragOutline(e);
					}
					return;

				case DesignSurface.SizeAction.End:
					for (i = 0; i < surfaces.Count; i++)
					{
						surface = (DesignSurface)surfaces[i];
						if (surface.IsEmpty())
							continue;

						surface.ApplyMoveOrSize(e);
					}
					return;

				case DesignSurface.SizeAction.Cancel:
					return;
			}
		}

		#region Grid Snapping

		/// <summary>
		/// Truncates each selected control's position, or a line's endpoints, down to the grid. In
		/// metric mode values are converted to centimetres first and back after, so the grid step
		/// applies in centimetres. Example, US, 16 steps per inch: 1.30 - (1.30 % 0.0625) = 1.25.
		/// Negative values truncate toward zero because % keeps the sign.
		/// </summary>
		internal void SnapSelectionToGrid()
		{
			if (selectionLocked == true)
				return;

			if (gridSettings != null && (gridSettings.showGrid == true))
				return;

			if (selectionMode == SelectionMode.Report || selectionMode == SelectionMode.Section)
				return;

			this.RaiseBrowserLock(true);

			// a group of selected controls may be distributed over
			// a number of surfaces; the first selection drives the undo label

			SelectionManager selection = null;
			int i;
			DesignSurface surface;
			if (selectionMode != SelectionMode.Report && selectionMode != SelectionMode.Section)
			{
				// grab first selection
				for (i = 0; i < surfaces.Count; i++)
				{
					surface = (DesignSurface)surfaces[i];
					if (surface.selectionState.Count > 0)
					{
						selection = surface.selectionState;
						break;
					}
				}
			}

			this.BeginMoveUndo(selection);

			float gridX = 1;
			float gridY = 1;
			if (gridSettings != null)
			{
				// The step is the reciprocal of the per-unit count: gridWidth 16 gives 0.0625.
				gridX = 1f / gridSettings.gridWidth;
				gridY = 1f / gridSettings.gridHeight;
			}

			for (int q = GetSelectionCount(), p = 0; p < q; p++)
			{
				ARControl c = this.GetSelectedObject(p) as ARControl;
				if (c == null) continue;

				if (c is Line)
				{
					float X1, Y1, X2, Y2;
					Line l = c as Line;
					X1 = l.X1;
					Y1 = l.Y1;
					X2 = l.X2;
					Y2 = l.Y2;

					if (this.Units == MeasurementUnits.Metric)
					{
						X1 = X1 * 2.54f;
						Y1 = Y1 * 2.54f;
						X2 = X2 * 2.54f;
						Y2 = Y2 * 2.54f;
					}

					X1 = (X1 - X1 % gridX);
					Y1 = (Y1 - Y1 % gridY);
					X2 = (X2 - X2 % gridX);
					Y2 = (Y2 - Y2 % gridY);

					if (this.Units == MeasurementUnits.Metric)
					{
						X1 = X1 / 2.54f;
						Y1 = Y1 / 2.54f;
						X2 = X2 / 2.54f;
						Y2 = Y2 / 2.54f;
					}


					PropertyDescriptor pd = TypeDescriptor.GetProperties(c)["X1"];
					if (pd != null)
						pd.SetValue(c, X1);

					pd = TypeDescriptor.GetProperties(c)["Y1"];
					if (pd != null)
						pd.SetValue(c, Y1);

					pd = TypeDescriptor.GetProperties(c)["X2"];
					if (pd != null)
						pd.SetValue(c, X2);

					pd = TypeDescriptor.GetProperties(c)["Y2"];
					if (pd != null)
						pd.SetValue(c, Y2);
				}
				else
				{
					float X = c.Location.X;
					float Y = c.Location.Y;

					if (this.Units == MeasurementUnits.Metric)
					{
						X = X * 2.54f;
						Y = Y * 2.54f;
					}

					X = (X - X % gridX);
					Y = (Y - Y % gridY);

					if (this.Units == MeasurementUnits.Metric)
					{
						X = X / 2.54f;
						Y = Y / 2.54f;
					}

					PropertyDescriptor pd = TypeDescriptor.GetProperties(c)["Location"];
					if (pd != null)
						pd.SetValue(c, new PointF(X, Y));
				}
			}

			this.EndMoveUndo(selection);

			this.RaiseBrowserLock(false);

			report.IsDirty = true;
		}

		#endregion

		internal delegate void SelectObjectHandler(object Object, bool bContinous);

		/// <summary>
		/// Which kind of object the designer treats as selected: the report, one section, or
		/// controls on the surfaces.
		/// </summary>
		internal enum SelectionMode : int
		{
			Report = 0,
			Section = 1,
			Controls = 2,
		}

		/// <summary>
		/// Cached facts for toolbar display: the Mixed flags mark that selected objects disagree,
		/// the Has flags that at least one supports the feature.
		/// </summary>
		private struct SelectionState
		{
			public string FontName;
			public string FontSize;
			public string ClassName;
			public bool Bold;
			public bool Italic;
			public bool Underline;
			public DataDynamics.ActiveReports.TextAlignment Alignment;
			public bool HasFont;
			public bool HasAlignment;
			public bool HasClassName;
			public bool HasForeColor;
			public bool HasBackColor;
			public bool HasLineOrShape;
			public bool FontNameMixed;
			public bool FontSizeMixed;
			public bool BoldMixed;
			public bool ItalicMixed;
			public bool UnderlineMixed;
			public bool AlignmentMixed;
			public bool ClassNameMixed;
		}

		internal delegate void SectionIndexHandler(int sectionIndex);

		private enum FontAction : int
		{
			Bold = 0,
			Italic = 1,
			Underline = 2,
			FontName = 3,
			FontSize = 4,
		}

		/// <summary>
		/// HitTest results in canvas terms: SectionBody is the band strip above a section,
		/// SectionArea its body, SectionEdge the resize strip at a body's bottom, BelowSections the
		/// empty space, RightEdge the margin strip, CollapseButton and DataSourceIcon the band's
		/// boxes.
		/// </summary>
		private enum HitResult : int
		{
			Outside = 0,
			SectionBody = 1,
			CollapseButton = 2,
			SectionArea = 3,
			SectionEdge = 4,
			BelowSections = 5,
			RightEdge = 6,
			DataSourceIcon = 7,
		}

		/// <summary>
		/// bSync is true after a selection change and false for other toolbar refreshes.
		/// </summary>
		internal delegate void ToolbarUpdateHandler(object sender, bool bSync);

		/// <summary>
		/// Subscribers may set bCancel to stop the menu; Source is the selected object, the
		/// section, or null for the report.
		/// </summary>
		internal delegate void BeforeContextMenuHandler(object sender, object Source, ContextMenuTypes type, ref bool bCancel);
	}
}
