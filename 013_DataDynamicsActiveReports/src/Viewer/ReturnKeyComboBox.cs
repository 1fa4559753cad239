/*
 * Provides a combo box that exposes a ComboEditReturn event and silences its own key-up handling.
 */
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace DataDynamics.ActiveReports.Viewer
{
	internal class ReturnKeyComboBox : ComboBox		
	{
		private ReturnKeyEventHandler onComboEditReturn;	

		public ReturnKeyComboBox()
		{				
		}	

		[Category("Events"), Description("Raised when a return Key is entered")]
		internal event ReturnKeyEventHandler ComboEditReturn
		{
			// Synchronized accessors lock the instance while a handler is added or removed.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {onComboEditReturn += value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {onComboEditReturn -= value;}
		}

		/// <summary>
		/// Not calling base.OnKeyUp means KeyUp subscribers are not raised by this control.
		/// </summary>
		protected override void OnKeyUp(KeyEventArgs e)
		{
		}
	}
}
