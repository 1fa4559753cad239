/*
 * A link label in the wizard task pane that loads a plug-in assembly from the path in its Tag and
 * runs the first type implementing an interface named with IAddIn. Hovering underlines the text
 * and shows a hand cursor. A click first checks that the IDE has an active solution project, then
 * loads the assembly, creates the add-in and calls its Run method with the owning TaskPane as
 * host. PlugInHost must be set before any click, since Launch reads the IDE object through it.
 */
using System;
using System.Windows.Forms;
using EnvDTE;

namespace DataDynamics.ActiveReports.Wizards
{
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
    class AddInItem : System.Windows.Forms.Label 
    {
        TaskPane plugInHost = null;
        /// <summary>
        /// Shared by every item: the first SwitchFont call captures that item's current font as the
        /// normal style and builds an underlined copy, so all items switch between these same two
        /// fonts.
        /// </summary>
        static System.Drawing.Font defaultFont = null;
        static System.Drawing.Font underLineFont = null;

        public TaskPane PlugInHost
        {
            get { return plugInHost;}
            set { plugInHost = value;}
        }

        private void SwitchFont(bool underline)
        {
            if (defaultFont == null && underLineFont == null)
            {
                defaultFont = this.Font;
                underLineFont = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Underline);
            }
            if (underline)
            {
                this.Font = underLineFont;
            }
            else
            {
                this.Font = defaultFont;
            }
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            base.OnMouseHover(e);
            SwitchFont(true);
            this.Cursor = Cursors.Hand;
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            this.Cursor = Cursors.Arrow;
            SwitchFont(false);
        }

        protected override void OnClick(System.EventArgs e)
        {
            base.OnClick(e);
            Launch();
        }

        private void Launch()
        {
            // The IDE is read through PlugInHost; without an active project nothing is loaded.
            if (!CheckForActiveProject((DTE)plugInHost.Envr))
            {
                MessageBox.Show("Please Select a Project from the Solution");
                return;
            }
            System.Reflection.Assembly PlugInAssembly = null;

            //Get Plug-In filename
            string fileName;
            try
            {
                fileName = this.Tag.ToString();
                // Tag holds the assembly path the task pane built from the plug-in's XML Location;
                // a null Tag or an unloadable path lands in the catch.
                PlugInAssembly = System.Reflection.Assembly.LoadFrom(fileName);
            }
            catch (System.Exception e)
            {
                    MessageBox.Show("Can't load assembly " + e.ToString());
                return;
            }

            //See if this assembly contains an add-in
            System.Type[] T;
            try
            {
                //look through the types in this assembly
                T = PlugInAssembly.GetTypes();
            }
            catch (System.Exception e)
            {
                    MessageBox.Show("Can't load assembly " + e.ToString());
                return;
            }

            //Get the first instance of a class that supports IAddIn
            object connectInstance = null;
            bool found = false;
            // Stops at the first type with an interface whose full name contains IAddIn after its
            // first character, e.g. DataDynamics.ActiveReports.Wizards.IAddIn; CreateInstance
            // needs that type to have a public parameterless constructor.
            for (int i = 0; i < T.Length && !found; i++)
            {
                //find out if this class supports IAddIn
                System.Type[] I = T[i].GetInterfaces();
                for (int j = 0; j < I.Length && !found; j++)
                {
                    //if this type supports IAddIn, then create an instance of it
                    if (I[j].ToString().IndexOf("IAddIn") > 0)
                    {
                        connectInstance = System.Activator.CreateInstance(T[i]);
                        found = true;
                    }
                }
            }
            if (connectInstance == null)
            {
                    MessageBox.Show("Can't Load Connect Class for Add-in.", "An Error Occured in Add-in Manager");
                return;
            }

            //At this point we've got the Add-in, now "run" it
            try
            {
                // Run is found by name and given the owning TaskPane as the IPlugInHost; a missing
                // Run method or any error Run raises comes out wrapped in an ApplicationException.
                System.Reflection.MethodInfo mi = connectInstance.GetType().GetMethod("Run");
                mi.Invoke(connectInstance, new object[]{plugInHost} );
            }
            catch (System.Exception e)
            {
                throw new System.ApplicationException("Error Calling Run method of Add-In", e);
            }
        }

        private bool CheckForActiveProject(DTE theIDEInstance)
        {
         
            // Ensure that there is an active project
            try
            {
                // Any exception, including one from a null cast result, gives false, as does an
                // empty project list.
                Array activeProjects = ((_DTE)plugInHost.Envr).ActiveSolutionProjects as Array;
                if (activeProjects.Length == 0)
                {
                    return false;
                }
                return true;
            }
            catch (System.Exception e)
            {
                return false;
            }
        }
    }
}
