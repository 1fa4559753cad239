/*
 * Opens the chart designer or the chart wizard as a modal dialog owned by a chart control,
 * preselecting one item when one is given. Both paths build the form and initialize it through
 * ISGDesigner with the control, its designer host and the caller's parameters. Both then set
 * ActiveItem before the form is shown.
 */
using System;
using DataDynamics.ActiveReports.Chart.Designer;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Chart.Styling;
using DataDynamics.ActiveReports.Chart.Wizard;

namespace DataDynamics.ActiveReports.Chart {
    internal class DesignerLauncher {
        #region Data
        private SharpGraph control;
        private Item item;
        #endregion
        public DesignerLauncher(SharpGraph control, Item item) {
            this.control = control;
            this.item = item;
        }

        public Item ActiveItem {
            get { return this.item; }
            set { this.item = value; }
        }

        #region Construction
        /// <summary>
        /// Leaves control and item null. ShowDesigner and ShowWizard both dereference control, so
        /// an instance made this way cannot show anything.
        /// </summary>
        private DesignerLauncher() {
        }
        #endregion
        #region Event handlers
        public System.EventHandler CreateClickHandler() {
            return new System.EventHandler(OnClicked);
        }
        #endregion
        #region Private methods
        private void OnClicked(object source, System.EventArgs args) {
            ShowDesigner();
        }

        /// <summary>
        /// If loading fails, a message box is shown and the exception is rethrown. Failures while
        /// the dialog runs are only reported, and the form is disposed either way.
        /// </summary>
        public void ShowDesigner(params object[] parameters) {
            System.Windows.Forms.Form form = null;
            
            try {
                object designer = new ChartDesignerForm();
                ISGDesigner idesigner = (ISGDesigner)designer;
                idesigner.Init(control, control.GetDesignerHost(), parameters);

                if (item != null)
                    idesigner.ActiveItem = item; // must set active item before showing designer.
                // If the designer is not a Form, form stays null and no dialog is shown.
                form = designer as Form;
            } catch (Exception ex) {
                System.Windows.Forms.MessageBox.Show("Cannot load design-time assemply or wrong version: " + ex.Message, "SharpGraph designer error");
                throw ex;
            }

            if (form != null) {
                try {
                    form.ShowDialog(control);
                } catch (Exception ex) {
                    System.Windows.Forms.MessageBox.Show("Unhandled exception occured in Designer form:\n" + ex.Message, "SharpGraph designer error");
                } finally {
                    form.Dispose();
                }
            }
        }
        public DialogResult ShowWizard(params object[] parameters) {
            try {
                object wizard = new WizardForm();
                ISGDesigner idesigner = (ISGDesigner)wizard;
                idesigner.Init(control, control.GetDesignerHost(), parameters);

                if (item != null)
                    idesigner.ActiveItem = item; // must set active item before showing designer

                // Any exception here, including one thrown while the dialog is open, lands in the
                // catch below and returns Abort instead of propagating.
                DialogResult dr = ((Form)wizard).ShowDialog(control);
                ((IDisposable)wizard).Dispose();
                GC.Collect();

                return dr;
            } catch (Exception ex) {
                MessageBox.Show("Cannot load design-time assemply or wrong version: " + ex.Message, "SharpGraph designer error");
                return System.Windows.Forms.DialogResult.Abort;
            }
        }

        #endregion
    }
}
