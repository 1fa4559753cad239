// IDE stand-in: the IDE's user-interface service (IUIService). Messages and errors go to the IDE's
// output (Dte.Output) and, unless the IDE runs without UI (Dte.SuppressUI), to a message box.
using System;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Ide
{
	public partial class UIService : IUIService
	{
		private readonly Dte dte;

		internal UIService(Dte dte) { this.dte = dte; }

		public IDictionary Styles { get; } = new Hashtable { { "DialogFont", Control.DefaultFont }, { "HighlightColor", System.Drawing.SystemColors.Highlight } };

		public bool CanShowComponentEditor(object component) { return false; }
		public IWin32Window GetDialogOwnerWindow() { return null; }
		public void SetUIDirty() { }
		public bool ShowComponentEditor(object component, IWin32Window parent) { return false; }
		public DialogResult ShowDialog(Form form) { return form.ShowDialog(); }
		public bool ShowToolWindow(Guid toolWindow) { return false; }

		public void ShowError(string message) { ShowMessage(message, null, MessageBoxButtons.OK); }
		public void ShowError(Exception ex) { ShowMessage(ex.Message, null, MessageBoxButtons.OK); }
		public void ShowError(Exception ex, string message) { ShowMessage(message + " " + ex.Message, null, MessageBoxButtons.OK); }
		public void ShowMessage(string message) { ShowMessage(message, null, MessageBoxButtons.OK); }
		public void ShowMessage(string message, string caption) { ShowMessage(message, caption, MessageBoxButtons.OK); }

		/// <summary>Without UI the first choice (OK or Yes) is taken.</summary>
		public DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons)
		{
			dte.Output.WriteLine(message);
			if (!dte.SuppressUI)
				return MessageBox.Show(message, caption, buttons);
			return buttons == MessageBoxButtons.OK || buttons == MessageBoxButtons.OKCancel ? DialogResult.OK : DialogResult.Yes;
		}
	}
}
