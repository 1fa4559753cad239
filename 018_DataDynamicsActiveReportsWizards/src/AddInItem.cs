using System;
using EnvDTE;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

namespace DataDynamics.ActiveReports.Wizards
{
#if !DEBUG
	[ComVisible(false)]
#endif
	class AddInItem : Label
	{
		public TaskPane PlugInHost
		{
			set
			{
				this.plugInHost = value;
			}
			get
			{
				return this.plugInHost;
			}
		}

		TaskPane plugInHost = null;

		protected override void OnMouseHover (EventArgs e)
		{
			base.OnMouseHover(e);
			this.Font = new Font(this.Font, FontStyle.Underline);
		}
		protected override void OnMouseLeave (EventArgs e)
		{
			base.OnMouseLeave (e);
			this.Font = new Font(this.Font, FontStyle.Regular);
		}

		protected override void OnClick (EventArgs e)
		{
			base.OnClick (e);

			if(!CheckForActiveProject(plugInHost.env))
			{
				MessageBox.Show("Please Select a Project from the Solution");
				return;
			}

			Assembly ass = null;

			try
			{
				ass = Assembly.LoadFrom(this.Tag.ToString());
			}
			catch (Exception)
			{
				MessageBox.Show("Can't load assembly");
				return;
			}

			Type[] ts = ass.GetTypes();

			object theObject = null;

			bool found = false;

			for (int i = 0; i < ts.Length && !found; i++)
			{
				Type[] interfaces = ts[i].GetInterfaces();

				for (int j = 0; j < interfaces.Length && !found; j++)
				{
					if (interfaces[j].ToString().IndexOf("IAddIn") > 0)
					{
						theObject = Activator.CreateInstance(ts[i]);
						found = true;
					}
				}
			}

			if (theObject == null)
			{
				MessageBox.Show("Can't Load Connect Class for Add-in.", "An Error Occured in Add-in Manager");
				return;
			}
			
			try
			{
				MethodInfo runMethod = theObject.GetType().GetMethod("Run");
				runMethod.Invoke(theObject, new object[]{plugInHost});	
			}
			catch (Exception ex)
			{
				throw new ApplicationException("Error Calling Run method of Add-In", ex);
			}
		}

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
	}
}
