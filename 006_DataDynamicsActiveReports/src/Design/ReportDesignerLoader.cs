/*
 * Loads a report into a designer host. BeginLoad registers serialization, event binding, type
 * resolution and resource services, then builds the root ActiveReport3 in one of three ways: a new
 * report with page header, detail and page footer sections; a report passed to the constructor,
 * whose sections, controls, parameters and calculated fields are sited in the host container; or a
 * new root that loads its layout from a file. It then subscribes to component change events, so a
 * change, addition or removal sets the modified flag, and Dispose removes those handlers. When the
 * flag is set, Flush clears it and stores a new empty XmlDocument.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Resources;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Security;
using System.Security.Permissions;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Xml;
using DataDynamics.ActiveReports.Tabs.Template;
using DataDynamics.ActiveReports.Tabs.Controls;

namespace DataDynamics.ActiveReports.Design
{
  internal class ReportDesignerLoader : DesignerLoader
  {
    #region Fields (6)

    private DataDynamics.ActiveReports.Tabs.Controls.TabControl _tabs;
    /// <summary>
    /// Set by the change handlers and at the end of BeginLoad; cleared by Flush.
    /// </summary>
    private bool _isModified = false;
    string _fileName;
    IDesignerLoaderHost _host;
    /// <summary>
    /// Replaced by a new, empty XmlDocument on each Flush that finds the modified flag set.
    /// </summary>
    XmlDocument _document;
    /// <summary>
    /// Set by the second constructor; when present and no file name is given, BeginLoad sites this
    /// report instead of creating one.
    /// </summary>
    ActiveReport3 _report;

    #endregion Fields 

    #region Constructors (3)

    public ReportDesignerLoader() { }

    public ReportDesignerLoader(ActiveReport3 report)
    {
      if (this._report != null)
      {
        this._report.Dispose();
        this._report = null;
      }
      this._report = report;
    }

    /// <summary>
    /// A null file name is rejected here; with a file name, BeginLoad creates a new root and loads
    /// its layout from that file.
    /// </summary>
    public ReportDesignerLoader(string fileName)
    {
      if (fileName == null)
        throw new System.ArgumentNullException("fileName");
      _fileName = fileName;
    }

    #endregion Constructors 

    #region Properties (4)

    internal bool IsModified
    {
      get { return _isModified; }
      set { _isModified = value; }
    }

    internal DataDynamics.ActiveReports.Tabs.Controls.TabControl Tabs
    {
      get { return _tabs; }
      set { _tabs = value; }
    }

    public string ReportFileName
    {
      get { return _fileName; }
      set { _fileName = value; }
    }

    public IDesignerLoaderHost LoaderHost
    {
      get { return _host; }
    }

    #endregion Properties 

    #region Methods (6)

    /// <summary>
    /// Stores the host that Dispose and GetService2 later use, so this must run before either of
    /// them.
    /// </summary>
    public override void BeginLoad(IDesignerLoaderHost host)
    {
      // Simple error checking for designerLoaderHost
      if (host == null)
      {
        throw new ArgumentNullException("SampleDesignerLoader.BeginLoad: Invalid designerLoaderHost.");
      }

      _host = host;

      ArrayList errorCollection = new ArrayList();
      bool success = true;

      // The four services are registered before the root is created or sited, so the host can
      // supply them to the components added below.
      host.AddService(
          typeof(IDesignerSerializationManager),
          new cr(this)
          );

      host.AddService(
          typeof(IEventBindingService),
          new cw(host)
          );
      host.AddService(
          typeof(ITypeResolutionService),
          new dr()
          );

      host.AddService(
          typeof(IResourceService),
          new dj(host)
          );
      string componentName;
      // No file name: either build a default report or site the report given to the constructor.
      if (this._fileName == null)
      {
        IComponent ret = null;
        try
        {
          if (_report == null)
          {
            // The first component the host creates becomes its root, which the next line reads
            // back.
            ret = host.CreateComponent(typeof(ActiveReport3));
            ActiveReport3 report = host.RootComponent as ActiveReport3;
            if (report != null)
            {
              // A new report gets three sections, added in this order: page header, detail, page
              // footer.
              Section header = host.CreateComponent(typeof(PageHeader)) as Section;
              report.Sections.Add(header);
              Section detail = host.CreateComponent(typeof(Detail)) as Section;
              report.Sections.Add(detail);
              Section footer = host.CreateComponent(typeof(PageFooter)) as Section;
              report.Sections.Add(footer);
            }
          }
          else
          {
            // Each part is added under its own name so the host sites it; parameters use Key as
            // their site name.
            host.Container.Add(_report, this._report.Name);
            ret = _report;
            foreach (Section sec in this._report.Sections)
            {
              host.Container.Add(sec, sec.Name);
              foreach (ARControl ctl in sec.Controls)
              {
                host.Container.Add(ctl, ctl.Name);
              }
            }
            foreach (Parameter param in _report.Parameters)
            {
              // Parameters flagged as created by a query are not added to the container.
              if (param.QueryCreated == false)
              {
                host.Container.Add(param, param.Key);
              }
            }
            foreach (Field field in _report.CalculatedFields)
            {
              host.Container.Add(field, field.Name);
            }
          }
        }
        catch (Exception er)
        {
          // Errors are shown in a message box and not passed on.
          MessageBox.Show(er.ToString());
        }
        componentName = ret.Site.Name;
      }
      else
      {
        IComponent ret = null;
        try
        {
          ret = host.CreateComponent(typeof(ActiveReport3));
        }
        catch (Exception er)
        {
          MessageBox.Show(er.ToString());
        }
        componentName = ret.Site.Name;
        ActiveReport3 report = host.RootComponent as ActiveReport3;
        // The root created just above reads its layout from _fileName.
        report.LoadLayout(_fileName);
      }
      IComponentChangeService cs = host.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
      if (cs != null)
      {
        // Both additions and removals go to cs_ComponentAdded, which only sets the modified flag.
        cs.ComponentChanged += new ComponentChangedEventHandler(cs_ComponentChanged);
        cs.ComponentAdded += new ComponentEventHandler(cs_ComponentAdded);
        cs.ComponentRemoved += new ComponentEventHandler(cs_ComponentAdded);
      }
      // Ends the load with the root's site name; success is not set false in this method and
      // errorCollection stays empty.
      host.EndLoad(componentName, success, errorCollection);
      // The report counts as modified right after loading, so the first Flush goes past its early
      // return.
      _isModified = true;
    }

    public override void Dispose()
    {
      // Removes the same three handlers added in BeginLoad, using the host that BeginLoad stored.
      IComponentChangeService cs = _host.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
      if (cs != null)
      {
        cs.ComponentChanged -= new ComponentChangedEventHandler(cs_ComponentChanged);
        cs.ComponentAdded -= new ComponentEventHandler(cs_ComponentAdded);
        cs.ComponentRemoved -= new ComponentEventHandler(cs_ComponentAdded);
      }
    }

    public override void Flush()
    {
      // Nothing to do unless a change was recorded since the load or the last flush.
      if (_isModified == false)
        return;
      XmlDocument xmlDoc = new XmlDocument();
      _isModified = false;
      _document = xmlDoc;
    }

    private void cs_ComponentChanged(object sender, ComponentChangedEventArgs ce)
    {
      this._isModified = true;
    }
    private void cs_ComponentAdded(object sender, ComponentEventArgs ce)
    {
      this._isModified = true;
    }

    /// <summary>
    /// Passes the request straight to the host stored by BeginLoad.
    /// </summary>
    public object GetService2(Type serviceType)
    {
      return _host.GetService(serviceType);
    }

    #endregion Methods 
  }
}
