// IDE stand-in: the designer host (IDesignerHost) of a designer view, with the IDE designer
// loader's part: the root component is a new instance of the class the item's code file derives
// from; a root with LoadLayout(string)/SaveLayout(string) (a report) is read from and saved to the
// layout file beside the code file (Name.rpx), which the class loads as its resource; a new item's
// layout is first saved as the new root leaves it (a report loads that as a detail with page header
// and footer). The base
// class is looked up in the loaded assemblies and those they reference. Components are sited in
// design mode, but for one that is its own site (the engine's controls, sited by their section),
// which only takes its name; the services are the host, the project item (EnvDTE.ProjectItem), the
// IDE (EnvDTE.DTE) and IUIService.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms.Design;

namespace Ide
{
	public partial class DesignerHost : Container, IDesignerHost
	{
		private readonly ServiceContainer services = new ServiceContainer();
		private readonly ProjectItem item;

		internal DesignerHost(ProjectItem item)
		{
			this.item = item;
			services.AddService(typeof(IDesignerHost), this);
			services.AddService(typeof(IContainer), this);
			services.AddService(typeof(EnvDTE.ProjectItem), item.Com);
			services.AddService(typeof(EnvDTE.DTE), item.DTE.Com);
			services.AddService(typeof(IUIService), item.DTE.UIService);
			services.AddService(typeof(ITypeResolutionService), new TypeResolutionService(this));
			string code = File.ReadAllText(item.Path);
			Match type = Regex.Match(code, @"class\s+(\w+)\s*:\s*([\w.]+)|Class\s+(\w+)\s+Inherits\s+([\w.]+)");
			string name = type.Groups[1].Success ? type.Groups[1].Value : type.Groups[3].Value;
			string baseName = type.Groups[2].Success ? type.Groups[2].Value : type.Groups[4].Value;
			Match space = Regex.Match(code, @"[Nn]amespace\s+([\w.]+)");
			RootComponentClassName = space.Success ? space.Groups[1].Value + "." + name : name;
			Type root = GetType(baseName) ?? throw new InvalidOperationException("The designer cannot load " + item.Name + ": base class " + baseName + " not found");
			Loading = true;
			RootComponent = CreateComponent(root, name);
			MethodInfo load = root.GetMethod("LoadLayout", new[] { typeof(string) });
			if (load != null)
			{
				if (!File.Exists(LayoutFile))
					Save();
				load.Invoke(RootComponent, new object[] { LayoutFile });
			}
			Loading = false;
			LoadComplete?.Invoke(this, EventArgs.Empty);
		}

		public string LayoutFile { get { return Path.ChangeExtension(item.Path, ".rpx"); } }

		/// <summary>Writes the root back: a report's layout to LayoutFile.</summary>
		internal void Save()
		{
			RootComponent.GetType().GetMethod("SaveLayout", new[] { typeof(string) })?.Invoke(RootComponent, new object[] { LayoutFile });
		}

		public IContainer Container { get { return this; } }
		public bool InTransaction { get { return false; } }
		public bool Loading { get; private set; }
		public IComponent RootComponent { get; }
		public string RootComponentClassName { get; }
		public string TransactionDescription { get { return null; } }

		public event EventHandler Activated;
		public event EventHandler Deactivated;
		public event EventHandler LoadComplete;
		public event DesignerTransactionCloseEventHandler TransactionClosed;
		public event DesignerTransactionCloseEventHandler TransactionClosing;
		public event EventHandler TransactionOpened;
		public event EventHandler TransactionOpening;

		public void Activate() { }

		public IComponent CreateComponent(Type componentClass) { return CreateComponent(componentClass, null); }

		public IComponent CreateComponent(Type componentClass, string name)
		{
			IComponent component = (IComponent)Activator.CreateInstance(componentClass);
			if (component.Site != null)
				component.Site.Name = name;
			else
				Add(component, name);
			return component;
		}

		public DesignerTransaction CreateTransaction() { return new Transaction(null); }
		public DesignerTransaction CreateTransaction(string description) { return new Transaction(description); }

		public void DestroyComponent(IComponent component)
		{
			Remove(component);
			component.Dispose();
		}

		public IDesigner GetDesigner(IComponent component) { return null; }

		/// <summary>A type of the loaded assemblies or of the assemblies they reference.</summary>
		public Type GetType(string typeName)
		{
			if (Type.GetType(typeName) is Type named)
				return named;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				foreach (AssemblyName name in assembly.GetReferencedAssemblies().Prepend(assembly.GetName()))
					try
					{
						Type type = Assembly.Load(name).GetType(typeName);
						if (type != null)
							return type;
					}
					catch (IOException) { }
			return null;
		}

		public void AddService(Type serviceType, object serviceInstance) { services.AddService(serviceType, serviceInstance); }
		public void AddService(Type serviceType, object serviceInstance, bool promote) { services.AddService(serviceType, serviceInstance, promote); }
		public void AddService(Type serviceType, ServiceCreatorCallback callback) { services.AddService(serviceType, callback); }
		public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote) { services.AddService(serviceType, callback, promote); }
		public void RemoveService(Type serviceType) { services.RemoveService(serviceType); }
		public void RemoveService(Type serviceType, bool promote) { services.RemoveService(serviceType, promote); }

		protected override object GetService(Type service) { return services.GetService(service) ?? base.GetService(service); }
		object IServiceProvider.GetService(Type service) { return GetService(service); }

		protected override ISite CreateSite(IComponent component, string name) { return new DesignSite(this, component, name); }

		private class DesignSite : ISite
		{
			private readonly DesignerHost host;

			internal DesignSite(DesignerHost host, IComponent component, string name)
			{
				this.host = host;
				Component = component;
				Name = name;
			}

			public IComponent Component { get; }
			public IContainer Container { get { return host; } }
			public bool DesignMode { get { return true; } }
			public string Name { get; set; }
			public object GetService(Type service) { return host.GetService(service); }
		}

		private class Transaction : DesignerTransaction
		{
			internal Transaction(string description) : base(description) { }
			protected override void OnCancel() { }
			protected override void OnCommit() { }
		}
	}
}
