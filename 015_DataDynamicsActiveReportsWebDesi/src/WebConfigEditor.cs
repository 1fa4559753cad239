/*
 * Makes sure the web project that hosts the viewer control has a web.config that registers two
 * export assemblies and three HTTP handlers. EnsureWebConfig looks for Web.config among the
 * project's top-level items by case-insensitive name, or tries to add one from a template. It then
 * loads the file as XML and hands it to UpdateWebConfig. UpdateWebConfig checks whether the root
 * element carries a default namespace, and if so maps it to the prefix bs so that both helpers can
 * switch to prefixed XPath queries. Each helper reports whether it appended anything, and the file
 * is written back only when one of them did. A helper that throws is reported through NotifyError,
 * and the other helper still runs.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using EnvDTE;

namespace DataDynamics.ActiveReports.Web.Design
{
	/// <summary>
	/// This class contains static methods used for editing web.config.
	/// </summary>
	internal class WebConfigEditor
	{
		/// <summary>
		/// Ensurs web.config is configured to contain needed infomartion in order for 
		/// ActiveReports.Web to run.
		/// </summary>
		public static void EnsureWebConfig( Project project )
		{
			// Stays false unless UpdateWebConfig reports a change, so a file that needs nothing is
			// not rewritten.
			bool modified = false;
			try
			{
				ProjectItem webconfigItem = null;

				// Only the project's top-level items are searched, so a web.config inside a
				// subfolder is not found by this loop.
				foreach ( ProjectItem _item in project.ProjectItems )
				{
					if ( string.Compare( _item.Name, "Web.config", true, CultureInfo.InvariantCulture ) == 0 )
					{
						//
						// Found the Web.config
						//
						webconfigItem = _item;
						break;
					}
				}

				//
				// if web.config item was not found, then add one.
				//
				if ( webconfigItem == null )
				{
					// If adding from the template throws, webconfigItem stays null and the method
					// ends without editing anything.
					try
					{
						// Get the version of VS that is instantiating the designer
						string version = ( project.DTE as DTE ).Version;
						// Hosts whose DTE version string starts with 8.0 get the
						// webconfig.vstemplate template; every other version gets the
						// csharpaddwebconfig.vsz wizard file.
						if ( version.StartsWith( "8.0" ) )
						{
							webconfigItem = project.ProjectItems.AddFromTemplate( "web.config", "webconfig.vstemplate" );
						}
						else
						{
							webconfigItem = project.ProjectItems.AddFromTemplate( "web.config", "csharpaddwebconfig.vsz" );
						}
					}
					catch ( Exception )
					{
						// continue, to see if Web.config already exists
					}
				}

				//
				// Once we have web.config try to edit it
				//
				if ( webconfigItem != null )
				{
					// get_FileNames(0) gives the item's path on disk, and the document is loaded
					// from and saved back to that same path.
					string file = webconfigItem.get_FileNames( 0 );
					XmlDocument xmlDocWebConfig = new XmlDocument();
					xmlDocWebConfig.Load( file );
					// UpdateWebConfig edits the document in memory; its return value alone decides
					// whether the save below runs.
					modified = UpdateWebConfig( xmlDocWebConfig, project );

					if ( modified )
					{
						xmlDocWebConfig.Save( file );
					}
				}
			}
			catch ( Exception ex )
			{
				// Any failure while finding, loading or saving the file is only traced, so it does
				// not stop the designer that called this method.
				Trace.WriteLine( "ActiveReports WebViewer Designer: Exception occured attempting to edit web.config: " + ex.ToString() );
			}
		}

		/// <summary>
		/// Examines and properly edits the web.config file to allow ActiveReports to work properly.
		/// </summary>
		public static bool UpdateWebConfig( XmlDocument xmlDocWebConfig, Project project )
		{
			bool modified = false;
			XmlNamespaceManager nsMgr = null;
			bool nameSpaceUsed = false;
			// With a default namespace on the root, unprefixed XPath names would not match the
			// elements, so the namespace is bound to bs; with no namespace, nsMgr stays null and
			// the unprefixed queries are used.
			string ns = xmlDocWebConfig.DocumentElement.NamespaceURI;
			if ( ns != string.Empty )
			{
				nameSpaceUsed = true;
				nsMgr = new XmlNamespaceManager( xmlDocWebConfig.NameTable );
				nsMgr.AddNamespace( "bs", ns );
			}

			//
			// Add assembly references to web.config
			//
			try
			{
				// References and handlers each sit in their own try block, so a failure while
				// adding references still lets the handler step run.
				if ( EnsureReferencesExist( xmlDocWebConfig, nameSpaceUsed, nsMgr ) )
					modified = true;
			}
			catch ( Exception e )
			{
				string reference = WebDesignStrings.GetString( WebDesignStrings.CantAddAssemblyReferenceKey );
				reference += "\n" + e.ToString();
				// The user sees the localized message followed by the full exception text.
				NotifyError( project, reference );
			}

			//
			// Ensure the http handlers are present
			//
			try
			{
				if ( EnsureHttpHandlersExist( xmlDocWebConfig, nameSpaceUsed, nsMgr ) )
					modified = true;
			}
			catch ( Exception e )
			{
				string handlers = WebDesignStrings.GetString( WebDesignStrings.CantAddHandlersKey );
				handlers += "\n" + e.ToString();
				NotifyError( project, handlers );
			}
			// True if either step appended something; a step that threw does not set modified.
			return modified;
		}

		/// <summary>
		/// Makes sure httpHandlers under system.web has an add entry for each handler type, and
		/// rewrites each matching entry's type so that it names the current handler assembly. The
		/// three arrays are parallel: index i pairs a handler class, its path pattern and whether
		/// an entry was found for it. Returns true only when new entries are appended; rewriting
		/// the type of an existing entry does not count as a change.
		/// </summary>
		private static bool EnsureHttpHandlersExist( XmlDocument xmlDocWebConfig, bool nameSpaceUsed, XmlNamespaceManager nsMgr )
		{
			string ns = xmlDocWebConfig.DocumentElement.NamespaceURI;

			bool modified = false;
			int counter = 0;

			//
			// Handle specific handlers
			//
			string[] HandlerTypes = new string[]
			{
				"DataDynamics.ActiveReports.Web.Handlers.RpxHandler",
				"DataDynamics.ActiveReports.Web.Handlers.CompiledReportHandler",
				"DataDynamics.ActiveReports.Web.Handlers.WebCacheAccessHandler"
			};

			string[] HandlerPaths = new string[]
			{
				"*.rpx",
				"*.ActiveReport",
				"*.ArCacheItem"
			};

			bool[] HaveHandler = new bool[]
			{
				false,
				false,
				false
			};

			// The type strings need the full name of the assembly that holds the handlers, in this
			// build the engine's: "Core, Version=..., Culture=neutral, PublicKeyToken=null".
			Assembly ar = typeof( WebViewer ).Assembly;
			if ( ar == null )
			{
				Trace.WriteLine( "WebConfigEditor: Could not load ActiveReports.Web Assembly." );
				return false;
			}

			// Type values are built as the handler class name, a comma, then this assembly's full
			// name, giving an assembly-qualified type string.
			string versionString = ar.FullName;
			XmlNode httpHandlers;
			if ( nameSpaceUsed )
			{
				httpHandlers = xmlDocWebConfig.SelectSingleNode( "//bs:configuration/bs:system.web/bs:httpHandlers", nsMgr );
			}
			else
			{
				httpHandlers = xmlDocWebConfig.SelectSingleNode( "//configuration/system.web/httpHandlers" );
			}

			// When the section is missing, configuration and system.web are reused if present or
			// created if not, and an empty httpHandlers is appended; no handler is marked found,
			// so the loop below adds all three.
			if ( httpHandlers == null )
			{
				//
				// Couldn't find httpHandlers section; so try to add one
				//
				XmlNode config;
				if ( nameSpaceUsed )
				{
					config = xmlDocWebConfig.SelectSingleNode( "//bs:configuration", nsMgr );
				}
				else
				{
					config = xmlDocWebConfig.SelectSingleNode( "//configuration" );
				}
				if ( config == null )
					config = xmlDocWebConfig.AppendChild( xmlDocWebConfig.CreateElement( string.Empty, "configuration", ns ) );

				XmlNode systemWeb;
				if ( nameSpaceUsed )
				{
					systemWeb = config.SelectSingleNode( "//bs:configuration/bs:system.web", nsMgr );
				}
				else
				{
					systemWeb = config.SelectSingleNode( "//configuration/system.web" );
				}
				if ( systemWeb == null )
					systemWeb = config.AppendChild( xmlDocWebConfig.CreateElement( string.Empty, "system.web", ns ) );

				httpHandlers = systemWeb.AppendChild( xmlDocWebConfig.CreateElement( string.Empty, "httpHandlers", ns ) );
			}
			else
			{
				// loop through the handlers and see if any existing ones can be modified to work with AR 
				foreach ( XmlNode node in httpHandlers.ChildNodes )
				{
					// Element names are compared case-insensitively. A type value matches when it
					// contains a handler's class name anywhere, and the checks run in array order,
					// so each entry is credited to at most one handler.
					if ( string.Compare( node.Name, "add", true ) == 0 )
					{
						XmlAttribute _attribute = node.Attributes["type"];

						if ( _attribute != null && _attribute.Value != null )
						{
							if ( _attribute.Value.IndexOf( HandlerTypes[0] ) > -1 )
							{
								counter++;
								HaveHandler[0] = true;
								// The matched entry's type is overwritten in place with the
								// current assembly name, while its verb and path are left as they
								// were.
								_attribute.Value = string.Format( "{0}, {1}", HandlerTypes[0], versionString );
							}
							else if ( _attribute.Value.IndexOf( HandlerTypes[1] ) > -1 )
							{
								counter++;
								HaveHandler[1] = true;
								_attribute.Value = string.Format( "{0}, {1}", HandlerTypes[1], versionString );
							}
							else if ( _attribute.Value.IndexOf( HandlerTypes[2] ) > -1 )
							{
								counter++;
								HaveHandler[2] = true;
								_attribute.Value = string.Format( "{0}, {1}", HandlerTypes[2], versionString );
							}
						}
					}
				}
			}
			//
			// Go through HandlerTypes to see if any of the handlers are missing
			//
			XmlAttribute verb = null;
			XmlAttribute path = null;
			XmlAttribute type = null;

			// The add loop runs only when fewer matching entries than handlers were counted;
			// inside it, HaveHandler decides for each index whether an entry is appended.
			if ( counter < HaveHandler.Length )
			{
				for ( int i = 0; i < HaveHandler.Length; i++ )
				{
					if ( !HaveHandler[i] )
					{
						// New entries get verb *, the handler's path pattern and the
						// assembly-qualified type; for example, index 0 yields path *.rpx with the
						// RpxHandler class name followed by the assembly's full name.
						verb = xmlDocWebConfig.CreateAttribute( string.Empty, "verb", string.Empty );
						path = xmlDocWebConfig.CreateAttribute( string.Empty, "path", string.Empty );
						type = xmlDocWebConfig.CreateAttribute( string.Empty, "type", string.Empty );

						verb.Value = "*";
						type.Value = string.Format( "{0}, {1}", HandlerTypes[i], versionString );
						path.Value = HandlerPaths[i];

						// The add element is created in the document's namespace so that it
						// matches its siblings, while its attributes are created with no
						// namespace.
						XmlElement handler = xmlDocWebConfig.CreateElement( string.Empty, "add", ns );
						handler.Attributes.Append( verb );
						handler.Attributes.Append( path );
						handler.Attributes.Append( type );

						httpHandlers.AppendChild( handler );
						modified = true;
					}
				}
			}
			return modified;
		}

		/// <summary>
		/// Helper method to configure the web.config
		/// </summary>
		private static bool EnsureReferencesExist( XmlDocument xmlDocWebConfig, bool nameSpaceUsed, XmlNamespaceManager nsMgr )
		{
			// Makes sure compilation/assemblies under system.web lists the HtmlExport and
			// PdfExport assemblies. Both need flags start true, and each is cleared when an
			// existing add entry's assembly value contains that assembly's short name.
			string ns = xmlDocWebConfig.DocumentElement.NamespaceURI;

			bool needsHtmlExport = true;
			bool needsPdfExport = true;
			bool needsUpdating = false;

			XmlNode compileAssemblies;
			if ( nameSpaceUsed )
			{
				compileAssemblies = xmlDocWebConfig.SelectSingleNode( "//bs:configuration/bs:system.web/bs:compilation/bs:assemblies", nsMgr );
			}
			else
			{
				compileAssemblies = xmlDocWebConfig.SelectSingleNode( "//configuration/system.web/compilation/assemblies", nsMgr );
			}
			// When assemblies is missing, system.web and compilation are reused or created and an
			// empty assemblies element is appended, so both references will be added.
			if ( compileAssemblies == null )
			{
				//
				// assemblies refence didn't exist
				//
				XmlNode webSettings;
				XmlNode compilationSettings;

				if ( nameSpaceUsed )
				{
					webSettings = xmlDocWebConfig.SelectSingleNode( "//bs:configuration/bs:system.web", nsMgr );
				}
				else
				{
					webSettings = xmlDocWebConfig.SelectSingleNode( "//configuration/system.web", nsMgr );
				}
				if ( webSettings == null )
					webSettings = xmlDocWebConfig.DocumentElement.AppendChild( xmlDocWebConfig.CreateElement( string.Empty, "system.web", ns ) );

				if ( nameSpaceUsed )
				{
					compilationSettings = xmlDocWebConfig.SelectSingleNode( "//bs:configuration/bs:system.web/bs:compilation", nsMgr );
				}
				else
				{
					compilationSettings = xmlDocWebConfig.SelectSingleNode( "//configuration/system.web/compilation" );
				}
				if ( compilationSettings == null )
					compilationSettings = webSettings.AppendChild( xmlDocWebConfig.CreateElement( string.Empty, "compilation", ns ) );

				compileAssemblies = compilationSettings.AppendChild( xmlDocWebConfig.CreateElement( string.Empty, "assemblies", ns ) );
			}
			else
			{
				//
				// The assemblies reference already existed
				// loop through the assemblies and see if our reference is already there
				//
				foreach ( XmlNode node in compileAssemblies.ChildNodes )
				{
					// Unlike the handler scan, element names here are compared case-sensitively,
					// so only lowercase add entries are counted.
					if ( string.Compare( node.Name, "add" ) == 0 )
					{
						XmlAttribute _attribute = node.Attributes["assembly"];
						if ( _attribute != null )
						{
							if ( _attribute.Value.IndexOf( "ActiveReports.HtmlExport" ) != -1 )
							{
								if ( needsHtmlExport )
									needsHtmlExport = false;
							}
							if ( _attribute.Value.IndexOf( "ActiveReports.PdfExport" ) != -1 )
							{
								if ( needsPdfExport )
									needsPdfExport = false;
							}
						}
					}
				}
			}

			// Both references are already present, so the document is left as it is and false is
			// returned.
			if ( !needsHtmlExport && !needsPdfExport )
				return false;

			if ( needsHtmlExport )
			{
				XmlElement add = xmlDocWebConfig.CreateElement( string.Empty, "add", ns );
				XmlAttribute assemblyAttribute = xmlDocWebConfig.CreateAttribute( string.Empty, "assembly", string.Empty );
				// The full name written to the entry comes from loading the assembly by its
				// partial name; if it cannot be loaded, the method returns false at once, without
				// adding this entry or looking at the next.
				Assembly ar = Assembly.LoadWithPartialName( "ActiveReports.HtmlExport" );
				if ( ar == null )
					return false;

				assemblyAttribute.Value = ar.FullName;
				add.Attributes.Append( assemblyAttribute );

				compileAssemblies.AppendChild( add );
				needsUpdating = true;
			}


			if ( needsPdfExport )
			{
				XmlElement add = xmlDocWebConfig.CreateElement( string.Empty, "add", ns );
				XmlAttribute assemblyAttribute = xmlDocWebConfig.CreateAttribute( string.Empty, "assembly", string.Empty );
				Assembly ar = Assembly.LoadWithPartialName( "ActiveReports.PdfExport" );
				if ( ar == null )
					return false;

				assemblyAttribute.Value = ar.FullName;
				add.Attributes.Append( assemblyAttribute );

				compileAssemblies.AppendChild( add );
				needsUpdating = true;
			}
			// True when at least one reference entry was appended.
			return needsUpdating;
		}

		/// <summary>
		/// Shows the message in a modal error box owned by the DTE main window, found from its
		/// window handle. When the host suppresses UI, as wizards do, the text goes to Trace
		/// instead and no box is shown.
		/// </summary>
		private static void NotifyError( Project project, string message )
		{
			//
			// If we are not supposed to show any UI (e.g. wizards) then print out the warning
			// to the output window instesd of making MessageBox.Show call
			//
			if ( project.DTE.SuppressUI )
			{
				Trace.WriteLine( "ActiveReports WebViewer Designer:", message );
				return;
			}

			System.IntPtr hwnd = new System.IntPtr( (long) project.DTE.MainWindow.HWnd );
			System.Windows.Forms.IWin32Window window = Control.FromHandle( hwnd );
			MessageBox.Show( window, message, "ActiveReports.Web.Design", MessageBoxButtons.OK, MessageBoxIcon.Error );
		}
	}
}
