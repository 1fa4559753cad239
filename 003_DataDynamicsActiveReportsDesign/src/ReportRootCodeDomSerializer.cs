/*
 * Root serializer for reports that delegates the code generation to the serializer named by the
 * RootDesignerSerializerAttribute on Component, then adds resource handling around it. In projects
 * that are not web sites, it adds a ResourceManager declaration to InitializeComponent after
 * serializing, and after deserializing it calls EndInit on every container component that supports
 * it. In web site projects, it temporarily replaces the manager's IResourceService with a
 * FileResourceService that points at the report's .resx under App_GlobalResources, and restores
 * the previous service in a finally block. Serialize writes a resourceFileName local into
 * InitializeComponent, and Deserialize reads that local back to locate the same file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using EnvDTE;
using System.IO;
using System.ComponentModel.Design;
using System.Resources;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Design
{
	public class ReportRootCodeDomSerializer : CodeDomSerializer
	{
		/// <summary>
		/// Folder under the web site root where report .resx files are looked up and, when missing,
		/// created.
		/// </summary>
		const string APP_GLOBAL_RESOURCES = "App_GlobalResources";
		/// <summary>
		/// Marker that GetReportCodePath looks for in the report's path to copy its subfolder
		/// layout into App_GlobalResources.
		/// </summary>
		const string APP_CODE = "App_Code";
        /// <summary>
        /// Selects C# or VB forms in AddResourceReference; it stays true unless the project's code
        /// model is VB or a converter call passes false.
        /// </summary>
        bool converterIsCSharp = true;
	    /// <summary>
	    /// Makes the project language check in Serialize run only once for each serializer
	    /// instance.
	    /// </summary>
	    bool codeRevised = false;

		private void CloseDocument(ProjectItem projectItem, vsSaveChanges saveChanges)
		{
			if (projectItem != null && projectItem.Document != null)
				projectItem.Document.Close(saveChanges);
		}

		/// <summary>
		/// Depth-first search: it checks path\fileName first, then each subdirectory in turn, and
		/// returns the first full path found. The empty string means not found, and a path that
		/// does not exist is not enumerated.
		/// </summary>
		private static string FindFile(
			string path, string fileName)
		{
			string filePath = Path.Combine(path, fileName);
			if (File.Exists(filePath)) 
				return filePath;
			if (Directory.Exists(path))
			{
				foreach(string folder in Directory.GetDirectories(path))
				{
					string result = FindFile(folder, fileName);
					if (result != string.Empty)
						return result;
				}
			}
			return string.Empty;
		}

		public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
		{
			object deserialized = null;
			// create a resource service and set it on the manager, and
			// redirect so that we get our own resx file.
			CodeDomSerializer baseSerializer = GetBaseSerializer(manager);
			// GetBaseSerializer gives null when the attribute, the designer host or the serializer
			// type cannot be resolved; in that case nothing is deserialized.
			if (baseSerializer == null)
				return null;

			CodeTypeDeclaration typeDecl = codeObject as CodeTypeDeclaration;
			// The manager is passed as the service provider, so the web site check reads the
			// ProjectItem service from it.
			if (!CodeTypeLocator.IsWebSiteProject(manager))
			{
				deserialized = baseSerializer.Deserialize(manager, typeDecl);

				// end the initialization of all components to avoid messing up 
				// with serialized BeginInit/EndInit calls
				IDesignerHost host = ((IServiceProvider)((IComponent)deserialized).Site).GetService(typeof(IDesignerHost)) as IDesignerHost;
				foreach (IComponent component in host.Container.Components)

					if (component is ISupportInitialize)
						((ISupportInitialize)component).EndInit();

				return deserialized;
			}

			// get the resource file for this report
			ProjectItem projectItem = GetProjectItem(manager);
			// Prefers the resourceFileName literal that Serialize wrote into InitializeComponent;
			// when it is missing or empty, it falls back to the report file name, so "Report1.cs"
			// gives "Report1.resx".
			string resourceFileName = GetReportResourceFileName(typeDecl);
			if (resourceFileName == null || resourceFileName.Length == 0)
				resourceFileName = GetResXFileNameFromReport(projectItem);

			// Keeps the bare file name, because the fallback search below matches on the name
			// alone, not on the combined path.
			string resourceFileNameBackup = resourceFileName;
			resourceFileName = Path.Combine("App_GlobalResources", resourceFileName);
			// Expected location is <project full path>\App_GlobalResources\<name>; for example,
			// Report1.resx becomes <project>\App_GlobalResources\Report1.resx.
			resourceFileName = Path.Combine(DteUtil.GetProjectFullPath(projectItem.ContainingProject), resourceFileName);

			// search for the file when resource isn't in it's expectes place
			if (!File.Exists(resourceFileName))
			{
				string SearchPath = Path.Combine(DteUtil.GetProjectFullPath(projectItem.ContainingProject), APP_GLOBAL_RESOURCES);
				string path = FindFile(SearchPath, resourceFileNameBackup);
				// When no copy is found in any subfolder, deserialization runs with the manager's
				// existing resource service.
				if (path == string.Empty)
					return baseSerializer.Deserialize(manager, typeDecl);
				resourceFileName = path;
			}

			// save the resource service, then remove it and add our own
			IResourceService svc = manager.GetService(typeof(IResourceService)) as IResourceService;
			IServiceContainer container = manager.GetService(typeof(IServiceContainer)) as IServiceContainer;
			// The service is removed before adding the new one, because IServiceContainer does not
			// accept a second registration of the same type.
			container.RemoveService(typeof(IResourceService));
			FileResourceService newSvc = new FileResourceService(resourceFileName);
			container.AddService(typeof(IResourceService), newSvc);
			try
			{
				deserialized = baseSerializer.Deserialize(manager, typeDecl);
			}
			catch
			{
				// Any failure during deserialization yields null instead of an exception.
				deserialized = null;
			}
			finally
			{
				// Runs in every case: it releases the file-backed service and puts the saved
				// service back, so the manager is left as it was found.
				container.RemoveService(typeof(IResourceService));
				newSvc.Dispose();
				container.AddService(typeof(IResourceService), svc);
			}
			return deserialized;
		}

		private CodeMemberMethod FindInitMethod(CodeTypeDeclaration codeTypeDeclaration)
		{
			// Returns the first method named InitializeComponent, or null when the type has none.
			return FindMethod(codeTypeDeclaration, "InitializeComponent");
		}

		private CodeMemberMethod FindMethod(CodeTypeDeclaration codeTypeDeclaration, string methodName)
		{
			foreach (CodeTypeMember codeTypeMember in codeTypeDeclaration.Members)
			{
				if (codeTypeMember is CodeMemberMethod
					&& codeTypeMember.Name == methodName)
					return codeTypeMember as CodeMemberMethod;
			}
			return null;
		}

		private CodeStatement FindStatement(
			CodeStatementCollection statementCollection, string varName)
		{
			// Only top-level statements are scanned, and the first local declaration with exactly
			// this name wins; declarations inside nested blocks are not seen.
			for (int i = 0; i < statementCollection.Count; i++)
			{
				if (statementCollection[i] is CodeVariableDeclarationStatement &&
					((CodeVariableDeclarationStatement)statementCollection[i]).Name
					 == varName)
					return statementCollection[i];
			}
			return null;
		}

		/// <summary>
		/// Makes sure the report's .resx exists as a project item under App_GlobalResources and
		/// returns that item, creating the folder, a matching subfolder and an empty file when
		/// needed. Example: a report at &lt;site&gt;\App_Code\Reports\Report1.cs gives spath
		/// "Reports\", so App_GlobalResources\Reports is created, and if no Report1.resx is found,
		/// an empty App_GlobalResources\Reports\Report1.resx is created and added.
		/// </summary>
		private ProjectItem GetGlobalResourcesFileName(IServiceProvider serviceProvider)
		{
			ProjectItem projectItem = GetProjectItem(serviceProvider);
			string resourceFileName = GetResXFileNameFromReport(projectItem);

			Project project = projectItem.ContainingProject;
			ProjectItem folder = DteUtil.FindProjectItem(project.ProjectItems, APP_GLOBAL_RESOURCES);

			if (folder == null)
				folder = project.ProjectItems.AddFolder(APP_GLOBAL_RESOURCES, "");

			// The recursive lookup uses the bare file name, before any subfolder prefix is added
			// below, so an existing file with that name in any subfolder is reused.
			ProjectItem resourceFile = DteUtil.FindProjectItemRecursive(folder, resourceFileName);

			string spath = DteUtil.GetItemProperty(projectItem, "FullPath");
			spath = GetReportCodePath(spath, DteUtil.GetFileName(projectItem));

			string codeFileFullPath = DteUtil.GetItemFullPath(folder);

			// A report directly in App_Code gives an empty spath and one outside App_Code gives
			// null; both keep the file at the top of App_GlobalResources.
			if (spath != null && string.Empty != spath)
			{
				string fullNamespacePath = Path.Combine(codeFileFullPath, spath);

				if (!Directory.Exists(fullNamespacePath))
					Directory.CreateDirectory(fullNamespacePath);
                
				resourceFileName = spath + resourceFileName;
			}

			if (resourceFile == null)
			{
				resourceFileName = Path.Combine(codeFileFullPath, resourceFileName);

				// File.Create leaves a zero-length file; the stream is closed straight away so the
				// project system can add the file.
				FileStream fs = File.Create(resourceFileName);
				fs.Close();

				resourceFile = folder.ProjectItems.AddFromFile(resourceFileName);
			}

			// The file is closed without saving, so no editor document for it is left open.
			CloseDocument(resourceFile, vsSaveChanges.vsSaveChangesNo);

			return resourceFile;

		}

		private ProjectItem GetProjectItem(IServiceProvider serviceProvider)
		{
			return serviceProvider.GetService(typeof(ProjectItem)) as ProjectItem;
		}

		private string GetResXFileNameFromReport(ProjectItem projectItem)
		{
			string reportFileName = DteUtil.GetFileName(projectItem);
			// Swaps only the extension, so "Report1.vb" becomes "Report1.resx".
			return Path.ChangeExtension(reportFileName, "resx");
		}

		/// <summary>
		/// Reads the string literal that initializes the resourceFileName local in
		/// InitializeComponent; it returns an empty string when the method or the local is missing,
		/// or when the initializer is not a string literal.
		/// </summary>
		private string GetReportResourceFileName(CodeTypeDeclaration typeDeclaration)
		{
			CodeMemberMethod method = FindInitMethod(typeDeclaration);
			if (method == null) return string.Empty;

			CodeVariableDeclarationStatement varDecl =
				FindStatement(method.Statements, "resourceFileName")
					as CodeVariableDeclarationStatement;
			if (varDecl == null) return string.Empty;

			CodePrimitiveExpression primExpr =
				varDecl.InitExpression as CodePrimitiveExpression;
			if (primExpr == null) return string.Empty;

			if (!(primExpr.Value is string)) return string.Empty;

			return primExpr.Value as string;
		}

		private CodeDomSerializer GetBaseSerializer(IDesignerSerializationManager manager)
		{
			// Takes the serializer type name from the root designer serializer attribute on
			// Component and lets the designer host resolve it to a type.
			RootDesignerSerializerAttribute rsAttr =
				(TypeDescriptor.GetAttributes(typeof(Component))[
					typeof(RootDesignerSerializerAttribute)] as RootDesignerSerializerAttribute);
			if (rsAttr == null)
				return null;

			IDesignerHost host =
				(((IServiceProvider)manager).GetService(typeof(IDesignerHost)) as IDesignerHost);
			if (host == null)
				return null;

			Type t = host.GetType(rsAttr.SerializerTypeName);
			if (t == null)
				return null;

			// A new base serializer instance is created on every call.
			return Activator.CreateInstance(t) as CodeDomSerializer;
		}

        private bool AddResourceReference(CodeTypeDeclaration typeDeclaration, string resourceType, string resourceFileName, ProjectItem projectItem, bool cSharp)
        {
            // Defaults webProject to true, so the web site form of the declarations is produced.
            return AddResourceReference(typeDeclaration, resourceType, resourceFileName, projectItem, cSharp, true);
        }

		/// <summary>
		/// Adds the declarations that resource lookups in InitializeComponent depend on. Each one
		/// is inserted at index 0, so the last one inserted comes first: for web projects,
		/// resourceFileName comes first and resources second. Returns false when there is no type
		/// declaration or InitializeComponent method, or when a project that is not a web site
		/// already declares resources.
		/// </summary>
		private bool AddResourceReference(
			CodeTypeDeclaration typeDeclaration, string resourceType, string resourceFileName, 
            ProjectItem projectItem, bool cSharp, bool webProject)
		{
            // add references to resources to the init method
			if (typeDeclaration == null)
			{
				return false;
			}
			
			CodeMemberMethod method = FindInitMethod(typeDeclaration);
			if (method == null)
				return false;

			CodeVariableDeclarationStatement varDecl =
				FindStatement(method.Statements, "resources")
					as CodeVariableDeclarationStatement;
            if (varDecl != null) {
                // Web projects drop any existing resources declaration and build a new one; other
                // projects keep the existing one and stop, so repeated runs do not declare it
                // twice.
                if (webProject)
                    method.Statements.Remove(varDecl);
                else
                    return false;
            }

			// this line creates the second statement of the InitializeComponent method.
			// CSharp: System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(testreport));
			// Basic:  Dim resources As System.Resources.ResourceManager = New System.Resources.ResourceManager(GetType(testreport))
            if (!webProject)
            {
                CodeVariableDeclarationStatement cvds = new CodeVariableDeclarationStatement(
                    "System.Resources.ResourceManager", "resources",
				   new CodeObjectCreateExpression(
                    "System.Resources.ResourceManager",
					new CodeExpression[] { new CodeTypeOfExpression(resourceType) }
					));
				// Placed at the top so that it is declared before any statement in the method
				// reads from resources.
				method.Statements.Insert(0, cvds);
            }
            else
            {
                if (!cSharp)
                {
                    // creates a GetResourceManager method returning a static ResourceManager
                    //shared function Private GetResourceManager() As Global.System.Resources.ResourceManager 
                    //    retrun testreport.ResourceManager
                    //End Function
                    CodeMemberMethod cmm = new CodeMemberMethod();
                    // Added as a new member of the report type for VB; the resources local below
                    // is then initialized by calling it.
                    cmm.Name = "GetResourceManager";
                    cmm.ReturnType = new CodeTypeReference("System.Resources.ResourceManager");
                    CodePropertyReferenceExpression cpre =
                        new CodePropertyReferenceExpression(
                            new CodeTypeReferenceExpression(resourceType), "ResourceManager");
                    cmm.Statements.Add(new CodeMethodReturnStatement(cpre));

                    typeDeclaration.Members.Add(cmm);
                }

                CodeVariableDeclarationStatement cvds =
                    new CodeVariableDeclarationStatement("System.Resources.ResourceManager", "resources");
                if (cSharp)
                {
                    CodePropertyReferenceExpression cpre =
                        new CodePropertyReferenceExpression(new CodeTypeReferenceExpression(resourceType),
                                                            "ResourceManager");
                    // For C#, resources is initialized from the static ResourceManager property of
                    // the resource type; for example, "Resources.Report1" gives
                    // Resources.Report1.ResourceManager.
                    cvds.InitExpression = cpre;
                    method.Statements.Insert(0, cvds);
                }
                else
                {
                    CodeMethodInvokeExpression cmie = new CodeMethodInvokeExpression();
                    cmie.Method.MethodName = "GetResourceManager";
                    cvds.InitExpression = cmie;
                    method.Statements.Insert(0, cvds);
                }
            }

            if (method != null)
            {

                if (webProject)
                {
                    // Only web projects record the .resx name; GetReportResourceFileName reads
                    // this declaration back when the report is deserialized.
                    CodeVariableDeclarationStatement cvds =
				        new CodeVariableDeclarationStatement(typeof(string),
					    "resourceFileName");
			        // e.g.: string resourceFileName = "report1.resx";
			        cvds.InitExpression = new CodePrimitiveExpression(resourceFileName);
			        method.Statements.Insert(0, cvds);
                }
            }

            return true;
		}

		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
            // A null converter file name means the report name and language come from the project
            // item in the manager.
            return Serialize(manager, value, (string)null, false);
        }

        /// <summary>
        /// Serializes the report, taking the report file name and the C# or VB choice from a
        /// converter when converterFileName is given, and from the current project item otherwise.
        /// </summary>
        public object
            Serialize(System.ComponentModel.Design.Serialization.IDesignerSerializationManager manager, object value,
                      string converterFileName, bool converterIsCSharp)
        {
			InheritanceService inheritanceService = (InheritanceService)manager.GetService(typeof(InheritanceService));
			if (inheritanceService != null)
			{
				// Inherited components are taken out of the container before the base serializer
				// runs and are added back afterwards through AddInheritedComponents. The loop runs
				// backwards so that removing one entry does not shift entries not yet visited.
				for (int i = ((IComponent)value).Site.Container.Components.Count - 1; i >= 0; i--)
				{
					IComponent component = ((IComponent)value).Site.Container.Components[i];
					if (inheritanceService.GetInheritanceAttribute(component).InheritanceLevel != InheritanceLevel.NotInherited)
						((IComponent)value).Site.Container.Remove(component);
				}
			}
			string resourceFileName = null;
			object codeObject = null;

			CodeTypeDeclaration typeDeclaration = null;

			ProjectItem projectItem = GetProjectItem(manager);
			string reportFileName = DteUtil.GetFileName(projectItem);

			// A converter call overrides both the report name and the language, and the language
			// is stored in the field for later calls.
			if (converterFileName != null)
			{
                reportFileName = converterFileName;
			    this.converterIsCSharp = converterIsCSharp;
			}
            else
            {
                projectItem = GetProjectItem(manager);
                
                if (projectItem != null)
                {
                    reportFileName = DteUtil.GetFileName(projectItem);
                
                    if (!codeRevised)
                    {
                        codeRevised = true;
                        // Only a VB code model switches the generated declarations to the VB form;
                        // any other language keeps the C# form.
                        if (projectItem.ContainingProject.CodeModel.Language == CodeModelLanguageConstants.vsCMLanguageVB)
                        {
                            this.converterIsCSharp = false;
                        }
                    }
                }
            }

            // get the base serializer for this type of object
			CodeDomSerializer baseSerializer = GetBaseSerializer(manager);
            if (baseSerializer == null)
				return null;

		    if (!CodeTypeLocator.IsWebSiteProject(manager))
            {
                ((ActiveReport3) value).IsSerializing = true;
                // IsSerializing stays true only during the base serializer call.
                codeObject = baseSerializer.Serialize(manager, value);
                ((ActiveReport3) value).IsSerializing = false;

                typeDeclaration = codeObject as CodeTypeDeclaration;
                // For projects that are not web sites, the resource type is the report's own Name,
                // and webProject is false, so only the ResourceManager declaration is added.
                AddResourceReference(typeDeclaration, ((ActiveReport3) value).Name, Path.ChangeExtension(reportFileName, ".resx"), projectItem, this.converterIsCSharp, false);

                if (inheritanceService != null)
                    inheritanceService.AddInheritedComponents((IComponent) value, ((IComponent) value).Site.Container);

                return codeObject;
		    }

            // get the container service and remove it - we'll plug our own one in
            IServiceContainer container = manager.GetService(typeof(IServiceContainer)) as IServiceContainer;
			// Without a service container the resource service cannot be swapped, so web site
			// serialization returns null.
			if (container == null)
				return null;

			// save the old resource service
			IResourceService oldService = manager.GetService(typeof(IResourceService)) as IResourceService;
			if (oldService != null)
				container.RemoveService(typeof(IResourceService));

			// Resolves or creates the report's .resx under App_GlobalResources, as
			// GetGlobalResourcesFileName describes, and uses its full path for the temporary
			// service.
			resourceFileName = DteUtil.GetItemFullPath(GetGlobalResourcesFileName(manager));
            
            // set the resource file name for this report file
			FileResourceService newService = new FileResourceService(resourceFileName);
			container.AddService(typeof(IResourceService), newService);
			try
			{
                ((ActiveReport3)value).IsSerializing = true;
                codeObject = baseSerializer.Serialize(manager, value);
                ((ActiveReport3)value).IsSerializing = false;

                typeDeclaration = codeObject as CodeTypeDeclaration;
				// The web site form refers to the resource class generated for the .resx; for
				// example, Report1.cs gives the type name "Resources.Report1".
				if (projectItem != null)
					AddResourceReference(
						typeDeclaration, "Resources." + Path.GetFileNameWithoutExtension(reportFileName), 
						Path.ChangeExtension(reportFileName, ".resx"), projectItem, this.converterIsCSharp);
			}
			catch (Exception ex)
			{
			    // The error is reported through the manager, and the method returns null instead
			    // of throwing.
			    manager.ReportError(ex);
			    codeObject = null;
			}
            finally
            {
                // Disposing the service releases its writer, and the previous service is
                // registered again only if one existed.
                container.RemoveService(typeof(IResourceService));
                newService.Dispose();

                // restore old resource service
                if (oldService != null)
                    container.AddService(typeof (IResourceService), oldService);
            }
			if (inheritanceService != null)
                inheritanceService.AddInheritedComponents((IComponent)value, ((IComponent)value).Site.Container);


            return codeObject;
        }

	    /// <summary>
	    /// Returns the part of the path between App_Code and the file name, or null when App_Code
	    /// does not appear. Example: C:\Site\App_Code\Reports\Report1.cs gives "Reports\"; a file
	    /// directly in App_Code gives an empty string.
	    /// </summary>
	    private string GetReportCodePath(string sourceFullPath, string codeFileName)
		{
			if (sourceFullPath == null)
				return null;

			int idxCode = sourceFullPath.IndexOf(APP_CODE);
			if (idxCode == -1)
				return null;
			int idxLen = idxCode + APP_CODE.Length;
			if (idxLen >= sourceFullPath.Length + 1)
				return null;
			// Skips the separator that follows App_Code; the Replace call then removes the file
			// name, leaving only the folder part with its trailing separator.
			string spath = sourceFullPath.Substring(idxLen + 1);
			spath = spath.Replace(codeFileName, string.Empty);
			return spath;
		}
	}
}
