using System;
using System.Xml;
using System.Reflection;

using EnvDTE;
using System.Windows.Forms;
using System.Diagnostics;
using System.Globalization;

namespace DataDynamics.ActiveReports.Web.Design
{
	/// <summary>
	/// Check the web.config to see if it needs any httpHandlers testing
	/// Provides static method to do the checking.
	/// </summary>
	internal class WebConfigEditor
	{
        
		/// <summary>
		/// Static method to edit the project's web.config file to add our report handlers if
        /// necessary
		/// </summary>
		/// <param name="project">The project's DTE object to edit its web.config object</param>
		static public void EditConfig( Project project )
		{
			bool foundConfig = false;
		    bool modified = false;

		    // Loop through all the project items to find the web.config file
			try
			{				
                // We could use Project.Item("web.config") for this, since (hopefully) the 
                // web.config file is in the root, but I'm not sure if there is a requirement
                // to do so...
				foreach(ProjectItem item in project.ProjectItems )
				{					
					// The name match ignores case, so "web.config" and "WEB.CONFIG" are found too.
					// Only the first match in the top-level items is edited, and config files in
					// subfolders are never looked at.
					if( string.Compare(item.Name, "Web.config", true, CultureInfo.InvariantCulture)==0 )
					{
                        // Found the web.config so we are done...
						foundConfig = true;

                        // Open the web.config as a Text document
						Window win = item.Open(EnvDTE.Constants.vsViewKindTextView);
                        EnvDTE.Document document = win.Document;
						TextDocument txt = document.Object("TextDocument") as TextDocument;
        
                        // The document could not be opened as text
                        if (txt == null)
                        {
                            String msg = SR.GetString("WebConfigEditor_CantEditWebConfig");
                            ReportError(project, msg);
                            return;
                        }

						EditPoint editPoint = txt.StartPoint.CreateEditPoint();
						String config = editPoint.GetText(txt.EndPoint);
	
                        // Use an XML document to edit this
						XmlDocument webConfig = new XmlDocument();
						// With a null resolver, LoadXml does not fetch any external DTD or entity
						// the file refers to, so loading the config never goes out to another file
						// or URL.
						webConfig.XmlResolver = null;
                        // To make this work properly with SourceSafe, we have to tell the
                        // XmlDocument to preserve whitespace - otherwise saving it as a text
                        // document will change things surround the element we are modifying
                        // as well, which breaks source control.
						webConfig.PreserveWhitespace = true;
						// LoadXml throws on malformed text. The outer catch only traces it, so a
						// broken web.config gives no message box.
						webConfig.LoadXml(config);

                        // First check if the web.config already has references to our assembly
                        // if not, we'll need to add some
                        try
                        {
                            // Each helper sits in its own try block. If adding the assembly
                            // reference fails, the handlers are still attempted, and any node
                            // already appended still counts toward the rewrite.
                            if(AddAssemblyReferences(webConfig))
                                modified = true;
                        }
                        catch (Exception e)
                        {
                            string assemblyErr = SR.GetString("WebConfigEditor_CantAddAssemblyReference");
                            assemblyErr += "\n" + e.ToString();
                            ReportError(project, assemblyErr);
                        }

                        // Now add the http handlers to the document
                        try
                        {
                            if(AddHttpHandlers(webConfig))
                                modified = true;
                        }
                        catch (Exception e) 
                        {
                            string handlerErr = SR.GetString("WebConfigEditor_CantAddHandlers");
                            handlerErr += "\n" + e.ToString();
                            ReportError(project, handlerErr);
                        }

                        // The buffer is only rewritten when one of the helpers appended a node,
                        // but the document is still closed with save afterwards, even when nothing
                        // changed.
                        if( modified )
                        {
                            // Update the web.config to the new values, using our XmlDocument
                            editPoint = txt.StartPoint.CreateEditPoint();
                            int keepMarkers = 4;
                            // The value 4 is vsEPReplaceTextOptions.vsEPReplaceTextKeepMarkers, so
                            // bookmarks and breakpoints in the editor survive replacing the whole
                            // buffer with the re-serialized XML.
                            editPoint.ReplaceText(txt.EndPoint, webConfig.OuterXml, keepMarkers);
                        }

                        // Finally save our changes and close the document
                        document.Close(vsSaveChanges.vsSaveChangesYes);
						break;
					}
				}

                // This is reached only when the loop ends without a match. A config whose text
                // view fails returns early and does not also report "not found".
                if(!foundConfig)
                {
                    string msg = SR.GetString("WebConfigEditor_WebConfigNotFound");
                    ReportError(project, msg);
                }
			}
			catch(Exception e)
			{
                // Exceptions from opening, parsing or saving end here and only go to the trace
                // log. The developer sees nothing.
                Trace.WriteLine("ActiveReports WebViewer Designer: Exception occured attempting to edit web.config: " + e.ToString());
			}
		}

