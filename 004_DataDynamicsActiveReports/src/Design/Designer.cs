/*
 * Hosts a ReportDesignSurface inside a WinForms UserControl, together with an ActiveReport that is
 * created on first access, and exposes both to a host through public members, IARNETDesigner and
 * events. The constructor subscribes to the surface's input, drag and design events, shares one
 * UndoManager with the surface, validates the license and then binds the report as though a layout
 * had just loaded. Most surface events are relayed to the host. StatusChanged and ComponentChanged
 * are held back while m_bLocked is set, and LayoutChanged is dropped while layoutChangesSuspended
 * is set. Component property changes and layout loads through FileOpen become undo items.
 * ExecuteAction and QueryActionEnabled route each DesignerAction to the surface or to the
 * alignment and spacing helpers, with the last selected control as the reference.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Win32;
using System.Text;
using System.Xml;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.InternalC;
using DataDynamics.ActiveReports.Design.Dialogs;
using DataDynamics.ActiveReports.Design.Dialogs.InternalC;
using Resources;
using Tooltips;

namespace DataDynamics.ActiveReports.Design
{
	using Localizer = global::Resources.Localizer;
	/// <summary>
	/// LicenseManager.IsValid in ValidateLicense reads this attribute to find the provider it asks
	/// for a license.
	/// </summary>
	[LicenseProvider(typeof(ReportLicenseProvider))]
	[Guid("48C10133-0788-43b2-88EC-0892348BE50A")]
	[ComSourceInterfaces("DataDynamics.ActiveReports.ARNETDesignerEvents")]
	public class Designer : UserControl, IARNETDesigner
	{
		#region RegisterClass (COM)
		/// <summary>
		/// COM registration hook. It opens the class key it is given under HKEY_CLASSES_ROOT for
		/// writing, adds an empty "Control" subkey, and writes this assembly's CodeBase into the
		/// InprocServer32 subkey.
		/// </summary>
		[ComRegisterFunction]
		[Description("Internal. This is used for Microsoft Visual Studio.NET integration")]
		public static void RegisterClass(string key)
		{
			StringBuilder builder1 = new StringBuilder(key);
			// The key arrives as a full registry path, but OpenSubKey works relative to
			// ClassesRoot, so the hive prefix is removed first. For example,
			// "HKEY_CLASSES_ROOT\CLSID\{guid}" becomes "CLSID\{guid}".
			builder1.Replace(@"HKEY_CLASSES_ROOT\", "");
			RegistryKey root = Registry.ClassesRoot.OpenSubKey(builder1.ToString(), true);
			RegistryKey key2 = root.CreateSubKey("Control");
			key2.Close();
			RegistryKey key1 = root.OpenSubKey("InprocServer32", true);
			key1.SetValue("CodeBase", Assembly.GetExecutingAssembly().CodeBase);
			key1.Close();
			root.Close();
		}
		#endregion

		#region UnregisterClass (COM)
		/// <summary>
		/// COM unregistration hook. It strips the hive prefix in the same way as RegisterClass and
		/// removes the "Control" subkey, and false means no exception is thrown when that subkey is
		/// already gone.
		/// </summary>
		[ComUnregisterFunction]
		[Description("Internal. This is used for Microsoft Visual Studio.NET integration")]
		public static void UnregisterClass(string key)
		{
			StringBuilder builder = new StringBuilder(key);
			builder.Replace("HKEY_CLASSES_ROOT\\", "");
			RegistryKey root = Registry.ClassesRoot.OpenSubKey(builder.ToString(), true);
			root.DeleteSubKey("Control", false);

			RegistryKey k = root.OpenSubKey("InprocServer32", true);
			root.DeleteSubKey("CodeBase", false);
			root.Close();
		}
		#endregion

		#region contructors, destructor and other stuffs, InitializeComponent

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The hosted design surface. Nearly every public member, action and query of this control
		/// delegates to it.
		/// </summary>
		private ReportDesignSurface designer = null;
		/// <summary>
		/// Set by ValidateLicense or SetLicense, and disposed and cleared in Dispose.
		/// </summary>
		internal License license = null;

		/// <summary>
		/// Records that a StatusChanged notification was held back while m_bLocked was set, so that
		/// HandleLockBrowser can raise it once when the lock state changes.
		/// </summary>
		bool bUpdateLayout=false;
		private bool mbLockControls=false;

		/// <summary>
		/// The most recent selection arguments seen by OnDesignerSelChanged. GetSelection builds
		/// its result from them and returns null while they are still unset.
		/// </summary>
		ReportDesignSurface.SelectionChangedArgs m_SelectionChangedArgs = null;
		internal Selection selection = null;
		/// <summary>
		/// Set by HandleLockBrowser. While it is true, StatusChanged is deferred and
		/// ComponentChanged is not raised.
		/// </summary>
		bool m_bLocked=false;

		/// <summary>
		/// Site given to the report in CreateReport. OnReportLayout binds it to the report and the
		/// surface after each layout load.
		/// </summary>
		private ReportDesignSite serviceContext = new ReportDesignSite();
		/// <summary>
		/// While true, DoLayoutChanged drops LayoutChanged notifications instead of queuing them.
		/// </summary>
		private bool layoutChangesSuspended = false;
		private ReportCodeBuilder _CodeModel = null;
		/// <summary>
		/// The same instance is assigned to designer.DesignUndo in the constructor, so items added
		/// here and items added by the surface share one history.
		/// </summary>
		private UndoManager _UndoManager = new UndoManager();
		private DataDynamics.ActiveReports.ActiveReport _Report;

		/// <summary>
		/// The section cursors are static and loaded lazily, so every Designer instance shares a
		/// single Cursor object for each of them.
		/// </summary>
		private static Cursor m_SectionSizeCursor = null;
		private static Cursor m_VSectionSelectCursor = null;
		private static Cursor m_HSectionSelectCursor = null;


		/// <summary>
		/// The order of steps matters. InitializeComponent sets the control size before the surface
		/// is sized to match, the Report access inside the wiring creates the report, and
		/// OnReportLayout runs only after the license check and after the surface is added.
		/// </summary>
		public Designer()
		{
			RegistryStorage.RegistrySettings.Initialize("Data Dynamics","ActiveReports.NET");
			LocalizedDescriptionAttribute.Resources = Localizer.Resources;

			// Double buffering is turned off for this control, which paints no background of its
			// own (see OnPaintBackground); the hosted surface covers the whole client area.
			SetStyle(ControlStyles.DoubleBuffer, false);

			System.Type DesignerEventsType = System.Type.GetType("DataDynamics.ActiveReports.ARNETDesignerEvents");

			InitializeComponent();

			_CodeModel = new ReportCodeBuilder();
			_CodeModel.SyncCode += new EventHandler(this.OnSyncCode);
		
			// The surface has to exist before any of the event subscriptions below, which all
			// attach to it.
			designer=new ReportDesignSurface();
			(designer as Control).KeyDown+=new KeyEventHandler(OnDesignerKeyDown);
			(designer as Control).KeyPress+=new KeyPressEventHandler(OnDesignerKeyPress);
			(designer as Control).KeyUp+=new KeyEventHandler(OnDesignerKeyUp);
			(designer as Control).MouseDown  +=new MouseEventHandler(OnDesignerMouseDown);
			(designer as Control).MouseEnter +=new EventHandler(OnDesignerMouseEnter);
			(designer as Control).MouseHover +=new EventHandler(OnDesignerMouseHover);
			(designer as Control).MouseLeave +=new EventHandler(OnDesignerMouseLeave);
			(designer as Control).MouseMove  +=new MouseEventHandler(OnDesignerMouseMove);
			(designer as Control).MouseUp    +=new MouseEventHandler(OnDesignerMouseUp);
			(designer as Control).MouseWheel +=new MouseEventHandler(OnDesignerMouseWheel);
			(designer as Control).Validating +=new CancelEventHandler(OnDesignerValidating);

			designer.BeforeContextMenuOpen+=new ReportDesignSurface.BeforeContextMenuHandler(OnDesignerBeforeContextMenuOpen);
			designer.ComponentChanged+=new System.ComponentModel.Design.ComponentChangedEventHandler(OnDesignerComponentChanged);
			designer.LayoutChanged +=new LayoutChangedHandler(OnDesignerLayoutChanged);		

			// Assigning the shared UndoManager and then subscribing to its Changed event makes
			// every change to the undo history mark the report dirty through OnReportChanged.
			designer.DesignUndo = _UndoManager;
			designer.DesignUndo.Changed+=new EventHandler(OnReportChanged);

			designer.Location = new Point(0, 0);
			// The surface starts at the size that InitializeComponent gave this control, and
			// OnResize keeps the two sizes equal afterwards.
			designer.Size = new Size(this.Size.Width, this.Size.Height);

			designer.SelChanged += new ReportDesignSurface.SelectionChangedHandler(OnDesignerSelChanged);
			designer.UpdateToolbars += new ReportDesignSurface.ToolbarUpdateHandler(OnDesignerUpdateToolbars);
			designer.UpdateDefaultCursor += new EventHandler(OnDesignerUpdateDefaultCursor);
			designer.ResetToolbox += new EventHandler(OnDesignerResetToolbox);
			designer.CodeNavigate += new CodeModelChangeHandler(OnDesignerCodeNavigate);
			designer.NotifyFocus += new EventHandler(HandleNotifyFocus);
			designer.LockBrowser += new LockChangedHandler(HandleLockBrowser);
			designer.VsContextMenu += new VsContextMenuHandler(HandleVsContextMenu);
			designer.VsAddRF += new VsAddRfHandler(OnDesignerVSAddRF);


			designer.CodeDomDirty += new EventHandler(OnDesignerCodeDomDirty);
			designer.DesignerDoubleClick += new EventHandler(OnDesignerDoubleClick);
			designer.DesignerClick += new EventHandler(OnDesignerClick);
			// Reading this.Report here creates the report through CreateReport, so the surface and
			// the site have a report from construction onwards.
			designer.report = this.Report;

			designer.DragDrop +=new DragEventHandler(OnDesignerDragDrop);
			designer.DragEnter+=new DragEventHandler(OnDesignerDragEnter);
			designer.DragLeave+=new EventHandler(OnDesignerDragLeave);
			designer.DragOver +=new DragEventHandler(OnDesignerDragOver);
			
			// Runs after all surface wiring and before the report is bound and shown.
			ValidateLicense();

			Report.Changed +=new EventHandler(OnReportDirtyChanged);
			this.Controls.Add(designer);

			// Called with null arguments to run the same binding that follows a layout load: site
			// binding, ruler update and selecting the report.
			OnReportLayout(null, null);
			// Setup can raise change notifications, so the dirty flag is cleared last and a new
			// designer starts clean.
			IsDirty=false;

		}


		/// <summary>
		/// The four drag handlers re-raise the surface's drag events as this control's own, so a
		/// host that subscribes to the Designer sees drags over the canvas.
		/// </summary>
		private void OnDesignerDragEnter(object sender, DragEventArgs e)
		{
			OnDragEnter(e);
		}

		private void OnDesignerDragLeave(object sender, EventArgs e)
		{
			OnDragLeave(e);
		}

		private void OnDesignerDragDrop(object sender, DragEventArgs e)
		{
			OnDragDrop(e);
		}

		private void OnDesignerDragOver(object sender, DragEventArgs e)
		{
			OnDragOver(e);
		}
		////////////////////////////////////////////////
		#region IARNETDesigner Members

		/// <summary>
		/// Get "Section" at specific positon.
		/// </summary>
		/// <param name="x">X coordinate</param>
		/// <param name="y">Y coordinate</param>
		/// <returns>Section</returns>
		[ComVisible(false)]
		public DataDynamics.ActiveReports.Section SectionAt(int x, int y)
		{
			// The coordinates are used as they are, in the surface's client space. The Point
			// overload below converts from screen coordinates instead.
			return designer.GetSectionAt(new Point(x,y));
		}

		/// <summary>
		/// Get "Section" at specific positon.
		/// </summary>
		/// <param name="point">Coordinates</param>
		/// <returns>Section</returns>
		[ComVisible(false)]
		public DataDynamics.ActiveReports.Section SectionAt(Point point)
		{
			// PointToClient turns a screen point into surface client coordinates before the
			// section is looked up.
			return designer.GetSectionAt(designer.PointToClient(point));
		}

		/// <summary>
		/// Get relative postion from Section.
		/// </summary>
		/// <param name="section">Section to get relative position</param>
		/// <param name="point">new coordinates</param>
		/// <returns>Point</returns>
		[ComVisible(false)]
		public Point PointToSection(DataDynamics.ActiveReports.Section section, Point point)
		{
			// The screen point is first made surface-relative and then mapped into the given
			// section's canvas coordinates.
			return designer.SectionToCanvasPoint( section , designer.PointToClient(point) );
		}
		#endregion

		/// <summary>
		/// Click and double-click on the surface are re-raised as this control's Click and
		/// DoubleClick, with empty arguments.
		/// </summary>
		private void OnDesignerDoubleClick(object sender, EventArgs e)
		{
			OnDoubleClick(EventArgs.Empty);
		}

		private void OnDesignerClick(object sender, EventArgs e)
		{
			this.OnClick (EventArgs.Empty);
		}

		/// <summary>
		/// After this, _Report is null, and the next read of Report builds a new report through
		/// CreateReport.
		/// </summary>
		void IARNETDesigner.Shutdown()
		{
			if(_Report!=null)
			{
				_Report.Dispose();
				_Report=null;
			}
		}

		/// <summary>
		/// Runs on every change to the undo history. It marks the report dirty and refreshes the
		/// selection state and toolbars, and it raises StatusChanged at once unless the browser is
		/// locked, in which case bUpdateLayout defers it.
		/// </summary>
		private void OnReportChanged (object sender, EventArgs e)
		{
			this.IsDirty=true;
			designer.InvalidateSelectionState();
			if( UpdateToolbars!=null )
			{
				UpdateToolbars( false );
			}
			if (m_bLocked == false)
			{
				DoReportChanged();
			}
			else
				bUpdateLayout = true;
		}

		private void DoReportChanged()
		{
			if (this.StatusChanged != null)
			{
				this.StatusChanged(this, EventArgs.Empty);
			}
		}
		public event EventHandler StatusChanged;

		/// <summary>
		/// Forwards the report's current dirty state to ReportChanged subscribers.
		/// </summary>
		private void OnReportDirtyChanged(object sender, EventArgs e)
		{
			if (this.ReportChanged!=null)
				this.ReportChanged(this.Report.IsDirty);
		}

		/// <summary>
		/// The lock state is mirrored into the surface's selectionLocked. ExecuteAction's
		/// FormatLockControls flips it.
		/// </summary>
		[Category("Design")]
		public bool LockControls
		{
			get 
			{
				return mbLockControls;
			}
			set 
			{
				mbLockControls=value;
				designer.selectionLocked=value;
			}
		}


		/// <summary>
		/// Forwards a code-navigation request only when UpdateReportCodeModel has subscribers. A
		/// null object name stands for the report itself as "$this". A missing method name is
		/// filled from the existing event binding, or for operation 0 on "$this" with no binding,
		/// from the event name, so (0, null, "E", null) is forwarded as (0, "$this", "E", "E").
		/// </summary>
		void OnDesignerCodeNavigate(int operation, string objName, string eventName, string methodName)
		{
			if( UpdateReportCodeModel!=null )
			{
				if(objName==null)
					objName="$this";
				if(methodName==null)
				{
					methodName=_CodeModel.GetEventBinding(objName,eventName);
					if(methodName==null)
					{
						if(operation==0)
						{
							if(objName=="$this")
								methodName=eventName;
						}
					}
				}
				UpdateReportCodeModel(operation,objName,eventName,methodName);
			}
		}

        #endregion

        #region Miscelanous functions

		/// <summary>
		/// The surface decides which keys count as input keys, so that arrow keys and the like
		/// reach the control instead of being used for dialog navigation.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			return designer.IsDesignKey(keyData);
		}

		/// <summary>
		/// Delete is handled even when the surface does not claim it as a design key. Returning
		/// true marks the key as consumed, so base dialog processing does not see it.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			if( designer.IsDesignKey(keyData)
				|| keyData==Keys.Delete )
			{
				designer.ProcessDesignKey(keyData);
				return true;
			}
			return base.ProcessDialogKey (keyData);
		}

		/// <summary>
		/// The surface processes the key first, and then the base raises this control's KeyDown
		/// event.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			designer.ProcessDesignKey(e.KeyData);
			base.OnKeyDown (e);
		}
		#endregion 

		#region SinkDesignerEvents

		internal static Cursor SizeSectionCursor
		{
			get
			{
				if (m_SectionSizeCursor == null)
				{
					// The cursor is loaded from an embedded resource found next to the Designer
					// type, on first access only.
					m_SectionSizeCursor = new Cursor(typeof(Designer), "SizeSection.CUR");
				}
				return m_SectionSizeCursor;
			}
		}

		internal static Cursor VSelectSectionCursor
		{
			get
			{
				if (m_VSectionSelectCursor == null)
				{
					m_VSectionSelectCursor = new Cursor(typeof(Designer), "sectionselv.cur");
				}
				return m_VSectionSelectCursor;
			}
		}

		internal static Cursor HSelectSectionCursor
		{
			get
			{
				if (m_HSectionSelectCursor == null)
				{
					m_HSectionSelectCursor = new Cursor(typeof(Designer), "sectionselh.cur");
				}
				return m_HSectionSelectCursor;
			}
		}


		/// <summary>
		/// A toolbox reset is reported twice: once on the internal ResetToolbox event, and once on
		/// the public ToolboxItemChanged event.
		/// </summary>
		private void OnDesignerResetToolbox(object sender, EventArgs e)
		{
			if( ResetToolbox!=null)
			{
				ResetToolbox();
			}
			if (_ToolboxItemChanged!=null)
			{
				_ToolboxItemChanged (this,new EventArgs());
			}

		}
	 
		/// <summary>
		/// Works like OnReportChanged but passes the surface's sync flag through, and it defers
		/// StatusChanged while the browser is locked.
		/// </summary>
		private void OnDesignerUpdateToolbars(object sender, bool bSync)
		{
			if( UpdateToolbars!=null )
			{
				UpdateToolbars( bSync );
			}
			if (!m_bLocked)
			{
				DoReportChanged();
			}
			else
				bUpdateLayout = true;
		}

		/// <summary>
		/// A host that subscribes to SetToolboxCursor chooses the cursor itself. Otherwise the
		/// cursor is an arrow when no tool is pending and a cross while one is.
		/// </summary>
		private void OnDesignerUpdateDefaultCursor(object sender, EventArgs e)
		{
			bool allowResize=false;
			if(this.SetToolboxCursor!=null)
				SetToolboxCursor(ref allowResize);
			else
			{
				if(this.ToolBoxItem==null)
					Cursor.Current=Cursors.Arrow;
				else
					Cursor.Current=Cursors.Cross;
			}
		}

		/// <summary>
		/// Focus is handed on to the surface. The base method is not called, so this control's
		/// GotFocus event is not raised.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			designer.Focus();
		}
		
		/// <summary>
		/// The report and the license are disposed whatever the value of disposing is, and the
		/// license reference is cleared so that it is not disposed twice.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}

			if(_Report!=null)
			{
				_Report.Dispose();
			}

			if (license != null)
			{
				license.Dispose();
				license = null;
			}
			base.Dispose(disposing);
		}
		

		#region Designer Component Generated Code

		/// <summary>
		/// Sets the initial size of 440 by 312, which the constructor copies to the surface, and
		/// hooks the empty Load handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// Designer
			// 
			this.Name = "Designer";
			this.Size = new System.Drawing.Size(440, 312);
			this.Load += new System.EventHandler(this.Designer_Load);
			this.ResumeLayout(false);
		}
		
		#endregion


		/// <summary>
		/// Repaints the surface after a grid setting changes.
		/// </summary>
		private void RefreshDesigner()
		{
			designer.Refresh();
		}
		#endregion

		#region IARNETDesigner Members

		/// <summary>
		/// Reads and writes the surface's snapToGrid field and stores it as "DrawGrid". A failed
		/// registry write is ignored, so the setting still applies for this session.
		/// </summary>
		[Category("Design")]
		public bool DrawGrid
		{
			get 
			{
				return designer.gridSettings.snapToGrid;
			}
			set 
			{
				designer.gridSettings.snapToGrid=value;
				
				try 
				{
					RegistryStorage.RegistrySettings.SetBool("DrawGrid",value);
				}
				catch(Exception){}
				RefreshDesigner();
			}
		}

		/// <summary>
		/// Values of zero or less become 1, so for example -5 is stored and applied as 1. The value
		/// is written to the registry before the surface is updated.
		/// </summary>
		[Category("Design")]
		public int GridX
		{
			get 
			{
				return designer.gridSettings.gridWidth;
			}
			set 
			{
				int val=value;
				if(value<=0)
					val=1;

				try 
				{
					RegistryStorage.RegistrySettings.SetInt("GridX",val);
				}
				catch(Exception){}
				
				designer.gridSettings.gridWidth=val;
				RefreshDesigner();
			}
		}

		/// <summary>
		/// Same clamping and storage as GridX, applied to the grid height.
		/// </summary>
		[Category("Design")]
		public int GridY
		{
			get 
			{
				return designer.gridSettings.gridHeight;
			}
			set 
			{
				int val=value;
				if(value<=0)
					val=1;

				try 
				{
					RegistryStorage.RegistrySettings.SetInt("GridY",val);
				}
				catch(Exception){}
				designer.gridSettings.gridHeight=val;
				RefreshDesigner();
			}
		}

		/// <summary>
		/// Reads and writes the surface's showGrid field and stores it as "SnapGrid". Unlike
		/// DrawGrid, it does not repaint the surface.
		/// </summary>
		[Category("Design")]
		public bool SnapGrid
		{
			get 
			{
				return designer.gridSettings.showGrid;
			}
			set 
			{
				try 
				{
					RegistryStorage.RegistrySettings.SetBool("SnapGrid",value);
				}
				catch(Exception){}
				designer.gridSettings.showGrid=value;
			}
		}

		/// <summary>
		/// Only the detail section's area is repainted, and nothing is repainted when
		/// FindDetailIndex returns -1. The host's hideDataSourceVerb is kept as the inverse of the
		/// icon setting.
		/// </summary>
		[Category("Design")]
		public bool ShowDataSourceIcon
		{
			get 
			{
				return designer.ShowDataSourceIcon; 
			}
			set 
			{
				designer.ShowDataSourceIcon=value; 
				int index=designer.FindDetailIndex();
				if(index!=-1)
					designer.InvalidateSectionArea(index);
				if(serviceContext!=null && serviceContext.designerHost!=null)
					serviceContext.designerHost.hideDataSourceVerb = !designer.ShowDataSourceIcon;
			}
		}

		internal event NotifyHandler ResetToolbox;

		internal event ResetToolboxHandler NotifyFocus;

		internal event LockChangedHandler LockBrowser;

		internal event VsContextMenuHandler VSContextMenu;

		internal event VsAddRfHandler VsAddRF;

		/// <summary>
		/// Raised by OnRequestDTAssemblyInfo when the site asks for assembly information.
		/// </summary>
		internal event ReferenceResolveHandler VSReferenceLookup;

		private void OnDesignerVSAddRF(string name)
		{
			if(VsAddRF!=null)
			{
				VsAddRF(name);
			}
		}

		public event SelChangedDelegate SelectionChanged;

		/// <summary>
		/// Relays the surface's focus notification to NotifyFocus subscribers.
		/// </summary>
		internal void HandleNotifyFocus(object sender, EventArgs a1)
		{
			if( NotifyFocus!=null)
			{
				NotifyFocus();
			}
		}

		/// <summary>
		/// Relays a context menu request at x, y, with the given id, to VSContextMenu subscribers.
		/// </summary>
		internal void HandleVsContextMenu(int x, int y, int id)
		{
			if( VSContextMenu!=null)
			{
				VSContextMenu(x,y,id);
			}
		}

		public event ContextMenuOpenHandler ContextMenuOpen;

		/// <summary>
		/// Given to ContextMenuOpen handlers. A handler that sets Cancel stops the surface from
		/// opening the menu, because OnDesignerBeforeContextMenuOpen copies the flag back.
		/// </summary>
		public class ContextMenuOpenArgs : System.EventArgs
		{
			private object source;
			private ContextMenuTypes type;
			private bool cancel=false;				
			internal ContextMenuOpenArgs(object Source, ContextMenuTypes MenuType)
			{
				source=Source;
				type=MenuType;
			}
			public object Source
			{
				get { return source;}
			}
			public ContextMenuTypes MenuType
			{
				get { return type;}
			}
			public bool Cancel
			{
				get { return cancel;}
				set {cancel=value;}
			}
		};
		public delegate void ContextMenuOpenHandler(object sender, ContextMenuOpenArgs eArgs);



		/// <summary>
		/// When nothing subscribes to ContextMenuOpen, Cancel keeps the value the surface passed
		/// in.
		/// </summary>
		private void OnDesignerBeforeContextMenuOpen(object sender, object Source, ContextMenuTypes MenuType, ref bool Cancel)
		{
			if( ContextMenuOpen!=null )
			{
				Designer.ContextMenuOpenArgs args=new Designer.ContextMenuOpenArgs (Source,MenuType);
				ContextMenuOpen(this,args);
				Cancel=args.Cancel;
			}
		}

		/// <summary>
		/// Records the lock, relays it, raises any StatusChanged held back while locked (on locking
		/// as well as unlocking), and then suspends or resumes LayoutChanged to match.
		/// </summary>
		internal void HandleLockBrowser(bool bLock)
		{
			m_bLocked=bLock;
			if(this.LockBrowser!=null)
			{
				LockBrowser(bLock);
			}

			if(bUpdateLayout)
			{
				DoReportChanged();
				bUpdateLayout=false;
			}

			if(bLock)
				SuspendLayoutChanges();
			else
				ResumeLayoutChanges();
		}

		[Browsable(false)]
		public Selection Selection
		{
			// The Selection wrapper is created on first use and reused afterwards.
			get
			{
				if (selection == null) 
				{
					selection = new Selection(this.designer);
				}
				return selection;
			}
		} 

		/// <summary>
		/// Does nothing unless SelectionChanged has subscribers, so m_SelectionChangedArgs, and
		/// with it GetSelection, only follows selections made while someone listens. For report or
		/// section selection, the event binding service's current component is pointed at that
		/// object; for control selection it is left as it was.
		/// </summary>
		private void OnDesignerSelChanged(object sender, ReportDesignSurface.SelectionChangedArgs e)
		{
			if( SelectionChanged!=null )
			{
				m_SelectionChangedArgs = e;
				object selected = null;
				switch (m_SelectionChangedArgs.Mode)
				{
					case ReportDesignSurface.SelectionMode.Report:
						selected = this.Report;
						break;
					case ReportDesignSurface.SelectionMode.Section:
						selected = this.Report.Sections[m_SelectionChangedArgs.Index];
						break;
				}
				if (selected != null)
					serviceContext.designerHost.eventBindingService.currentComponent = selected;
				SelectionChanged();
			}
		}
		#endregion

		private void Designer_Load(object sender, System.EventArgs e)
		{
		}

		#region IARNETDesigner Members

		/// <summary>
		/// The provider is not used. Setting the host only turns on the surface's code items.
		/// </summary>
		void IARNETDesigner.SetHost(Object provider)
		{
			designer.ShowCodeItems = true;
		}


		String IARNETDesigner.GetSelFontSize()
		{
			return designer.GetFontSize();
		}

		void IARNETDesigner.SetSelFontSize(String val)
		{
			designer.SetFontSize(val);
		}

		String IARNETDesigner.GetSelFontName()
		{
			return designer.GetFontName();
		}

		void IARNETDesigner.SetSelFontName(String val)
		{
			designer.SetFontName(val);
		}

		String IARNETDesigner.GetSelClassName()
		{
			return designer.GetClassName();
		}

		void IARNETDesigner.SetSelClassName(String className)
		{
			designer.SetClassName(className);
		}

		/// <summary>
		/// Returns the style names in stylesheet order.
		/// </summary>
		String[] IARNETDesigner.GetClassNames()
		{
			StyleSheet styleSheet = Report.StyleSheet;
			string[] list = new string[styleSheet.Count];
			for (int i = 0; i < styleSheet.Count; i++)
				list[i] = styleSheet[i].Name;
			return list;
		}

		/// <summary>
		/// Fills the array from the end, so list[i] holds UndoDescription(n - 1 - i). With three
		/// items, for example, list[0] is description 2 and list[2] is description 0.
		/// </summary>
		String[] IARNETDesigner.GetUndoItems()
		{
			String[] list = new String [UndoManager.UndoCount];
			for(int i=list.Length-1;i>=0;i--)
				list[i] = UndoManager.UndoDescription(list.Length - 1 - i);

			return list;
		}

		/// <summary>
		/// While the RTF editor is active, only the RTF state is reset and nothing is undone.
		/// Otherwise index + 1 steps are undone, so index 0 undoes one step, which is how EditUndo
		/// uses it.
		/// </summary>
		void IARNETDesigner.UndoTo(int index)
		{
			if(designer.IsRtfEditorActive())
			{
				designer.ResetRtfState();
				return;
			}
			for (int i = 0 ; i < index + 1 ;i++)
				UndoManager.Undo();
		}

		/// <summary>
		/// Builds the list in reverse order, in the same way as GetUndoItems, from the redo
		/// descriptions.
		/// </summary>
		String[] IARNETDesigner.GetRedoItems()
		{
			String[] list = new String [UndoManager.RedoCount];
			for(int i=list.Length-1;i>=0;i--)
				list[i] = UndoManager.RedoDescription(list.Length - 1 - i);

			return list;
		}

		/// <summary>
		/// Redoes index + 1 steps, so index 0 redoes one step.
		/// </summary>
		void IARNETDesigner.RedoTo(int index)
		{
		
			for (int i = 0 ; i < index + 1 ;i++)
				UndoManager.Redo();
		}


		internal event ReportDirtyHandler CodeDomDirty;
		internal event UpdateToolbarsHandler UpdateToolbars;

		internal event DirtyChangedHandler ReportChanged;
		#endregion

		/// <summary>
		/// Keeps the surface the same size as this control. The base is not called, so the Resize
		/// event is not raised.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			if(designer!=null)
				designer.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height);
		}

		/// <summary>
		/// Left empty so that no background is painted beneath the surface.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		[ComVisible(false)]
		[Category("Design")]
		public DataDynamics.ActiveReports.ActiveReport Report
		{
			get
			{
				// The report is created lazily on first read, so Report never returns null. After
				// Shutdown it builds a new report.
				if( _Report==null )
				{
					CreateReport();
				}
				return _Report;
			}
		}

		#region Supported Report functions

		/// <summary>create a new report</summary>
		public void NewReport()
		{
			// Builds a minimal layout in memory: a stylesheet with four styles and a page header,
			// detail and page footer section. The section names come from the localizer, with
			// fallback names.
			StringBuilder xmlString=new System.Text.StringBuilder();
			xmlString.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
			xmlString.Append("<ActiveReportsLayout Version=\"3\" PrintWidth=\"9360\" DocumentName=\"ActiveReports Document\" ScriptLang=\"C#\" CodeFile=\"\">");
			xmlString.Append("<StyleSheet>");
			xmlString.Append("<Style Name=\"Normal\" Value=\"font-family: Arial; font-style: normal; font-variant: inherit; font-weight: normal; font-size: 10pt; font-size-adjust: inherit; font-stretch: inherit; color: rgb(0,0,0); background-color: ; background-image: inherit; background-repeat: inherit; background-attachment: inherit; opacity: inherit; word-spacing: inherit; letter-spacing: inherit; text-decoration: none; vertical-align: inherit; text-transform: inherit; text-align: inherit; text-indent: inherit; unicode-bidi: inherit; line-height: inherit; white-space: inherit; ddo-char-set: 0; \" />");
			xmlString.Append("<Style Name=\"Heading1\" Value=\"font-family: inherit; font-style: inherit; font-variant: inherit; font-weight: bold; font-size: 16pt; font-size-adjust: inherit; font-stretch: inherit; \" />");
			xmlString.Append("<Style Name=\"Heading2\" Value=\"font-family: Times New Roman; font-style: italic; font-variant: inherit; font-weight: bold; font-size: 14pt; font-size-adjust: inherit; font-stretch: inherit; \" />");
			xmlString.Append("<Style Name=\"Heading3\" Value=\"font-family: inherit; font-style: inherit; font-variant: inherit; font-weight: bold; font-size: 13pt; font-size-adjust: inherit; font-stretch: inherit; \" />");
			xmlString.Append("</StyleSheet>");
			xmlString.Append("<Sections>");
			xmlString.AppendFormat("<Section Type=\"PageHeader\" Name=\"{0}\" Height=\"360\" BackColor=\"16777215\" CanShrink=\"0\" />", Localizer.GetValue("DefaultPageHeader", "PageHeader44"));
			xmlString.AppendFormat("<Section Type=\"Detail\" Name=\"{0}\" Height=\"2880\" BackColor=\"16777215\" CanShrink=\"0\" />", Localizer.GetValue("DefaultDetail", "Detail44"));
			xmlString.AppendFormat("<Section Type=\"PageFooter\" Name=\"{0}\" Height=\"360\" BackColor=\"16777215\" CanShrink=\"0\" />", Localizer.GetValue("DefaultPageFooter", "PageFooter44"));
			xmlString.Append("</Sections>");
			xmlString.Append("<PageSettings />");
			xmlString.Append("</ActiveReportsLayout>");

			string s2=xmlString.ToString();
			MemoryStream ms = new MemoryStream();

			// BinaryWriter.Write(string) puts a 7-bit encoded byte count in front of the UTF-16
			// text. For a payload of 128 to 16383 bytes that count takes two bytes, and Position =
			// 2 skips it, so LoadReport starts at the XML itself.
			BinaryWriter tw = new BinaryWriter(ms,Encoding.Unicode);
			tw.Write (s2);
			tw.Flush ();
			ms.Position=2;
			LoadReport (ms);
			ms.Close();

            // The undo history is cleared, so the new report cannot be undone back into the
            // previous one.
            UndoManager.Clear();

			DoLayoutChanged(LayoutChangeType.ReportClear);
		}

		/// <summary>Load report from file</summary>
		/// <param name="fileName"></param>
		public void LoadReport (string fileName)
		{
			// Loads straight into the current report without recording an undo item. FileOpen is
			// the path that records one.
			Report.LoadLayout(fileName);
		}

		/// <summary>Load report from stream</summary>
		/// <param name="stream">stream of report layout</param>
		public void LoadReport (Stream stream)
		{
			this.Report.LoadLayout (stream);
		}

		/// <summary>Save report to the file</summary>
		/// <param name="fileName"></param>
		public void SaveReport (string fileName)
		{
			// Ends any text edit on the surface before the layout is written.
			if( designer!=null )
			{
				designer.EndTextEdit ();
			}
			Report.SaveLayout (fileName);
		}

		/// <summary>Save report to stream</summary>
		/// <param name="stream">stream of report layout</param>
		public void SaveReport (Stream stream)
		{
			if( designer!=null )
			{
				designer.EndTextEdit ();
			}
			this.Report.SaveLayout (stream);
		}
		#endregion

		/// <summary>
		/// Saves the layout, then reopens the file as XML and adds a CodeFile attribute to the root
		/// element that holds only the file name part of codeFile; for example, "dir\Report1.cs"
		/// becomes "Report1.cs". Any failure in that second step is swallowed, and the saved layout
		/// is left without the attribute.
		/// </summary>
		void IARNETDesigner.SaveReport(String fileName,String codeFile)
		{
			if( designer!=null )
			{
				designer.EndTextEdit ();
			}
			Report.SaveLayout (fileName);

			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(fileName);

				XmlAttribute attrib = doc.CreateAttribute("CodeFile");
				attrib.Value = Path.GetFileName(codeFile);
				doc.DocumentElement.Attributes.Append(attrib);

				doc.Save(fileName);
			}
			catch (Exception)
			{		
			}
		}

		#region internal supported methods

		/// <summary>create an ActiveReport</summary>
		private void CreateReport()
		{
			// The site is assigned before the sections are added, and LayoutLoading and
			// LayoutLoaded are subscribed so that later loads go through OnReportLayoutLoading and
			// OnReportLayout.
			_Report = new DataDynamics.ActiveReports.ActiveReport ();
			((System.ComponentModel.IComponent)_Report).Site = this.serviceContext;
			_Report.LayoutLoading += new EventHandler(this.OnReportLayoutLoading);
			_Report.LayoutLoaded +=new EventHandler(this.OnReportLayout);
			// add at least one detail section
			_Report.Sections.Add (SectionType.Detail, Localizer.GetValue("DefaultDetail", "Detail"));
			// add page headers and footers
			_Report.Sections.InsertPageHF ();
			// A page settings change marks the report dirty.
			_Report.PageSettings.Changed +=new EventHandler(OnPageLayoutChanged);
			this._Report.Changed +=new EventHandler(this.OnReportDirtyChanged);

		}

		private void OnPageLayoutChanged(object sender, System.EventArgs e)
		{
			this.IsDirty=true;
		}

		/// <summary>
		/// Site events stay suppressed from this point until OnReportLayout finishes binding the
		/// loaded layout.
		/// </summary>
		private void OnReportLayoutLoading(object sender, EventArgs e)
		{
			serviceContext.suppressEvents = true;
		}

		/// <summary>
		/// Rebinds the site and the surface to the report, links the site's loadAssemblyFromName
		/// flag to metric units (as the DesignUnits setter does), lifts event suppression, and
		/// selects the report. It repaints explicitly only when code items are off, and it reports
		/// ReportLoad last.
		/// </summary>
		private void OnReportLayout(object sender, EventArgs e)
		{
			serviceContext.BindReport(_Report, designer, !ShowDataSourceIcon);
			serviceContext.loadAssemblyFromName = DesignUnits == MeasurementUnits.Metric;
			serviceContext.modifiers = _CodeModel;
			serviceContext.modifiers.ObjectModifierChanged += new EventHandler(OnObjectModifierChanged);
			serviceContext.RequestDTAssemblyInfo += new ReportDesignSite.DtAssemblyInfoHandler(OnRequestDTAssemblyInfo);
			designer.report = _Report;
			designer.UpdateRulers();
			serviceContext.suppressEvents = false;
			designer.SelectObject(_Report, false);
			if (!designer.ShowCodeItems)
			{
				designer.RefreshCanvas();
				designer.RefreshRulers();
			}
			DoLayoutChanged(LayoutChangeType.ReportLoad);
		}

		/// <summary>
		/// Set by HandleLockBrowser while the browser is locked.
		/// </summary>
		internal void SuspendLayoutChanges()
		{
			layoutChangesSuspended = true;
		}

		internal void ResumeLayoutChanges()
		{
			layoutChangesSuspended = false;
		}

		/// <summary>
		/// Notifications that arrive while changes are suspended are dropped, not replayed on
		/// resume.
		/// </summary>
		private void DoLayoutChanged(LayoutChangeType layoutChangeType)
		{
			if (layoutChangesSuspended)
				return;
			if (LayoutChanged != null)
				LayoutChanged(this, new LayoutChangedArgs(layoutChangeType));
		}

		/// <summary>
		/// This handler and the ones below re-raise the surface's keyboard, mouse and validation
		/// events as this control's own events through the base On methods.
		/// </summary>
		private void OnDesignerKeyDown(object sender, KeyEventArgs e)
		{
			base.OnKeyDown(e);
		}

		private void OnDesignerKeyPress(object sender, KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
		}

		private void OnDesignerKeyUp(object sender, KeyEventArgs e)
		{
			base.OnKeyUp(e);
		}

		private void OnDesignerMouseDown(object sender, MouseEventArgs e)
		{
			base.OnMouseDown(e);
		}

		private void OnDesignerMouseEnter(object sender, EventArgs e)
		{
			base.OnMouseEnter(e);
		}

		private void OnDesignerMouseHover(object sender, EventArgs e)
		{
			base.OnMouseHover(e);
		}

		private void OnDesignerMouseLeave(object sender, EventArgs e)
		{
			base.OnMouseLeave(e);
		}

		private void OnDesignerMouseMove(object sender, MouseEventArgs e)
		{
			base.OnMouseMove(e);
		}

		private void OnDesignerMouseUp(object sender, MouseEventArgs e)
		{
			base.OnMouseUp(e);
		}

		private void OnDesignerMouseWheel(object sender, MouseEventArgs e)
		{
			base.OnMouseWheel(e);
		}

		private void OnDesignerValidating(object sender, CancelEventArgs e)
		{
			base.OnValidating(e);
		}

		/// <summary>
		/// Returns "" when no one subscribes to VSReferenceLookup and null when the handler throws.
		/// Otherwise it returns whatever the handler wrote into result.
		/// </summary>
		private string OnRequestDTAssemblyInfo(string assemblyName, string version, string key)
		{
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

		/// <summary>
		/// A modifier change in the code model marks the generated code dirty and also marks the
		/// report dirty.
		/// </summary>
		private void OnObjectModifierChanged(object sender, EventArgs e)
		{
			if (CodeDomDirty != null)
			{
				CodeDomDirty(true);
			}
			Report.IsDirty = true;
		}

		private void OnDesignerCodeDomDirty(object sender, EventArgs e)
		{
			if (CodeDomDirty != null)
			{
				CodeDomDirty(true);
			}
		}

		/// <summary>
		/// Every surface layout change is forwarded, subject to suspension. Control moves and
		/// resizes also report the dirty state, and adding or deleting a control or section, or
		/// changing z-order, marks the generated code dirty.
		/// </summary>
		private void OnDesignerLayoutChanged(object sender, LayoutChangedArgs e)
		{
			DoLayoutChanged(e.Type);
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
					if (CodeDomDirty != null)
						CodeDomDirty(true);
					break;
			}
		}

		/// <summary>
		/// A selection that holds only the report or only one section counts as zero, so
		/// control-only actions stay disabled. For example, one selected section gives 0, while two
		/// selected controls give 2.
		/// </summary>
		internal int GetSelectionCount()
		{
			Selection selection = this.Selection;
			if (selection.Count == 0)
				return 0;
			if (selection.Count == 1)
			{
				if (selection[0] is DataDynamics.ActiveReports.ActiveReport || selection[0] is DataDynamics.ActiveReports.Section)
					return 0;
			}
			return selection.Count;
		}

		public event LayoutChangedHandler LayoutChanged;

		internal event ToolboxCursorHandler SetToolboxCursor;
		#endregion


		/// <summary>
		/// Runs one designer command. Actions guarded by QueryActionEnabled throw ArgumentException
		/// when they are disabled. Others, such as lock, grid, file, font and undo commands, run
		/// without that check. Actions not listed in the switch do nothing.
		/// </summary>
		public void ExecuteAction(DesignerAction action)
		{
			OpenFileDialog ofd;
			SaveFileDialog sfd;
			ScriptEditor se;
			ReportSettingsDlg rsd;
			switch (action)
			{
				
				case DesignerAction.InsertGroupHF:
					if (!this.QueryActionEnabled(action))
					{
						// This same enabled-check-and-throw pattern is repeated for each guarded
						// case below, and the localized strings supply the message and the
						// parameter name.
						throw new ArgumentException(Localizer.GetValue("ExecuteActionMethodError", "This action is not enabled"), Localizer.GetValue("ExecuteActionParameterName", "Action"));
					}
					this.designer.OnInsertGroupHeaderFooter (null,EventArgs.Empty);
					break;

				case DesignerAction.InsertReportHF:
					if (!this.QueryActionEnabled(action))
					{
						throw new ArgumentException(Localizer.GetValue("ExecuteActionMethodError", "This action is not enabled"), Localizer.GetValue("ExecuteActionParameterName", "Action"));
					}
					this.designer.OnInsertReportHeaderFooter (null,EventArgs.Empty);
					break;
				case DesignerAction.InsertPageHF:
					if (!this.QueryActionEnabled(action))
					{
						throw new ArgumentException(Localizer.GetValue("ExecuteActionMethodError", "This action is not enabled"), Localizer.GetValue("ExecuteActionParameterName", "Action"));
					}
					this.designer.OnInsertPageHeaderFooter (null,EventArgs.Empty);
					break;
				case DesignerAction.EditDelete:
					if (!this.QueryActionEnabled(action))
					{
						throw new ArgumentException(Localizer.GetValue("ExecuteActionMethodError", "This action is not enabled"), Localizer.GetValue("ExecuteActionParameterName", "Action"));
					}
					this.designer.DeleteSelection();
					break;
				case DesignerAction.FormatLockControls :
					this.LockControls = !this.mbLockControls;
					break;
				case DesignerAction.EditCopy:
					if (!this.QueryActionEnabled(action))
					{
						throw new ArgumentException(Localizer.GetValue("ExecuteActionMethodError", "This action is not enabled"), Localizer.GetValue("ExecuteActionParameterName", "Action"));
					}
					this.designer.CopySelection();
					break;

				case DesignerAction.EditCut:
					if (!this.QueryActionEnabled(action))
					{
						throw new ArgumentException(Localizer.GetValue("ExecuteActionMethodError", "This action is not enabled"), Localizer.GetValue("ExecuteActionParameterName", "Action"));
					}
					this.designer.CutSelection();
					break;

				case DesignerAction.EditPaste:
					if (!this.QueryActionEnabled(action))
					{
						throw new ArgumentException(Localizer.GetValue("ExecuteActionMethodError", "This action is not enabled"), Localizer.GetValue("ExecuteActionParameterName", "Action"));
					}
					this.designer.PasteSelection();
					break;

				case DesignerAction.FormatBorder:
					if (!this.QueryActionEnabled(action))
					{
						throw new ArgumentException(Localizer.GetValue("ExecuteActionMethodError", "This action is not enabled"), Localizer.GetValue("ExecuteActionParameterName", "Action"));
					}
					this.designer.FormatBorder(this,EventArgs.Empty);
					break;
				case DesignerAction.EditOleObject:
					if (!this.QueryActionEnabled(action))
					{
						throw new ArgumentException(Localizer.GetValue("ExecuteActionMethodError", "This action is not enabled"), Localizer.GetValue("ExecuteActionParameterName", "Action"));
					}
					this.designer.OnEditOleMenu(this,EventArgs.Empty);
					break;

				// Alignment and same-size actions all go to DoAlignSelection, which uses the last
				// selected control as the reference.
				case DesignerAction.FormatAlignLeft:
				case DesignerAction.FormatAlignRight:
				case DesignerAction.FormatAlignCenter:
				case DesignerAction.FormatAlignTop:
				case DesignerAction.FormatAlignMiddle:
				case DesignerAction.FormatAlignBottom:
				case DesignerAction.FormatSizeSameWidth:
				case DesignerAction.FormatSizeSameHeight:
				case DesignerAction.FormatSizeBoth:
					if (!this.QueryActionEnabled(action))
					{
						throw new ArgumentException(Localizer.GetValue("ExecuteActionMethodError", "This action is not enabled"), Localizer.GetValue("ExecuteActionParameterName", "Action"));
					}
					DoAlignSelection(action);
					break;

				// Centering and spacing actions go to DoSpaceControl, which also uses the last
				// selected control as the reference.
				case DesignerAction.FormatCenterHorizontally :
				case DesignerAction.FormatCenterVertically :
				case DesignerAction.FormatSpaceEquallyVertical:
				case DesignerAction.FormatSpaceIncreaseVertical:
				case DesignerAction.FormatSpaceDecreaseVertical:
				case DesignerAction.FormatSpaceEquallyHorizontal:
				case DesignerAction.FormatSpaceIncreaseHorizontal:
				case DesignerAction.FormatSpaceDecreaseHorizontal:
				case DesignerAction.FormatSpaceRemoveHorizontal:
				case DesignerAction.FormatSpaceRemoveVertical:
					if (!this.QueryActionEnabled(action))
					{
						throw new ArgumentException(Localizer.GetValue("ExecuteActionMethodError", "This action is not enabled"), Localizer.GetValue("ExecuteActionParameterName", "Action"));
					}
					DoSpaceControl(action);
					break;
				case DesignerAction.FormatAlignToGrid:
					if (!this.QueryActionEnabled(action))
					{
						throw new ArgumentException(Localizer.GetValue("ExecuteActionMethodError", "This action is not enabled"), Localizer.GetValue("ExecuteActionParameterName", "Action"));
					}
					break;
				case DesignerAction.DataSourceSetup:

					this.designer.ShowDataSourceDialog();
					break;

				// Cancelling the dialog leaves the report unchanged. A chosen file is loaded
				// through FileOpen, which makes the load undoable.
				case DesignerAction.FileOpen:
					ofd = new OpenFileDialog();
					ofd.DefaultExt = "*.rpx";
					ofd.Filter = "Reports (*rpx)|*.rpx";

					if(ofd.ShowDialog() != DialogResult.OK)
						break;

					FileOpen(ofd.FileName);
					break;

				// Saves straight through Report.SaveLayout to the chosen file. The suggested name
				// is Report1.rpx.
				case DesignerAction.FileSave:
					sfd = new SaveFileDialog();
					sfd.DefaultExt = "*.rpx";
					sfd.FileName = "Report1.rpx";
					sfd.Filter = "Reports (*rpx)|*.rpx";

					if(sfd.ShowDialog() != DialogResult.OK)
						break;

					this.Report.SaveLayout(sfd.FileName);
					break;

				// Inserting a field does anything only while the RTF editor is active.
				case DesignerAction.InsertRTFField:
					if (this.designer.IsRtfEditorActive() == false)
					{
						break;
					}
					else
					{
						this.designer.OnInsertField(this, System.EventArgs.Empty);
					}
					break;

				case DesignerAction.FormatFontBold:
					this.designer.ToggleBold();
					break;

				case DesignerAction.FormatFontItalic:
					this.designer.ToggleItalic();
					break;

				case DesignerAction.FormatFontUnderline:
					designer.ToggleUnderline();
					break;

				// Alignment codes are 0 for left, 1 for right, 2 for center and 3 for justify, the
				// same codes that QueryActionChecked compares against.
				case DesignerAction.FormatTextAlignLeft:
					designer.SetAlignment(0);
					break;

				case DesignerAction.FormatTextAlignRight:
					designer.SetAlignment(1);
					break;

				case DesignerAction.FormatTextAlignJustify:
					designer.SetAlignment(3);
					break;

				case DesignerAction.FormatTextAlignCenter:
					designer.SetAlignment(2);
					break;

				case DesignerAction.FormatRTFBullets:
					designer.RtfCommandOne();
					break;

				case DesignerAction.FormatRTFIndent:
					designer.RtfCommandTwo();
					break;

				case DesignerAction.FormatRTFOutdent:
					designer.RtfCommandThree();
					break;

				case DesignerAction.ViewGrid:
					this.DrawGrid = !this.DrawGrid;
					break;

				// The report is marked dirty only when the script editor dialog was accepted.
				case DesignerAction.EditScript:
					se = new ScriptEditor(this);
					se.ShowDialog(this);

					if (!se.DialogAccepted)
						break;

					this.IsDirty=true;
					break;

				case DesignerAction.SnapToGrid:
					this.SnapGrid = !this.SnapGrid;
					break;

				// After the settings dialog closes, class names are refreshed and SelectionChanged
				// is raised whether or not anything changed. The report is marked dirty only when
				// the dialog reports changed settings.
				case DesignerAction.ReportSettings:
					rsd = new ReportSettingsDlg(this);
					
					rsd.ShowDialog(this);
					designer.RefreshControlClassNames();

					if (this.SelectionChanged !=null)
					{
						this.SelectionChanged();
					}

					if (!rsd.SettingsChanged)
						break;

					this.Report.IsDirty=true;
					break;

				case DesignerAction.ReorderGroups:
					this.designer.ReorderGroups();
					break;

				case DesignerAction.FormatOrderBringToFront:
					this.designer.BringToFront(null, null);
					break;

				case DesignerAction.FormatOrderSendToBack:
					this.designer.SendToBack(null, null);
					break;

				// Index 0 means exactly one undo step (see UndoTo), and likewise one redo step
				// below.
				case DesignerAction.EditUndo:
					((IARNETDesigner)this).UndoTo(0);
					break;

				case DesignerAction.EditRedo:				
					((IARNETDesigner)this).RedoTo(0);
					break;
				case DesignerAction.FormatStyle:			
					break;
				case DesignerAction.FormatFontName:
					break;
				case DesignerAction.FormatFontSize:
					break;
				case DesignerAction.FormatForeColor:
					break;
				case DesignerAction.FormatBackColor:
					break;
				case DesignerAction.FormatLineStyle:
					break;
				case DesignerAction.FormatLineColor:
					break;
			}
		}

		///////////////////////////////////////////////////////////////////////////////
		private void DoSpaceControl(DesignerAction spaceAction)
		{
			Selection selection = this.Selection;
			int iCount = selection.Count;
			ARControl control = (ARControl) selection[selection.Count-1];
			RectangleF curRectF = control.GetBounds();
			RectangleF tRectF;
			ARControl tControl;
			ArrayList ctlist = new ArrayList();
			int i;
		
			switch(spaceAction)
			{
				// Finds the leftmost edge x and rightmost edge cx of the whole selection.
				case DesignerAction.FormatCenterHorizontally :
					float x = curRectF.Left;
					float cx = curRectF.Right;
					for (i = 0; i < selection.Count; i++)
					{
						tControl = (ARControl) selection[i];
						tRectF =tControl.GetBounds();
						if(tRectF.Left<x)x=tRectF.Left;
						if(tRectF.Right>cx)cx=tRectF.Right;
					}
					
					// Shifts the group so that its midpoint lands at PrintWidth / 2. For example,
					// with x = 1, cx = 3 and PrintWidth = 6.5, the offset is (6.5 - 4) / 2 = 1.25,
					// the group spans 2.25 to 4.25, and its midpoint is 3.25.
					float xOffset = (this.Report.PrintWidth-(cx+x))/2;

					for (i = 0; i < selection.Count; i++)
					{
						tControl = (ARControl) selection[i];
						PropertyDescriptor pl = TypeDescriptor.GetProperties(tControl)["Location"];
						pl.SetValue(tControl, new PointF(tControl.Left+xOffset,tControl.Top));
					}
					break;

				case DesignerAction.FormatCenterVertically:
					this.designer.CenterSelectedVertically();
					break;

				// Needs at least three controls. The loop collects the overall bounds and the
				// total size of the controls, and a list to sort.
				case DesignerAction.FormatSpaceEquallyVertical:
				case DesignerAction.FormatSpaceEquallyHorizontal:
					if(selection.Count<3) break;

					float widthSum=0F,heightSum=0F;
					float leftMin=curRectF.Left,rightMax=curRectF.Right,topMin=curRectF.Top,bottomMax=curRectF.Bottom;
					for (i = 0; i < selection.Count; i++)
					{
						tControl = (ARControl) selection[i];
						tRectF =tControl.GetBounds();
						if(tRectF.Top<topMin) topMin=tRectF.Top;
						if(tRectF.Bottom>bottomMax) bottomMax=tRectF.Bottom;
						if(tRectF.Left<leftMin) leftMin=tRectF.Left;
						if(tRectF.Right>rightMax) rightMax=tRectF.Right;
						widthSum+=tRectF.Width;
						heightSum+=tRectF.Height;
						ctlist.Add(tControl);
					}
				
					if(spaceAction==DesignerAction.FormatSpaceEquallyHorizontal)
					{
						// The gap is the free space in the span shared among n - 1 gaps. The first
						// and last controls after sorting by X stay put, and each middle control
						// is placed one gap after its predecessor's right edge, which the previous
						// iteration may just have moved. For example, width-1 controls at Left 0,
						// 1.5 and 4 span 0 to 5, which leaves 2 free and a gap of 1, so the middle
						// one moves to Left 2.
						float horzRemSpace=(rightMax-leftMin-widthSum);
						float xDistSpace = horzRemSpace/(iCount-1);
						ctlist.Sort(new LocationXComparer());
						for (i = 1; i < selection.Count-1; i++)
						{
							ARControl p = (ARControl) ctlist[i-1];
							tControl = (ARControl) ctlist[i];
							tRectF =tControl.GetBounds();
							tRectF.X=p.Left+p.Width+xDistSpace;
							PropertyDescriptor pl = TypeDescriptor.GetProperties(tControl)["Location"];
							pl.SetValue(tControl, tRectF.Location);
						}
					}
					else
					{
						// Same method as the horizontal case, applied to tops and heights after
						// sorting by Y.
						float vertRemSpace=(bottomMax-topMin-heightSum);
						float yDistSpace = vertRemSpace/(iCount-1);
						ctlist.Sort(new LocationYComparer());
						for (i = 1; i < selection.Count-1; i++)
						{
							ARControl p = (ARControl) ctlist[i-1];
							tControl = (ARControl) ctlist[i];
							tRectF =tControl.GetBounds();
							tRectF.Y = p.Top + p.Height + yDistSpace;
							PropertyDescriptor pl = TypeDescriptor.GetProperties(tControl)["Location"];
							pl.SetValue(tControl, tRectF.Location);
						}
					}
					break;
				// Sorted by X, the controls on each side of the reference move farther away in
				// steps of 0.125, or closer with Decrease, and each step is larger than the last.
				// With five controls and the reference at index 2, indices 1 and 3 move by 0.125
				// and indices 0 and 4 move by 0.25.
				case DesignerAction.FormatSpaceIncreaseHorizontal:
				case DesignerAction.FormatSpaceDecreaseHorizontal:
					if(selection.Count<3) break;

					for (i = 0; i < selection.Count; i++)
					{
						tControl = (ARControl) selection[i];
						ctlist.Add(tControl);
					}
					ctlist.Sort(new LocationXComparer());
					
					int top=0;
					// Finds the reference control's index in the sorted list.
					for(top=0;top<iCount;top++)
					{
						tControl = (ARControl) ctlist[top];
						if(tControl==control) break;
					}

					float offset = 0.125f;
					float distance = offset;

					for(i=top-1;i>=0;i--)
					{
						tControl = (ARControl) ctlist[i];
						PropertyDescriptor pl = TypeDescriptor.GetProperties(tControl)["Location"];
						float v = spaceAction==DesignerAction.FormatSpaceIncreaseHorizontal ? -distance : distance;
						pl.SetValue(tControl, new PointF(tControl.Left+v,tControl.Top));
						distance += offset;
					}

					distance=offset;
					for(i=top+1;i<iCount;i++)
					{
						tControl = (ARControl) ctlist[i];
						PropertyDescriptor pl = TypeDescriptor.GetProperties(tControl)["Location"];
						float v = spaceAction==DesignerAction.FormatSpaceIncreaseHorizontal ? distance : -distance;
						pl.SetValue(tControl, new PointF(tControl.Left+v,tControl.Top));
						distance += offset;
					}
					break;

				// Same stepping as the horizontal case, along Y, after sorting by Y.
				case DesignerAction.FormatSpaceIncreaseVertical:
				case DesignerAction.FormatSpaceDecreaseVertical:
					if(selection.Count<3) break;

					for (i = 0; i < selection.Count; i++)
					{
						tControl = (ARControl) selection[i];
						ctlist.Add(tControl);
					}
					ctlist.Sort(new LocationYComparer());
					
					int left=0;
					for(left=0;left<iCount;left++)
					{
						tControl = (ARControl) ctlist[left];
						if(tControl==control) break;
					}

					
					offset = 0.125f;
					distance = offset;

					for(i=left-1;i>=0;i--)
					{
						tControl = (ARControl) ctlist[i];
						PropertyDescriptor pl = TypeDescriptor.GetProperties(tControl)["Location"];
						float v = spaceAction==DesignerAction.FormatSpaceIncreaseVertical ? -distance : distance;
						pl.SetValue(tControl, new PointF(tControl.Left,tControl.Top+v));
						distance += offset;
					}

					distance=offset;
					for(i=left+1;i<iCount;i++)
					{
						tControl = (ARControl)ctlist[i];
						PropertyDescriptor pl = TypeDescriptor.GetProperties(tControl)["Location"];
						float v = spaceAction==DesignerAction.FormatSpaceIncreaseVertical ? distance : -distance;
						pl.SetValue(tControl, new PointF(tControl.Left,tControl.Top+v));
						distance += offset;
					}
					break;

				// Stacks the controls against the reference with no gaps, after sorting by Y.
				// Controls above end where the next one begins, and controls below start where the
				// previous one ends. For example, with the reference at Top 2 and Height 1, a
				// control above of height 0.5 goes to Top 1.5, and controls below of heights 0.25
				// and 0.5 go to Top 3 and Top 3.25.
				case DesignerAction.FormatSpaceRemoveVertical:
					if(selection.Count<2) break;

					for (i = 0; i < selection.Count; i++)
					{
						tControl = (ARControl) selection[i];
						ctlist.Add(tControl);
					}
					ctlist.Sort(new LocationYComparer());

					int clear=0;
					for(clear=0;clear<iCount;clear++)
					{
						tControl = (ARControl) ctlist[clear];
						if(tControl==control) break;
					}

					tControl = (ARControl) ctlist[clear];

					// sum tracks the top edge that the next control above must end on. It moves up
					// by each placed height.
					float sum = tControl.Top;
					
					for(i=clear-1;i>=0;i--)
					{
						tControl = (ARControl) ctlist[i];
						PropertyDescriptor pl = TypeDescriptor.GetProperties(tControl)["Location"];
						pl.SetValue(tControl, new PointF(tControl.Left,sum-tControl.Height));
						sum -= tControl.Height;
					}

					tControl = (ARControl) ctlist[clear];
					// sum now tracks the bottom edge of the stack, where the next control below
					// starts.
					sum = tControl.Top+tControl.Height;
					
					for(i=clear+1;i<iCount;i++)
					{
						tControl = (ARControl) ctlist[i];
						PropertyDescriptor pl = TypeDescriptor.GetProperties(tControl)["Location"];
						pl.SetValue(tControl, new PointF(tControl.Left,sum));
						sum += tControl.Height;
					}
					break;

				// Same stacking as the vertical case, along X with widths, after sorting by X.
				case DesignerAction.FormatSpaceRemoveHorizontal:
					if(selection.Count<2) break;

					for (i = 0; i < selection.Count; i++)
					{
						tControl = (ARControl) selection[i];
						ctlist.Add(tControl);
					}
					ctlist.Sort(new LocationXComparer());

					int hclear=0;
					for(hclear=0;hclear<iCount;hclear++)
					{
						tControl = (ARControl) ctlist[hclear];
						if(tControl==control) break;
					}

					tControl = (ARControl) ctlist[hclear];

					sum = tControl.Left;
					
					for(i=hclear-1;i>=0;i--)
					{
						tControl = (ARControl) ctlist[i];
						PropertyDescriptor pl = TypeDescriptor.GetProperties(tControl)["Location"];
						pl.SetValue(tControl, new PointF(sum-tControl.Width,tControl.Top));
						sum -= tControl.Width;
					}

					tControl = (ARControl) ctlist[hclear];
					sum = tControl.Left+tControl.Width;
					
					for(i=hclear+1;i<iCount;i++)
					{
						tControl = (ARControl) ctlist[i];
						PropertyDescriptor pl = TypeDescriptor.GetProperties(tControl)["Location"];
						pl.SetValue(tControl, new PointF(sum,tControl.Top));
						sum += tControl.Width;
					}
					break;
				// ExecuteAction sends these size actions to DoAlignSelection, so they do not come
				// through here from it.
				case DesignerAction.FormatSizeSameWidth :
				case DesignerAction.FormatSizeSameHeight :
				case DesignerAction.FormatSizeBoth :
					break;
			}
			
			
		}

		
		/// <summary>
		/// The current layout is copied into an undo item before loading, and the item is added
		/// only if the load succeeds. A ReportException is shown in a message box, and any other
		/// exception propagates.
		/// </summary>
		private void FileOpen(string fileName)
		{
			try 
			{
				ReportLayoutUndo undo = new ReportLayoutUndo(this._Report,this._UndoManager);
				this.Report.LoadLayout(fileName);
				this._UndoManager.AddUndoItem(undo);
			} 
			catch (ReportException ex) 
			{
				MessageBox.Show(ex.Message, "Active Reports Designer", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Needs at least two selected controls. Each control except the last is aligned or sized
		/// to the last one's bounds.
		/// </summary>
		private void DoAlignSelection(DesignerAction alignAction)
		{
			Selection selection = this.Selection;
			int selectionCount = selection.Count;
			if (selectionCount < 2)
				return;

			int i;

			RectangleF rC = ((ARControl) selection[selection.Count - 1]).GetBounds();

			for (i = 0; i < selection.Count - 1; i++)
			{
				RectangleF rT;
				ARControl c = (ARControl) selection[i];			
				rT  = c.GetBounds();

				switch (alignAction)
				{
					case DesignerAction.FormatAlignLeft:		
						// Offset(-rT.Left + target) moves the left edge exactly onto target.
						// Center does the same with target = reference midpoint - width / 2; for
						// example, a reference spanning 1 to 3 and a control of width 1 give Left
						// 1.5.
						rT.Offset(-rT.Left + rC.Left, 0);
						break;
					case DesignerAction.FormatAlignCenter : 
						float x = (rC.Left + rC.Right)/2;
						rT.Offset(-rT.Left + x - (rT.Width/2),0);
						break;
					case DesignerAction.FormatAlignRight : 
						rT.Offset(-rT.Left + rC.Right - rT.Width, 0);
						break;
					case DesignerAction.FormatAlignTop : 
						rT.Offset(0, -rT.Top + rC.Top);
						break;
					case DesignerAction.FormatAlignMiddle : 
						float y = (rC.Top + rC.Bottom)/2;
						rT.Offset(0, -rT.Top + y - rT.Height/2);
						break;
					case DesignerAction.FormatAlignBottom : 
						rT.Offset(0, -rT.Top + rC.Bottom - rT.Height);
						break;
					case DesignerAction.FormatSizeBoth :
						rT.Width = rC.Width;
						rT.Height = rC.Height;
						break;
					case DesignerAction.FormatSizeSameHeight : 
						rT.Height= rC.Height;
						break;
					case DesignerAction.FormatSizeSameWidth : 
						rT.Width= rC.Width;
						break;
				}
				// Size is written before Location, and both go through the property descriptors.
				PropertyDescriptor pl = TypeDescriptor.GetProperties(c)["Location"];
				PropertyDescriptor ps = TypeDescriptor.GetProperties(c)["Size"];
				ps.SetValue(c, rT.Size);
				pl.SetValue(c, rT.Location);
			}
		}

		/// <summary>
		/// Selection-based thresholds use GetSelectionCount, so a selected report or section counts
		/// as nothing. Alignment, sizing and most spacing need more than one control, equal spacing
		/// needs more than two, and centering needs at least one. Unlisted actions are disabled.
		/// </summary>
		public bool QueryActionEnabled(DesignerAction action)
		{
			switch (action)
			{
				case DesignerAction.InsertGroupHF:
					return true; 	//Always enabled

				case DesignerAction.InsertReportHF:
					return this.designer.CanInsertReportHeaderFooter();

				case DesignerAction.InsertPageHF:
					return this.designer.CanInsertPageHeaderFooter();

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
					return this.GetSelectionCount () > 1;

				
				case DesignerAction.FormatSpaceEquallyVertical:
				case DesignerAction.FormatSpaceEquallyHorizontal:
					return this.GetSelectionCount () > 2;

				case DesignerAction.FormatCenterHorizontally:
				case DesignerAction.FormatCenterVertically:
					return this.GetSelectionCount () != 0;

				case DesignerAction.FormatAlignToGrid:
					return this.GetSelectionCount () != 0;

				case DesignerAction.EditPaste:
					return this.designer.CanPaste();

				case DesignerAction.FormatBorder:
					return this.designer.CanFormatBorder();

				case DesignerAction.EditOleObject:
					return this.designer.IsSingleEditableOle();

				case DesignerAction.EditCut:
				case DesignerAction.EditCopy:
					return this.designer.HasDesignerSelection (this);

				case DesignerAction.EditDelete:
					return this.designer.CanCutOrCopy();

				case DesignerAction.InsertRTFField:
					return designer.IsRtfEditorActive();

				case DesignerAction.FormatFontName:
				case DesignerAction.FormatFontSize:
				case DesignerAction.FormatFontBold:
				case DesignerAction.FormatFontItalic:
				case DesignerAction.FormatFontUnderline:
					return this.designer.HasFontSelection;

				case DesignerAction.FormatForeColor:
					return this.designer.HasForeColor;

				case DesignerAction.FormatBackColor:
					return this.designer.HasBackColor;


				case DesignerAction.FormatLineStyle:
				case DesignerAction.FormatLineColor:
					return this.designer.HasLineOrShape;

				case DesignerAction.FormatTextAlignLeft:
				case DesignerAction.FormatTextAlignCenter:
				case DesignerAction.FormatTextAlignRight:
					return this.designer.HasAlignment;

				// Justify is disabled while the RTF editor is active, even when the selection
				// supports alignment.
				case DesignerAction.FormatTextAlignJustify:
					if (this.designer.IsRtfEditorActive() == true)
					{
						return false;
					}
					return this.designer.HasAlignment;

				case DesignerAction.ViewGrid:
				case DesignerAction.SnapToGrid:
				case DesignerAction.FormatLockControls:
				case DesignerAction.FileOpen:
				case DesignerAction.FileSave:
				case DesignerAction.DataSourceSetup:
					return true;

				case DesignerAction.FormatStyle:
					return this.designer.HasClassName;

				case DesignerAction.FormatRTFBullets:
				case DesignerAction.FormatRTFIndent:
				case DesignerAction.FormatRTFOutdent:
					return this.designer.IsRtfEditing;

				case DesignerAction.EditScript:
					return true;

				case DesignerAction.ReportSettings:
					return true;

				case DesignerAction.EditUndo:
					return (UndoManager.UndoCount != 0);

				case DesignerAction.EditRedo:
					return(UndoManager.RedoCount != 0);

				case DesignerAction.ReorderGroups:
					return this.designer.HasMultipleGroups();

				case DesignerAction.FormatOrderBringToFront:
				case DesignerAction.FormatOrderSendToBack:
					return this.designer.CanChangeZOrder();

				default :
					return false;
			}
		}

		/// <summary>
		/// Reports the toggle state for menu check marks. Text alignment compares the surface's
		/// alignment code with 0 to 3, as in ExecuteAction, and actions not listed report false.
		/// </summary>
		public bool QueryActionChecked(DesignerAction action)
		{
			switch (action)
			{
				case DesignerAction.FormatTextAlignLeft:
					return designer.GetAlignment()==0;

				case DesignerAction.FormatTextAlignRight:
					return designer.GetAlignment()==1;

				case DesignerAction.FormatTextAlignCenter:
					return designer.GetAlignment()==2;

				case DesignerAction.FormatTextAlignJustify:
					return designer.GetAlignment()==3;

				case DesignerAction.FormatFontBold:
					return this.designer.IsBold();

				case DesignerAction.FormatFontItalic:
					return this.designer.IsItalic();

				case DesignerAction.FormatFontUnderline:
					return this.designer.IsUnderline();

				case DesignerAction.ViewGrid:
					return this.DrawGrid;

				case DesignerAction.FormatRTFBullets:
					return designer.HasRtfSelection;

				case DesignerAction.FormatLockControls :
					return this.LockControls;

				case DesignerAction.SnapToGrid:
					return this.SnapGrid;

				default :
					return false;
			}
		}
		#region Undo Item

		#region Undo Reporter Layout

		/// <summary>
		/// Store the information to undo and redo a report layout load.
		/// </summary>
		private class ReportLayoutUndo : UndoManager.UndoCommand
		{
			DataDynamics.ActiveReports.ActiveReport _Report;
			/// <summary>
			/// Holds the layout as it was when the item was created, rewound so that it can be
			/// loaded directly.
			/// </summary>
			System.IO.MemoryStream streamUndoReport=null;
			/// <summary>
			/// Snapshots the report's current layout into memory at construction, so the item is
			/// created before the change it undoes.
			/// </summary>
			public ReportLayoutUndo(DataDynamics.ActiveReports.ActiveReport report,UndoManager undoManager)
			{
				base.undoManager = undoManager;
				base.name=Localizer.GetValue("UNDOLOADREPORTLAYOUT", "Load report layout");
				_Report=report;
				streamUndoReport = new MemoryStream();
				report.SaveLayout(streamUndoReport);	
				streamUndoReport.Seek(0,System.IO.SeekOrigin.Begin);
			}

			/// <summary>
			/// Before restoring, it snapshots the current layout into a new item and adds that to
			/// the manager, so undoing a load queues an item that reloads the layout it replaced.
			/// Any failure is swallowed.
			/// </summary>
			public override void Do()
			{
				try 
				{
					// create redo Item
					ReportLayoutUndo undo=new ReportLayoutUndo(_Report,base.undoManager);
					_Report.LoadLayout(streamUndoReport);
					base.undoManager.AddUndoItem(undo);
				} 
				catch(Exception) 
				{
				}
			}
		}
		#endregion

		#region ComponentChangedUndoItem
		/// <summary>
		/// The item is saved if a component has been changed so that it can be undone or redone.
		/// </summary>
		private class PropertyChangeUndo : UndoManager.UndoCommand
		{
			object old,_new;
			System.ComponentModel.IComponent component;
			System.ComponentModel.MemberDescriptor memberDescriptor;
			public PropertyChangeUndo(System.ComponentModel.IComponent component, System.ComponentModel.MemberDescriptor member,object oldVal,object newVal)
			{
				this.component = component;
				this.memberDescriptor = member;
				this.old = oldVal;
				this._new = newVal;
			}
			
			/// <summary>
			/// Writes the old value back through the member's descriptor. Members that are not
			/// properties are skipped, and errors are swallowed.
			/// </summary>
			public override void Do()
			{
				try 
				{
					//Restore old value
					PropertyDescriptor pd = this.memberDescriptor as PropertyDescriptor;
					if(pd!=null)
						pd.SetValue(component,this.old);
				} 
				catch(Exception) 
				{
				}
			}
		}
		#endregion

		#endregion

		/// <summary>
		/// Sorts controls by top edge. The sign of the float difference becomes -1, 0 or 1 because
		/// casting it to int would turn a difference such as 0.3 into 0, which would count as
		/// equal.
		/// </summary>
		internal class LocationYComparer : IComparer
		{
			int IComparer.Compare(Object obj1, Object obj2)
			{
				ARControl r = (ARControl) obj1;
				ARControl r2 = (ARControl) obj2;

				float retval = r.Location.Y - r2.Location.Y;
				if (retval < 0)
					return -1;
				else if (retval > 0)
					return 1;
			
				return 0;
			}
		}

		/// <summary>
		/// Sorts controls by left edge, with the same sign mapping as LocationYComparer.
		/// </summary>
		internal class LocationXComparer : IComparer
		{
			int IComparer.Compare(Object obj1, Object obj2)
			{
				ARControl r = (ARControl) obj1;
				ARControl r2 = (ARControl) obj2;

				float retval = r.Location.X - r2.Location.X;
			
				if (retval < 0)
					return -1;
				else if (retval > 0)
					return 1;
			
				return 0;
			}
		}

		internal enum DesignStage
		{
			Primary = 0,
			Secondary = 1,
			Tertiary = 2,
			Quaternary = 3,
		}

		/// <summary>
		/// The setter stores the units as an int under "RulerUnits", updates the surface, and links
		/// the site's loadAssemblyFromName flag to metric units, as OnReportLayout does.
		/// </summary>
		[Category("Design")]
		public MeasurementUnits DesignUnits
		{
			get
			{
				return designer.Units;
			}
			set
			{
				RegistryStorage.RegistrySettings.SetInt("RulerUnits",(int)value);

				designer.Units = value;
				serviceContext.loadAssemblyFromName = (value == MeasurementUnits.Metric);
				designer.Refresh();
			}
		}


		/// <summary>
		/// The design window calls this function to detect the state of a report.
		/// </summary>
		[Browsable(false)]
		public bool IsDirty
		{
			get
			{
				return Report.IsDirty;
			}
			set
			{
				Report.IsDirty = value;
			}
		}


		/// <summary>
		/// Get the manager of UNDO/REDO item.
		/// </summary>
		[Browsable(false)]
		public UndoManager UndoManager
		{
			get
			{
				return _UndoManager;
			}
		}


		#region PageScriptChangedEvents

		/// <summary>
		/// A code sync request is passed to the host as operation 3 with empty names.
		/// </summary>
		private void OnSyncCode(object sender, System.EventArgs e)
		{
			if(UpdateReportCodeModel!=null)
				UpdateReportCodeModel(3,"","","");
		}

		#endregion

		/// <summary>
		/// Static, so SetLicense calls are serialized across all Designer instances.
		/// </summary>
		static object s_LockObj = new object();
		
		/// <summary>
		/// Does nothing when a license is already held or when the key fails
		/// ValidateAppSettingsKey.
		/// </summary>
		public void SetLicense(string val)
		{
			lock(s_LockObj)
			{
				if(license==null && ReportLicenseProvider.ValidateAppSettingsKey(val))
				{
                    license = new ReportLicenseProvider.ValidLicense(null, "LICENSE-KEY-PLACEHOLDER");
				}
			}
		}

		/// <summary>
		/// Asks LicenseManager for a license through the attribute's provider. When none is
		/// returned, or the returned key differs from the fixed key string, it validates the
		/// "DataDynamicsARLic" application setting and, if that passes, replaces the license.
		/// </summary>
		private void ValidateLicense()
		{
			LicenseManager.IsValid(typeof(Designer), this, out license);
			if(license == null || license != null && license.LicenseKey != "LICENSE-KEY-PLACEHOLDER")
			{
				string key = System.Configuration.ConfigurationSettings.AppSettings["DataDynamicsARLic"];
				if(key!=null && ReportLicenseProvider.ValidateAppSettingsKey(key))
				{
					license = new ReportLicenseProvider.ValidLicense(null, "LICENSE-KEY-PLACEHOLDER");
				}
			}
		}
		#region IARNETDesigner Members

		internal event CodeModelChangeHandler UpdateReportCodeModel;

		#region Component Changed

		/// <summary>
		/// Each change to a component becomes a PropertyChangeUndo named after the changed member.
		/// The host's ComponentChanged is raised only while the browser is not locked.
		/// </summary>
		private void OnDesignerComponentChanged(object sender, System.ComponentModel.Design.ComponentChangedEventArgs e)
		{
			if(e.Component is System.ComponentModel.IComponent)
			{
				PropertyChangeUndo ui=new PropertyChangeUndo(e.Component as System.ComponentModel.IComponent ,e.Member,e.OldValue,e.NewValue);
				ui.name=string.Format(Localizer.GetValue("UNDOPROPERTYCHANGED", "Property \"{0}\" changed"),e.Member.Name);
				this.UndoManager .AddUndoItem(ui);		
			}



			if(!m_bLocked && ComponentChanged!=null)
				ComponentChanged(e.Component,e.Member.Name);
		}
		#endregion

		internal event ComponentPropertyChangedHandler ComponentChanged;

		#endregion

		#region ToolBoxItem

		/// <summary>
		/// The pending tool may be an object, a type name or a type. ToolBoxItem reads it back from
		/// the surface.
		/// </summary>
		public void SetToolBoxItem (object item)
		{			
			designer.PendingTool = item;
		}

		void IARNETDesigner.SetToolBoxItem (String name) //COM interop
		{
			designer.PendingTool = name;
		}

		void IARNETDesigner.SetToolBoxItemType (object sysType) //COM interop
		{
			designer.PendingTool = sysType;
		}

		/// <summary>
		/// A toolbox double-click adds the named control directly.
		/// </summary>
		void IARNETDesigner.ToolBoxDblClick (String item)
		{
			designer.AddControlByName(item);
		}


		/// <summary>
		/// Backing field for the public ToolboxItemChanged event, raised by OnDesignerResetToolbox.
		/// </summary>
		private event EventHandler _ToolboxItemChanged;
		public event EventHandler ToolboxItemChanged
		{
			add
			{
				_ToolboxItemChanged+=value;
			}
			remove
			{
				_ToolboxItemChanged-=value;
			}
		}

		[Category("Design")]
		public object ToolBoxItem
		{
			get{return designer.PendingTool;}
			set{SetToolBoxItem(value);}
		}

		object[] IARNETDesigner.CodeModelEvent(object obj, int operation, string currentCode, string sectionName, string eventName, string methodName, int leadTabCount,string resourceHint)
		{
			return _CodeModel.GenerateEventCode(Report, obj, currentCode, sectionName, eventName, methodName, leadTabCount,resourceHint);
		}

		/// <summary>
		/// Returns the section names in section order.
		/// </summary>
		Object[] IARNETDesigner.GetSections()
		{
			Object[] list = new Object[Report.Sections.Count];
			for (int i = 0; i < list.Length; i++)
			{
				list[i] = Report.Sections[i].Name;
			}
			return list;
		}


		/// <summary>
		/// Counts the controls first so that the array is filled exactly: the report, then every
		/// section, then each section's controls in order. For example, three sections holding 2, 5
		/// and 0 controls give 1 + 3 + 7 = 11 entries. It reads _Report directly, which the
		/// constructor creates.
		/// </summary>
		Object[] IARNETDesigner.GetAllObjects()
		{
			int nCtrls = 0;
			for (int i = 0; i < _Report.Sections.Count; i++)
			{
				nCtrls += _Report.Sections[i].Controls.Count;
			}

			Object[] list = new Object[1 + _Report.Sections.Count + nCtrls];

			int j = 0;
			list[j++] = this._Report;
			for (int i = 0; i < _Report.Sections.Count; i++)
			{
				list[j++] = _Report.Sections[i];
			}

			for (int i = 0; i < _Report.Sections.Count; i++)
			{
				DataDynamics.ActiveReports.Section section = _Report.Sections[i];
				for (int k = 0; k < section.Controls.Count; k++)
				{
					list[j++] = section.Controls[k];
				}
			}
			return list;
		}


		void IARNETDesigner.VsSelectObject(object obj)
		{
			Selection.Select(obj);
		}

		/// <summary>
		/// Returns "" when the data is not a recognized toolbox item. Otherwise it returns the
		/// component type and sets uniqueName to "AssemblyFullName;TypeName".
		/// </summary>
		object IARNETDesigner.GetDotNetToolBoxInfo(Object dataObjectInterface, out String uniqueName)
		{
			DataObject dataObject = new DataObject(dataObjectInterface);

			uniqueName = null;
			object[] info = Designer.GetToolboxItemInfo(dataObject);
			if (info == null)
				return "";

			AssemblyName	assemblyName = info[0] as AssemblyName;
			string		componentType = info[1] as string;

			Assembly assembly = Assembly.Load (assemblyName);
			
			uniqueName = String.Format ("{0};{1}", assemblyName.FullName, componentType); 
			
			return assembly.GetType (componentType);
		}
		
		/// <summary>
		/// Reads toolbox data in one of two forms and returns the assembly name and type name, or
		/// null. Both forms accept only types that derive from Control, UserControl or ARControl.
		/// </summary>
		internal static object[] GetToolboxItemInfo(IDataObject dataObject)
		{
			Type component = null;
			bool isDotNet = false;
			// .NET Toolbox addition
			Stream toolBoxStream = dataObject.GetData(".NET Toolbox Item") as Stream;
			if (toolBoxStream == null)
			{
				dataObject.GetFormats(); 

				// Without the stream format, the data must hold a ToolboxItem object, whose
				// assembly is loaded to check the type.
				object data = dataObject.GetData ("System.Drawing.Design.ToolboxItem");
				if (data != null)
				{
					ToolboxItem item = (ToolboxItem)data;
					Assembly assembly = Assembly.Load (item.AssemblyName);
					if (assembly != null)
					{
						component = assembly.GetType (item.TypeName);
						if (component != null)
						{
							if (component.IsSubclassOf(typeof(System.Windows.Forms.Control)) || component.IsSubclassOf(typeof(System.Windows.Forms.UserControl)) || component.IsSubclassOf(typeof(ARControl)))
							{
								return new object[] {item.AssemblyName, item.TypeName};
							}
						}
					}
				}
				return null;
			}

			BinaryReader reader = new BinaryReader (toolBoxStream);
			// The stream must start with an Int16 version of 2. A name and a count of (assembly
			// name, Int16 kind) pairs follow, and deserialization is tried only when one pair
			// names System.Windows.Forms with kind 0.
			int version = reader.ReadInt16 ();
			if (version != 2)
				return null;

			string name = reader.ReadString();
			short count = reader.ReadInt16();
			bool referencesWinForms = false;

			for (short i = 0; i < count; i++)
			{
				string assemblyName = reader.ReadString();
				short assemblyNameType = reader.ReadInt16();
				if (assemblyNameType == 0 && assemblyName == "System.Windows.Forms")
					referencesWinForms = true;
			}

			object o1 = null;
			if (referencesWinForms)
			{
				try
				{
					BinaryFormatter  formatter = new BinaryFormatter();
					formatter.Binder = new ToolboxItemBinder();
				
					// The first deserialized object is read and discarded. The second is taken as
					// the ToolboxItem.
					formatter.Deserialize (toolBoxStream);
				
					o1 = formatter.Deserialize (toolBoxStream);
					Assembly assembly = Assembly.Load(((ToolboxItem)o1).AssemblyName);
					if (assembly != null)
					{
						component = assembly.GetType( ((ToolboxItem)o1).TypeName);
						if (component != null)
						{
							if (component.IsSubclassOf(typeof(System.Windows.Forms.Control)) || component.IsSubclassOf(typeof(System.Windows.Forms.UserControl)) || component.IsSubclassOf(typeof(ARControl)))
							{
								isDotNet = true;
							}
						}
					}
				}
				catch (Exception e)
				{
					// Any failure is written to the console and leaves isDotNet false, so the
					// method returns null.
					System.Console.WriteLine (e.ToString());
				}
			}

			if (isDotNet)
			{
				return new object[] { ((ToolboxItem)o1).AssemblyName, ((ToolboxItem)o1).TypeName};
			}
			return null;
		}


		/// <summary>
		/// Resolves the component Type from GetToolboxItemInfo, or returns null when the data is
		/// not a supported item.
		/// </summary>
		internal static System.Type GetToolboxItemType(IDataObject dataObject)
		{
			object[] info = Designer.GetToolboxItemInfo(dataObject);
			if (info == null)
				return null;

			Assembly assembly = Assembly.Load ((AssemblyName)info[0]);
			if (assembly != null)
			{
				return assembly.GetType((string)info[1]);
			}
			return null;
		}

		/// <summary>
		/// Returns false when the object cannot be wrapped as a DataObject, or when it is not a
		/// supported toolbox item.
		/// </summary>
		bool IARNETDesigner.CanDropObject(object obj)
		{
			DataObject dataObject;
			try
			{
				dataObject = new DataObject(obj);
			}
			catch (Exception)
			{
				return false;
			}

			System.Type componentType = GetToolboxItemType(dataObject);
			return componentType != null;
		}

		/// <summary>
		/// Returns null until a selection has been recorded. Control selections are mapped through
		/// IControlHolder.ControlRef to the controls. A section selection returns that section, and
		/// any other mode returns the report.
		/// </summary>
		Object[] IARNETDesigner.GetSelection()
		{
			if (m_SelectionChangedArgs == null) return null;

			Object[] selections = null;

			if (m_SelectionChangedArgs.Mode == ReportDesignSurface.SelectionMode.Controls)
			{
				int j,scount = m_SelectionChangedArgs.Selection.Count;
				selections = new Object[scount];
	
				for (j=0;j<scount ; j++)
				{
					IDesignObject d = (IDesignObject) m_SelectionChangedArgs.Selection[j];
                    ReportDesignSite.IControlHolder holder = (ReportDesignSite.IControlHolder)d;
					selections[j] = holder.ControlRef;
				}
				return selections;
			}
			if (m_SelectionChangedArgs.Mode == ReportDesignSurface.SelectionMode.Section)
			{
				Object[] list = new Object[1];
				list[0] = Report.Sections[m_SelectionChangedArgs.Index];
				return list;
			}
			selections = new Object[1];
			selections[0] = Report; 
			return selections;
		}
		#endregion
	}
}
