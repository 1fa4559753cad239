/*
 * Undo actions for the report designer. Each Do performs one edit on the report and, inside an
 * UndoManager transaction, registers the opposite action, so sections, calculated fields,
 * parameters and pasted controls alternate between Add/Paste and Delete/Remove forms on each undo
 * and redo. The Add and LoadLayout constructors snapshot the current item or the whole report to
 * XML or a stream. That is why every Delete builds its inverse before removing anything. Paired
 * actions share one definition object and update its index fields in place. Removals are bracketed
 * by IComponentChangeService notifications, components are created and destroyed through the
 * IDesignerHost, and the designer is told about the layout change afterwards.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace DataDynamics.ActiveReports.Design
{
	#region class SectionInfo

	/// <summary>
	/// Removes a section together with the section named SectionInfo.BackupName, and registers an
	/// AddSectionsAction that can rebuild both from XML.
	/// </summary>
	internal class DeleteSectionsAction : UndoManager.UndoAction
	{
		public DeleteSectionsAction( System.ComponentModel.Design.IDesignerHost host , UndoManager undoManager , ActiveReport3 report , SectionDefinition sectionInfo )
		{
			_host = host;
			_undoManager = undoManager;
			_report = report;
			SectionInfo = sectionInfo;
		}

		private ActiveReport3 _report = null;
		private UndoManager _undoManager = null;
		private System.ComponentModel.Design.IDesignerHost _host = null;
		/// <summary>
		/// Shared with the AddSectionsAction inverse, which fills its Layout and BackupLayout and
		/// reads Number and BackupNumber, so changes made here are seen by the inverse.
		/// </summary>
		internal SectionDefinition SectionInfo = null;

		public override void Do()
		{
			try
			{
				_undoManager.BeginTransaction( Resources.DesignerSettings.GetString( "UNDODELETESELECTION" , "Delete Section" ) , true );
				// Both sections are found by name rather than by stored position, because the
				// report may have been rearranged since this action was recorded.
				Section section = _report.Sections[SectionInfo.Name];
				Section backupSection = _report.Sections[SectionInfo.BackupName];
				// Positions are refreshed from the live collection so the inverse reinserts at the
				// current places; if a section is not found, IndexOf returns -1 and the previously
				// stored number is kept.
				int i = _report.Sections.IndexOf(section);
				if (i!=-1)
				{
					SectionInfo.Number = i;
				}
				i = _report.Sections.IndexOf(backupSection);
				if (i!=-1)
				{
					SectionInfo.BackupNumber = i;
				}
				// Must be built before removal, because the AddSectionsAction constructor
				// serializes Sections[Number] and Sections[BackupNumber] into XML; after removal
				// those indexes would point at other sections or lie out of range.
				AddSectionsAction inverse = new AddSectionsAction(_host,_undoManager,_report,SectionInfo);
				try 
				{
					System.ComponentModel.PropertyDescriptor pp = System.ComponentModel.TypeDescriptor.GetProperties( _report )[ "Sections" ];
					System.ComponentModel.Design.IComponentChangeService cs = _host.GetService( typeof( System.ComponentModel.Design.IComponentChangeService ) ) as System.ComponentModel.Design.IComponentChangeService ;

					// The changing/changed pair around the removals lets listeners of the change
					// service see the Sections property being modified as one edit.
					cs.OnComponentChanging( _report , pp );
					// Each section's controls are disposed before the section leaves the
					// collection; the sections themselves are destroyed through the host only
					// after the change notification completes.
					section.Controls.Dispose() ;
					_report.Sections.Remove(section);	
					backupSection.Controls.Dispose() ;
					_report.Sections.Remove(backupSection);
					cs.OnComponentChanged( _report , pp , null , null );

					_host.DestroyComponent(backupSection);
					_host.DestroyComponent(section);
				} 
				catch (Exception) {}

				// Because the inner block swallows its exceptions, this refresh and the inverse
				// registration still run when part of the removal fails.
				if (_host!=null)
				{
					System.ComponentModel.Design.ISelectionService selectionService =_host.GetService(typeof(System.ComponentModel.Design.ISelectionService)) as System.ComponentModel.Design.ISelectionService ;
					if (selectionService!=null) 
					{
						// Selecting the report itself replaces any selection that could still
						// contain the removed sections.
						selectionService.SetSelectedComponents( new object[] { _report} , System.ComponentModel.Design.SelectionTypes.Replace);
					}

					IReportDesigner designer = _host.GetService(typeof(IReportDesigner)) as IReportDesigner  ;
					if (designer!=null)
					{
						designer.OnLayoutChanged( LayoutChangeType.SectionDelete ) ;
					}
				}
				// Adding the inverse inside the open transaction ties it to this operation's
				// description text.
				_undoManager.AddAction(inverse) ;
				_undoManager.EndTransaction() ;
			} 
			catch ( Exception ) 
			{
			}
		}
	}

	/// <summary>
	/// Recreates a section and its backup section from XML captured at construction, and registers
	/// a DeleteSectionsAction as the inverse.
	/// </summary>
	internal class AddSectionsAction : UndoManager.UndoAction
	{
		public AddSectionsAction( System.ComponentModel.Design.IDesignerHost host , UndoManager undoManager , ActiveReport3 report , SectionDefinition sectionInfo )
		{
			_host = host;
			_undoManager = undoManager;
			_report = report;
			SectionInfo = sectionInfo;

			// Each snapshot is a new document whose root element receives the section's own
			// WriteXml output; ReadXml later reads from that same root.
			SectionInfo.Layout = new XmlDocument();
			SectionInfo.Layout.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\" ?><ActiveReportsSectionLayout></ActiveReportsSectionLayout>");
			// Reads by index, so SectionInfo.Number and BackupNumber must point at the live
			// sections at construction time, which DeleteSectionsAction.Do ensures.
			IPersistSection ips = report.Sections[SectionInfo.Number];
			ips.WriteXml(SectionInfo.Layout.DocumentElement);
			SectionInfo.BackupLayout = new XmlDocument();
			SectionInfo.BackupLayout.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\" ?><ActiveReportsSectionLayout></ActiveReportsSectionLayout>");
			ips = report.Sections[SectionInfo.BackupNumber];
			ips.WriteXml(SectionInfo.BackupLayout.DocumentElement);
		}

		private ActiveReport3 _report = null;
		private UndoManager _undoManager = null;
		private System.ComponentModel.Design.IDesignerHost _host = null;
		internal SectionDefinition SectionInfo = null;

		public override void Do()
		{
			
			try
			{
				_undoManager.BeginTransaction( Resources.DesignerSettings.GetString( "UNDOADDSELECTION" , "Add Section" ) , true );
				DeleteSectionsAction inverse = new DeleteSectionsAction(_host,_undoManager,_report,SectionInfo);
				try 
				{
					// The component type and name come from SectionInfo, so the recreated section
					// gets the name that a later DeleteSectionsAction will look up.
					Section section = _host.CreateComponent(SectionInfo.ContentType,SectionInfo.Name) as Section;
					IPersistSection ips = section;
					// Inserting before ReadXml places the section in the collection before its
					// layout is restored. For example, in a six-section report with Number 1 and
					// BackupNumber 4, removal leaves four sections; inserting at 1 and then at 4
					// puts both back at their original positions.
					_report.Sections.Insert(SectionInfo.Number,section);
					ips.ReadXml(SectionInfo.Layout.DocumentElement);

					section = _host.CreateComponent(SectionInfo.BackupContentType,SectionInfo.BackupName) as Section;
					ips = section;
					_report.Sections.Insert(SectionInfo.BackupNumber,section);
					ips.ReadXml(SectionInfo.BackupLayout.DocumentElement);
				} 
				catch (Exception) {}

				if (_host!=null)
				{
					System.ComponentModel.Design.ISelectionService selectionService =_host.GetService(typeof(System.ComponentModel.Design.ISelectionService)) as System.ComponentModel.Design.ISelectionService   ;
					if (selectionService!=null) 
					{
						selectionService.SetSelectedComponents( new object[] { _report} , System.ComponentModel.Design.SelectionTypes.Replace);
					}

					IReportDesigner designer = _host.GetService(typeof(IReportDesigner)) as IReportDesigner  ;
					if (designer!=null)
					{
						designer.OnLayoutChanged( LayoutChangeType.SectionAdd ) ;
					}
				}
				// The DeleteSectionsAction inverse shares SectionInfo and will refresh its numbers
				// again when it runs.
				_undoManager.AddAction(inverse) ;
				_undoManager.EndTransaction() ;
			} 
			catch ( Exception ) 
			{
			}
		}
	}


	#endregion


	#region class Calculated Field Info

	/// <summary>
	/// Removes one calculated field, located by FieldInfo.Index, and registers an AddFieldAction
	/// holding its XML snapshot.
	/// </summary>
	internal class DeleteFieldAction : UndoManager.UndoAction
	{
		public DeleteFieldAction( System.ComponentModel.Design.IDesignerHost host , UndoManager undoManager , ActiveReport3 report , SourceDefinition fieldInfo )
		{
			_host = host;
			_undoManager = undoManager;
			_report = report;
			FieldInfo = fieldInfo;
		}

		private ActiveReport3 _report = null;
		private UndoManager _undoManager = null;
		private System.ComponentModel.Design.IDesignerHost _host = null;
		internal SourceDefinition FieldInfo = null;

		public override void Do()
		{
			try
			{
				_undoManager.BeginTransaction( Resources.DesignerSettings.GetString( "UNDODELETEFIELD" , "Delete Field" ) , true );
				// The field is fetched by its stored index; IndexOf then rewrites FieldInfo.Index
				// from the field actually found, leaving it unchanged on -1.
				Field field = _report.CalculatedFields[FieldInfo.Index];
				int i = _report.CalculatedFields.IndexOf(field);
				if (i!=-1) FieldInfo.Index = i;
				// Built before removal because the AddFieldAction constructor serializes
				// CalculatedFields[FieldInfo.Index].
				AddFieldAction inverse = new AddFieldAction(_host,_undoManager,_report,FieldInfo);
				try 
				{
					System.ComponentModel.PropertyDescriptor pp = System.ComponentModel.TypeDescriptor.GetProperties( _report )[ ("CalculatedFields") ];
					System.ComponentModel.Design.IComponentChangeService cs = _host.GetService( typeof( System.ComponentModel.Design.IComponentChangeService ) ) as System.ComponentModel.Design.IComponentChangeService ;
					// Notifies the change service that the CalculatedFields property is changing,
					// then destroys the field through the host only after the changed
					// notification.
					cs.OnComponentChanging( _report , pp );
					_report.CalculatedFields.Remove(field);
					cs.OnComponentChanged( _report , pp , null , null );
					_host.DestroyComponent(field);
				} 
				catch (Exception) {}
				if (_host!=null)
				{
					System.ComponentModel.Design.ISelectionService selectionService = _host.GetService(typeof(System.ComponentModel.Design.ISelectionService)) as System.ComponentModel.Design.ISelectionService ;
					if (selectionService!=null) 
					{
						selectionService.SetSelectedComponents(new object[] {_report},System.ComponentModel.Design.SelectionTypes.Replace);
					}
					IReportDesigner designer = _host.GetService(typeof(IReportDesigner)) as IReportDesigner ;
					if (designer!=null)
					{
						// Field removal reports the SectionDelete layout change to the designer,
						// the same kind the section actions use.
						designer.OnLayoutChanged( LayoutChangeType.SectionDelete ) ;
					}
				}
				_undoManager.AddAction(inverse) ;
				_undoManager.EndTransaction() ;
			} 
			catch (Exception ) 
			{
			}
		}
	}

	/// <summary>
	/// Recreates a calculated field from the XML written in its constructor and inserts it at
	/// FieldInfo.Index, then registers a DeleteFieldAction.
	/// </summary>
	internal class AddFieldAction : UndoManager.UndoAction
	{
		public AddFieldAction( System.ComponentModel.Design.IDesignerHost host , UndoManager undoManager , ActiveReport3 report , SourceDefinition fieldInfo )
		{
			_host = host;
			_undoManager = undoManager;
			_report = report;
			FieldInfo = fieldInfo;

			// The snapshot root is a fresh element filled by the field's IPersistControl.WriteXml;
			// Do reads the field back from this root.
			FieldInfo.Layout = new XmlDocument();
			FieldInfo.Layout.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\" ?><ActiveReportsFieldLayout></ActiveReportsFieldLayout>");
			IPersistControl ips = report.CalculatedFields[FieldInfo.Index];
			ips.WriteXml(FieldInfo.Layout.DocumentElement);
		}

		private ActiveReport3 _report = null;
		private UndoManager _undoManager = null;
		private System.ComponentModel.Design.IDesignerHost _host = null;
		internal SourceDefinition FieldInfo = null;

		public override void Do()
		{
			try
			{
				_undoManager.BeginTransaction( Resources.DesignerSettings.GetString( "UNDOADDFIELD" , "Undo Add Field" ) , true ) ;
				DeleteFieldAction inverse = new DeleteFieldAction(_host,_undoManager,_report,FieldInfo);
				try 
				{
					// FieldInfo.Label is used as the component name passed to CreateComponent.
					Field field = _host.CreateComponent( FieldInfo.ContentType , FieldInfo.Label ) as Field ;
					IPersistControl ips = field ;
					// The field is inserted at its recorded index before its properties are
					// restored from XML, so the DeleteFieldAction inverse finds it at that index.
					_report.CalculatedFields.Insert(FieldInfo.Index,field);
					ips.ReadXml(FieldInfo.Layout.DocumentElement);
				} 
				catch (Exception) {}
				if (_host!=null)
				{
					System.ComponentModel.Design.ISelectionService selectionService = _host.GetService(typeof(System.ComponentModel.Design.ISelectionService)) as System.ComponentModel.Design.ISelectionService ;
					if (selectionService!=null) 
					{
						selectionService.SetSelectedComponents(new object[] {_report},System.ComponentModel.Design.SelectionTypes.Replace);
					}
					IReportDesigner designer = _host.GetService(typeof(IReportDesigner)) as IReportDesigner ;
					if (designer!=null)
					{
						designer.OnLayoutChanged( LayoutChangeType.SectionAdd ) ;
					}
				}
				_undoManager.AddAction(inverse) ;
				_undoManager.EndTransaction() ;
			} 
			catch ( Exception ) 
			{
			}
		}
	}

	#endregion

	#region class Parameter Info

	/// <summary>
	/// Removes one report parameter found at ParameterInfo.Ordinal and registers an
	/// AddParameterAction that holds the parameter's XML.
	/// </summary>
	internal class DeleteParameterAction : UndoManager.UndoAction
	{
		public DeleteParameterAction( System.ComponentModel.Design.IDesignerHost host , UndoManager undoManager , ActiveReport3 report , SourceDescriptor parameterInfo )
		{
			_host = host;
			_undoManager = undoManager;
			_report = report;
			ParameterInfo = parameterInfo;
		}

		private ActiveReport3 _report = null;
		private UndoManager _undoManager = null;
		private System.ComponentModel.Design.IDesignerHost _host = null;
		internal SourceDescriptor ParameterInfo = null;

		public override void Do()
		{
			try
			{
				_undoManager.BeginTransaction( Resources.DesignerSettings.GetString( "UNDODELETEPARAMWTER" , "Delete Parameter" ) , true );
				// As with fields, the ordinal is rewritten from IndexOf of the parameter found,
				// and kept when IndexOf returns -1.
				Parameter parameter = _report.Parameters[ParameterInfo.Ordinal];
				int i = _report.Parameters.IndexOf(parameter);
				if (i!=-1) ParameterInfo.Ordinal = i;
				// Created before Remove because its constructor serializes
				// Parameters[ParameterInfo.Ordinal].
				AddParameterAction inverse = new AddParameterAction(_host,_undoManager,_report,ParameterInfo);
				try 
				{
					System.ComponentModel.PropertyDescriptor pp = System.ComponentModel.TypeDescriptor.GetProperties( _report )[ ("Parameters") ];
					System.ComponentModel.Design.IComponentChangeService cs = _host.GetService( typeof( System.ComponentModel.Design.IComponentChangeService ) ) as System.ComponentModel.Design.IComponentChangeService ;
					cs.OnComponentChanging( _report , pp );
					_report.Parameters.Remove(parameter);
					cs.OnComponentChanged( _report , pp , null , null );
					// The host destroys the parameter component only after the collection change
					// has been announced.
					_host.DestroyComponent(parameter);
				} 
				catch (Exception) {}
				if (_host!=null)
				{
					System.ComponentModel.Design.ISelectionService selectionService = _host.GetService(typeof(System.ComponentModel.Design.ISelectionService)) as System.ComponentModel.Design.ISelectionService ;
					if (selectionService!=null) 
					{
						selectionService.SetSelectedComponents(new object[] {_report},System.ComponentModel.Design.SelectionTypes.Replace);
					}
					IReportDesigner designer = _host.GetService(typeof(IReportDesigner)) as IReportDesigner ;
					if (designer!=null)
					{
						designer.OnLayoutChanged( LayoutChangeType.SectionDelete ) ;
					}
				}
				_undoManager.AddAction(inverse) ;
				_undoManager.EndTransaction() ;
			} 
			catch (Exception ) 
			{
			}
		}
	}

	/// <summary>
	/// Recreates a parameter of type ParameterInfo.Kind, named by ParameterInfo.Caption, at
	/// ParameterInfo.Ordinal from the XML snapshot taken in the constructor.
	/// </summary>
	internal class AddParameterAction : UndoManager.UndoAction
	{
		public AddParameterAction( System.ComponentModel.Design.IDesignerHost host , UndoManager undoManager , ActiveReport3 report , SourceDescriptor paramterInfo )
		{
			_host = host;
			_undoManager = undoManager;
			_report = report;
			ParameterInfo = paramterInfo;

			// The snapshot is stored in ParameterInfo.Document, which the shared descriptor
			// carries to later actions.
			ParameterInfo.Document = new XmlDocument();
			ParameterInfo.Document.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\" ?><ActiveReportsParameterLayout></ActiveReportsParameterLayout>");
			IPersistControl ips = report.Parameters[ParameterInfo.Ordinal];
			ips.WriteXml(ParameterInfo.Document.DocumentElement);
		}

		private ActiveReport3 _report = null;
		private UndoManager _undoManager = null;
		private System.ComponentModel.Design.IDesignerHost _host = null;
		internal SourceDescriptor ParameterInfo = null;

		public override void Do()
		{
			try
			{
				_undoManager.BeginTransaction( Resources.DesignerSettings.GetString( "UNDOADDPARAMETER" , "Add Parameter" ) , true ) ;
				DeleteParameterAction inverse = new DeleteParameterAction(_host,_undoManager,_report,ParameterInfo);
				try 
				{
					Parameter parameter = _host.CreateComponent( ParameterInfo.Kind , ParameterInfo.Caption ) as Parameter ;
					IPersistControl ips = parameter ;
					// Insert comes before ReadXml, matching the order used for sections and
					// fields.
					_report.Parameters.Insert(ParameterInfo.Ordinal,parameter);
					ips.ReadXml(ParameterInfo.Document.DocumentElement);

				} 
				catch (Exception) {}
				if (_host!=null)
				{
					System.ComponentModel.Design.ISelectionService selectionService = _host.GetService(typeof(System.ComponentModel.Design.ISelectionService)) as System.ComponentModel.Design.ISelectionService ;
					if (selectionService!=null) 
					{
						selectionService.SetSelectedComponents(new object[] {_report},System.ComponentModel.Design.SelectionTypes.Replace);
					}
					IReportDesigner designer = _host.GetService(typeof(IReportDesigner)) as IReportDesigner ;
					if (designer!=null)
					{
						designer.OnLayoutChanged( LayoutChangeType.SectionAdd ) ;
					}
				}
				_undoManager.AddAction(inverse) ;
				_undoManager.EndTransaction() ;
			} 
			catch ( Exception ) 
			{
			}
		}
	}


	#endregion
	
	#region Report Item Info 

	/// <summary>
	/// Adds fresh copies of the stored controls to the section and registers a RemoveControlsAction
	/// for exactly those copies.
	/// </summary>
	internal class PasteControlsAction : UndoManager.UndoAction
	{
		public PasteControlsAction( System.ComponentModel.Design.IDesignerHost designerHost , UndoManager undoManager , Section section , ARControl[] controls ) 
		{
			_host = designerHost ;
			_undoManager = undoManager ;
			_section = section ;
			// Array.Clone makes a shallow copy, so later changes to the caller's array do not
			// alter the list kept here, while the control objects themselves are shared.
			_controls = controls.Clone() as ARControl[] ;
			// The description names the removal that this action reverses when
			// RemoveControlsAction.Do creates it.
			Description = Resources.DesignerSettings.GetString( "UNDOREMOVECONTROL" , "Remove control(s)" ) ;
		}
		
		private Section _section = null;
		private ARControl[] _controls = null;
		private System.ComponentModel.Design.IDesignerHost _host = null ;
		private UndoManager _undoManager = null ;

		public override void Do( )
		{
			_undoManager.BeginTransaction( Resources.DesignerSettings.GetString( "UNDOPASTECONTROL" , "Paste control(s)" ) , true ) ;

			// Copies are made by serializing the controls to a stream and deserializing them, so
			// the pasted controls are new components rather than the stored instances.
			ControlSerializer copyCloneSerializer = new ControlSerializer ( _host );
			// Serialize & deserialze the controls
		
			System.IO.Stream clonedStream = copyCloneSerializer.CloneControlStream( _controls );

			ARControl[] clonedControls = copyCloneSerializer.DeserializeControls( clonedStream , true );

			// note: in case of redo, _section could be already disposed 
			// so we need to locate the corresponding 
			ActiveReport3 rd = _host.RootComponent as ActiveReport3 ;
			if (rd != null) 
			{
				foreach ( Section sec in rd.Sections ) 
				{
					if ( sec.Name == _section.Name ) 
					{
						_section = sec ;
						break ;
					}
				}
			}

			// The property descriptor is taken from the Section type, while RemoveControlsAction
			// takes it from the section instance.
			System.ComponentModel.PropertyDescriptor propDesc = System.ComponentModel.TypeDescriptor.GetProperties( typeof( Section ) )[ ("Controls") ];
			System.ComponentModel.Design.IComponentChangeService cs = _host.GetService( typeof( System.ComponentModel.Design.IComponentChangeService ) ) as System.ComponentModel.Design.IComponentChangeService ;
			// Notifications are sent only when both the service and the descriptor are available;
			// the controls are added either way.
			if( cs != null && propDesc != null ) 
			{
				cs.OnComponentChanging( _section , propDesc );
			}
			_section.Controls.AddRange( clonedControls ) ;
			if( cs != null && propDesc != null ) 
			{
				cs.OnComponentChanged( _section , propDesc , null , null );
			}
			System.ComponentModel.Design.ISelectionService selSrvc = _host.GetService( typeof(System.ComponentModel.Design.ISelectionService ) ) as System.ComponentModel.Design.ISelectionService   ;
			if ( selSrvc != null ) 
			{
				// The new copies become the selection, replacing whatever was selected before.
				selSrvc.SetSelectedComponents( clonedControls , System.ComponentModel.Design.SelectionTypes.Replace );
			}
			IReportDesigner ds = _host.GetService( typeof( IReportDesigner ) ) as IReportDesigner ;
			if ( ds != null ) 
			{
				ds.OnLayoutChanged( LayoutChangeType.ControlAdd ) ;
			}

			// Now push this operation into the undo manager
			RemoveControlsAction pasteUnit = new RemoveControlsAction( _host , _undoManager , _section , clonedControls );
			// The inverse holds the cloned controls and the relocated section, so undo removes
			// what was just pasted.
			_undoManager.AddAction( pasteUnit );
			_undoManager.EndTransaction() ;
		}

	}

	/// <summary>
	/// Removes the given controls from one section, destroys them through the host, and registers a
	/// PasteControlsAction for the same control list.
	/// </summary>
	internal class RemoveControlsAction : UndoManager.UndoAction
	{
		public RemoveControlsAction( System.ComponentModel.Design.IDesignerHost host , UndoManager undoManager , Section section , ARControl[] controls ) 
		{
			_host = host ;
			_undoManager = undoManager ;
			_section = section ;
			// Shallow copy of the array, as in PasteControlsAction.
			_controls = controls.Clone() as ARControl[] ;
			// The description names the paste that this action reverses when
			// PasteControlsAction.Do creates it.
			Description = Resources.DesignerSettings.GetString( "UNDOPASTECONTROL" , "Paste control(s)" ) ;
		}
		private Section _section = null ;
		private ARControl[] _controls = null ;
		private System.ComponentModel.Design.IDesignerHost _host = null ;
		private UndoManager _undoManager = null ;

		public override void Do( )
		{
			_undoManager.BeginTransaction( Resources.DesignerSettings.GetString( "UNDOREMOVECONTROL" , "Remove control(s)" ) , true ) ;
			// Do the undo now
			int nControls = _controls.Length ;
			// Each control gets its own changing/changed pair and its own DestroyComponent call.
			for ( int i = 0 ; i < nControls ; i++ )
			{
				ARControl copyControl = _controls[i];
				// Null entries in the array are skipped.
				if ( copyControl != null ) 
				{
					System.ComponentModel.PropertyDescriptor propDesc = System.ComponentModel.TypeDescriptor.GetProperties( _section )[ "Controls" ];
					System.ComponentModel.Design.IComponentChangeService cs = _host.GetService( typeof( System.ComponentModel.Design.IComponentChangeService ) ) as System.ComponentModel.Design.IComponentChangeService ;
					if (cs!=null && propDesc!=null) 
					{
						cs.OnComponentChanging( _section , propDesc );
					}
					_section.Controls.Remove ( copyControl );
					if (cs!=null && propDesc!=null) 
					{
						cs.OnComponentChanged( _section , propDesc , null , null );
					}
					// Destruction follows the changed notification, so listeners see the removal
					// before the component is torn down.
					_host.DestroyComponent( copyControl ) ;
				}
			}

			IReportDesigner ds = _host.GetService( typeof( IReportDesigner ) ) as IReportDesigner ;
			if ( ds != null ) 
			{
				ds.OnLayoutChanged( LayoutChangeType.ControlDelete ) ;
			}
			// The PasteControlsAction inverse receives the same references just removed; its Do
			// serializes them again to build new copies.
			PasteControlsAction pasteUnit = new PasteControlsAction( _host , _undoManager , _section , _controls );
			_undoManager.AddAction( pasteUnit );
			_undoManager.EndTransaction() ;
		}

	}

	#endregion

	#region Report LoadLayout

	/// <summary>
	/// Replaces the entire report layout with one saved earlier, and registers a LoadLayoutAction
	/// snapshotting the layout that was current just before the load.
	/// </summary>
	internal class LoadLayoutAction : UndoManager.UndoAction
	{
		public LoadLayoutAction( System.ComponentModel.Design.IDesignerHost host , ActiveReport3 report , UndoManager undoManager )
		{
			_host = host;
			_undoManager = undoManager;
			Description = Resources.DesignerSettings.GetString( "UNDOLOADREPORTLAYOUT" , "Load report layout" ) ;

			_report = report;
			// The current layout is saved into memory and the stream is rewound to its start so
			// that LoadLayout in Do reads it from the beginning.
			_layoutStream = new System.IO.MemoryStream();
			report.SaveLayout(_layoutStream);
			_layoutStream.Seek(0,System.IO.SeekOrigin.Begin);
		}

		private ActiveReport3 _report = null;
		private UndoManager _undoManager = null;
		private System.ComponentModel.Design.IDesignerHost _host = null;
		System.IO.MemoryStream _layoutStream = null ;

		public override void Do()
		{
			try
			{
				Manager.BeginTransaction( "Load Layout" , true ) ;
				// Constructed before anything is cleared, so its constructor saves the layout that
				// is about to be replaced.
				LoadLayoutAction inverse = new LoadLayoutAction(_host,_report,Manager);
				// Script, data source, parameters, calculated fields and style sheet are cleared
				// so that only what the saved layout contains remains after the load.
				_report.Script = null;
				_report.DataSource = null;
				_report.Parameters.Clear();
				_report.CalculatedFields.Clear();
				_report.StyleSheet.Clear();
				// SuppressRenameSync stays set only for the duration of LoadLayout, and the catch
				// block resets it as well, so a failed load does not leave it switched on.
				ReportComponentTray.SuppressRenameSync=true;
				_report.LoadLayout(_layoutStream);
				ReportComponentTray.SuppressRenameSync=false;

				IReportDesigner designer = _host.GetService( typeof( IReportDesigner ) ) as IReportDesigner ;
				if (designer!=null)
				{
					designer.OnLayoutChanged( LayoutChangeType.ReportLoad ) ;
				}
				Manager.AddAction(inverse) ;
				Manager.EndTransaction() ;
			} 
			catch ( Exception ) 
			{
				ReportComponentTray.SuppressRenameSync=false;
			}
		}
	}

	#endregion


	#region Property Changed With Supporting MemberDescriptor

	/// <summary>
	/// Applies a recorded property change by writing the old value back to the component through
	/// its property descriptor.
	/// </summary>
	internal class PropertyChangeAction : UndoManager.UndoAction
	{
		public PropertyChangeAction( UndoManager undoManager , System.ComponentModel.IComponent component , System.ComponentModel.MemberDescriptor member , object oldVal , object newVal )
		{
			_undoManager = undoManager;
			Component = component;
			_member = member;
			_oldValue = oldVal;
			_newValue = newVal;
		}

		/// <summary>
		/// Both values are stored, but Do writes only _oldValue and registers no inverse action.
		/// </summary>
		private object _oldValue = null, _newValue = null ;
		internal System.ComponentModel.IComponent Component = null ;
		private System.ComponentModel.MemberDescriptor _member = null ;
		private UndoManager _undoManager = null ;

		public override void Do()
		{
			try 
			{
				// Member descriptors that are not PropertyDescriptor, such as event descriptors,
				// are ignored and nothing is written.
				System.ComponentModel.PropertyDescriptor pp = _member as System.ComponentModel.PropertyDescriptor;
				if (pp!=null) 
				{
					// Any exception from SetValue, such as a rejected value, is swallowed, leaving
					// the property as it was.
					pp.SetValue( Component , _oldValue);
				}
			} 
			catch (Exception) {}
		}
	}

	#endregion
}