        /// <summary>
        /// Given an XmlDocument containing a root web.config node, search its
        /// children for the httpHandlers, and insert nodes to register the report handlers if 
        /// needed.
        /// </summary>
        /// <param name="webConfig">The node to search for httpHandlers</param>
        static private bool AddHttpHandlers( XmlDocument webConfig )
        {
            // Each flag starts true and is cleared when an existing add element's type already
            // names that handler. Only the missing handlers get appended.
            bool bAddRpx = true;
            bool bAddPrecompiled = true;
            bool bAddCache = true;
            bool bModified = false;

            XmlNode httpHandlersNode = webConfig.SelectSingleNode("configuration/system.web/httpHandlers");

            // First make sure we need to do anything
            if(null == httpHandlersNode)
            {
                // When the httpHandlers path is missing, each ancestor is reused if present and
                // created otherwise, so an existing system.web is never duplicated.
                XmlNode config = webConfig.SelectSingleNode("configuration");

                // First make sure we are actually in a web.config...
                // This shouldn't really happen (because it isn't valid
                if(null == config)
                {
                    config = webConfig.AppendChild(webConfig.CreateElement("configuration"));
                }

                XmlNode systemWeb = config.SelectSingleNode("system.web");
                if( null == systemWeb )
                {
                    systemWeb = config.AppendChild(webConfig.CreateElement("system.web"));
                }

                httpHandlersNode = systemWeb.AppendChild(webConfig.CreateElement("httpHandlers"));
            }
			else
			{
				// Loop through our existing handlers and see if we really need to add them
				foreach(XmlNode node in httpHandlersNode.ChildNodes)
				{
					// The element name match ignores case, but the type test below is a
					// case-sensitive substring search. A type written in different case is not
					// recognised and gets added a second time.
					if(string.Compare(node.Name, "add", true)==0)
					{
						XmlAttribute type = (XmlAttribute)node.Attributes["type"];
						if( null != type && null!= type.Value )
						{
							if( type.Value.IndexOf("DataDynamics.ActiveReports.Web.Handlers.RpxHandler") > -1 )
							{
								bAddRpx = false;
							}
							else if( type.Value.IndexOf("DataDynamics.ActiveReports.Web.Handlers.CompiledReportHandler") > -1 )
							{
								bAddPrecompiled = false;
							}
							else if( type.Value.IndexOf("DataDynamics.ActiveReports.Web.Handlers.WebCacheAccessHandler") > -1 )
							{
								bAddCache = false;
							}
						}
					}
				}
			}

            // If everything is already registered, we're done...
            if( !bAddCache && !bAddRpx && !bAddPrecompiled )
                return false;

            // Add our handlers
            Assembly assembly = Assembly.LoadWithPartialName("ActiveReports.Web");
            if(null==assembly)
            {
                Trace.WriteLine("WebConfigEditor: Could not load ActiveReports.Web Assembly.");
                // If the assembly cannot be found, nothing is appended, even though the parent
                // elements created above stay in the document.
                return false;
            }

            // FullName gives the name, version, culture and public key token. For example
            // "DataDynamics.ActiveReports.Web.Handlers.RpxHandler, " plus FullName makes an
            // assembly-qualified type string.
            string strongName = assembly.FullName;
            
            
            // Verb is equal to all (*) for all handlers we are adding, and we create a separate
            // path attribute and relevant add element for each handler.
            XmlAttribute attrVerb = null;
            XmlAttribute attrPath = null;
            XmlAttribute attrType = null;

			// Every attribute is created fresh for each element, because an XmlAttribute can
			// belong to only one element at a time.
			if(bAddCache)
			{
				attrVerb = webConfig.CreateAttribute("verb");
				attrPath = webConfig.CreateAttribute("path");
				attrType = webConfig.CreateAttribute("type");

				attrVerb.Value = "*";
				attrType.Value = "DataDynamics.ActiveReports.Web.Handlers.WebCacheAccessHandler, "+strongName;
				// Cache items are served under *.ArCacheItem, report layouts under *.Rpx and
				// compiled reports under *.ActiveReport, each with verb "*" for all HTTP methods.
				attrPath.Value = "*.ArCacheItem";

				XmlElement addElementCache = webConfig.CreateElement("add");
				addElementCache.Attributes.Append(attrVerb);
				addElementCache.Attributes.Append(attrPath);
				addElementCache.Attributes.Append(attrType);

				httpHandlersNode.AppendChild( addElementCache );

				bModified = true;
			}

			if(bAddRpx)
            {
                attrVerb = webConfig.CreateAttribute("verb");
                attrPath = webConfig.CreateAttribute("path");
                attrType = webConfig.CreateAttribute("type");

                attrVerb.Value = "*";
                attrType.Value = "DataDynamics.ActiveReports.Web.Handlers.RpxHandler, "+strongName;
                attrPath.Value = "*.Rpx";

                XmlElement addElementRpx = webConfig.CreateElement("add");
                addElementRpx.Attributes.Append(attrVerb);
                addElementRpx.Attributes.Append(attrPath);
                addElementRpx.Attributes.Append(attrType);

                httpHandlersNode.AppendChild( addElementRpx );

                bModified = true;
            }

            if(bAddPrecompiled)
            {
                attrVerb = webConfig.CreateAttribute("verb");
                attrPath = webConfig.CreateAttribute("path");
                attrType = webConfig.CreateAttribute("type");

                attrVerb.Value = "*";
                attrType.Value = "DataDynamics.ActiveReports.Web.Handlers.CompiledReportHandler, "+strongName;
                attrPath.Value = "*.ActiveReport";

                XmlElement addElementPre = webConfig.CreateElement("add");
                addElementPre.Attributes.Append(attrVerb);
                addElementPre.Attributes.Append(attrPath);
                addElementPre.Attributes.Append(attrType);

                httpHandlersNode.AppendChild( addElementPre );

                bModified = true;
            }


            return  bModified;
        }

