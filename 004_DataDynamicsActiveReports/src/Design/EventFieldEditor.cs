/*
 * Property-grid drop-down editor for event handler names. EditValue seeds SelectedValue from the
 * incoming value and fills a nested EventListBox with the current handler and the compatible
 * methods from the event binding service. It then shows the list through the editor service. The
 * list box writes the chosen entry back into the editor's SelectedValue and closes the drop-down,
 * so that shared field carries the result once DropDownControl returns. The result is returned as
 * a plain string, whatever type came in.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;

using DataDynamics.ActiveReports.Design.InternalC;


namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// EventFieldEditor type
	/// </summary>
	internal class EventFieldEditor:UITypeEditor
	{
        /// <summary>
        /// Fetched anew from the provider on each EditValue call; ModalClose does nothing while it
        /// is null.
        /// </summary>
        private IWindowsFormsEditorService editorService = null;
        /// <summary>
        /// Result of EventField editing procedure
        /// </summary>
        public string SelectedValue = "";

        /// <summary>
        /// Creates the editor.
        /// </summary>
        public EventFieldEditor ()
        {
        }

        /// <summary>
        /// This is an editor to edit this custom property
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context) 
        {
            // Without a component instance the base style is used instead of the drop-down.
            if (context != null && context.Instance != null) 
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }

        /// <summary>
        /// Handler that closes the drop-down
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ModalClose(object sender,EventArgs e)
        {
            if (editorService!=null)
            {
                editorService.CloseDropDown();
            }
        }

        /// <summary>
        /// This method is used to edit value of EventFieldValue type
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override System.Object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, System.Object val) 
        {
            // Any missing piece returns the value unchanged, leaving the property as it was.
            if (context == null || context.Instance == null || provider == null)
            {
                return val;
            }

            this.editorService = (IWindowsFormsEditorService) provider.GetService(
                typeof(IWindowsFormsEditorService));

            if (this.editorService != null) 
            {
                // Seed: an EventFieldValue gives its Name, a string is taken as is, and anything
                // else, including null, becomes empty.
                EventFieldValue eventvalue=val as EventFieldValue;
                if(eventvalue==null)
                {
                    if(val!=null&&val is string)
                    {
                        this.SelectedValue=(string)val;
                    }
                    else
                    {
                        this.SelectedValue="";
                    }
                }
                else
                {
                    this.SelectedValue=eventvalue.Name;
                }
                EventListBox lc = new EventListBox();
                // Candidates come only from a report design site; elsewhere the list opens empty,
                // though the seeded value is still returned.
                if(context.Container is ReportDesignSite)
                {
                    ReportDesignSite designSite=(ReportDesignSite)context.Container;
                    System.ComponentModel.ISite sit=(System.ComponentModel.ISite)designSite;
                    IEventBindingService ebs=sit.GetService(typeof(IEventBindingService)) as IEventBindingService;
                    if(ebs!=null&&context.PropertyDescriptor!=null)
                    {
                        EventBindingService.EventPropertyDescriptor med=context.PropertyDescriptor as EventBindingService.EventPropertyDescriptor;
                        // A property descriptor of another type yields no current handler.
                        string current=med!=null?(string)med.GetValue(null):null;
                        // A null or empty current handler is not listed, so the list then holds
                        // only compatible methods.
                        if(current!=null&&current!="")
                        {
                            lc.Items.Add(current);
                        }
                        if(med!=null)
                        {

                            // Each compatible method is listed by its ToString text, after the
                            // current handler if one was added.
                            ICollection strs=ebs.GetCompatibleMethods(med.Event);
                            if(strs!=null)
                            {
                                foreach(object e in strs)
                                {
                                    lc.Items.Add(e.ToString());
                                }
                            }
                        }
                    }
                }

                // Attach must come before DropDownControl because the list's key and selection
                // handlers call the editor service and write into this editor.
                lc.Attach(this, editorService);
                // Blocks until the list closes the drop-down or the user clicks away.
                this.editorService.DropDownControl(lc);
                lc.Detach();


                // Example: with current value "Detail_Format" and Escape pressed, SelectedValue is
                // unchanged and "Detail_Format" is returned.
                val=SelectedValue;
                return val;
            }
            else 
            {
                return val;
            }
        }

        /// <summary>
        /// Borderless list shown inside the drop-down; Attach must run before it is shown, since
        /// its handlers use both the editor and the service.
        /// </summary>
        internal class EventListBox : ListBox
        {
            private EventFieldEditor editor;
            private IWindowsFormsEditorService edSvc = null;

            public EventListBox() 
            {
                this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            }
            
            public void Attach(EventFieldEditor editor, IWindowsFormsEditorService edSvc) 
            {
                this.editor = editor;
                this.edSvc = edSvc;
            }

            public void Detach() 
            {
                this.edSvc = null;
            }


            protected override void OnKeyDown(KeyEventArgs e) 
            {
                Keys key = e.KeyCode;
                switch( key ) 
                {
                    // Enter commits the highlighted entry, or keeps the seeded value when nothing
                    // is selected, then closes; Handled stops further key processing.
                    case Keys.Enter:if (this.SelectedIndex != -1)
                            {
                                this.editor.SelectedValue = Items[this.SelectedIndex].ToString();
                            }
                            this.edSvc.CloseDropDown();
                            e.Handled = true;
                        break;
                    // Escape closes without touching SelectedValue, so EditValue returns its
                    // seeded value.
                    case Keys.Escape:this.edSvc.CloseDropDown();
                            e.Handled = true;
                        break;
                    default:
                        base.OnKeyDown( e );
                        break;
                }
            }
            /// <summary>
            /// Any selection change, from a click or a single arrow key press, commits that entry
            /// at once and closes the drop-down.
            /// </summary>
            protected override void OnSelectedIndexChanged(System.EventArgs e ) 
            {
                base.OnSelectedIndexChanged( e );
                if (this.SelectedIndex != -1)
                {
                    this.editor.SelectedValue = Items[this.SelectedIndex].ToString();
                }
                edSvc.CloseDropDown();
            }


        }
	}
}
