using System;
using System.Drawing.Printing;
using System.Threading;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Document
{
	public class PrintProgressEventArgs : EventArgs
	{
		private int pageNumber;

		public PrintProgressEventArgs(int pageNumber)
		{
			this.pageNumber = pageNumber;
		}

		/// <summary>
		/// The page that was just printed, counting from 1.
		/// </summary>
		public int PageNumber
		{
			get { return pageNumber; }
		}
	}

	/// <summary>
	/// The print document of a Document; it prints through the status-dialog controller unless
	/// told otherwise.
	/// </summary>
	public class Printer : PrintDocument
	{
		private PrinterSettings savedPrinterSettings;

		public Printer()
		{
			PrintController = new ActiveReportPrintControllerWithStatusDialog();
		}

		public string PrinterName
		{
			get { return PrinterSettings.PrinterName == null ? string.Empty : PrinterSettings.PrinterName; }
			set { PrinterSettings.PrinterName = value; }
		}

		/// <summary>
		/// Settings chosen in the last print dialog, put back on the next print.
		/// </summary>
		public PrinterSettings SavedPrinterSettings
		{
			get { return savedPrinterSettings; }
			set { savedPrinterSettings = value; }
		}

		/// <summary>
		/// True when output goes to a file rather than to a printer.
		/// </summary>
		public bool IsVirtual
		{
			get { return PrinterSettings.PrintToFile; }
		}

		// With no valid printer the printer keeps its own paper and orientation, chosen from the
		// standard paper kinds; printing still needs a real printer.
		private PaperSize paper = new DDPaperSize(PaperKind.Letter, "Letter", 850, 1100);
		private bool landscape;
		private PrinterSettings.PaperSizeCollection standardSizes;

		private bool NoPrinter
		{
			get { return !PrinterSettings.IsValid; }
		}

		/// <summary>
		/// The printer's paper sizes; with no printer, the standard kinds as DDPaperSize.
		/// </summary>
		public PrinterSettings.PaperSizeCollection PaperSizes
		{
			get
			{
				if (!NoPrinter)
					return PrinterSettings.PaperSizes;
				if (standardSizes == null)
				{
					standardSizes = new PrinterSettings.PaperSizeCollection(new PaperSize[0]);
					foreach (PaperKind kind in Enum.GetValues(typeof(PaperKind)))
					{
						System.Drawing.SizeF size = DataDynamics.ActiveReports.PageSettings.GetSizeOfPaperKind(kind);
						if (size.Width > 0)
							standardSizes.Add(new DDPaperSize(kind, kind.ToString(), (int)Math.Round(size.Width * 100), (int)Math.Round(size.Height * 100)));
					}
				}
				return standardSizes;
			}
		}

		public PaperSize PaperSize
		{
			get { return NoPrinter ? paper : DefaultPageSettings.PaperSize; }
			set { if (NoPrinter) paper = value; else DefaultPageSettings.PaperSize = value; }
		}

		public bool Landscape
		{
			get { return NoPrinter ? landscape : DefaultPageSettings.Landscape; }
			set { if (NoPrinter) landscape = value; else DefaultPageSettings.Landscape = value; }
		}

		public PaperKind PaperKind
		{
			get { return PaperSize.Kind; }
			set
			{
				foreach (PaperSize size in PaperSizes)
				{
					if (size.Kind == value)
					{
						PaperSize = size;
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Prints without a dialog and reports each printed page.
	/// </summary>
	public class ActiveReportPrintController : StandardPrintController
	{
		private int page;

		public event PrintProgressEventHandler PrintingProgress;

		public override void OnStartPrint(PrintDocument document, PrintEventArgs e)
		{
			page = 0;
			base.OnStartPrint(document, e);
		}

		public override void OnEndPage(PrintDocument document, PrintPageEventArgs e)
		{
			base.OnEndPage(document, e);
			page++;
			if (PrintingProgress != null)
				PrintingProgress(this, new PrintProgressEventArgs(page));
		}
	}

	/// <summary>
	/// Prints while a status dialog shows the page being printed and lets the user cancel.
	/// </summary>
	public class ActiveReportPrintControllerWithStatusDialog : PrintController
	{
		private StandardPrintController inner = new StandardPrintController();
		private BackgroundPrintWorker worker;
		private int page;

		public event PrintProgressEventHandler PrintingProgress;
		public event PrintAbortedEventHandler PrintAborted;

		public override bool IsPreview
		{
			get { return false; }
		}

		/// <summary>
		/// The PrintingProgress handlers, so another controller can take them over.
		/// </summary>
		internal Delegate[] GetDelegetes()
		{
			return PrintingProgress == null ? null : PrintingProgress.GetInvocationList();
		}

		public void Cancel()
		{
			if (worker != null)
				worker._bCancel = true;
		}

		public override void OnStartPrint(PrintDocument document, PrintEventArgs e)
		{
			page = 0;
			base.OnStartPrint(document, e);
			worker = new BackgroundPrintWorker(document.DocumentName, document.PrinterSettings.ToPage);
			worker.Start();
			inner.OnStartPrint(document, e);
		}

		public override System.Drawing.Graphics OnStartPage(PrintDocument document, PrintPageEventArgs e)
		{
			worker.UpdateProgress(page + 1);
			if (worker._bCancel)
				e.Cancel = true;
			return inner.OnStartPage(document, e);
		}

		public override void OnEndPage(PrintDocument document, PrintPageEventArgs e)
		{
			inner.OnEndPage(document, e);
			page++;
			if (PrintingProgress != null)
				PrintingProgress(this, new PrintProgressEventArgs(page));
			if (worker._bCancel)
				e.Cancel = true;
		}

		public override void OnEndPrint(PrintDocument document, PrintEventArgs e)
		{
			inner.OnEndPrint(document, e);
			bool cancelled = worker._bCancel || e.Cancel;
			worker.Stop();
			base.OnEndPrint(document, e);
			if (cancelled && PrintAborted != null)
				PrintAborted(this, EventArgs.Empty);
		}

		/// <summary>
		/// Runs the printing-status dialog on its own thread while the document prints.
		/// </summary>
		internal class BackgroundPrintWorker
		{
			internal volatile bool _bCancel;
			private string documentName;
			private int toPage;
			private PrintingStatus dialog;
			private Thread thread;
			private ManualResetEvent shown = new ManualResetEvent(false);

			internal BackgroundPrintWorker(string documentName, int toPage)
			{
				this.documentName = documentName == null ? string.Empty : documentName;
				this.toPage = toPage;
			}

			internal void Start()
			{
				thread = new Thread(new ThreadStart(Run));
				thread.IsBackground = true;
				thread.SetApartmentState(ApartmentState.STA);
				thread.Start();
				shown.WaitOne(5000, false);
			}

			private void Run()
			{
				try
				{
					dialog = new PrintingStatus(this, documentName, toPage);
					dialog.Shown += delegate { shown.Set(); };
					Application.Run(dialog);
				}
				catch (Exception)
				{
					// No display: printing goes on without the dialog.
				}
				finally
				{
					shown.Set();
				}
			}

			internal void UpdateProgress(int page)
			{
				PrintingStatus d = dialog;
				if (d != null && d.IsHandleCreated)
					d.BeginInvoke(new MethodInvoker(delegate { d.UpdateProgress(page); }));
			}

			internal void Stop()
			{
				PrintingStatus d = dialog;
				if (d != null && d.IsHandleCreated)
					d.BeginInvoke(new MethodInvoker(d.Close));
				if (thread != null)
					thread.Join(5000);
			}
		}
	}
}
