using System;
using System.ComponentModel;
using System.ComponentModel.Design;

using DataDynamics.ActiveReports.Design;
using Localization;

namespace DataDynamics.ActiveReports.Design.InternalC
{
	/// <summary>
	/// Designer for the rich text report control.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
#if !TRIAL
	internal class RichTextBoxDesigner : ReportControlDesigner
	{
		RichTextBox richTextBox;
		public RichTextBoxDesigner()
		{
		}

		public override void Initialize(System.ComponentModel.IComponent c)
		{
			base.Initialize (c);
			this.richTextBox = c as RichTextBox;
			if (this.richTextBox == null)
			{
				throw new ArgumentException();
			}
		}
		
		public override DesignerVerbCollection Verbs
		{
			get
			{
				DesignerVerb verb = new DesignerVerb(StringResources.GetString("rtfLoadFile", "Load file..."), new EventHandler(OnLoadFile));
				return new DesignerVerbCollection(new DesignerVerb[]{verb});
				
			}
		}

#region verbs implementation
		void OnLoadFile(object sender, EventArgs e)
		{
			System.Windows.Forms.OpenFileDialog fd = new System.Windows.Forms.OpenFileDialog();

			fd.DefaultExt = "*.rtf";
			fd.Filter = "Rich Text Document (*.rtf)|*.rtf|Text file (*.txt)|*.txt|Html Document(*.html)|*.html|Html Document(*.htm)|*.htm";
			
			// Parent form must be explicitly specified to get proper positioning
			DesignAdapter ds = ((ISite)richTextBox).Container as DesignAdapter;
			if (ds != null)
			{
				if (fd.ShowDialog(ds.gmr) == System.Windows.Forms.DialogResult.OK)
					richTextBox.LoadFile(fd.FileName);
			}
			else if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				richTextBox.LoadFile(fd.FileName);
		}
#endregion
	}
#endif
}