        /// <summary>
        /// Given a web.config document, check for assembly references to ActiveReports.HtmlExport, and
        /// add one if needed.  This will only be necessary is precompiled reports are used, but the
        /// designer/compiler doesn't know whether that is the case...
        /// </summary>
        /// <param name="webConfig">Node to search for existing assembly references</param>
        static private bool AddAssemblyReferences( XmlDocument webConfig )
        {
            bool bAdd = true;
            bool bModified = false;

            // This only checks compilation/assemblies. Any missing ancestors are created in the
            // same way as for the handlers.
            XmlNode assemblyNode = webConfig.SelectSingleNode("configuration/system.web/compilation/assemblies");

            // First make sure we need to do anything
            if(null == assemblyNode)
            {
                XmlNode config = webConfig.SelectSingleNode("configuration");

                // First make sure we are actually in a web.config...
                // This shouldn't really happen (because it isn't valid
                if(null == config)
                {
                    config = webConfig.AppendChild(webConfig.CreateElement("configuration"));
                }

                XmlNode systemWeb = config.SelectSingleNode("system.web");
                if( null == systemWeb )
                {
                    systemWeb = config.AppendChild(webConfig.CreateElement("system.web"));
                }

                XmlNode compilation = systemWeb.SelectSingleNode("compilation");
                if( null == compilation )
                {
                    compilation = systemWeb.AppendChild(webConfig.CreateElement("compilation"));
                }

                assemblyNode = compilation.AppendChild(webConfig.CreateElement("assemblies"));
            }
            else
            {
                // Loop through our existing references and see if we really need to add one
                foreach(XmlNode node in assemblyNode.ChildNodes)
                {
                    // Unlike the handler scan, this name compare is case-sensitive, so an "Add"
                    // element is skipped. The substring test also matches any assembly whose name
                    // contains ActiveReports.HtmlExport.
                    if(string.Compare(node.Name, "add")==0)
                    {
                        XmlAttribute assembly = (XmlAttribute)node.Attributes["assembly"];
                        // An add element that has no assembly attribute is ignored and does not
                        // stop the reference from being added.
                        if( null != assembly && assembly.Value.IndexOf("ActiveReports.HtmlExport") > -1 )
                        {
                            bAdd = false;
                            break;
                        }
                    }
                }
            }

            if( bAdd )
            {
                XmlElement addElement = webConfig.CreateElement("add");
                XmlAttribute attrAssembly = webConfig.CreateAttribute("assembly");

                // This will load the strong name for Html Export, then use the assembly
                // settings from web.config to make sure the reference is correct.
                // Web compiled assemblies (ActiveReport.???) will always reference the
                // other assemblies explicitly (the designer always uses the web.config
                // when compiling).
                Assembly partialAsm = null;
                partialAsm = Assembly.LoadWithPartialName("ActiveReports.HtmlExport");
                // If HtmlExport cannot be resolved, false is returned. Any compilation or
                // assemblies elements created above stay in the tree, but only count toward the
                // rewrite if the handler step also modifies the document.
                if(null==partialAsm)
                    return false;
                string strongName = partialAsm.FullName;

                attrAssembly.Value = strongName;
                addElement.Attributes.Append(attrAssembly);

                assemblyNode.AppendChild( addElement );
                bModified = true;
            }

            return bModified;
        }

