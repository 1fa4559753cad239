/*
 * Design-time designer for the report RichTextBox that offers one verb, which lets the user pick
 * an .rtf or .txt file and loads it into the control.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using System.Windows.Forms;

using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Design;
using Resources;

#pragma warning disable 0169
namespace DataDynamics.ActiveReports.Design.InternalC
{
	using Localizer = global::Resources.Localizer;
	/// <summary>
	/// Summary description for RichTextBoxDesigner.
	/// </summary>
	/// <exclude/>
	[ComVisible(false)]
	internal class RichTextBoxDesigner : ReportControlDesigner
	{
		private DataDynamics.ActiveReports.RichTextBox richText;

		public RichTextBoxDesigner()
		{
		}

		public override void Initialize(System.ComponentModel.IComponent c)
			{
			// Only a report RichTextBox is accepted here; any other component raises
			// ArgumentException after base initialization has already run.
			base.Initialize (c);
			richText = c as DataDynamics.ActiveReports.RichTextBox;
			if (richText == null)
				throw new System.ArgumentException();
		}

		public override DesignerVerbCollection DesignerVerbs
		{
			get
			{
			// A new collection holding the single localized verb is built on every read; the
			// second argument is the fallback text.
			DesignerVerb v1 = new DesignerVerb(Localizer.GetString("rtfLoadFile", "Load file..."), new EventHandler(OnLoad));
			return ( new DesignerVerbCollection (new DesignerVerb[]{v1}));
			}
		}

		private void OnLoad(object sender, EventArgs e)
		{

			OpenFileDialog ofd = new OpenFileDialog();
			ofd.DefaultExt="*.rtf";
			ofd.Filter = "Rich Text Document (*.rtf)|*.rtf|Text file (*.txt)|*.txt";

			ReportDesignSite container = ((System.ComponentModel.ISite)richText).Container as ReportDesignSite;

			// When the site container is a ReportDesignSite, the dialog is owned by its design
			// window; otherwise it opens with no owner.
			if (container!=null)
			{
				if(ofd.ShowDialog(container.DesignWindow)==DialogResult.OK)
				{
					richText.LoadFile(ofd.FileName);
				}
			}
			else
			{
				if(ofd.ShowDialog()==DialogResult.OK) 
				{
					richText.LoadFile(ofd.FileName);
				}
			}

		}

	}
}
