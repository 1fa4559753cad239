/*
 * Provides design-time services to a report designer host: a menu command service that ties
 * designer verbs to context-menu items, a name creation service, a pair of name extender
 * providers, a minimal component site and a memory-backed ResX resource service. The menu service
 * keeps two hashtables that mirror each other (item to verb and verb to item), a list of verbs
 * added through its Add and Register methods, and a table of MenuCommand objects keyed by
 * CommandID. A click on a button looks up its verb and runs the registered command with the same
 * ID if there is one, otherwise the verb itself. The two name extenders split the non-root
 * components by inheritance, and name changes go through the surface's name table.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace DataDynamics.ActiveReports.Design
{
	#region MenuCommandService 
	internal partial class MenuCommandService : IMenuCommandService, IDisposable
	{
		#region Constructors 

		/// <summary>
		/// Subscribes to component removal on the host's change service; the service then holds
		/// this instance through the delegate until Dispose unhooks it.
		/// </summary>
		public MenuCommandService(IDesignerHost host) 
		{
			_host = host;
			IComponentChangeService service = _host.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			service.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);

		}

		#endregion Constructors 

		#region Methods 

		public void Dispose()
		{
			try
			{
				IComponentChangeService service = _host.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
				if (service != null)
				{
					// A new delegate removes the earlier one because delegate equality compares
					// target and method; exceptions from the host during teardown are swallowed.
					service.ComponentRemoving -= new ComponentEventHandler(OnComponentRemoving);
				}
			}
			catch(Exception)
			{
			}
		}
		/// <summary>
		/// Places a button for the verb at index in the current context menu, or appends it when
		/// index is -1; verbs already in _cmdList are skipped. Both lookup tables are filled even
		/// without a menu, and inserting a verb already mapped makes Hashtable.Add throw.
		/// </summary>
		public void InsertVerb(int index, DesignerVerb verb)
		{
			if (_cmdList != null && _cmdList.Contains(verb))
				return;

			if (_verbCommandList == null)
			{
				_verbCommandList = new Hashtable();
				_commandVerbList = new Hashtable();
			}

			CommandBarButton barbutton = new CommandBarButton(verb.Text, 0);
			barbutton.Click += new CommandEventHandler(OnButtonClick);
			_verbCommandList.Add(barbutton, verb);
			_commandVerbList.Add(verb, barbutton);

			if (_ctxmenu != null)
			{
				if (index != -1)
					_ctxmenu.Items.Insert(index, barbutton);
				else
					_ctxmenu.Items.Add(barbutton);
			}
		}
		/// <summary>
		/// Undoes InsertVerb and returns the position the item had, so a replacement can go back in
		/// the same slot; gives -1 for verbs in _cmdList and when no context menu is set, leaving
		/// the tables as they were.
		/// </summary>
		public int RemoveVerbItem(DesignerVerb verb)
		{
			int index = -1;
			if (_cmdList != null && _cmdList.Contains(verb))
				return index;
			if (_ctxmenu != null)
			{
				object obj = _commandVerbList[verb];
				CommandBarItem item = obj as CommandBarItem;
				_verbCommandList.Remove(item);
				_commandVerbList.Remove(verb);

				index = _ctxmenu.Items.IndexOf(item);
				_ctxmenu.Items.RemoveAt(index);
			}
			return index;
		}
		public void AddCommand(MenuCommand command)
		{
			if (_menuCmdTable == null)
				_menuCmdTable = new Hashtable();

			// An ID already present is ignored rather than replaced, so the first command
			// registered for an ID wins.
			if (this.FindCommand(command.CommandID) == null)
				_menuCmdTable.Add(command.CommandID, command);
		}
		/// <summary>
		/// Acts only once a verb list exists, and takes the item out of the menu and tables only
		/// while a context menu is set.
		/// </summary>
		public void RemoveVerb(DesignerVerb verb)
		{
			if (_cmdList != null)
			{
				_cmdList.Remove(verb);

				if (_ctxmenu != null)
				{
					CommandBarItem item = _commandVerbList[verb] as CommandBarItem;
					_verbCommandList.Remove(item) ;
					_commandVerbList.Remove(verb);
					_ctxmenu.Items.Remove(item);
				}
			}
		}
		public void RemoveCommand(MenuCommand command)
		{
			if (_menuCmdTable != null)
				_menuCmdTable.Remove(command.CommandID);
		}
		public MenuCommand FindCommand(CommandID commandID)
		{
			if (_menuCmdTable != null)
			{
				MenuCommand cmd = _menuCmdTable[commandID] as MenuCommand;
				if (cmd != null)
					return cmd;
			}
			return null;
		}
		public bool GlobalInvoke(CommandID commandID)
		{
			MenuCommand command = FindCommand(commandID);
			if (command != null)
			{
				command.Invoke();
				return true;
			}
			return false;
		}
		/// <summary>
		/// Copies each command's Enabled flag onto the top-level items and onto the items one level
		/// down in submenus; items with no mapped verb, or whose verb has no registered command,
		/// keep their state.
		/// </summary>
		private void UpdateCommandStates()
		{
			foreach (CommandBarItem item in _ctxmenu.Items)
			{
				CommandBarMenu menu = item as CommandBarMenu;
				if (menu != null)
				{
					foreach (CommandBarItem subItem in menu.Items)
					{
						// The Hashtable indexer yields null for an unmapped item, so the cast
						// gives null and the item is skipped.
						DesignerVerb subVerb = (DesignerVerb)_verbCommandList[subItem];
						if (subVerb != null)
						{
							MenuCommand subCommand = FindCommand(subVerb.CommandID);
							if (subCommand != null)
								subItem.IsEnabled = subCommand.Enabled;
						}
					}
				}

				DesignerVerb verb = (DesignerVerb)_verbCommandList[item];
				if (verb != null)
				{
					MenuCommand command = FindCommand(verb.CommandID);
					if (command != null)
						item.IsEnabled = command.Enabled;
				}
			}
		}
		/// <summary>
		/// Unlike InsertVerb, this appends to the context menu without checking whether the verb
		/// was added before.
		/// </summary>
		public void AddVerb(DesignerVerb verb)
		{
			if (_cmdList == null)
				_cmdList = new ArrayList();
			_cmdList.Add(verb);

			if (_verbCommandList == null)
			{
				_verbCommandList = new Hashtable();
				_commandVerbList = new Hashtable();
			}

			CommandBarButton barbutton = new CommandBarButton(verb.Text, 0);

			// Only verbs in the command group of StandardCommands.AlignBottom get extras; within
			// it, the IDs of Copy, Cut, Delete and Paste choose the image and shortcut key.
			if (verb.CommandID.Guid == StandardCommands.AlignBottom.Guid)
			{
				int id = verb.CommandID.ID;
				if (id == StandardCommands.Copy.ID)
				{
					barbutton.Image = Images.Copy;
					barbutton.Shortcut = Keys.Control | Keys.C;
				}
				else if (id == StandardCommands.Cut.ID)
				{
					barbutton.Image = Images.Cut;
					barbutton.Shortcut = Keys.Control | Keys.X;
				}
				else if (id == StandardCommands.Delete.ID)
				{
					barbutton.Image = Images.Delete;
					barbutton.Shortcut = Keys.Delete;
				}
				else if (id == StandardCommands.Paste.ID)
				{
					barbutton.Image = Images.Paste;
					barbutton.Shortcut = Keys.Control | Keys.V;
				}
			}
			barbutton.Click += new CommandEventHandler(OnButtonClick);
			_verbCommandList.Add(barbutton, verb);
			_commandVerbList.Add(verb, barbutton);

			_ctxmenu.Items.Add(barbutton);
		}
		/// <summary>
		/// Maps a verb to a click-routed button without putting it in any menu; the verb joins
		/// _cmdList, so InsertVerb and RemoveVerbItem will skip it.
		/// </summary>
		public void RegisterVerbButton(DesignerVerb verb)
		{
			if (_cmdList == null)
				_cmdList = new ArrayList();
			_cmdList.Add(verb);

			if (_verbCommandList == null)
			{
				_verbCommandList = new Hashtable();
				_commandVerbList = new Hashtable();
			}

			CommandBarButton barbutton = new CommandBarButton(verb.Text, 0);

			barbutton.Click += new CommandEventHandler(OnButtonClick);
			_verbCommandList.Add(barbutton, verb);
			_commandVerbList.Add(verb, barbutton);
		}
		/// <summary>
		/// Adds a submenu entry with no click handler; UpdateCommandStates walks its child items.
		/// </summary>
		public void AddVerbMenu(DesignerVerb verb)
		{
			if (_cmdList == null)
				_cmdList = new ArrayList();
			_cmdList.Add(verb);

			if (_verbCommandList == null)
			{
				_verbCommandList = new Hashtable();
				_commandVerbList = new Hashtable();
			}

			CommandBarMenu barmenu = new CommandBarMenu(verb.Text, 0);
			_verbCommandList.Add(barmenu, verb);
			_commandVerbList.Add(verb, barmenu);

			_ctxmenu.Items.Add(barmenu);
		}
		/// <summary>
		/// Collects the verbs of the primary selection's designer, dropping repeats; an empty
		/// collection is returned when there is no designer or it has no verbs.
		/// </summary>
		public DesignerVerbCollection CurrentVerbs
		{
			get
			{
				ISelectionService s = _host.GetService(typeof(ISelectionService)) as ISelectionService;
				ArrayList verbs = new ArrayList();
				IDesigner designer = _host.GetDesigner(s.PrimarySelection as IComponent);
				if (designer != null)
				{
					DesignerVerbCollection designerVerbs = _host.GetDesigner(s.PrimarySelection as IComponent).Verbs ;
					if (designerVerbs != null)
					{
						foreach (DesignerVerb verb in designerVerbs)
							if (!verbs.Contains(verb))
								verbs.Add(verb);
					}
				}
				if (verbs.Count > 0)
				{
					// The verbs go into a typed array because the DesignerVerbCollection
					// constructor used here takes DesignerVerb[].
					DesignerVerb[] array = new DesignerVerb[verbs.Count];
					verbs.CopyTo(array);
					return new DesignerVerbCollection(array);
				}
				else
					return new DesignerVerbCollection();
			}
		}
		DesignerVerbCollection IMenuCommandService.Verbs
		{
			get { return CurrentVerbs; }
		}
		/// <summary>
		/// A command registered under the verb's CommandID overrides the verb's own handler. Any
		/// exception, including one thrown by the invoked code, is reported through the design UI
		/// service with the COMPONENTDESIGNERCRASH text and the exception message.
		/// </summary>
		private void OnButtonClick(object sender, CommandEventArgs e)
		{
			try
			{
				CommandBarButton barbutton = sender as CommandBarButton;
				DesignerVerb verb = _verbCommandList[barbutton] as DesignerVerb;
				MenuCommand command = this.FindCommand(verb.CommandID) as MenuCommand;
				if (command != null)
					command.Invoke();
				else
					verb.Invoke();
			}
			catch (Exception ex)
			{
				_tblindex.ShowError(string.Format(Resources.DesignerSettings.GetString("COMPONENTDESIGNERCRASH", "The component designer threw an exception when invoking this command.\nThe designer may depend on design time components that are contained in Visual Studio.\nException Information: {0}"), ex.Message));
			}
		}
		private void OnMenuCommandQuery(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// When the component whose verbs are shown is being removed, its designer's verbs are
		/// taken off the menu so no item keeps pointing at the departing designer.
		/// </summary>
		private void OnComponentRemoving(object sender, ComponentEventArgs e)
		{
			if (_comp != null && _comp == e.Component)
			{
				IDesigner designer = _host.GetDesigner(_comp);
				if (designer != null)
				{
					DesignerVerbCollection verbs = designer.Verbs;
					if (verbs != null)
					{
						foreach (DesignerVerb verb in verbs)
							RemoveVerbItem(verb);
					}
				}
			}
		}
		#endregion Methods 
		#region Fields 

		private IDesignUIService _tblindex;
		/// <summary>
		/// CommandID to MenuCommand, filled by AddCommand and read by FindCommand.
		/// </summary>
		private Hashtable _menuCmdTable;
		/// <summary>
		/// Menu item (button or submenu) to its DesignerVerb, read on clicks and state updates.
		/// </summary>
		private Hashtable _verbCommandList;
		/// <summary>
		/// Reverse of _verbCommandList, used to find the item to remove for a verb; both tables are
		/// created together and changed in pairs.
		/// </summary>
		private Hashtable _commandVerbList;
		/// <summary>
		/// Verbs added through AddVerb, RegisterVerbButton and AddVerbMenu; InsertVerb and
		/// RemoveVerbItem leave these alone.
		/// </summary>
		private ArrayList _cmdList;

		private IDesignerHost _host;

		/// <summary>
		/// Every add, remove and state update here works on _ctxmenu; the other menus are not used
		/// by these methods.
		/// </summary>
		private CommandBarContextMenu _ctxmenu, _ctxmenuAnchor, _ctxmenuDock, _ctxmenuGrid, _ctxmenuNavigationBar,
			_ctxmenuSection, _ctxmenuSubReport03, _ctxmenuTabControl, _ctxmenuTablix;
		/// <summary>
		/// Component compared against the removed one in OnComponentRemoving.
		/// </summary>
		private IComponent _comp;

		#endregion Fields 
	}
	#endregion

	#region NameCreationService
	internal class NameCreationService : INameCreationService
	{
		public NameCreationService()
		{}

		/// <summary>
		/// Appends the smallest counter from 1 up for which no sited component name starts with the
		/// candidate, ignoring case. With TextBox1 and TextBox2 present, a TextBox type tries 1, 2
		/// and 3 and gets TextBox3; since the test is on prefixes, an existing TextBox10 also rules
		/// out TextBox1.
		/// </summary>
		public string CreateName(IContainer container, Type dataType)
		{
			// name is the same as type name
			string name = dataType.Name;
			int n = 1;

			bool done = false;

			// A null container gets the bare type name with no number.
			if (container == null)
				return name;

			// An exception during the scan, such as from a component with no site, ends it and the
			// counter reached so far is used.
			try
			{
				while (!done)
				{
					done = true;
					for(int i = 0; i < container.Components.Count; i++)
						if (container.Components[i].Site.Name.ToLower().StartsWith(name.ToLower() + n.ToString()))
						{
							done = false;
							n++;
							break;
						}
				}
			}
			catch(Exception )
			{}

			return name + n.ToString() ;
		}

		public bool IsValidName(string name)
		{
			return System.CodeDom.Compiler.CodeGenerator.IsValidLanguageIndependentIdentifier(name);
		}

		/// <summary>
		/// Rejects names that IsValidName refuses, using the CodeDom language-independent
		/// identifier check, by throwing a plain Exception.
		/// </summary>
		public void ValidateName(string name)
		{
			if ( !IsValidName(name)) 
				throw new Exception("The name '" + name + "' is not a valid identifier");
		}
	}
	#endregion NameCreationService
	#region SurfaceNameExtender
	/// <summary>
	/// Supplies the Name property to every component except the surface root, as long as it is not
	/// inherited.
	/// </summary>
	[ProvidePropertyAttribute ("Name", typeof (IComponent))]
	internal class SurfaceNameExtender : IExtenderProvider
	{
		private static System.Attribute[] _filter = { new NameVisibilityAttribute(true) };

		private DesignSurface _host;

		internal SurfaceNameExtender(DesignSurface host)
		{
			this._host = host;
		}

		public virtual bool CanExtend(object o)
		{			
			if (o == _host.Root)
				return false;

			if (!TypeDescriptor.GetAttributes(o)[typeof(InheritanceAttribute)].Equals(InheritanceAttribute.NotInherited))
				return false;

			return true;
		}

		public DesignSurface Owner {get {return _host;}}
		
		[Category("Design")]
		[MergableProperty (false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ParenthesizePropertyName (true)]
		public virtual string GetName(IComponent comp)
		{			
			ISite site = comp.Site;
			
			if (site == null)
				return null;
			
			return comp.Site.Name;
		}
		
		/// <summary>
		/// Trims the name and returns if nothing changed. A change only in letter case skips
		/// ValidateNewName. The table entry moves from the old key to the new one before the site's
		/// name is updated, keeping one entry per site.
		/// </summary>
		public virtual void SetName(IComponent comp, string newName)
		{
			newName = newName.Trim();
			NamedSite site = comp.Site as NamedSite;

			if (newName.Equals(site._name))
				return;

			if (string.Compare(newName, site._name, true) != 0)
				_host.ValidateNewName(newName);

			_host.compNameTable.Remove(site._name);
			_host.compNameTable[newName] = site;

			site._name = newName;

		}
	}
	#endregion SurfaceNameExtender
	#region ReadOnlyNameExtender
	/// <summary>
	/// Covers the other side of the split: inherited components other than the root. The ReadOnly
	/// attributes mark the name as not editable, while reading and writing still go to the base
	/// class.
	/// </summary>
	internal class ReadOnlyNameExtender : SurfaceNameExtender
	{
		internal ReadOnlyNameExtender(DesignSurface host) : base(host) {}

		public override bool CanExtend(object o)
		{
			if (o == Owner.Root) 
				return false;
			
			if (!TypeDescriptor.GetAttributes(o)[typeof(InheritanceAttribute)].Equals(InheritanceAttribute.NotInherited))
				return true;

			return false;
		}

		[ReadOnly(true)]
		public override string GetName(System.ComponentModel.IComponent comp)
		{
			return base.GetName (comp);
		}

		[ReadOnly(true)]
		public override void SetName(System.ComponentModel.IComponent comp, string newName)
		{
			base.SetName (comp, newName);
		}
	}
	#endregion ReadOnlyNameExtender

	#region ComponentSite
	/// <summary>
	/// Forwards service requests to the given provider and returns null without one; it reports no
	/// container, no design mode and no name, and ignores name assignment.
	/// </summary>
	internal class ComponentSite : ISite , IServiceProvider
	{
		private IServiceProvider _sp;
		private IComponent _component;

		public ComponentSite(IServiceProvider sp, IComponent component)
		{
			_sp = sp;
			_component = component;
		}

		public IComponent Component { get { return _component; } }
		public IContainer Container { get { return null; } }
		public bool DesignMode { get { return false;} }

		public string Name 
		{
			get {return null;}
			set {}
		}

		public object GetService(Type serviceType)
		{
			if (_sp != null)
				return _sp.GetService(serviceType);
			return null;
		}
	}
	#endregion ComponentSite
	#region ResourceService
	/// <summary>
	/// One memory stream backs both reader and writer, each created once on first request; the
	/// culture argument is ignored, so every culture shares one resource set.
	/// </summary>
	internal class ResourceService : IResourceService
	{
		private IDesignerHost _host;
		private System.Resources.ResXResourceReader _reader;
		private System.Resources.ResXResourceWriter _writer;
		private System.IO.MemoryStream _resourceOutput;

		public ResourceService(IDesignerHost host)
		{
			_host = host;
		}

		/// <summary>
		/// Closes and drops the stream, reader and writer, so the next request starts over on a
		/// fresh empty stream.
		/// </summary>
		internal void ResetResources()
		{
			if (_resourceOutput != null)
			{
				_resourceOutput.Close();
				_resourceOutput = null;
			}
			if (_reader != null)
			{
				_reader.Close();
				_reader = null;
			}
			if (_writer != null)
			{
				_writer.Close();
				_writer = null;
			}
		}

		/// <summary>
		/// Lets a caller supply a stream of ResX data before a reader is requested, or take the
		/// stream the writer wrote to.
		/// </summary>
		internal System.IO.MemoryStream ResourceStream { get {return _resourceOutput;} set {_resourceOutput = value;}}

		public IResourceReader GetResourceReader(CultureInfo info)
		{
			if (_reader == null)
			{
				if (_resourceOutput == null)
					_resourceOutput = new System.IO.MemoryStream();
				_reader = new System.Resources.ResXResourceReader(_resourceOutput);
			}
			return _reader;
		}

		public IResourceWriter GetResourceWriter(CultureInfo info)
		{
			if (_writer == null)
			{
				if (_resourceOutput == null)
					_resourceOutput = new System.IO.MemoryStream();
				_writer = new System.Resources.ResXResourceWriter(_resourceOutput);
			}
			return _writer;
		}
	}
	#endregion ResourceService
}