        static private void ReportError( Project project, String message )
        {
            // When the IDE runs without UI, for example from the command line, a message box would
            // block, so the error goes to the trace log instead.
            if( project.DTE.SuppressUI )
            {
                // This overload treats the first argument as the message and the second as the
                // category, so the actual error text is logged as the category.
                System.Diagnostics.Trace.WriteLine("ActiveReports WebViewer Designer:", message);
            }
            else
            {
                IntPtr hWindow = new IntPtr(project.DTE.MainWindow.HWnd);
                // Control.FromHandle returns null for a native IDE window, and MessageBox.Show
                // with a null owner still shows the dialog, just without an owner window.
                IWin32Window win32Window = Control.FromHandle(hWindow);

                MessageBox.Show(win32Window, message, "ActiveReports.Web.Design", 
                    System.Windows.Forms.MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>
    /// Filter used to select code elements
    /// </summary>
    internal interface ICodeElementFilter
    {
        bool MatchFilter(CodeElement codeElement);
    }

    /// <summary>
    /// Matches classes that derive from a given type.
    /// </summary>
    internal class CodeElementFilterType : ICodeElementFilter
    {
        string fullTypeName;

        public CodeElementFilterType(string fullTypeName)
        {
            this.fullTypeName = fullTypeName;
        }

        public virtual bool MatchFilter(CodeElement codeElement)
        {
            // Only class elements are tested. Structs, interfaces and other kinds never match.
            if (codeElement.Kind == EnvDTE.vsCMElement.vsCMElementClass)
            {
                EnvDTE.CodeType ct = null;

                ct = (EnvDTE.CodeType)codeElement;

                // get_IsDerivedFrom takes the full type name and asks the code model whether the
                // class inherits from it.
                if ((ct != null) && (ct.get_IsDerivedFrom(fullTypeName)))
                    return true;
            }

            return false;
        }
    }
}
