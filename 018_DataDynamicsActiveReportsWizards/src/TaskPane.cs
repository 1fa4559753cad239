/*
 * A Visual Studio tool-window control that lists report plug-ins and adds ActiveReports items to
 * the active project. The host passes in the IDE automation object through SetDTE, which enables
 * the blank report link. On load, GetPlugIns reads plug-in descriptors from a folder named in the
 * registry and adds one clickable AddInItem per descriptor. A click on an item loads the plug-in's
 * assembly and calls its Run with this pane as host. The plug-in can then call NewReport to add a
 * report file to the first active project and get back the report from its designer. The link
 * handlers and NewReport all depend on env being set and a project being selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using DataDynamics.ActiveReports.Design;
using EnvDTE;



namespace DataDynamics.ActiveReports.Wizards
{
	[Guid("79f68ffd-2634-44ab-9A59-002e9323440e")]
	[System.ComponentModel.ToolboxItem(false)]
	public partial class TaskPane: System.Windows.Forms.UserControl, IARTaskPane, IPlugInHost
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label hLine1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Label btnLabelBlankReport;
		private System.Windows.Forms.Label label7;
		/// <summary>
		/// IDE automation object set by SetDTE. It is null until then, or when the passed object is
		/// not a DTE, and every project operation goes through it.
		/// </summary>
		public EnvDTE.DTE env = null;
		/// <summary>
		/// Running vertical positions, in pixels, of the next import entry and the next wizard
		/// entry. GetPlugIns resets them to 75 and 46 before it lays out any entry.
		/// </summary>
		private int heightOffsetImport = 80;
		private int heightOffsetWizard = 46;
		private System.Windows.Forms.ImageList imgPlugIns;

		public TaskPane()
		{
			InitializeComponent();

			// Darkens the default background a little, one step more for red and green. For
			// example, 240,240,240 becomes 228,229,230.
			const int c = 10;

			var red = BackColor.R;
			var r = red > c - 2 ? red - c - 2 : 0;

			var green = BackColor.G;
			var g = green > c - 1 ? green - c - 1 : 0;

			var blue = BackColor.B;
			var b = blue > c ? blue - c : 0;

			BackColor = Color.FromArgb(r, g, b);
		}

		void IARTaskPane.SetDTE(object dte)
		{
			env = dte as DTE;
			// The blank report link is enabled only once an IDE object has been handed in.
			btnLabelBlankReport.Enabled = true;
		}

		private void OnSolutionOpened()
		{
			
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void btn_MouseEnter(object sender, System.EventArgs e)
		{
			Label btn = sender as Label;
			if(btn != null)
			{
				// Adds underline to the existing style with a bitwise OR, so bold or italic stays;
				// MouseLeave masks only that bit back out.
				btn.Font = new Font(btn.Font, btn.Font.Style | FontStyle.Underline);
				btn.Cursor = Cursors.Hand;
			}
		}

		private void btn_MouseLeave(object sender, System.EventArgs e)
		{
			Label btn = sender as Label;
			if(null != btn)
			{
				btn.Font = new Font(btn.Font, btn.Font.Style & ~ FontStyle.Underline);
				btn.Cursor = Cursors.Arrow;
			}
		}

		private void btnLabelBlankReport_Click(object sender, System.EventArgs e)
		{
			// A null env makes the check fail inside its try block, so the user sees the prompt
			// rather than an exception.
			if(!CheckForActiveProject(env))
			{
				MessageBox.Show("Please Select a Project from the Solution");
				return;
			}
			if(env != null)
				env.ItemOperations.AddNewItem("Local Project Items\\ActiveReports File", "");
		}

		#region IPlugInHost Members

		ActiveReport IPlugInHost.CurrentReport()
		{
			// No open report is tracked, so plug-ins always get null here.
			return null;
		}

		/// <summary>
		/// Builds a cleaned name and has openProject add an item under it. Returns the ActiveReport
		/// from that item's designer, or null when no item turned up within the retry limit.
		/// </summary>
		ActiveReport IPlugInHost.NewReport(string ReportName)
		{
			ProjectItem pi;


			// For example, "My Report.v2" becomes "MyReportv2", and a miss makes the next try
			// "MyReportv21".
			string reportName = RemovePeriods(RemoveSpaces(ReportName));
			bool retry = true;
			ProjectItem item=null;
			// Keeps trying until an item is found, appending 1, 2, 3 and so on to the cleaned name
			// after each miss; it gives up after one try more than the project had items.
			int limit = ProjectItemCount(env) + 1;
			for(int i=1;retry && i <= limit;)
			{
				pi = openProject(env, reportName);
				if (pi == null)
					reportName = RemoveSpaces(RemovePeriods(ReportName)) + i.ToString();
				else
				{
					item = pi;
					retry = false;
				}
				i++;
			}

			if(item != null)
			{
				string extName = Path.GetExtension(item.Name);
				if(extName != "rpx")
				{
					// Looks up the sibling with the same base name plus ".rpx" by 1-based COM
					// index; running past the count means no such sibling, and it throws.
					string itemName = Path.GetFileNameWithoutExtension(item.Name) + ".rpx";
					Project proj = item.ContainingProject;
					int ind;
					for(ind = 1; ind <= proj.ProjectItems.Count; ind++)
					{
						if(proj.ProjectItems.Item(ind).Name == itemName)
							break;
					}
					if(ind  > proj.ProjectItems.Count)
						throw new Exception("Item Not Found");
					item = proj.ProjectItems.Item(ind);
				}

                Designer d = null;
                ActiveReport r = null;
				try
				{
					// The designer is reached through the item's document object. Any failure
					// here, including a null cast, is reported as one generic exception without
					// the inner cause.
					d = item.Document.Object("Document") as Designer;
				    r = d.Report;
                }
				catch(Exception)
				{
					throw new Exception("Creating Designer Failed");
				}
				return r;
			}

			return null;
			}
		

		#endregion

		#region methods


		private bool CheckForActiveProject(EnvDTE.DTE theIDEInstance)
		{
			try
			{
				Array Projects = (Array)theIDEInstance.ActiveSolutionProjects;
				if(Projects.Length == 0)
					return false;
				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}

		private int ProjectItemCount(EnvDTE.DTE theIDEInstance)
		{
			try
			{
				Array Projects = (Array)theIDEInstance.ActiveSolutionProjects;
				// Counts only the first active project's items. With no env or no selected
				// project, GetValue or the cast throws and 0 comes back, so NewReport still tries
				// once.
				return ((Project)Projects.GetValue(0)).ProjectItems.Count;
			}
			catch(Exception)
			{
				return 0;
			}
		}

		private ProjectItem openProject(EnvDTE.DTE theIDEInstance, string reportName)
		{
			try
			{	
				//assumes at least one project is open
				Array Projects = (Array)theIDEInstance.ActiveSolutionProjects;
				
				Project CurrProj = (Project)Projects.GetValue(0);

			
				for(int i = 1; i <= CurrProj.ProjectItems.Count; i++)
				{
					if(System.IO.Path.GetFileNameWithoutExtension(CurrProj.ProjectItems.Item(i).Name) == System.IO.Path.GetFileNameWithoutExtension(reportName))
						break;
				}
				// Adds a new item from the ActiveReports template under the requested name; the
				// scan below then finds it by base name in the first active project.
				theIDEInstance.ItemOperations.AddNewItem("Local Project Items\\ActiveReports File", reportName);
			
				for(int i = 1; i <= CurrProj.ProjectItems.Count; i++)
				{
					if(System.IO.Path.GetFileNameWithoutExtension(CurrProj.ProjectItems.Item(i).Name) == System.IO.Path.GetFileNameWithoutExtension(reportName))
						return CurrProj.ProjectItems.Item(i);
				}
				return null;
			}
			catch(Exception ex)
			{	
				// A COM error whose text starts with this prefix is taken as no project selected,
				// and the current thread's message loop is ended. Any other failure just yields
				// null.
				if(ex.ToString().Substring(0, 39) == "System.Runtime.ComException(0x80004005)")
				{
					MessageBox.Show("Please Select a Project from the Solution Explorer");
					Application.ExitThread();
				}
			}

			return null;
		}


		private string RemoveSpaces(string Name)
		{
			try
			{
				for(int i = 0; i < Name.Length; i++)
				{
					if(Name.Substring(i,1) == " ")
					{
						Name = Name.Remove(i,1);
						// Stepping i back after a removal makes the character that slid into
						// position i get checked too, so "a  b" becomes "ab".
						i--;
					}
				}
				return Name;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}


		private string RemovePeriods(string Name)
		{
			try
			{
				for(int i = 0; i < Name.Length; i++)
				{					
					char c = '\"';
					// Each listed character is dropped, with the same step back as in
					// RemoveSpaces. For example, "3rd-Qtr" becomes "3rdQtr" and then, by the digit
					// rule below, "x3rdQtr".
					if(Name.Substring(i,1) == "." || Name.Substring(i,1) == c.ToString() || Name.Substring(i,1) == "=" || Name.Substring(i,1) == "<" || Name.Substring(i,1) == ">" || Name.Substring(i,1) == "-" || Name.Substring(i,1) == "/" || Name.Substring(i,1) == "\\" || Name.Substring(i,1) == "(" || Name.Substring(i,1) == ")" || Name.Substring(i,1) == "&")
					{
						Name = Name.Remove(i,1);
						i--;
					}
				}
				//get rid of any number in the first element of the string
				if(Char.IsNumber(Name.ToString(), 0))
					Name = "x" + Name;
				return Name;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		private void TaskPane_Load(object sender, System.EventArgs e)
		{
			// The plug-in links are built each time the control loads, and an exception from
			// GetPlugIns propagates out of this handler.
			GetPlugIns();
		}


		private void GetPlugIns()
		{
			DirectoryInfo d = null;
			FileInfo[] fInfo = null;

			try
			{
				Microsoft.Win32.RegistryKey regKey = (Microsoft.Win32.RegistryKey) 
					Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Data Dynamics\\ActiveReports for .NET");

				// The folder comes from the PlugIns value under this machine-wide registry key. A
				// missing key or value, or an unreadable folder, surfaces as an
				// InvalidOperationException that stops loading.
				d = new DirectoryInfo(regKey.GetValue("PlugIns").ToString());
				fInfo = d.GetFiles();
			}
			catch(Exception ex)
			{
				throw new System.InvalidOperationException("Invalid plugins registry key.", ex);
			}

			heightOffsetWizard = 46;
			heightOffsetImport = 75;

			for(int i = 0; i < fInfo.Length; i++)
			{
				//if the plugin has an xml settings file
				if(fInfo[i].Extension == ".xml")
				{
					XmlDocument xDocument = new XmlDocument();
					// With no resolver, loading a descriptor does not fetch external DTDs or
					// entities.
					xDocument.XmlResolver = null;
					xDocument.Load(fInfo[i].FullName);
					// Each descriptor is read for Name, Type and Location under a PlugIn element.
					// A missing node gives null, and the InnerText reads below then throw.
					XmlNode titleNode = xDocument.SelectSingleNode("//PlugIn/Name");
					XmlNode pType = xDocument.SelectSingleNode("//PlugIn/Type");
					XmlNode subNode = xDocument.SelectSingleNode("//PlugIn/Location");

					// Type "Import" goes in the lower column with the second image, anchored
					// bottom-left; any other type goes in the wizard column with the first image.
					if(pType.InnerText == "Import")
					{
						AddInItem ai = new AddInItem();
						PictureBox pb = new PictureBox();

						// set up item properties
						ai.ForeColor = Color.Blue;
						// The label sits two pixels below its 16-pixel icon, and each entry moves
						// the column down 24 pixels, so imports are laid out at 75, 99, 123 and
						// onward.
						ai.Top = heightOffsetImport + 2;
						ai.Left = 32;
						ai.Height = 16;
						ai.Width = 250;
						ai.Text = titleNode.InnerText;
						// A Location with no backslash is taken as a file name inside the plug-in
						// folder, so Foo.dll becomes the folder path plus \Foo.dll. AddInItem
						// loads the assembly from this Tag when clicked.
						if(subNode.InnerText.IndexOf("\\") < 0)
							ai.Tag = d.FullName + "\\" + subNode.InnerText;
						else ai.Tag = subNode.InnerText;
						ai.Parent = this;
						// The pane is handed to the item so its click handler can read env and
						// pass the pane to the plug-in's Run method.
						ai.PlugInHost = this;
						ai.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;

						pb.Width = 16;
						pb.Height = 16;
						pb.Left = 8;
						pb.Top = heightOffsetImport;
						pb.Image = imgPlugIns.Images[1];
						pb.Parent = this;
						pb.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;

						heightOffsetImport = heightOffsetImport + 24;
					}
						// all other add-in types go in this section
					else
					{
						AddInItem ai = new AddInItem();
						PictureBox pb = new PictureBox();

						// set up item properties
						ai.ForeColor = Color.Blue;
						ai.Top = heightOffsetWizard + 2;
						ai.Left = 32;
						ai.Height = 16;
						ai.Width = 250;
						ai.Text = titleNode.InnerText;
						if(subNode.InnerText.IndexOf("\\") < 0)
							ai.Tag = d.FullName + "\\" + subNode.InnerText;
						else ai.Tag = subNode.InnerText;
						ai.Parent = this;
						ai.PlugInHost = this;

						pb.Width = 16;
						pb.Height = 16;
						pb.Left = 8;
						pb.Top = heightOffsetWizard;
						pb.Image = imgPlugIns.Images[0];
						pb.Parent = this;

						// Wizard entries stack at 46, 70, 94 and onward.
						heightOffsetWizard = heightOffsetWizard + 24;
					}
				}
			}
		}

	}
}
