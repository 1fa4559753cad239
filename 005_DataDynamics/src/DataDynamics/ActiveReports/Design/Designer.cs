/*
 * Hosts a report-layout editor as a WinForms user control by wrapping a DesignSurface2 drawing
 * surface, a bottom tab area and a script editor that is created on first use. It re-raises the
 * surface's input, selection, layout and toolbar events as its own events and routes each design
 * command to whichever view is visible. The ActiveReport being edited is created on first access
 * to Report, and DesignerAdapter re-binds it to the surface each time a layout finishes loading.
 * One UndoManager, shared with the surface, records property changes and layout loads; its Changed
 * event marks the report dirty and raises StatusChanged, which is held back while SetBrowserLock
 * has the host locked. The explicit IARNETDesigner members serve a hosting environment: undo
 * lists, style names, code-model merging, web.config assembly entries and toolbox items taken from
 * drag-and-drop data.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Configuration;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Xml;
using Microsoft.Win32;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing.Design;

using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.InternalC;
using DataDynamics.ActiveReports.Design.Dialogs;
using DataDynamics.ActiveReports.Design.Dialogs.InternalC;
using Localization;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// The license provider is queried in CheckLicense from the constructor; the Guid and the COM
	/// source interface let COM clients create the control and receive its events.
	/// </summary>
	[LicenseProvider(typeof(DDLp2))]
	[ComSourceInterfaces("DataDynamics.ActiveReports.ARNETDesignerEvents")]
	[Guid("335FABBA-2D87-47c1-B568-6B53E1E62DEC")]
	public class 
		Designer : UserControl, IARNETDesigner
	{
		#region Fields
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The surface that does all drawing and editing; most public members forward to it. It is
		/// set to null in Dispose, which is why the key, focus and resize overrides test it for
		/// null first.
		/// </summary>
		private DesignSurface2 _designer = null;
		internal License license = null;
		/// <summary>
		/// Stays null until the user first switches to the script tab; code that routes edit
		/// commands to the script editor checks both null and Visible.
		/// </summary>
		private ScriptEditor _scriptEditor = null;
		/// <summary>
		/// Records that a toolbar or undo change arrived while the host lock was on, so
		/// SetBrowserLock can raise the postponed StatusChanged when it is next called.
		/// </summary>
		private bool _bCollectionChanged = false;
		private bool _bLockControls = false;
		private bool _bScript = true;
		private bool _bDisposed = false;
		/// <summary>
		/// Cached Selection wrapper around the surface, built on first read of the Selection
		/// property.
		/// </summary>
		internal Selection currentSelection = null;
		/// <summary>
		/// True while the host has locked its property browser; while set, StatusChanged is
		/// postponed and ComponentChanged is not forwarded.
		/// </summary>
		private bool _bCancelEvents = false;
		internal bool reportTabsVisible = false;
		internal DesignerTabArea tabArea = null;
		/// <summary>
		/// Serves as the report's Site and maps controls to their containers; it is attached to the
		/// current report after every layout load.
		/// </summary>
		private DesignerAdapter _adapter = new DesignerAdapter();
		private ActiveReport _report;
		/// <summary>
		/// While true, OnLayoutChanging and OnLayoutChanged drop their events instead of raising
		/// them.
		/// </summary>
		private bool _bLayoutEventsSuspended = false;
		private ReportEventBinder _codeMgr = null;
		private UndoManager _undoManager = new UndoManager();

		/// <summary>
		/// Guards the static license value and the creation of the instance license in SetLicense.
		/// </summary>
		private static object _licenseLock = new object();
		/// <summary>
		/// The cursors are loaded from embedded resources on first use and then shared by every
		/// Designer instance.
		/// </summary>
		private static Cursor _sizeSectionCursor = null;
		private static Cursor _vSelectSectionCursor = null;
		private static Cursor _hSelectSectionCursor = null;
		private static string _licenseValue = null;
		#endregion

		#region COM registration
		[ComRegisterFunction]
		[Description("Internal. This is used for Microsoft Visual Studio.NET integration")]
		public static void RegisterClass(string key)
		{
			// The registration key arrives as a full path that starts with the hive name, while
			// OpenSubKey is relative to ClassesRoot, so the prefix is removed:
			// "HKEY_CLASSES_ROOT\CLSID\{...}" becomes "CLSID\{...}".
			StringBuilder sb = new StringBuilder(key);
			sb.Replace("HKEY_CLASSES_ROOT\\", "");
			RegistryKey classKey = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
			// An empty "Control" subkey is the COM convention that marks the class as a control
			// that containers may embed.
			RegistryKey controlKey = classKey.CreateSubKey("Control");
			controlKey.Close();
			RegistryKey inprocKey = classKey.OpenSubKey("InprocServer32", true);
			// Records the assembly location under InprocServer32 so the in-process COM server can
			// find the managed assembly.
			inprocKey.SetValue("CodeBase", Assembly.GetExecutingAssembly().CodeBase);
			inprocKey.Close();
			classKey.Close();
		}

		[ComUnregisterFunction]
		[Description("Internal. This is used for Microsoft Visual Studio.NET integration")]
		public static void UnregisterClass(string key)
		{
			// Uses the same hive-prefix stripping as RegisterClass.
			StringBuilder sb = new StringBuilder(key);
			sb.Replace("HKEY_CLASSES_ROOT\\", "");
			RegistryKey classKey = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
			// The false argument ignores a missing "Control" subkey instead of throwing.
			classKey.DeleteSubKey("Control", false);
			classKey.OpenSubKey("InprocServer32", true);
			classKey.DeleteSubKey("CodeBase", false);
			classKey.Close();
		}
		#endregion

		#region Construction
		public Designer()
		{
			// Paired with ManagedWrapper.Terminate in Dispose(true).
			global::ManagedWrapper.Initialize();
			Telemetry.TelemetryClient.Initialize("Data Dynamics", "ActiveReports for .NET 2.0");
			LocalizedDescriptionAttribute.DefaultResourceManager = StringResources.ResourceManager;
			// Double buffering is turned off on the outer control and OnPaintBackground does
			// nothing, because the surface and tab area fill the client area between them.
			SetStyle(ControlStyles.DoubleBuffer, false);
			Type.GetType("DataDynamics.ActiveReports.ARNETDesignerEvents");
			InitializeComponent();

			_codeMgr = new ReportEventBinder();
			_codeMgr.SyncCode += new EventHandler(_codeMgr_SyncCode);

			_designer = new DesignSurface2();
			_designer.KeyDown += new KeyEventHandler(_designer_KeyDown);
			_designer.KeyPress += new KeyPressEventHandler(_designer_KeyPress);
			_designer.KeyUp += new KeyEventHandler(_designer_KeyUp);
			_designer.MouseDown += new MouseEventHandler(_designer_MouseDown);
			_designer.MouseEnter += new EventHandler(_designer_MouseEnter);
			_designer.MouseHover += new EventHandler(_designer_MouseHover);
			_designer.MouseLeave += new EventHandler(_designer_MouseLeave);
			_designer.MouseMove += new MouseEventHandler(_designer_MouseMove);
			_designer.MouseUp += new MouseEventHandler(_designer_MouseUp);
			_designer.MouseWheel += new MouseEventHandler(_designer_MouseWheel);
			_designer.Validating += new CancelEventHandler(_designer_Validating);
			_designer.BeforeContextMenuOpen += new DesignSurface2.BeforeContextMenuOpenHandler(ContextMenuOpen_BeforeContextMenuOpen);
			_designer.ComponentChanged += new ComponentChangedEventHandler(_designer_ComponentChanged);
			_designer.LayoutChanging += new LayoutChangingHandler(_designer_LayoutChanging);
			_designer.LayoutChanged += new LayoutChangedHandler(_designer_LayoutChanged);
			// The surface and this control share one UndoManager instance, so undo entries added
			// on either side land on the same stack.
			_designer.UndoManager = _undoManager;
			_designer.UndoManager.Changed += new EventHandler(_undoManager_Changed);
			_designer.Location = new Point(0, 0);
			// Starts at the full control size; OnResize later takes the tab area's height away.
			_designer.Size = new Size(this.Size.Width, this.Size.Height);
			_designer.SelChanged += new DesignSurface2.SelChangedHandler(OnSelectionChanged);
			_designer.UpdateToolbars += new DesignSurface2.ToolbarUpdateHandler(_designer_UpdateToolbars);
			_designer.UpdateDefaultCursor += new EventHandler(_designer_UpdateDefaultCursor);
			_designer.ResetToolbox += new EventHandler(_designer_ResetToolbox);
			_designer.CodeNavigate += new CodeNavigateHandler(_designer_CodeNavigate);
			_designer.NotifyFocus += new EventHandler(RaiseNotifyFocus);
			_designer.LockBrowser += new LockBrowserHandler(SetBrowserLock);
			_designer.VsContextMenu += new VsContextMenuHandler(RaiseVsContextMenu);
			_designer.VsAddRF += new VsAddRfHandler(_designer_VsAddRF);
			_designer.CodeDomDirty += new EventHandler(_designer_CodeDomDirty);
			_designer.DesignerDoubleClick += new EventHandler(_designer_DesignerDoubleClick);
			_designer.DesignerClick += new EventHandler(_designer_DesignerClick);
			// Reading Report here creates the report through CreateReport, so the surface has a
			// report before the license check and layout setup run.
			_designer.Report = Report;
			_designer.DragDrop += new DragEventHandler(_designer_DragDrop);
			_designer.DragEnter += new DragEventHandler(_designer_DragEnter);
			_designer.DragLeave += new EventHandler(_designer_DragLeave);
			_designer.DragOver += new DragEventHandler(_designer_DragOver);

			CheckLicense();

			// Together with the subscription CreateReport already makes, the report's Changed
			// event reaches _report_Changed through this handler as well.
			Report.Changed += new EventHandler(_report_Changed);
			this.Controls.Add(_designer);

			tabArea = new DesignerTabArea();
			tabArea.ViewChanged += new EventHandler(tabArea_ViewChanged);
			this.Controls.Add(tabArea);

			// reportTabsVisible starts false, so this assignment passes the setter's equality
			// check and calls OnResize, which docks the tab area at the bottom.
			ReportTabsVisible = true;
			// The report built by CreateReport never raises LayoutLoaded, so the handler is called
			// directly to attach the adapter and initialize the surface views.
			_report_LayoutLoaded(null, null);
			// Clears the dirty flag that the setup steps above may have set, so a fresh designer
			// starts unmodified.
			IsDirty = false;
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Name = "Designer";
			this.Size = new Size(440, 312);
			this.Load += new EventHandler(Designer_Load);
			this.ResumeLayout(false);
		}

		private void Designer_Load(object sender, EventArgs e)
		{
		}
		#endregion

		#region Forwarded designer events
		/// <summary>
		/// This group of handlers re-raises the surface's drag, click, mouse, key and validation
		/// events as events of this user control, so subscribers to Designer see input that
		/// actually lands on the child surface.
		/// </summary>
		private void _designer_DragEnter(object sender, DragEventArgs e)
		{
			this.OnDragEnter(e);
		}

		private void _designer_DragLeave(object sender, EventArgs e)
		{
			this.OnDragLeave(e);
		}

		private void _designer_DragDrop(object sender, DragEventArgs e)
		{
			this.OnDragDrop(e);
		}

		private void _designer_DragOver(object sender, DragEventArgs e)
		{
			this.OnDragOver(e);
		}

		private void _designer_DesignerDoubleClick(object sender, EventArgs e)
		{
			this.OnDoubleClick(EventArgs.Empty);
		}

		private void _designer_DesignerClick(object sender, EventArgs e)
		{
			this.OnClick(EventArgs.Empty);
		}

		/// <summary>
		/// Calls base.OnKeyDown and not the override, because the override would send the key to
		/// DoProcessKey again after the surface has already handled it.
		/// </summary>
		private void _designer_KeyDown(object sender, KeyEventArgs e)
		{
			base.OnKeyDown(e);
		}

		private void _designer_KeyPress(object sender, KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
		}

		private void _designer_KeyUp(object sender, KeyEventArgs e)
		{
			base.OnKeyUp(e);
		}

		private void _designer_MouseDown(object sender, MouseEventArgs e)
		{
			base.OnMouseDown(e);
		}

		private void _designer_MouseEnter(object sender, EventArgs e)
		{
			base.OnMouseEnter(e);
		}

		private void _designer_MouseHover(object sender, EventArgs e)
		{
			base.OnMouseHover(e);
		}

		private void _designer_MouseLeave(object sender, EventArgs e)
		{
			base.OnMouseLeave(e);
		}

		private void _designer_MouseMove(object sender, MouseEventArgs e)
		{
			base.OnMouseMove(e);
		}

		private void _designer_MouseUp(object sender, MouseEventArgs e)
		{
			base.OnMouseUp(e);
		}

		private void _designer_MouseWheel(object sender, MouseEventArgs e)
		{
			base.OnMouseWheel(e);
		}

		private void _designer_Validating(object sender, CancelEventArgs e)
		{
			base.OnValidating(e);
		}
		#endregion

		#region Section hit testing
		[ComVisible(false)]
		public Section SectionAt(int x, int y)
		{
			// x and y are taken as coordinates in the surface's client space; no screen conversion
			// is applied here.
			return _designer.GetSectionAt(new Point(x, y));
		}

		[ComVisible(false)]
		public Section SectionAt(Point point)
		{
			// Unlike the int overload, this one takes a screen point and converts it to surface
			// client coordinates before the hit test.
			return _designer.GetSectionAt(_designer.PointToClient(point));
		}

		[ComVisible(false)]
		public Point PointToSection(Section section, Point point)
		{
			// The screen point is converted to surface client coordinates, and the surface then
			// converts it relative to the given section.
			return _designer.PointToSection(section, _designer.PointToClient(point));
		}
		#endregion

		#region Script view
		private void tabArea_ViewChanged(object sender, EventArgs e)
		{
			// The first switch to script view creates the editor with the surface's current
			// bounds; later switches only reload its document from the report so it shows the
			// current script.
			if (tabArea.IsScriptView)
			{
				if (_scriptEditor == null)
				{
					_scriptEditor = new ScriptEditor(this);
					_scriptEditor.Location = _designer.Location;
					_scriptEditor.Size = _designer.Size;
					this.Controls.Add(_scriptEditor);
				}
				else
				{
					_scriptEditor.UpdateDocument();
				}
				// Only one of the two views is visible at a time; the editor is shown before the
				// surface is hidden, and the editor then gets input focus.
				_scriptEditor.Visible = true;
				_designer.Visible = false;
				_scriptEditor.ActivateEditor();
			}
			else if (_scriptEditor != null)
			{
				_designer.Visible = true;
				_scriptEditor.Visible = false;
			}
			// Raised on every tab change so the host can re-query which commands are enabled for
			// the new view.
			OnStatusChanged();
		}
		#endregion

		#region Events
		internal event ResetToolboxHandler		ResetToolbox;
		internal event NotifyFocusHandler		NotifyFocus;
		internal event LockBrowserHandler		LockBrowser;
		internal event VsContextMenuHandler		VSContextMenu;
		internal event VsAddRfHandler			VsAddRF;
		internal event VsReferenceLookupHandler	VSReferenceLookup;

		public event SelChangedDelegate SelectionChanged;
		public delegate void ContextMenuOpenHandler ( object sender, ContextMenuOpenArgs eArgs  );
		/// <summary>
		/// Event data for ContextMenuOpen; subscribers set Cancel to stop the surface from showing
		/// its menu.
		/// </summary>
		public class ContextMenuOpenArgs : System.EventArgs
		{
			object _object;
			ContextMenuTypes _type;
			bool _cancel = false;
			internal ContextMenuOpenArgs( object Source, ContextMenuTypes MenuType )
			{
				_object = Source;
				_type = MenuType;
			}
			public object Source	{ get { return _object; } }
			public ContextMenuTypes MenuType{ get { return _type; } }

			public bool Cancel	{ get { return _cancel; } set { _cancel = value; } }
			}
		public event ContextMenuOpenHandler ContextMenuOpen;
		void ContextMenuOpen_BeforeContextMenuOpen( object sender, object Source, ContextMenuTypes MenuType, ref bool Cancel )
		{
			if ( ContextMenuOpen != null )
			{
				// Every subscriber receives the same args object, so any of them can set Cancel
				// and the value left after the last handler is copied back to the surface. With no
				// subscribers, Cancel keeps the surface's value.
				ContextMenuOpenArgs args = new ContextMenuOpenArgs( Source, MenuType );
				ContextMenuOpen( this , args );
				Cancel = args.Cancel;
			}
		}

		private void _designer_VsAddRF(string name)
		{
			if (VsAddRF != null)
				VsAddRF(name);
		}

		internal void RaiseVsContextMenu(int x, int y, int id)
		{
			if (VSContextMenu != null)
				VSContextMenu(x, y, id);
		}

		internal void SetBrowserLock( bool bLock )
		{
			// Set before the host is notified, so status and component events that arrive during
			// the LockBrowser callback already follow the new lock state.
			_bCancelEvents = bLock;
			if ( LockBrowser != null )
				try
				{ LockBrowser( bLock );	}
				catch( System.Exception ) {}

			// The postponed StatusChanged is raised on each call, locking or unlocking, as long as
			// a change was recorded while the lock was on.
			if ( _bCollectionChanged )
			{
				OnStatusChanged();
				_bCollectionChanged = false;
			}
			// Locking also stops layout events; they are dropped while locked and are not replayed
			// on unlock.
			if ( bLock )
				SuspendLayoutEvents();
			else
				ResumeLayoutEvents();
		}

		[Browsable( false )]
		public Selection Selection
		{
			get
			{
				// Created once per designer and bound to the surface; later reads return the same
				// object.
				if ( currentSelection == null )
					currentSelection = new Selection( _designer );
				return currentSelection;
			}
		}

		/// <summary>
		/// The most recent selection arguments, read by IARNETDesigner.GetSelection. They are
		/// stored only while SelectionChanged has subscribers, so without subscribers GetSelection
		/// keeps returning the older value or null.
		/// </summary>
		DesignSurface2.SelectionChangedArgs _sels = null;
		private void OnSelectionChanged(object sender, DesignSurface2.SelectionChangedArgs e)
		{
			if ( SelectionChanged != null )
			{
				_sels = e;
				object obj = null;
				// A page selection maps to the report and a section selection to the section at
				// the reported index; any other kind, such as a control selection, leaves obj null
				// and the property editor's object unchanged.
				switch ( _sels.m_Type )
				{
					case DesignSurface2.SelectionKind.Page:
						obj = this.Report;
						break;
					
					case DesignSurface2.SelectionKind.Section:
						obj = this.Report.Sections[_sels.m_SectionIndex];
						break;
				}
				if ( obj != null  )
					_adapter.m_controlToContainerMap.m_editor.SelectedObject = obj;
				SelectionChanged();
			}
		}

		internal DesignerAdapter Adapter
		{
			get { return _adapter; }
		}
		#endregion

		#region IARNETDesigner

		void IARNETDesigner.Shutdown()
		{
			// Only the report is released; a later read of Report builds a fresh default report
			// through CreateReport.
			if (_report != null)
			{
				((IDisposable)_report).Dispose();
				_report = null;
			}
		}

		/// <summary>
		/// This function initializes designer to run in Designer-hosted mode.
		/// </summary>
		/// <param name="provider">reserved</param>
		void IARNETDesigner.SetHost(object provider)
		{
			// Hosted mode makes _report_LayoutLoaded skip view and control initialization unless
			// the automation object it probes for is running.
			_designer.m_bARHost			= true;
		}
		
		// Style
		string IARNETDesigner.GetSelFontSize()
		{
			return _designer.GetSelFontSize();
		}
		
		void IARNETDesigner.SetSelFontSize(string val)
		{
			_designer.SetSelFontSize(val);
		}
		
		string IARNETDesigner.GetSelFontName()
		{
			return _designer.GetSelFontName();
		}

		void IARNETDesigner.SetSelFontName(string val)
		{
			_designer.SetSelFontName(val);
		}
		
		string IARNETDesigner.GetSelClassName()
		{
			return _designer.GetSelClassName();
		}

		void IARNETDesigner.SetSelClassName(string className)
		{
			_designer.SetSelClassName(className);
		}

		string[] IARNETDesigner.GetClassNames()
		{
			// Returns the style names in stylesheet order; an empty stylesheet gives an empty
			// array.
			StyleSheet cs = this.Report.StyleSheet;
			string[] s = new string[cs.Count];
			for ( int i = 0; i < cs.Count; i ++ )
			{
				s[i] = cs[i].Name;
			}
			return s;
		}
		

		// Undo/Redo
		string[] IARNETDesigner.GetUndoItems()
		{
			// The array is filled in the reverse of the manager's own indexing: with three
			// entries, items[0] gets UndoDescription(2) and items[2] gets UndoDescription(0).
			string[] items= new string[UndoManager.UndoCount];
			for (int i = items.Length - 1; i >= 0; i --)
			{
				items[i] = UndoManager.UndoDescription(items.Length - 1 - i);
			}
			return items;
		}

		void IARNETDesigner.UndoTo(int index)
		{
			// During in-place OLE text editing, an undo request only ends the edit, whatever the
			// index.
			if ( _designer.IsOleTextEditing() )
			{
				_designer.EndEditOleObject();
			}
			else if (_scriptEditor != null && _scriptEditor.Visible)
			{
				// In script view a single Ctrl+Z goes to the editor and the index is ignored.
				_scriptEditor.OnKeyEditor(Keys.Control | Keys.Z);
				
			}
			else
			{	
				// index counts from zero, so index 2 performs three Undo calls.
				for (int i = 0; i < index + 1; i ++)
					this.UndoManager.Undo();
			}
		}

		string[] IARNETDesigner.GetRedoItems()
		{
			// Reversed in the same way as GetUndoItems: items[0] holds the description at the
			// manager's highest redo index.
			string[] items= new string[UndoManager.RedoCount];
			for (int i = items.Length - 1; i >= 0; i --)
			{
				items[i] = UndoManager.RedoDescription(items.Length - 1 - i);
			}
			return items;
		}


		void IARNETDesigner.RedoTo(int index)
		{
			// Unlike UndoTo there is no OLE editing check here; script view gets one Ctrl+Y and
			// the index is ignored.
			if (_scriptEditor != null && _scriptEditor.Visible)
			{
				_scriptEditor.OnKeyEditor(Keys.Control | Keys.Y);
			}
			else
			{
				// index 0 performs one Redo, index 2 performs three.
				for (int i = 0; i < index + 1; i ++)
					this.UndoManager.Redo();
			}
		}

		internal event CodeDomDirtyHandler CodeDomDirty;
		internal event UpdateToolbarsHandler UpdateToolbars;
		internal event ReportChangedHandler ReportChanged;

		public bool ReportTabsVisible
		{
			get	{	return reportTabsVisible;	}
			set
			{
				// Returning early on an unchanged value avoids a needless re-layout.
				if ( value == reportTabsVisible )
					return;
				
				reportTabsVisible = value;
				this.OnResize ( System.EventArgs.Empty );
			}
		}

		protected override void OnResize( EventArgs e )
		{
			// The surface and editor get the client size minus the tab strip. For example, with a
			// 440x312 control and a 20-pixel tab area, the surface becomes 440x292 and the tab
			// area sits at y=292.
			Size sz = this.Size;
			if ( reportTabsVisible && tabArea != null )
			{
				sz.Height -= tabArea.Height;
				tabArea.Location = new System.Drawing.Point( 0, sz.Height )	;
				tabArea.Size = new System.Drawing.Size( sz.Width, tabArea.Height );
			}

			// The null checks matter because the base control can raise Resize during
			// construction, before the surface and tab area exist.
			if ( _designer != null )
				_designer.Size = sz;

			if ( _scriptEditor != null )
				_scriptEditor.Size = sz;

			// When tabs are hidden, the height is not reduced above and the strip is hidden, so
			// the surface fills the whole control.
			if ( tabArea != null )
				tabArea.Visible = reportTabsVisible ;
				
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			// don't do anything !
		}

		#endregion
		#region Clear,Load,Save Report
		[Category("Design")]
		[ComVisible( false )]
		public ActiveReport Report
		{
			get
			{
				// Created on first read, so the property never returns null while the designer is
				// alive.
				if ( _report == null )
					CreateReport();

				return _report;
			}
		}

		public void NewReport()
		{
			// Builds the default layout in memory: a four-style stylesheet and page header, detail
			// and page footer sections whose names come from localized resources, with fallbacks
			// if a resource is missing.
			StringBuilder sb = new StringBuilder ();
			sb.Append ("<?xml version=\"1.0\" encoding=\"UTF-8\"?>") ;
			sb.Append ("<ActiveReportsLayout Version=\"3\" PrintWidth=\"9360\" DocumentName=\"ActiveReports Document\" ScriptLang=\"C#\" CodeFile=\"\">");
            sb.Append(@"<StyleSheet><Style Name=""Normal"" Value=""font-family: Arial; font-style: normal; font-variant: inherit; font-weight: normal; font-size: 10pt; font-size-adjust: inherit; font-stretch: inherit; color: rgb(0,0,0); background-color: ; background-image: inherit; background-repeat: inherit; background-attachment: inherit; opacity: inherit; word-spacing: inherit; letter-spacing: inherit; text-decoration: none; vertical-align: inherit; text-transform: inherit; text-align: inherit; text-indent: inherit; unicode-bidi: inherit; line-height: inherit; white-space: inherit; ddo-char-set: 0; "" />");
            sb.Append(@"<Style Name=""Heading1"" Value=""font-family: inherit; font-style: inherit; font-variant: inherit; font-weight: bold; font-size: 16pt; font-size-adjust: inherit; font-stretch: inherit; "" />");
            sb.Append(@"<Style Name=""Heading2"" Value=""font-family: Times New Roman; font-style: italic; font-variant: inherit; font-weight: bold; font-size: 14pt; font-size-adjust: inherit; font-stretch: inherit; "" />");
            sb.Append("<Style Name=\"Heading3\" Value=\"font-family: inherit; font-style: inherit; font-variant: inherit; font-weight: bold; font-size: 13pt; font-size-adjust: inherit; font-stretch: inherit; \" />");
            sb.Append("</StyleSheet>");
			sb.Append ("<Sections>");
			sb.AppendFormat ("<Section Type=\"PageHeader\" Name=\"{0}\" Height=\"360\" BackColor=\"16777215\" CanShrink=\"0\" />", StringResources.GetString( "DefaultPageHeader", "PageHeader44" ) );
			sb.AppendFormat ("<Section Type=\"Detail\" Name=\"{0}\" Height=\"2880\" BackColor=\"16777215\" CanShrink=\"0\" />", StringResources.GetString("DefaultDetail", "Detail44" ) );
			sb.AppendFormat ("<Section Type=\"PageFooter\" Name=\"{0}\" Height=\"360\" BackColor=\"16777215\" CanShrink=\"0\" />", StringResources.GetString("DefaultPageFooter", "PageFooter44" ) );
			sb.Append ("</Sections>");	
			sb.Append ("<PageSettings />");
			sb.Append ("</ActiveReportsLayout>");
			string content = sb.ToString ();
			MemoryStream stream = new MemoryStream();
			// BinaryWriter.Write(string) puts a 7-bit encoded byte-length prefix before the UTF-16
			// text, and Encoding.Unicode writes no byte-order mark.
			BinaryWriter writer = new BinaryWriter(stream, System.Text.Encoding.Unicode );
			writer.Write(  content );
			writer.Flush();
			// Skipping two bytes passes over the length prefix, which takes two bytes only while
			// the encoded template is between 128 and 16383 bytes long; a template outside that
			// range would need a different offset.
			stream.Position = 2;
			LoadReport (stream);

			stream.Close ();
			// Clearing the undo stack keeps a new report from being undone back into the old
			// layout.
			UndoManager.Clear ();
			// Raised here because loading the template reports ReportLoad, and callers also need
			// to know the report was reset.
			OnLayoutChanged(LayoutChangeType.ReportClear); 
		}
		
		/// <summary>
		/// Loads a report layout from a file.
		/// </summary>
		/// <param name="fileName">File specification for load report layout</param>
		public void LoadReport(string fileName)
		{
			// The report raises LayoutLoading and LayoutLoaded around this call, and those
			// handlers re-attach the adapter and surface; the step after it only refreshes the
			// script editor.
			Report.LoadLayout( fileName );
			OnReportLoaded();
		}

		/// <summary>
		/// Loads a report layout from a stream.
		/// </summary>
		/// <param name="stream">Source stream</param>
		public void LoadReport(Stream stream)
		{
			Report.LoadLayout( stream );
			OnReportLoaded();
		}

		private void OnReportLoaded()
		{
			// Only an editor that already exists needs refreshing; a new editor reads the current
			// report when it is created.
			if ( _scriptEditor != null )
			{
				_scriptEditor.UpdateDocument ();
			}
			
		}

		/// <summary>
		/// Saves a report layout to a file.
		/// </summary>
		/// <param name="fileName">File specification for save report layout</param>
		public void SaveReport(string fileName)
		{
			if (_designer != null)
			{
				// Ends any edit in progress on the surface before the layout is written, so text
				// still being typed into a control is not left out of the saved file.
				_designer.DeactivateEdit();
			}
			Report.SaveLayout( fileName );
		}
		/// <summary>
		/// Saves a report layout to a stream.
		/// </summary>
		/// <param name="stream">Destination stream</param>
		public void SaveReport(Stream stream)
		{
			if (_designer != null)
			{
				_designer.DeactivateEdit();
			}
			Report.SaveLayout( stream );
		}

		/// <summary>
		/// Internal. Used internally by Visual Studio.NET integration.
		/// </summary>
		void IARNETDesigner.SaveReport(string fileName, string codeFile)
		{
			// Same save path as the public overload; the host also passes the code-behind file to
			// be recorded in the layout.
			if (_designer != null)
			{
				_designer.DeactivateEdit();
			}
			Report.SaveLayout( fileName );
			try
			{
				// The layout file just written is reopened as XML to add the attribute, with
				// external resolution turned off.
				XmlDocument doc = new XmlDocument ();
				doc.XmlResolver = null;
				doc.Load ( fileName);
				
				// Only the file name is kept: a code file "C:\proj\Report1.cs" is stored as
				// CodeFile="Report1.cs". Appending an attribute whose name already exists replaces
				// the existing one, such as the empty CodeFile of a new report.
				XmlAttribute attr = doc.CreateAttribute ("CodeFile");
				attr.Value =Path.GetFileName(codeFile);
				doc.DocumentElement.Attributes.Append (attr);
				doc.Save (fileName );
			}
			catch( System.Exception )
			{}
		}

		private void CreateReport()
		{
			// Handlers are removed from the old report before it is disposed so it no longer calls
			// back into this designer.
			if ( _report != null )
			{
				_report.LayoutLoading -= new EventHandler( _report_LayoutLoading );
				_report.LayoutLoaded -= new EventHandler( _report_LayoutLoaded );
				_report.PageSettings.Changed -= new EventHandler(_report_PageSettingsChanged);
				_report.Changed  -= new EventHandler( _report_Changed );

				_report.Dispose();
				_report = null;
			}
			_report = new ActiveReport();
			// The adapter becomes the report's site, so the report's components reach the design
			// services through it.
			_report.Site = _adapter;
			_report.LayoutLoading += new EventHandler( _report_LayoutLoading);
			_report.LayoutLoaded += new EventHandler( _report_LayoutLoaded );
			// A new report starts with a Detail section; InsertPageHF then adds the page header
			// and footer pair.
			_report.Sections.Add(SectionType.Detail, StringResources.GetString("DefaultDetail", "Detail"));
            _report.Sections.InsertPageHF();
			
			_report.PageSettings.Changed += new EventHandler(_report_PageSettingsChanged);
			_report.Changed  += new EventHandler( _report_Changed );

		}

		private void _report_PageSettingsChanged( object sender, EventArgs e )
		{
			this.IsDirty = true;
		}

		private void _report_LayoutLoading(object sender, EventArgs e)
		{
			// Tells the adapter a load is under way; _report_LayoutLoaded clears the flag once the
			// surface has been re-bound.
			_adapter.IsLoading = true;
		}

		private void _report_LayoutLoaded(object sender, EventArgs e)
		{
			// Data source icons and the adapter's own data source display are opposites, so the
			// inverse of ShowDataSourceIcon is passed.
			_adapter.Attach(_report, _designer, !ShowDataSourceIcon);
			_adapter.IsMetric = DesignUnits == MeasurementUnits.Metric;
			_adapter.CodeManager = _codeMgr;
			_adapter.CodeManager.ObjectModifierChanged += new EventHandler(_codeMgr_ObjectModifierChanged);
			_adapter.RequestDTAssemblyInfo += new DesignerAdapter.RequestDTAssemblyInfoHandler(_adapter_RequestDTAssemblyInfo);
			_designer.Report = _report;
			_designer.RefreshLayout();
			// The loading flag is cleared only after RefreshLayout, so adapter work triggered by
			// the refresh still sees a load in progress.
			_adapter.IsLoading = false;
			_designer.LoadReportView(_report, false);

			object dte = null;
			// Probes for a running development-environment automation object under that ProgID;
			// any failure, including none being registered, is treated as absent.
			try
			{
				dte = Marshal.GetActiveObject("VisualStudio.DTE.8.0");
			}
			catch (Exception)
			{
				dte = null;
			}
			// Views and controls are initialized unless the designer is hosted and no such
			// automation object is running.
			if (!_designer.m_bARHost || dte != null)
			{
				_designer.InitializeViews();
				_designer.InitializeControls();
			}
			OnLayoutChanged(LayoutChangeType.ReportLoad);
		}

		#endregion
		#region Status changed
		private void _undoManager_Changed(object sender, EventArgs e)
		{
			// Any change to the undo stack, including undo and redo themselves, marks the report
			// dirty.
			this.IsDirty = true;
			
			_designer.RefreshOutlines();

			if (this.UpdateToolbars != null)
			{
				// false is passed as bSync, the same parameter that the surface's own toolbar
				// requests forward.
				UpdateToolbars(false);
			}

			// While the host lock is on, the status event is postponed and SetBrowserLock raises
			// it later.
			if ( _bCancelEvents )
			{
				_bCollectionChanged = true;
			}
			else
			{
				OnStatusChanged();
			}
			
		}

		void OnStatusChanged()
		{
			if ( StatusChanged != null )
				StatusChanged( this , System.EventArgs.Empty );
		}
		public event EventHandler StatusChanged;

		#endregion
		#region Report Changed
		private void _report_Changed(object sender, EventArgs e)
		{
			if (this.ReportChanged != null)
			{
				// Passes the report's current dirty flag so the host can update its modified
				// marker.
				ReportChanged(Report.IsDirty);
			}
		}
		#endregion
		#region Lock Controls
		[Category("Design")]
		public bool LockControls
		{
			get { return _bLockControls; }
			set
			{
				_bLockControls = value;
				// The surface keeps its own copy of the flag, and both must be set together.
				_designer.m_bLockControls = value;
			}
		}

		private void _designer_CodeNavigate(int operation, string objName, string eventName, string methodName)
		{
			if (this.UpdateReportCodeModel != null)
			{
				// A null object name stands for the report itself, written "$this".
				if (objName == null)
					objName = "$this";

				if (methodName == null)
				{
					// When no method is given, an existing event binding is looked up. For
					// operation 0 on the report with no binding, the event name itself becomes the
					// method name: object null, event "ReportStart", no binding gives method
					// "ReportStart".
					methodName = _codeMgr.GetEventBinding( objName, eventName );
					if ( methodName == null && operation == 0 && objName == "$this" )
						methodName = eventName;
				}
				UpdateReportCodeModel(operation, objName, eventName, methodName);
			}
		}

		[Category("Design")]
		[DefaultValue( true )]
		public bool EnableScripting
		{
			get { return _bScript; }
			set 
			{
				_bScript = value;
				// The tab area is updated as well, so the script tab's state follows the property.
				tabArea.ScriptEnabled = value;
			}
		}

		#endregion
		#region Keyboard processing

		protected override bool IsInputKey(Keys keyData)
		{
			if ( _designer == null )
				return false;
			
			// Keys the surface accepts count as input keys, so they reach OnKeyDown instead of
			// being used for dialog navigation such as moving focus with the arrow keys.
			return _designer.IsAcceptKey( keyData );
		   
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if ( _designer == null )
				return false;
			
			// Delete is always handled by the surface even if IsAcceptKey rejects it; returning
			// true stops the parent form from acting on the key as well.
			if ( _designer.IsAcceptKey( keyData ) || keyData == Keys.Delete)
			{
				_designer.DoProcessKey( keyData );
				return true;
			}

			return base.ProcessDialogKey (keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if ( _designer == null )
				return;

			// The key goes to the surface first, and subscribers of KeyDown on this control are
			// notified after it.
			_designer.DoProcessKey ( e.KeyData );
			base.OnKeyDown (e);
		}
		#endregion
		#region Cursors

		internal static Cursor SizeSectionCursor
			{
				get 
				{
					if ( _sizeSectionCursor == null )
						_sizeSectionCursor = new Cursor (typeof (Designer), "SizeSection.CUR");
					return _sizeSectionCursor;
				}
			}

		internal static Cursor VSelectSectionCursor
			{
				get 
				{
					if ( _vSelectSectionCursor == null )
						_vSelectSectionCursor = new Cursor (typeof (Designer), "sectionselv.cur");
					return _vSelectSectionCursor;
				}
			}

		internal static Cursor HSelectSectionCursor
			{
				get 
				{
					if ( _hSelectSectionCursor == null )
						_hSelectSectionCursor = new Cursor (typeof (Designer), "sectionselh.cur");
					return _hSelectSectionCursor;
				}
			}

		private void _designer_ResetToolbox(object sender, EventArgs e)
		{
			if (this.ResetToolbox != null)
			{
				// The internal host event is raised first, then the public ToolboxItemChanged.
				ResetToolbox();
			}
			if ( ToolboxItemChanged != null )
				ToolboxItemChanged ( this , new EventArgs() );
		}
		#endregion
		#region COM Integration (proxy events)

		private void _designer_UpdateToolbars(object sender, bool bSync)
		{
			if (this.UpdateToolbars != null)
			{
				// bSync comes from the surface unchanged; status handling then follows the same
				// deferral rule as undo changes.
				UpdateToolbars(bSync);
			}
			if ( _bCancelEvents )
			{
				_bCollectionChanged = true;
			}
			else
			{
				OnStatusChanged();
			}
		}

		private void _designer_UpdateDefaultCursor(object sender, EventArgs e)
		{
			bool bRes = false;
			// When the host handles toolbox cursors, it alone decides, and the value it writes to
			// bRes is not used here.
			if (this.SetToolboxCursor != null)
			{
				SetToolboxCursor( ref bRes );
				return ; 
			}

			// Without a host handler, the cursor is an arrow when no toolbox item is pending and a
			// cross when one is.
			if(ToolBoxItem == null)
			{
				Cursor.Current = Cursors.Arrow;
				return ;
			}

			Cursor.Current = Cursors.Cross;
		}

		private string _adapter_RequestDTAssemblyInfo(string assemblyName, string version, string key)
		{
			// Returns an empty string when no host handler is attached, null when the handler
			// throws, and otherwise whatever the handler wrote to result.
			string result = "";
			if (VSReferenceLookup != null)
			{
				try
				{
					VSReferenceLookup(assemblyName, version, key, ref result);
				}
				catch (Exception)
				{
					return null;
				}
			}
			return result;
		}

		private void _codeMgr_ObjectModifierChanged(object sender, EventArgs e)
		{
			// A change to an object's modifier alters the generated code, so the code model and
			// the report are both flagged as changed.
			if (CodeDomDirty != null)
				CodeDomDirty(true);
			Report.IsDirty = true;
		}

		private void _designer_CodeDomDirty(object sender, EventArgs e)
		{
			if (CodeDomDirty != null)
				CodeDomDirty(true);
		}
		#endregion

		#region Focus management
		/// <summary>
		/// Internal. Handles the OnGotFocus event to set focus to designer.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>

		protected override void OnGotFocus(EventArgs e)
		{
			// Focus given to this control goes straight on to the surface so it receives the keys;
			// when the surface is gone, nothing happens.
			if ( _designer == null )
				return;

			_designer.Focus ();
		}

		internal void RaiseNotifyFocus(object sender, EventArgs e)
		{
			if (this.NotifyFocus != null)
				NotifyFocus();
		}
		#endregion

		#region Disposing
		/// <summary>
		/// Releases the unmanaged resources used by the Designer and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The flag makes repeated Dispose(true) calls skip member cleanup;
				// ManagedWrapper.Terminate below sits outside this guard and runs on every
				// Dispose(true) call.
				if ( !_bDisposed )
				{
					if(components != null)
					{
						components.Dispose();
						components = null;
					}

					if (_report != null)
					{
						// Handlers are removed before the report is disposed, mirroring
						// CreateReport.
						_report.LayoutLoading -= new EventHandler( _report_LayoutLoading);
						_report.LayoutLoaded -= new EventHandler( _report_LayoutLoaded );
						_report.PageSettings.Changed -= new EventHandler(_report_PageSettingsChanged);
						_report.Changed  -= new EventHandler( _report_Changed );
						_report.Dispose();
						_report = null;
					}

					if ( license != null )
					{
						license.Dispose ();
						license = null;
					}

					if ( _designer != null )
					{
						// Detaches the handlers registered in the constructor that are listed here
						// before disposing the surface.
						_designer.MouseDown -= new MouseEventHandler(_designer_MouseDown);
						_designer.MouseEnter -= new EventHandler(_designer_MouseEnter);
						_designer.MouseHover -= new EventHandler(_designer_MouseHover);
						_designer.MouseLeave -= new EventHandler(_designer_MouseLeave);
						_designer.MouseMove -= new MouseEventHandler(_designer_MouseMove);
						_designer.MouseUp -= new MouseEventHandler(_designer_MouseUp);
						_designer.MouseWheel -= new MouseEventHandler(_designer_MouseWheel);
						_designer.Validating -= new CancelEventHandler(_designer_Validating);
						_designer.BeforeContextMenuOpen -= new DesignSurface2.BeforeContextMenuOpenHandler(ContextMenuOpen_BeforeContextMenuOpen );
						_designer.ComponentChanged -= new ComponentChangedEventHandler(_designer_ComponentChanged);
						_designer.LayoutChanging -= new LayoutChangingHandler(_designer_LayoutChanging);
						_designer.LayoutChanged -= new LayoutChangedHandler(_designer_LayoutChanged);
						_designer.SelChanged -= new DesignSurface2.SelChangedHandler(OnSelectionChanged);
						_designer.UpdateToolbars -= new DesignSurface2.ToolbarUpdateHandler(_designer_UpdateToolbars);
						_designer.UpdateDefaultCursor -= new EventHandler(_designer_UpdateDefaultCursor);
						_designer.ResetToolbox -= new EventHandler(_designer_ResetToolbox);
						_designer.CodeNavigate -= new CodeNavigateHandler(_designer_CodeNavigate);
						_designer.NotifyFocus -= new EventHandler(RaiseNotifyFocus);
						_designer.LockBrowser -= new LockBrowserHandler(SetBrowserLock);
						_designer.VsContextMenu -= new VsContextMenuHandler(RaiseVsContextMenu);
						_designer.VsAddRF -= new VsAddRfHandler(_designer_VsAddRF);
						_designer.CodeDomDirty -= new EventHandler(_designer_CodeDomDirty);
						_designer.DesignerDoubleClick -= new EventHandler(_designer_DesignerDoubleClick);
						_designer.DesignerClick -= new EventHandler(_designer_DesignerClick);
						_designer.DragDrop -= new DragEventHandler(_designer_DragDrop);
						_designer.DragEnter -= new DragEventHandler(_designer_DragEnter);
						_designer.DragLeave -= new EventHandler(_designer_DragLeave);
						_designer.DragOver -= new DragEventHandler(_designer_DragOver);

						// The surface's UndoManager is the same instance as _undoManager, so this
						// detaches _undoManager_Changed before that manager is disposed below.
						_designer.UndoManager.Changed -= new EventHandler(_undoManager_Changed);
					
						_designer.Dispose();
						_designer = null;
					}
					if ( _undoManager != null )
					{
						_undoManager.Dispose ();
						_undoManager = null;
					}

					if ( _adapter != null )
					{
						_adapter.Dispose ();
						_adapter = null;
					}

					if ( _scriptEditor != null )
					{
						_scriptEditor.Dispose ();
						_scriptEditor = null;
					}
					_bDisposed = true;
				}
				global::ManagedWrapper.Terminate();
			}
			base.Dispose( disposing );
		}
		public void Dispose()
		{
			Dispose(true);
		}
		~Designer()
		{
			// Dispose(false) skips every member release above and reaches only
			// base.Dispose(false).
			Dispose(false);
			GC.SuppressFinalize (this);
		}
		#endregion

		#region property accessors

		private void OnDesignerRefresh()
		{
			_designer.Refresh();
		}
		
		[Category("Design")]
		public bool DrawGrid
		{
			get
			{
				return _designer.m_Grid.m_bVisble;
			}
			set
			{
				// The flag is set before the telemetry call; the try block means a telemetry
				// failure cannot skip the repaint that follows.
				_designer.m_Grid.m_bVisble = value;
				try
				{
					Telemetry.TelemetryClient.SetValue("DrawGrid", value);
				}
				catch(Exception)	{}
				OnDesignerRefresh();
			}
		}

		[Category("Design")]
		public int GridX
		{
			get
			{
				return _designer.m_Grid.m_sgx;
			}
			set
			{
				int x = value;
				// Values of zero or below become 1: setting -5 or 0 stores 1, and the stored
				// value, not the one passed in, is sent to telemetry.
				if (value <= 0)
					x = 1;
				try
				{
					Telemetry.TelemetryClient.SetValue("GridX", x);
				}
				catch(Exception)	{}
				_designer.m_Grid.m_sgx = x;
				OnDesignerRefresh();
			}
		}

		[Category("Design")]
		public int GridY
		{
			get
			{
				return _designer.m_Grid.m_sgy;
			}
			set
			{
				int y = value;
				// Same clamping as GridX: non-positive values become 1.
				if (value <= 0)
					y = 1;
				try
				{
					Telemetry.TelemetryClient.SetValue("GridY", y);
				}
				catch(Exception)	{}
				_designer.m_Grid.m_sgy = y;
				OnDesignerRefresh();
			}
		}

		[Category("Design")]
		public bool SnapGrid
		{
			get
			{
				return _designer.m_Grid.m_bSnap;
			}
			set
			{
				try
				{
					Telemetry.TelemetryClient.SetValue("SnapGrid", value);
				}
				catch(Exception)	{}
				// Unlike the other grid setters, no repaint follows this one.
				_designer.m_Grid.m_bSnap = value;
			}
		}

		[Category("Design")]
		public bool ShowDataSourceIcon
		{
			get
			{
				return _designer.m_bShowDataSourceIcons;
			}
			set
			{
				_designer.m_bShowDataSourceIcons = value;
				// Re-activating the current view redraws it with the new icon setting; -1 means no
				// view is active and nothing is redrawn.
				int index = _designer.GetActiveView();
				if (index != -1)
					_designer.ActivateView(index);
				// The container map's property-browser visibility is always the opposite of the
				// icon setting.
				if ( _adapter != null && _adapter.m_controlToContainerMap != null )
					_adapter.m_controlToContainerMap.Browsable = !_designer.m_bShowDataSourceIcons;	

			}
		}
	

		#endregion

		#region Actions
		private void EnsureActionEnabled(DesignerAction action)
		{
			// Throws ArgumentException with a localized message and parameter name when
			// QueryActionEnabled returns false for the action.
			if (!QueryActionEnabled(action))
				throw new ArgumentException(StringResources.GetString("ExecuteActionMethodError", "This action is not enabled"), StringResources.GetString("ExecuteActionParameterName", "Action"));
		}

		public void ExecuteAction(DesignerAction action)
		{
			// Not every case checks QueryActionEnabled first: lock, data source, file, font,
			// text-alignment, RTF, grid, script, settings, group and z-order actions run
			// unchecked. Values not listed fall through and do nothing.
			switch (action)
			{
				case DesignerAction.InsertGroupHF:
					EnsureActionEnabled(action);
					_designer.OnInsertGroupHeaderFooter(null, EventArgs.Empty);
					break;

				case DesignerAction.InsertReportHF:
					EnsureActionEnabled(action);
					_designer.OnInsertReportHeaderFooter(null, EventArgs.Empty);
					break;

				case DesignerAction.InsertPageHF:
					EnsureActionEnabled(action);
					_designer.OnInsertPageHeaderFooter(null, EventArgs.Empty);
					break;

				case DesignerAction.EditDelete:
					EnsureActionEnabled(action);
					// When the script editor is showing, edit commands are replayed there as the
					// matching keystrokes instead of acting on the surface selection.
					if (_scriptEditor != null && _scriptEditor.Visible)
						_scriptEditor.OnKeyEditor(Keys.Delete);
					else
						_designer.DeleteSelection();
					break;

				case DesignerAction.FormatLockControls:
					LockControls = !_bLockControls;
					break;

				case DesignerAction.EditCopy:
					EnsureActionEnabled(action);
					if (_scriptEditor != null && _scriptEditor.Visible)
						_scriptEditor.OnKeyEditor(Keys.Control | Keys.C);
					else
						_designer.Copy();
					break;

				case DesignerAction.EditCut:
					EnsureActionEnabled(action);
					if (_scriptEditor != null && _scriptEditor.Visible)
						_scriptEditor.OnKeyEditor(Keys.Control | Keys.X);
					else
						_designer.Cut();
					break;

				case DesignerAction.EditPaste:
					EnsureActionEnabled(action);
					if (_scriptEditor != null && _scriptEditor.Visible)
						_scriptEditor.OnKeyEditor(Keys.Control | Keys.V);
					else
						_designer.Paste();
					break;

				case DesignerAction.FormatBorder:
					EnsureActionEnabled(action);
					_designer.OnFormatBorder(this, EventArgs.Empty);
					break;

				case DesignerAction.EditOleObject:
					EnsureActionEnabled(action);
					_designer.OnEditOleObject(this, EventArgs.Empty);
					break;

				case DesignerAction.FormatAlignLeft:
				case DesignerAction.FormatAlignRight:
				case DesignerAction.FormatAlignCenter:
				case DesignerAction.FormatAlignTop:
				case DesignerAction.FormatAlignMiddle:
				case DesignerAction.FormatAlignBottom:
				case DesignerAction.FormatSizeSameWidth:
				case DesignerAction.FormatSizeSameHeight:
				case DesignerAction.FormatSizeBoth:
					EnsureActionEnabled(action);
					ApplyAlignment(action);
					break;

				case DesignerAction.FormatCenterHorizontally:
				case DesignerAction.FormatCenterVertically:
				case DesignerAction.FormatSpaceEquallyVertical:
				case DesignerAction.FormatSpaceIncreaseVertical:
				case DesignerAction.FormatSpaceDecreaseVertical:
				case DesignerAction.FormatSpaceEquallyHorizontal:
				case DesignerAction.FormatSpaceIncreaseHorizontal:
				case DesignerAction.FormatSpaceDecreaseHorizontal:
				case DesignerAction.FormatSpaceRemoveHorizontal:
				case DesignerAction.FormatSpaceRemoveVertical:
					EnsureActionEnabled(action);
					ApplySpacing(action);
					break;

				case DesignerAction.FormatAlignToGrid:
					EnsureActionEnabled(action);
					_designer.AlignToGrid();
					break;

				case DesignerAction.DataSourceSetup:
					_designer.ShowDataSourceDialog();
					break;

				case DesignerAction.FileOpen:
				{
					OpenFileDialog dlg = new OpenFileDialog();
					dlg.DefaultExt = "*.rpx";
					dlg.Filter = "Reports (*rpx)|*.rpx";
					if (dlg.ShowDialog() == DialogResult.OK)
					{
						// Loading through the undo path lets the user undo back to the previous
						// layout.
						LoadLayoutWithUndo(dlg.FileName);
						if (_scriptEditor != null)
							_scriptEditor.UpdateDocument();
					}
					break;
				}

				case DesignerAction.FileSave:
				{
					SaveFileDialog dlg = new SaveFileDialog();
					dlg.DefaultExt = "*.rpx";
					dlg.FileName = "Report1.rpx";
					dlg.Filter = "Reports (*rpx)|*.rpx";
					if (dlg.ShowDialog() == DialogResult.OK)
					{
						// The editor's current text is copied into the report first so script
						// edits not yet stored in the report are saved too.
						if (_scriptEditor != null)
							Report.Script = _scriptEditor.GetScript();
						Report.SaveLayout(dlg.FileName);
					}
					break;
				}

				case DesignerAction.InsertRTFField:
					// Only acts while an OLE text control is being edited; otherwise nothing
					// happens.
					if (_designer.IsOleTextEditing())
						_designer.OnInsertRtfField(this, EventArgs.Empty);
					break;

				case DesignerAction.FormatFontBold:
					_designer.ToggleBold();
					break;

				case DesignerAction.FormatFontItalic:
					_designer.ToggleItalic();
					break;

				case DesignerAction.FormatFontUnderline:
					_designer.ToggleUnderline();
					break;

				case DesignerAction.FormatTextAlignLeft:
					// Alignment codes are 0 left, 1 right, 2 center and 3 justify, the same codes
					// that QueryActionChecked compares against.
					_designer.SetTextAlignment(0);
					break;

				case DesignerAction.FormatTextAlignRight:
					_designer.SetTextAlignment(1);
					break;

				case DesignerAction.FormatTextAlignJustify:
					_designer.SetTextAlignment(3);
					break;

				case DesignerAction.FormatTextAlignCenter:
					_designer.SetTextAlignment(2);
					break;

				case DesignerAction.FormatRTFBullets:
					_designer.ToggleBullets();
					break;

				case DesignerAction.FormatRTFIndent:
					_designer.Indent();
					break;

				case DesignerAction.FormatRTFOutdent:
					_designer.Outdent();
					break;

				case DesignerAction.ViewGrid:
					DrawGrid = !DrawGrid;
					break;

				case DesignerAction.EditScript:
					tabArea.IsScriptView = !tabArea.IsScriptView;
					break;

				case DesignerAction.SnapToGrid:
					SnapGrid = !SnapGrid;
					break;

				case DesignerAction.ReportSettings:
				{
					ReportSettingsDlg dlg = new ReportSettingsDlg(this);
					dlg.ShowDialog(this);
					// After the dialog closes, the selection is refreshed and SelectionChanged is
					// raised so property views show any values the dialog changed; the report is
					// marked dirty only when the dialog reports a change.
					_designer.RefreshSelection();
					if (SelectionChanged != null)
						SelectionChanged();
					if (dlg.IsModified)
						Report.IsDirty = true;
					break;
				}

				case DesignerAction.ReorderGroups:
					_designer.ReorderGroups();
					break;

				case DesignerAction.FormatOrderBringToFront:
					_designer.OnBringToFront(null, null);
					break;

				case DesignerAction.FormatOrderSendToBack:
					_designer.OnSendToBack(null, null);
					break;
			}
		}

		private static void SetControlLocation(ARControl control, PointF location)
		{
			// Location is set through the property descriptor rather than direct assignment, so it
			// goes through the component's property system.
			PropertyDescriptor pd = TypeDescriptor.GetProperties(control)["Location"];
			pd.SetValue(control, location);
		}

		private static ArrayList SortSelection(Selection sel, IComparer comparer)
		{
			// Each selected item is cast to ARControl, so a selection holding anything else throws
			// InvalidCastException.
			ArrayList controls = new ArrayList();
			for (int i = 0; i < sel.Count; i++)
				controls.Add((ARControl)sel[i]);
			controls.Sort(comparer);
			return controls;
		}

		private static int IndexOfAnchor(ArrayList controls, ARControl anchor)
		{
			// Compares by reference and returns controls.Count when the anchor is not in the list.
			int index = 0;
			for (; index < controls.Count; index++)
			{
				if (controls[index] == anchor)
					break;
			}
			return index;
		}

		private void ApplySpacing(DesignerAction spaceAction)
		{
			Selection sel = this.Selection;
			int count = sel.Count;
			// The last selected control is the anchor for every spacing mode.
			ARControl anchor = (ARControl)sel[sel.Count - 1];
			RectangleF anchorBounds = anchor.GetBounds();

			switch (spaceAction)
			{
				case DesignerAction.FormatCenterHorizontally:
				{
					// Starts from the anchor's extent and widens it to the union of all selected
					// bounds.
					float left = anchorBounds.Left;
					float right = anchorBounds.Right;
					for (int i = 0; i < sel.Count; i++)
					{
						RectangleF bounds = ((ARControl)sel[i]).GetBounds();
						if (bounds.Left < left)
							left = bounds.Left;
						if (bounds.Right > right)
							right = bounds.Right;
					}
					// Moves the union so its midpoint lands at half the print width. With
					// PrintWidth 6.5, left 1 and right 3, offset = (6.5 - 4) / 2 = 1.25, so the
					// union spans 2.25 to 4.25 with its center at 3.25.
					float offset = (_report.PrintWidth - (right + left)) / 2f;
					for (int i = 0; i < sel.Count; i++)
					{
						ARControl ctl = (ARControl)sel[i];
						SetControlLocation(ctl, new PointF(ctl.Left + offset, ctl.Top));
					}
					break;
				}

				case DesignerAction.FormatCenterVertically:
					_designer.CenterVertically();
					break;

				case DesignerAction.FormatSpaceEquallyVertical:
				case DesignerAction.FormatSpaceEquallyHorizontal:
				{
					// Equal spacing needs three controls, because the two outer ones stay fixed
					// and only those between them move.
					if (sel.Count < 3)
						return;
					float totalHeight = 0f;
					float totalWidth = 0f;
					float left = anchorBounds.Left;
					float right = anchorBounds.Right;
					float top = anchorBounds.Top;
					float bottom = anchorBounds.Bottom;
					ArrayList controls = new ArrayList();
					for (int i = 0; i < sel.Count; i++)
					{
						ARControl ctl = (ARControl)sel[i];
						RectangleF bounds = ctl.GetBounds();
						if (bounds.Top < top)
							top = bounds.Top;
						if (bounds.Bottom > bottom)
							bottom = bounds.Bottom;
						if (bounds.Left < left)
							left = bounds.Left;
						if (bounds.Right > right)
							right = bounds.Right;
						totalWidth += bounds.Width;
						totalHeight += bounds.Height;
						controls.Add(ctl);
					}
					if (spaceAction == DesignerAction.FormatSpaceEquallyHorizontal)
					{
						// The free space is split into count-1 gaps. Three controls of width 1
						// spanning left 0 to right 5 give gap (5 - 3) / 2 = 1.
						float gap = (right - left - totalWidth) / (count - 1);
						controls.Sort(new HorizontalLocationComparer());
						// Works in X order; the first and last controls keep their places and each
						// middle one is placed at its predecessor's right edge plus the gap.
						for (int i = 1; i < sel.Count - 1; i++)
						{
							ARControl prev = (ARControl)controls[i - 1];
							ARControl ctl = (ARControl)controls[i];
							RectangleF bounds = ctl.GetBounds();
							bounds.X = prev.Left + prev.Width + gap;
							SetControlLocation(ctl, bounds.Location);
						}
					}
					else
					{
						// The vertical case mirrors the horizontal one, using heights, top and
						// bottom, and sorting by Y.
						float gap = (bottom - top - totalHeight) / (count - 1);
						controls.Sort(new VerticalLocationComparer());
						for (int i = 1; i < sel.Count - 1; i++)
						{
							ARControl prev = (ARControl)controls[i - 1];
							ARControl ctl = (ARControl)controls[i];
							RectangleF bounds = ctl.GetBounds();
							bounds.Y = prev.Top + prev.Height + gap;
							SetControlLocation(ctl, bounds.Location);
						}
					}
					break;
				}

				case DesignerAction.FormatSpaceIncreaseHorizontal:
				case DesignerAction.FormatSpaceDecreaseHorizontal:
					if (sel.Count < 2)
						return;
					AdjustSpacing(sel, anchor, true, spaceAction == DesignerAction.FormatSpaceIncreaseHorizontal);
					break;

				case DesignerAction.FormatSpaceIncreaseVertical:
				case DesignerAction.FormatSpaceDecreaseVertical:
					if (sel.Count < 2)
						return;
					AdjustSpacing(sel, anchor, false, spaceAction == DesignerAction.FormatSpaceIncreaseVertical);
					break;

				case DesignerAction.FormatSpaceRemoveVertical:
					if (sel.Count < 2)
						return;
					RemoveSpacing(sel, anchor, false);
					break;

				case DesignerAction.FormatSpaceRemoveHorizontal:
					if (sel.Count < 2)
						return;
					RemoveSpacing(sel, anchor, true);
					break;
			}
		}

		private void AdjustSpacing(Selection sel, ARControl anchor, bool horizontal, bool increase)
		{
			ArrayList controls = SortSelection(sel, horizontal ? (IComparer)new HorizontalLocationComparer() : new VerticalLocationComparer());
			int index = IndexOfAnchor(controls, anchor);
			// Each gap between neighbours grows or shrinks by 0.125 while the anchor stays in
			// place.
			float step = 0.125f;
			float shift = step;
			// Controls before the anchor move by growing multiples of the step: when increasing,
			// the nearest moves -0.125 and the next -0.25, which widens every gap by 0.125.
			for (int i = index - 1; i >= 0; i--)
			{
				ARControl ctl = (ARControl)controls[i];
				float delta = increase ? -shift : shift;
				if (horizontal)
					SetControlLocation(ctl, new PointF(ctl.Left + delta, ctl.Top));
				else
					SetControlLocation(ctl, new PointF(ctl.Left, ctl.Top + delta));
				shift += step;
			}
			shift = step;
			// Controls after the anchor move the other way by the same growing amounts, so
			// decreasing narrows each gap by 0.125.
			for (int i = index + 1; i < controls.Count; i++)
			{
				ARControl ctl = (ARControl)controls[i];
				float delta = increase ? shift : -shift;
				if (horizontal)
					SetControlLocation(ctl, new PointF(ctl.Left + delta, ctl.Top));
				else
					SetControlLocation(ctl, new PointF(ctl.Left, ctl.Top + delta));
				shift += step;
			}
		}

		private void RemoveSpacing(Selection sel, ARControl anchor, bool horizontal)
		{
			ArrayList controls = SortSelection(sel, horizontal ? (IComparer)new HorizontalLocationComparer() : new VerticalLocationComparer());
			int index = IndexOfAnchor(controls, anchor);

			// Packs the controls edge to edge around the anchor, which does not move.
			ARControl ctl = (ARControl)controls[index];
			float edge = horizontal ? ctl.Left : ctl.Top;
			// Works outward to the left or top: with the anchor's left at 2, a preceding control
			// of width 0.5 moves to 1.5, and the one before it, width 1, moves to 0.5.
			for (int i = index - 1; i >= 0; i--)
			{
				ctl = (ARControl)controls[i];
				if (horizontal)
				{
					SetControlLocation(ctl, new PointF(edge - ctl.Width, ctl.Top));
					edge -= ctl.Width;
				}
				else
				{
					SetControlLocation(ctl, new PointF(ctl.Left, edge - ctl.Height));
					edge -= ctl.Height;
				}
			}

			ctl = (ARControl)controls[index];
			// Works outward to the right or bottom from the anchor's far edge: a right edge of 3
			// puts the next control at 3, and if that one is 1 wide, the following one starts at
			// 4.
			edge = horizontal ? ctl.Left + ctl.Width : ctl.Top + ctl.Height;
			for (int i = index + 1; i < controls.Count; i++)
			{
				ctl = (ARControl)controls[i];
				if (horizontal)
				{
					SetControlLocation(ctl, new PointF(edge, ctl.Top));
					edge += ctl.Width;
				}
				else
				{
					SetControlLocation(ctl, new PointF(ctl.Left, edge));
					edge += ctl.Height;
				}
			}
		}

		private void LoadLayoutWithUndo(string fileName)
		{
			try
			{
				// The action's constructor saves the current layout before it is replaced, and the
				// action is added only after the load succeeds, so a failed load adds no entry.
				LoadLayoutUndoAction action = new LoadLayoutUndoAction(_report, _undoManager);
				Report.LoadLayout(fileName);
				_undoManager.Add(action);
			}
			catch (ReportException ex)
			{
				// Only ReportException is shown to the user; other exceptions propagate to the
				// caller.
				MessageBox.Show(ex.Message, "Active Reports Designer", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void ApplyAlignment(DesignerAction alignAction)
		{
			Selection sel = this.Selection;
			int count = sel.Count;
			// With fewer than two controls there is nothing to align against.
			if (count < 2)
				return;

			// The last selected control is the anchor; it is left alone and every other selected
			// control is fitted to it.
			RectangleF anchor = ((ARControl)sel[sel.Count - 1]).GetBounds();
			for (int i = 0; i < sel.Count - 1; i++)
			{
				ARControl ctl = (ARControl)sel[i];
				RectangleF bounds = ctl.GetBounds();
				switch (alignAction)
				{
					case DesignerAction.FormatAlignLeft:
						// Each case shifts the bounds by the difference between the wanted edge
						// and the current one.
						bounds.Offset(-bounds.Left + anchor.Left, 0f);
						break;
					case DesignerAction.FormatAlignCenter:
					{
						float center = (anchor.Left + anchor.Right) / 2f;
						// Centers on the anchor's midpoint: with an anchor from 1 to 5 and a
						// control 1 wide, the new left is 3 - 0.5 = 2.5.
						bounds.Offset(-bounds.Left + center - bounds.Width / 2f, 0f);
						break;
					}
					case DesignerAction.FormatAlignRight:
						// Right-aligns by placing the left edge one control width before the
						// anchor's right edge: anchor right 5 and width 2 give left 3.
						bounds.Offset(-bounds.Left + anchor.Right - bounds.Width, 0f);
						break;
					case DesignerAction.FormatAlignTop:
						bounds.Offset(0f, -bounds.Top + anchor.Top);
						break;
					case DesignerAction.FormatAlignMiddle:
					{
						float middle = (anchor.Top + anchor.Bottom) / 2f;
						bounds.Offset(0f, -bounds.Top + middle - bounds.Height / 2f);
						break;
					}
					case DesignerAction.FormatAlignBottom:
						bounds.Offset(0f, -bounds.Top + anchor.Bottom - bounds.Height);
						break;
					case DesignerAction.FormatSizeBoth:
						bounds.Width = anchor.Width;
						bounds.Height = anchor.Height;
						break;
					case DesignerAction.FormatSizeSameHeight:
						bounds.Height = anchor.Height;
						break;
					case DesignerAction.FormatSizeSameWidth:
						bounds.Width = anchor.Width;
						break;
				}
				PropertyDescriptor locationProperty = TypeDescriptor.GetProperties(ctl)["Location"];
				PropertyDescriptor sizeProperty = TypeDescriptor.GetProperties(ctl)["Size"];
				// Size is written before Location; both go through property descriptors like
				// SetControlLocation.
				sizeProperty.SetValue(ctl, bounds.Size);
				locationProperty.SetValue(ctl, bounds.Location);
			}
		}

		public bool QueryActionEnabled(DesignerAction action)
		{
			// Answers whether a command may run now. Actions not listed return false, including
			// some that ExecuteAction runs without checking, such as FileOpen, FileSave and
			// SnapToGrid.
			switch (action)
			{
				case DesignerAction.InsertGroupHF:
					return true;
				case DesignerAction.InsertReportHF:
					return _designer.CanInsertReportHF();
				case DesignerAction.InsertPageHF:
					return _designer.CanInsertPageHF();
				case DesignerAction.FormatAlignLeft:
				case DesignerAction.FormatAlignRight:
				case DesignerAction.FormatAlignCenter:
				case DesignerAction.FormatAlignTop:
				case DesignerAction.FormatAlignMiddle:
				case DesignerAction.FormatAlignBottom:
				case DesignerAction.FormatSizeSameWidth:
				case DesignerAction.FormatSizeSameHeight:
				case DesignerAction.FormatSizeBoth:
				case DesignerAction.FormatSpaceIncreaseVertical:
				case DesignerAction.FormatSpaceDecreaseVertical:
				case DesignerAction.FormatSpaceIncreaseHorizontal:
				case DesignerAction.FormatSpaceDecreaseHorizontal:
				case DesignerAction.FormatSpaceRemoveHorizontal:
				case DesignerAction.FormatSpaceRemoveVertical:
					// GetSelectionCount reports a lone report or section as zero, so these
					// commands need at least two real controls.
					return GetSelectionCount() > 1;
				case DesignerAction.FormatSpaceEquallyVertical:
				case DesignerAction.FormatSpaceEquallyHorizontal:
					// Equal spacing needs three, matching the early return in ApplySpacing.
					return GetSelectionCount() > 2;
				case DesignerAction.FormatCenterHorizontally:
				case DesignerAction.FormatCenterVertically:
					return GetSelectionCount() != 0;
				case DesignerAction.FormatAlignToGrid:
					return GetSelectionCount() != 0;
				case DesignerAction.EditPaste:
					return _designer.CanPaste();
				case DesignerAction.FormatBorder:
					return _designer.CanFormatBorder();
				case DesignerAction.EditOleObject:
					return _designer.CanEditOleObject();
				case DesignerAction.EditCut:
				case DesignerAction.EditCopy:
					return _designer.CanCopy(this);
				case DesignerAction.EditDelete:
					return _designer.CanDelete();
				case DesignerAction.InsertRTFField:
					return _designer.IsOleTextEditing();
				case DesignerAction.FormatFontName:
				case DesignerAction.FormatFontSize:
				case DesignerAction.FormatFontBold:
				case DesignerAction.FormatFontItalic:
				case DesignerAction.FormatFontUnderline:
					return _designer.FontEnabled;
				case DesignerAction.FormatForeColor:
					return _designer.ForeColorEnabled;
				case DesignerAction.FormatBackColor:
					return _designer.BackColorEnabled;
				case DesignerAction.FormatLineStyle:
				case DesignerAction.FormatLineColor:
					return _designer.LineEnabled;
				case DesignerAction.FormatTextAlignLeft:
				case DesignerAction.FormatTextAlignCenter:
				case DesignerAction.FormatTextAlignRight:
					return _designer.TextAlignEnabled;
				case DesignerAction.FormatTextAlignJustify:
					// Justify is disabled during OLE text editing even when other text alignments
					// are enabled.
					if (_designer.IsOleTextEditing())
						return false;
					return _designer.TextAlignEnabled;
				case DesignerAction.ViewGrid:
					return true;
				case DesignerAction.FormatStyle:
					return _designer.StyleEnabled;
				case DesignerAction.FormatRTFBullets:
				case DesignerAction.FormatRTFIndent:
				case DesignerAction.FormatRTFOutdent:
					return _designer.RtfEnabled;
				case DesignerAction.EditScript:
					return true;
				case DesignerAction.ReportSettings:
					return true;
				case DesignerAction.EditUndo:
					// Undo and redo are enabled whenever the shared manager holds at least one
					// entry in that direction.
					return this.UndoManager.UndoCount != 0;
				case DesignerAction.EditRedo:
					return this.UndoManager.RedoCount != 0;
				case DesignerAction.ReorderGroups:
					return _designer.CanReorderGroups();
				case DesignerAction.FormatOrderBringToFront:
				case DesignerAction.FormatOrderSendToBack:
					return _designer.CanChangeZOrder();
				default:
					return false;
			}
		}

		public bool QueryActionChecked(DesignerAction action)
		{
			// Reports toggle state for menus; actions with no on/off state return false.
			switch (action)
			{
				case DesignerAction.FormatTextAlignLeft:
					return _designer.GetTextAlignment() == 0;
				case DesignerAction.FormatTextAlignRight:
					return _designer.GetTextAlignment() == 1;
				case DesignerAction.FormatTextAlignCenter:
					return _designer.GetTextAlignment() == 2;
				case DesignerAction.FormatTextAlignJustify:
					return _designer.GetTextAlignment() == 3;
				case DesignerAction.FormatFontBold:
					return _designer.IsBold();
				case DesignerAction.FormatFontItalic:
					return _designer.IsItalic();
				case DesignerAction.FormatFontUnderline:
					return _designer.IsUnderline();
				case DesignerAction.ViewGrid:
					return DrawGrid;
				case DesignerAction.FormatRTFBullets:
					return _designer.BulletsChecked;
				case DesignerAction.FormatLockControls:
					return _bLockControls;
				case DesignerAction.EditScript:
					return tabArea.IsScriptView == true;
				case DesignerAction.SnapToGrid:
					return SnapGrid;
				default:
					return false;
			}
		}

		internal int GetSelectionCount()
		{
			Selection sel = this.Selection;
			// An empty selection, or a single selected report or section, counts as no controls.
			// With two or more items, every item is counted whatever its type.
			if (sel.Count == 0)
				return 0;
			if (sel.Count == 1)
			{
				if (sel[0] is ActiveReport || sel[0] is Section)
					return 0;
			}
			return sel.Count;
		}
		#endregion

		#region Layout events
		public event LayoutChangedHandler LayoutChanged;
		public event LayoutChangingHandler LayoutChanging;
		internal event SetToolboxCursorHandler SetToolboxCursor;
		internal event ComponentChangedHandler ComponentChanged;
		internal event CodeNavigateHandler UpdateReportCodeModel;

		internal void SuspendLayoutEvents()
		{
			// Dropped events are not queued, so nothing is replayed on resume.
			_bLayoutEventsSuspended = true;
		}

		internal void ResumeLayoutEvents()
		{
			_bLayoutEventsSuspended = false;
		}

		private void OnLayoutChanging(LayoutChangingArgs e)
		{
			if (_bLayoutEventsSuspended)
				return;
			if (LayoutChanging != null)
				LayoutChanging(this, e);
		}

		private void OnLayoutChanged(LayoutChangeType layoutChangeType)
		{
			if (_bLayoutEventsSuspended)
				return;
			if (LayoutChanged != null)
				LayoutChanged(this, new LayoutChangedArgs(layoutChangeType));
		}

		private void _designer_LayoutChanging(object sender, LayoutChangingArgs e)
		{
			OnLayoutChanging(e);
		}

		private void _designer_LayoutChanged(object sender, LayoutChangedArgs e)
		{
			// Re-raised unless layout events are suspended; the two notifications below are sent
			// regardless.
			OnLayoutChanged(e.Type);
			// Moves and resizes are reported to the host as report changes, with the current dirty
			// flag.
			if (e.Type == LayoutChangeType.ControlMove || e.Type == LayoutChangeType.ControlSize)
			{
				if (ReportChanged != null)
					ReportChanged(Report.IsDirty);
			}
			switch (e.Type)
			{
				case LayoutChangeType.ControlAdd:
				case LayoutChangeType.ControlDelete:
				case LayoutChangeType.ControlZOrder:
				case LayoutChangeType.SectionAdd:
				case LayoutChangeType.SectionDelete:
					// Adding, deleting or reordering controls and sections changes generated
					// members, so the code model is flagged as changed.
					if (CodeDomDirty != null)
						CodeDomDirty(true);
					break;
			}
		}

		private void _designer_ComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			if (e.Component is IComponent)
			{
				Section section = e.Component as Section;
				// Sections get an undo entry only while ARComponentChangeService.IsChangeNotifying
				// is false; other components always get one.
				if (section == null || !ARComponentChangeService.IsChangeNotifying)
				{
					PropertyChangeUndoAction action = new PropertyChangeUndoAction(e.Component as IComponent, e.Member, e.OldValue, e.NewValue);
					action.Description = string.Format(StringResources.GetString("UNDOPROPERTYCHANGED", "Property \"{0}\" changed"), e.Member.Name);
					// The entry's Do method writes the old value back through the member's
					// property descriptor.
					this.UndoManager.Add(action);
				}
			}
			// Not forwarded while the host lock is on; the undo entry above is still recorded.
			if (!_bCancelEvents && ComponentChanged != null)
				ComponentChanged(e.Component, e.Member.Name);
		}
		#endregion

		#region Toolbox
		public void SetToolBoxItem(object item)
		{
			// The pending tool may be any object; the interface overloads below store a name or a
			// type in the same field.
			_designer.m_objTool = item;
		}

		void IARNETDesigner.SetToolBoxItem(string name)
		{
			_designer.m_objTool = name;
		}

		void IARNETDesigner.SetToolBoxItemType(object sysType)
		{
			_designer.m_objTool = sysType;
		}
		#endregion

		void IARNETDesigner.ModifyWebConfig( string versionNumber, string fileName )
		{
			// Set whenever the document is changed, so the file is saved only when something was
			// rewritten or added.
			bool boRes = false;

			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(fileName);

			XmlNamespaceManager localNamespaceManager = null;
			bool hasNamespace = false;
			String strNamespaceURI = doc.DocumentElement.NamespaceURI;
			// XPath cannot match elements in a default namespace without a prefix, so the root's
			// namespace is bound to "bs" and used in the queries below.
			if (strNamespaceURI != System.String.Empty)
			{
				hasNamespace = true;
				localNamespaceManager = new XmlNamespaceManager(doc.NameTable);
				localNamespaceManager.AddNamespace("bs", strNamespaceURI);
			}

			string requestname;
			string[] namePair = { "ActiveReports", "ActiveReports.Chart", "ActiveReports.Viewer" };

			int ASMCount=namePair.Length;
			XmlNode node = null;
			if (hasNamespace)
				node = doc.SelectSingleNode("//bs:system.web/bs:compilation/bs:assemblies", localNamespaceManager);
			else
				node =  doc.SelectSingleNode("//system.web/compilation/assemblies");
			if( node != null )
			{
				// Sized to match the three names in namePair; each flag records whether that
				// assembly already has an entry.
				bool[] assemblyExist = new bool[3];
				//First we check if the specified assemblies are already in the web.config file
				XmlNodeList assemblies = node.ChildNodes;
				foreach( XmlNode assembly in assemblies )
				{
					if( assembly.Attributes == null )
						continue;
					XmlNode asm = assembly.Attributes.GetNamedItem("assembly", "");
					if( asm != null )
					{
						for (int i=0; i < ASMCount; i++)
						{
							// The trailing comma stops a prefix match:
							// "ActiveReports.Chart,Version=..." does not count as "ActiveReports",
							// since it does not start with "ActiveReports,".
							if( asm.Value.StartsWith( String.Format( "{0},", namePair[i]) ) )
							{
								assemblyExist[i] = true;
								requestname = 
									 String.Format( "{0},Version={1},Culture=neutral,PublicKeyToken=CC4967777C49A3FF",namePair[i], versionNumber);
								// An existing entry is rewritten only when its full string differs
								// from the requested version, culture and token.
								if( asm.Value != requestname )
								{
									asm.Value = requestname;
									boRes = true;
									break;
								}
							}
						}
					}
				}

				//Second we add the missing specified assemblies in the web.config file
				for (int i=0; i < ASMCount; i++)
				{
					if (assemblyExist[i] == false)
					{
						boRes = true;
						// New elements are created in the root's namespace so they match their
						// siblings; the assembly attribute itself has no namespace.
						XmlElement add = doc.CreateElement( string.Empty , "add" ,strNamespaceURI);
						node.AppendChild( add );
							XmlAttribute asmAttr = doc.CreateAttribute( string.Empty , "assembly" , string.Empty);
						asmAttr.Value =
							String.Format( "{0},Version={1},Culture=neutral,PublicKeyToken=CC4967777C49A3FF",namePair[i],versionNumber);
						add.Attributes.Append( asmAttr );

					}
				}

			}
			else
			{
				// Without an assemblies element, one is created under compilation with all three
				// entries; without a compilation element, the file is left unchanged and not
				// saved.
				if (hasNamespace)
					node = doc.SelectSingleNode("//bs:system.web/bs:compilation", localNamespaceManager);
				else
					node = doc.SelectSingleNode("//system.web/compilation");
				if (node != null)
				{
					XmlElement assemblies = doc.CreateElement (string.Empty, "assemblies", strNamespaceURI);
					int ASMNumb = namePair.Length; 
					node.AppendChild (assemblies);
					for (int j = 0; j < ASMNumb; j++)
					{
						boRes = true;
						XmlElement add = doc.CreateElement (string.Empty, "add", strNamespaceURI);
						assemblies.AppendChild (add);
						XmlAttribute asmAttr = doc.CreateAttribute (string.Empty, "assembly", string.Empty);
						asmAttr.Value =
							String.Format( "{0},Version={1},Culture=neutral,PublicKeyToken=CC4967777C49A3FF",namePair[j],versionNumber);
						add.Attributes.Append (asmAttr);
					}
				}
			}
			if(boRes)
			{
				doc.Save(fileName);
			}
		}
	
		void IARNETDesigner.ToolBoxDblClick(string item)
		{
			// The surface makes the named toolbox item the pending tool.
			_designer.SelectToolboxItem(item);
		}

		/// <summary>
		/// Occurs when the active toolbox item is changed. 
		/// </summary>
		public event EventHandler ToolboxItemChanged;


		#region Active ToolBoxItem
		/// <summary>
		/// Gets or sets the active toolbox item. May be a string or System.Type value.
		/// Set null value to reset selection.
		/// </summary>
		[Category("Design")]
		public object ToolBoxItem
		{
			get 
			{
				return _designer.m_objTool;
			}
			set 
			{
				SetToolBoxItem ( value );
			}
		}
		
		#endregion

		object[] IARNETDesigner.CodeModelEvent(object obj, int operation, string currentCode, string sectionName, string eventName, string methodName, int leadTabCount, string resourceHint)
		{
			// The last character of the hint is removed: "abc;" becomes "abc". A null or empty
			// hint passes through unchanged.
			if (resourceHint != null && resourceHint.Length > 0)
				resourceHint = resourceHint.Substring(0, resourceHint.Length - 1 );

			// The report's code and the host's current code are merged, and the code manager's
			// result array is returned to the host as is.
			return _codeMgr.MergeReportCode(Report, obj, currentCode, sectionName, eventName, methodName, leadTabCount, resourceHint);
		}

		object[] IARNETDesigner.GetSections()
		{
			// Section names in section order.
			object[] result = new object[Report.Sections.Count];
			for (int i = 0; i < result.Length; i ++)
			{
				result[i] = Report.Sections[i].Name;
			}
			return result;
		}		

		object[] IARNETDesigner.GetAllObjects()
		{
			// The result holds the report first, then every section, then each section's controls
			// in section order: two sections with 3 and 1 controls give 1 + 2 + 4 = 7 entries.
			int len = 0;
			for ( int i = 0; i < _report.Sections.Count; i ++ )
			{
				len += _report.Sections[i].Controls.Count;
			}
			object[] result = new object[ 1 + _report.Sections.Count + len ];

			int k = 0;
			result[k ++] = _report;
			for ( int i = 0; i < _report.Sections.Count; i ++ )
			{
				result[k ++] = _report.Sections[i];
			}

			for ( int i = 0; i < _report.Sections.Count; i ++ )
			{
				Section sect = _report.Sections[i];
				for ( int n = 0; n < sect.Controls.Count; n ++ )
				{
					result[k ++] = sect.Controls[n];
				}
			}
			return result;
		}


		void IARNETDesigner.VsSelectObject(object obj)
		{
			// Lets the host select an object on the surface through the shared Selection wrapper.
			this.Selection.Select(obj);
		}


		object IARNETDesigner.GetDotNetToolBoxInfo(object dataObjectInterface, out string uniqueName)
		{
			// The COM data object is wrapped so the shared toolbox parsing can read it.
			DataObject dataObject = new DataObject(dataObjectInterface);
			uniqueName = null;
			object[] objTest = GetToolboxItemInfo(dataObject);
			// Returns an empty string, not null, when the data holds no usable toolbox item;
			// uniqueName is then null.
			if (objTest ==null) return "";
			AssemblyName an = objTest[0] as AssemblyName;
			string typename = objTest[1] as string ;

			Assembly ass = Assembly.Load(an);
			// The unique name joins the assembly's full name and the type name with ";"; the
			// returned Type is null if the assembly does not contain that type.
			uniqueName =an.FullName + ";" +typename ;
			return ass.GetType(typename); 
		}

		internal static object[] GetToolboxItemInfo(IDataObject dataObject)
		{
			// Reads a toolbox item from drag data in one of two forms, a serialized stream or a
			// ToolboxItem object. It returns the item's AssemblyName and type name only when the
			// type derives from Control, UserControl or ARControl, and null otherwise.
			Type type=null  ;
			bool bRes = false;

			object objs= dataObject.GetData(".NET Toolbox Item") ;

			Stream  stream  =  objs as System.IO.Stream;
			// When the toolbox-item format is not a stream, the data may hold a ToolboxItem object
			// directly.
			if(stream==null)
			{
				dataObject.GetFormats();
				object val  = dataObject.GetData("System.Drawing.Design.ToolboxItem"  );
				if(val != null)
				{
					ToolboxItem item  =  (ToolboxItem) val;
					Assembly ass = System.Reflection.Assembly.Load(item.AssemblyName);
					if (ass != null)
					{
						type = ass.GetType(item.TypeName);
						if (type != null)
						{
							if (type.IsSubclassOf(typeof (System.Windows.Forms.Control)) ||
                                type.IsSubclassOf(typeof(System.Windows.Forms.UserControl)) ||
                                type.IsSubclassOf(typeof(DataDynamics.ActiveReports.ARControl)))
							{
								object[] strtypename2=new object[2];
								strtypename2[0]= item.AssemblyName; 
								strtypename2[1]= item.TypeName;
								return   strtypename2; 
							}
						}
					}
				}

				return null ;

			}
				
			BinaryReader bin =new BinaryReader(stream);

			// Stream layout: an Int16 header that must be 2, a string, an Int16 count, then that
			// many pairs of a name string and an Int16.
			short iver=bin.ReadInt16();  

			if(iver !=2)
				return null ; 
		
			string fullname=bin.ReadString();

			short icnt=bin.ReadInt16();  

			bool isWinform=false;
			for(short i=0;i<icnt;i++)
			{
				string name  =bin.ReadString(); 
				short typeVer=bin.ReadInt16();
				// Windows Forms items are recognized by a pair naming System.Windows.Forms with
				// the value 0; only those are deserialized.
				if(typeVer==0)
				{
					if(name =="System.Windows.Forms")
					{
						isWinform=true;
					}
				}								
			}			
			object obj=null;
			if(isWinform )
			{
				try
				{
					BinaryFormatter binf =new BinaryFormatter();	
					binf.Binder = new ToolboxItemBinder();
					// Two objects are stored in sequence: the first is read and discarded, and the
					// second is the ToolboxItem.
					binf.Deserialize(stream);
					obj=binf.Deserialize(stream);

					Assembly ass = System.Reflection.Assembly.Load(((ToolboxItem) obj).AssemblyName);
					if (ass != null)
					{
						type = ass.GetType((string )((ToolboxItem) obj).TypeName);
						if (type != null)
						{
							if (type.IsSubclassOf(typeof (System.Windows.Forms.Control)) || type.IsSubclassOf (typeof(System.Windows.Forms.UserControl))|| type.IsSubclassOf(typeof(DataDynamics.ActiveReports.ARControl)))
							{
								bRes = true;
							}
						}
					}
				}
				catch (System.Exception e)
				{
					// Failures are written to the console, and the method then returns null
					// because bRes stays false.
					Console.WriteLine(e.ToString());
				}
			}
			if(bRes)
			{
				object[] strtypename2=new object[2];
				strtypename2[0]= ((ToolboxItem) obj).AssemblyName; 
				strtypename2[1]= ((ToolboxItem) obj).TypeName;
				return   strtypename2; 
			}
            return null; 
		}

		internal static Type GetToolboxItemType( IDataObject dataObject )
		{
			// Loads the assembly named by GetToolboxItemInfo and resolves the type; null when the
			// data is not a usable item.
			object[] objs =  GetToolboxItemInfo( dataObject );
			if (objs ==null) return null;
			Assembly ass = Assembly.Load((AssemblyName) objs[0]);
			if (ass != null)
			{
				return ass.GetType((string)objs[1]);
			}
			return null;
		}

		bool IARNETDesigner.CanDropObject(object obj)
		{
			Type t = null;
			DataObject dataObject;
			// Data the wrapper cannot accept means the object cannot be dropped.
			try
			{
				dataObject = new DataObject(obj);
			}
			catch 
			{
				return false;
			}
						

			t = GetToolboxItemType(dataObject);

			return  t != null;
		}
		
		object[] IARNETDesigner.GetSelection()
		{
			// Null until a selection change has been stored in _sels.
			if ( _sels == null )
				return null;

			// For control selections, each entry is a DesignerAdapter.SelectionItem and its
			// component is returned.
			if (_sels.m_Type == DesignSurface2.SelectionKind.Control)
			{
				int i;
				int cnt = _sels.m_EnumData.Count;
				object[] objs = new object[ cnt ];
				for ( i = 0; i < cnt; i ++ )
				{
					IDesignObject sel = (IDesignObject)_sels.m_EnumData[i];
					DesignerAdapter.SelectionItem item = (DesignerAdapter.SelectionItem) sel;
					objs[i] = item.Component;
				}
				return objs;
			}

			if (_sels.m_Type == DesignSurface2.SelectionKind.Section)
			{
				object[] objs = new object[1];
				objs[0] = Report.Sections[ _sels.m_SectionIndex ];
				return objs;
			}
						
			{
				// Any other selection kind, including page, returns the report alone.
				object[] objs = new object[1];
				objs[0] = Report;
				return objs;
			}
			
		}


		[Category("Design")]
		public MeasurementUnits DesignUnits
		{
			get
			{
				return _designer.Units;
			}
			set
			{
				// Sends the unit to telemetry as its integer value.
				Telemetry.TelemetryClient.SetValue("RulerUnits", (int)value);
				_designer.Units = value;
				// The adapter's metric flag follows the units here as well as in
				// _report_LayoutLoaded.
				_adapter.IsMetric = value == MeasurementUnits.Metric;
				_designer.Refresh ();
			}
		}

		
		[Browsable( false )]
		public bool IsDirty
		{
			// Reads Report, so asking for the dirty state creates the report if it does not exist
			// yet.
			get { return Report.IsDirty; }
			set 
			{
				Report.IsDirty = value;
			}
		}
		[Browsable( false )]
		public UndoManager UndoManager
		{
			// The same instance the surface records into.
			get { return _undoManager; }
		}

		private void _codeMgr_SyncCode(object sender, EventArgs e)
		{
			if ( UpdateReportCodeModel != null )
				UpdateReportCodeModel ( 3, "", "", "" );
		}

		#region Licensing
		public void SetLicense(string val)
		{
			lock (_licenseLock)
			{
				// The value is always stored, but an instance license is created only when none
				// exists yet and DDLp2 accepts the value.
				_licenseValue = val;
				if (license == null && DDLp2.ValidateAppSettingsKey(val))
				{
					license = new DDLp2.DesignLicense(null, "LICENSE_KEY_PLACEHOLDER");
				}
			}
		}

		private void CheckLicense()
		{
			// Asks the license manager first; if that gives no license or one with a different
			// key, the appSettings entry read below is validated and can supply the license
			// instead.
			LicenseManager.IsValid(typeof(Designer), this, out license);
			if (license == null || license.LicenseKey != "LICENSE_KEY_PLACEHOLDER")
			{
				string key = ConfigurationSettings.AppSettings["DataDynamicsARLic"];
				if (key != null && DDLp2.ValidateAppSettingsKey(key))
				{
					license = new DDLp2.AppSettingsLicense(null, "LICENSE_KEY_PLACEHOLDER");
				}
			}
		}
		#endregion

		#region Script changes
		public event ScriptChangedEventHandler ScriptChanged;

		internal void RaiseScriptChanged(string oldValue, string newValue)
		{
			if (ScriptChanged != null)
				ScriptChanged(null, new ScripEditorEventArgs(oldValue, newValue));
		}
		#endregion

		#region Helper classes

		internal class VerticalLocationComparer : IComparer
		{
			#region IComparer Members

			public int Compare(object obj1, object obj2)
			{
				// Orders controls by Location.Y using the sign of the float difference, with equal
				// positions giving 0. ArrayList.Sort is not stable, so controls at the same
				// position may come out in any order.
				float ret = ((ARControl)obj1).Location.Y - ((ARControl)obj2).Location.Y;
				if (ret < 0)
					return -1;
				else
					if (ret > 0)
						return 1;
					else
						return 0;

			}

			#endregion
		}

		internal class HorizontalLocationComparer : IComparer
		{
			#region IComparer Members

			public int Compare(object obj1, object obj2)
			{
				// The horizontal counterpart, ordering by Location.X.
				float ret = ((ARControl)obj1).Location.X - ((ARControl)obj2).Location.X;
				if (ret < 0)
					return -1;
				else
					if (ret > 0)
						return 1;
					else
						return 0;

			}

			#endregion
		}

		internal enum ChangeKind
		{
			Kind0 = 0,
			Kind1 = 1,
			Kind2 = 2,
			Kind3 = 3,
		}

		#endregion

		#region UndoManager Commands
		/// <summary>
		/// Undo entry for a whole-layout load that keeps the layout as it was before the load in
		/// memory.
		/// </summary>
		private class LoadLayoutUndoAction : UndoManager.UndoAction
		{
			private ActiveReport _report;
			private MemoryStream _memoryStream = null;

			public LoadLayoutUndoAction(ActiveReport report, UndoManager undoManager)
			{
				Manager = undoManager;
				Description = StringResources.GetString("UNDOLOADREPORTLAYOUT", "Load report layout");
				_report = report;
				_memoryStream = new MemoryStream ();	
				// The snapshot is taken in the constructor, before the caller loads the new
				// layout, and rewound so Do can read it from the start.
				report.SaveLayout (_memoryStream);
				_memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
			}

			public override void Do()
			{
				try
				{
					// Before restoring, the layout currently on screen is captured in a new action
					// and added to the manager, so the restore itself can be reversed; any failure
					// is swallowed.
					LoadLayoutUndoAction cmd = new LoadLayoutUndoAction(_report, Manager);
					_report.LoadLayout(_memoryStream);
					Manager.Add(cmd);
				}
				catch
				{
				}
			}
		}

		private class PropertyChangeUndoAction : UndoManager.UndoAction
		{
			public PropertyChangeUndoAction(IComponent component, MemberDescriptor member, 
				object oldVal, object newVal)
			{
				_component = component;
				_member = member;

				_oldVal = oldVal;
				_newVal = newVal;
			}

			object		_oldVal;
			object		_newVal;
			IComponent	_component;
			MemberDescriptor _member;

			public override void Do()
			{
				try
				{
					// Writes the old value back; members that are not properties are ignored, and
					// errors are swallowed.
					PropertyDescriptor pd = _member as PropertyDescriptor;
					if (pd != null)
						pd.SetValue ( _component, _oldVal);
				}
				catch
				{
				}
			}
		}

		#endregion
	}
}
