/*
 * User control that hosts the explorer tree and its image list and forwards the report and display
 * settings to it. Setting Report, or setting ReportDesigner, which supplies its report, hands the
 * report to the tree. Each visibility flag triggers a rebuild only when its value changes, while
 * ModifyParameters is read by the tree at right-click time. Disposal tears down the tree and the
 * image list, and it disposes the report unless the report belongs to the attached designer.
 */
namespace DataDynamics.ActiveReports.Design
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Security.Permissions;
	using System.Xml;
	using System.Runtime.InteropServices;

	public class ReportExplorer : UserControl ,DataDynamics.ActiveReports.Design.InternalC.IReportExplorer , System.IDisposable
	{
        #region Fields

        private Designer                explorerDesigner;
        private System.Windows.Forms.ImageList	imageList;
		private System.ComponentModel.IContainer components;
		private ExplorerTreeView		treeView;
		private bool					disposed = false;
		private bool					contentsVisible = true;
		private bool					fieldsVisible = true;
		private bool					parametersVisible = true;
		private bool					modifyParameters = true;
		private bool					reportSettingsVisible = true;
		private ActiveReport3			report = null;

        #endregion

        #region Constructor

        public ReportExplorer()
		{
			InitializeComponent();
			Resources.DescriptionCatalog.Resources = Resources.DesignerSettings.DescriptionResources;
		}

        public void Dispose()
        {
            Dispose(true);
            
        }

        protected override void Dispose( bool disposing )
        {
            // The report is disposed only when no designer is attached or the designer holds a
            // different report. A report taken from the designer is left for the designer to
            // dispose.
            if( disposing && !disposed)
            {
                if(components != null)
                    components.Dispose();

                if(treeView != null)
                {
                    treeView.Dispose();
                    treeView = null;
                }
                if(report 	!= null)
                {
                    if(explorerDesigner == null || explorerDesigner.Report != report)
                        report.Dispose();
                    report = null;
                }

                if(imageList!=null)
                {
                    ((IDisposable)imageList).Dispose();
                    imageList = null;
                }
                disposed = true;
            }
            base.Dispose( disposing );
        }


        ~ReportExplorer()
        {
            Dispose(false);
            GC.SuppressFinalize(this);
        }

        #endregion
		

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ReportExplorer));
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.treeView = new ExplorerTreeView();
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.Images.Add(Images.Report);
            this.imageList.Images.Add(Images.Section);
            this.imageList.Images.Add(Images.Control);
			this.imageList.Images.Add(Images.XmlDocument);
			this.imageList.Images.Add(Images.XmlNode);
			this.imageList.Images.Add(Images.XmlAttribute);
			this.imageList.Images.Add(Images.XmlAttribute);
			this.imageList.Images.Add(Images.SelectedXmlNode);
			this.imageList.Images.Add(Images.XmlNode);
            this.imageList.Images.Add(Images.Fields);
            this.imageList.Images.Add(Images.Field);
            this.imageList.Images.Add(Images.BoundFields);
            this.imageList.Images.Add(Images.UnboundFields);
            this.imageList.Images.Add(Images.Parameters);
            this.imageList.Images.Add(Images.Parameter);
            this.imageList.Images.Add(Images.Properties);
			// 
			// treeView
			// 
			this.treeView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView.ImageList = this.imageList;
			this.treeView.Location = new System.Drawing.Point(0, 0);
			this.treeView.Name = "explorerTree";
			this.treeView.Size = new System.Drawing.Size(200, 416);
			this.treeView.TabIndex = 0;
			// 
			// ReportExplorer
			// 
			this.Controls.Add(this.treeView);
			this.Dock = System.Windows.Forms.DockStyle.None;
			this.Name = "ReportExplorer";
			this.Size = new System.Drawing.Size(200, 416);
			this.ResumeLayout(false);
			if(resources != null)
			{
				resources.ReleaseAllResources();
				if(resources is IDisposable)
				{
					((IDisposable)resources).Dispose();
					resources = null;
				}
			}
		}
		#endregion

		#region Properties
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),ComVisible(false),Category("Designer")]
		public ActiveReport3 Report
		{
			get{ return report; }
			set
			{
				// The tree view's own setter re-subscribes to the new report's services. The
				// explicit RebuildTree also covers the null case, where it leaves the tree empty.
				report = value;
				if(treeView!=null)
				{
                    treeView.Report= value;
					treeView.RebuildTree();
				}
			}
		}

		[ComVisible(false),DefaultValue(true),Category("Appearance")]
		public bool ContentsVisible
		{
			get{ return contentsVisible; }
			set
			{
				// Comparing first avoids a full rebuild when the value is unchanged; the other
				// visibility setters follow the same pattern.
				if(contentsVisible != value)
				{
					contentsVisible = value;
					if(treeView!=null)
					{
						treeView.RebuildTree();
					}
				}
			}
		}
		
		[ComVisible(false),DefaultValue(true),Category("Appearance")]
		public bool FieldsVisible
		{
			get{ return fieldsVisible; }
			set
			{
				if(fieldsVisible != value)
				{
					fieldsVisible = value;
					if(treeView!=null)
					{
						treeView.RebuildTree();
					}
				}
			}
		}

		[ComVisible(false),DefaultValue(true),Category("Appearance")]
		public bool ParametersVisible
		{
			get{ return parametersVisible; }
			set
			{
				if(parametersVisible != value)
				{
					parametersVisible = value;
					if(treeView!=null)
					{
						treeView.RebuildTree();
					}
				}
			}
		}
		
        [ComVisible(false),DefaultValue(true),Category("Appearance")]
		public bool ReportSettingsVisible
		{
			get{ return reportSettingsVisible; }
			set
			{
				if(reportSettingsVisible != value)
				{
					reportSettingsVisible = value;
					if(treeView!=null)
					{
						treeView.RebuildTree();
					}
				}
			}
		}

		
		[ComVisible(false),DefaultValue(true),Category("Behavior")]
		public bool ModifyParameters
		{
			get{ return modifyParameters; }
			set
			{
				// No rebuild is needed: the tree view reads this flag each time it builds the
				// context menu for parameter nodes.
				if(modifyParameters != value)
				{
					modifyParameters = value;
				}
			}
		}
		[ComVisible(false),Category("Designer")]
		public Designer ReportDesigner
		{
			get
			{
				return explorerDesigner;
			}
			set
			{
                // Assigning the same designer again does nothing. A new designer replaces Report
                // with its own report, and null clears it; either way the tree is rebuilt.
                if(explorerDesigner!=value)
				{
					explorerDesigner = value;
					if(explorerDesigner!=null)
					{
                        Report = explorerDesigner.Report;
					}
					else
					{
						Report = null;
					}
				}
			}
		}
		#endregion
		#region Methods
		object DataDynamics.ActiveReports.Design.InternalC.IReportExplorer.GetDesigner() { return null;}

		void DataDynamics.ActiveReports.Design.InternalC.IReportExplorer.SetDesigner(object designer) {}
		#endregion
		
	}
}
