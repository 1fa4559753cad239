/*
 * Holds a report's page layout and printer options (margins, gutter, paper size and source,
 * orientation, duplex and collation) and raises Changed whenever a property setter actually
 * changes a value. Lengths are kept in inches. Sizes for a PaperKind come from a static table that
 * is built on first use, and an unset width or height (-1) is filled from the default printer the
 * first time either is read. LoadFromXml calls Reset and then reads attributes in 1/1440-inch
 * units straight into the fields. SaveToXml writes only values that differ from the defaults Reset
 * sets, so omitted attributes reload as those defaults.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.Drawing.Printing;
using DataDynamics.ActiveReports.Document;
namespace DataDynamics.ActiveReports
{
	public class PageSettings
	{
		/// <summary>
		/// The Margins object currently observed. Its Changed event is forwarded through
		/// OnMarginsChanged, so any code that replaces this reference must move that subscription
		/// to the new object.
		/// </summary>
		private Document.Margins m_Margins;
        /// <summary>
        /// Gutter width in inches. The Gutter setter rejects negative values; LoadFromXml writes
        /// this field directly without that check.
        /// </summary>
        private float m_Gutter = 0.0F;
		private bool m_Mirror = false;
		private bool m_DefaultPaperSource = true;
		private bool m_DefaultPaperSize = true;
		/// <summary>
		/// Only meaningful when m_DefaultPaperSource is false. SaveToXml writes it as the PaperBin
		/// attribute in that case.
		/// </summary>
		private PaperSourceKind m_PaperSource = 0;
		/// <summary>
		/// Paper bin name. SaveToXml writes it only when m_PaperSource is PaperSourceKind.Custom.
		/// </summary>
		private string m_PaperSourceName;
		private PaperKind m_PaperKind;
		/// <summary>
		/// -1 is a sentinel for "not yet known". Reading PaperWidth or PaperHeight while either
		/// dimension is -1 replaces both with the default printer's size.
		/// </summary>
		private float m_PaperWidth = -1;
		private float m_PaperHeight = -1;
        /// <summary>
        /// The constructor calls Reset, which replaces this initial Portrait with -1. That marks
        /// orientation as unspecified, and SaveToXml skips it.
        /// </summary>
        private Document.PageOrientation m_Orientation = Document.PageOrientation.Portrait;
		/// <summary>
		/// Reset keeps this at zero. A nonzero value would make SaveToXml emit a GutterDirection
		/// attribute.
		/// </summary>
		private short m_PaperSizeOrientation = 0;
		private string m_PaperName = "";
		/// <summary>
		/// -1 is Duplex.Default and marks duplex as unspecified. SaveToXml writes no Duplex
		/// attribute for it.
		/// </summary>
		private System.Drawing.Printing.Duplex m_Duplex = (System.Drawing.Printing.Duplex) (-1);
		private PrinterCollate m_Collate = PrinterCollate.Default;
		/// <summary>
		/// Backing delegate for the Changed event. It is invoked through DisplayChanged and is null
		/// while nobody subscribes.
		/// </summary>
		private EventHandler m_uiChanged = null;

		public PageSettings()
		{
			// Field initializers run first; Reset then overrides several of them (orientation
			// becomes -1) and creates the observed Margins object.
			Reset();
		}

        /// <summary>
        /// Restores the defaults that SaveToXml treats as "nothing to write". Paper kind, paper
        /// name and paper source fields are not touched here and keep their previous values. No
        /// Changed event is raised.
        /// </summary>
        internal void Reset()
        {
            m_PaperSizeOrientation = 0;
            m_Gutter = 0.0F;
            m_Mirror = false;
            m_DefaultPaperSize = true;
            m_DefaultPaperSource = true;
            // -1 means unspecified. Orientation then returns this value until a caller or
            // LoadFromXml sets a real one.
            m_Orientation = (Document.PageOrientation)(-1);
            // Restoring the sentinel makes the next PaperWidth or PaperHeight read fetch the size
            // from the default printer.
            m_PaperHeight = m_PaperWidth = -1;
            m_Collate = PrinterCollate.Default;
            m_Duplex = (System.Drawing.Printing.Duplex)(-1);

            //remove event so it isn't called on every margin set
            if (m_Margins != null)
                m_Margins.Changed -= new EventHandler(OnMarginsChanged);
            // One inch on every side. SaveToXml omits any margin still equal to 1, so these must
            // stay in step with that check.
            m_Margins = new Document.Margins(1, 1, 1, 1);
            m_Margins.Changed += new EventHandler(OnMarginsChanged);
        }

		/// <summary>
		/// Gets or sets the page margins.
		/// </summary>
		/// <returns>Margins</returns>
		/// <remarks>
		/// This returns a <see cref="Document.Margins"/> object containing the left, right, top and bottom margins.
		/// They are specified in inches.
		/// </remarks>
		public Document.Margins Margins 
		{ 
			// Returns the live object. Edits made to it raise this instance's Changed through
			// OnMarginsChanged.
			get { return m_Margins; }
			set 
			{ 
				// If all four values equal the current ones, the passed object is not adopted and
				// nothing is raised. Later edits to that object then do not reach this instance.
				if (
                    m_Margins.Left != value.Left || m_Margins.Top != value.Top || 
                    m_Margins.Right != value.Right || m_Margins.Bottom != value.Bottom
                    ) 
				{ 
					//remove event so it isn't called on every margin set
					if (m_Margins != null) 
						m_Margins.Changed -= new EventHandler(OnMarginsChanged);
					// The new object becomes the observed one, so its later edits raise Changed
					// while the old object's edits no longer do.
					m_Margins = value;
					m_Margins.Changed += new EventHandler(OnMarginsChanged);
					DisplayChanged(); 
				} 
			}
		}

		/// <summary>
		/// Relays any change of the observed Margins object as a change of the whole page settings.
		/// </summary>
		private void OnMarginsChanged(object sender, System.EventArgs e)
		{
			DisplayChanged();
		}
		
		/// <summary>
		/// Gets or sets the gutter margin.
		/// </summary>
		/// <returns>Gutter size</returns>
		/// <remarks>
		/// The gutter is specified in inches.
		/// </remarks>
		[Description("Sets/returns gutter margin")]
		public float Gutter
		{
            get { return m_Gutter; }
			set 
			{
			    // Assigning the current value is a no-op and raises nothing.
			    if (m_Gutter != value) 
			    {
                    // The check runs before the field is assigned, so a rejected negative value
                    // leaves the stored gutter unchanged.
                    if (value < 0)
                        throw new ArgumentException(Localization.ResourceStrings.GetLocalizedString("PageSettingsException1", "Gutter cannot be a negative value"));
        			    m_Gutter = value;
					DisplayChanged();
			    }
			}
		}
		
		/// <summary>
		/// Gets or sets whether the margins are mirrored.
		/// </summary>
		/// <returns>True if mirrored</returns>
		public bool MirrorMargins
		{
			get { return m_Mirror; }
			set 
			{ 
                // Changed is raised only when the value actually flips.
                if (m_Mirror != value) 
				{ 
					m_Mirror = value; 
					DisplayChanged(); 
				} 
			}
		}

		/// <summary>
		/// Gets or sets whether the printer default paper (bin) is used.
		/// </summary>
		/// <returns>True if default is used</returns>
		public bool DefaultPaperSource
		{
			get { return m_DefaultPaperSource; }
			// Unlike the other setters, this one raises no Changed event. It also does not touch
			// m_PaperSource.
			set { m_DefaultPaperSource = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="PaperSourceKind"/>.
		/// </summary>
		/// <returns><see cref="PaperSourceKind"/> for printing pages</returns>
		public PaperSourceKind PaperSource
		{
			get { return m_PaperSource; }
			set 
			{ 
				// Changed is raised only for a different value. DefaultPaperSource is not cleared
				// here, so SaveToXml still omits PaperBin while that flag is true.
				if (m_PaperSource != value) 
				{ 
					m_PaperSource = value; 
					DisplayChanged(); 
				} 
			}
		}
		
		/// <summary>
        /// Gets or sets the <see cref="PaperSourceName"/>.
		/// </summary>
		/// <returns>Name of the paper source</returns>
		public string PaperSourceName
		{
			get { return m_PaperSourceName; }
			set 
			{ 
				// String comparison is by value, so assigning an equal string raises nothing.
				if (m_PaperSourceName != value) 
				{ 
					m_PaperSourceName = value; 
					DisplayChanged(); 
				} 
			}
		}

		/// <summary>
		/// Gets or sets whether the printers default paper (size) is used.
		/// Set DefaultPaperSize to false when you set PaperKind.
		/// </summary>
		/// <returns>True if default is used</returns>
		public bool DefaultPaperSize
		{
			get { return m_DefaultPaperSize; }
			set 
			{ 
				// Changed is raised only when the value actually flips.
				if (m_DefaultPaperSize != value) 
				{ 
					m_DefaultPaperSize = value; 
					DisplayChanged(); 
				} 
			}
		}

		/// <summary>
		/// Returns the size of a paperKind in Inches
		/// </summary>
		/// <param name="paperKind"><see cref="PaperKind"/></param>
		/// <returns>Size for <see cref="PaperKind"/> in Inches</returns>
		/// <remarks>
		/// This function returns <strong>width</strong> and <strong>height</strong>
		/// </remarks>
		internal static SizeF GetSizeOfPaperKind(System.Drawing.Printing.PaperKind paperKind) 
		{
			//initialize m_paperSize if this is the first time the function is called.
			//better to create a list only once than to rebuild every time.
			if (m_paperSize == null) 
			{
				// The static table is filled on the first call and reused by every instance
				// afterwards. The Metric flag chooses the unit of each entry's Size.
				m_paperSize = new System.Collections.ArrayList();
				lock(m_paperSize) 
				{
					// Metric entries hold millimetres as width by height. For example, A4 is 210 x
					// 297.
					m_paperSize.Add(new PaperSizeEntry(PaperKind.A2, new System.Drawing.Size(420, 594), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.A3, new System.Drawing.Size(297, 420), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.A3Extra, new System.Drawing.Size(322, 445), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.A3ExtraTransverse, new System.Drawing.Size(322, 445), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.A3Rotated, new System.Drawing.Size(420, 297), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.A3Transverse, new System.Drawing.Size(297, 420), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.A4, new System.Drawing.Size(210, 297), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.A4Extra, new System.Drawing.Size(236, 322), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.A4Plus, new System.Drawing.Size(210, 330), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.A4Rotated, new System.Drawing.Size(297, 210), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.A4Small, new System.Drawing.Size(210, 297), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.A4Transverse, new System.Drawing.Size(210, 297), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.A5, new System.Drawing.Size(148, 210), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.A5Extra, new System.Drawing.Size(174, 235), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.A5Rotated, new System.Drawing.Size(210, 148), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.A5Transverse, new System.Drawing.Size(148, 210), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.A6, new System.Drawing.Size(105, 148), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.A6Rotated, new System.Drawing.Size(148, 105), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.APlus, new System.Drawing.Size(227, 356), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.B4, new System.Drawing.Size(250, 353), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.B4Envelope, new System.Drawing.Size(250, 353), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.B4JisRotated, new System.Drawing.Size(364, 257), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.B5, new System.Drawing.Size(176, 250), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.B5Envelope, new System.Drawing.Size(176, 250), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.B5Extra, new System.Drawing.Size(201, 276), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.B5JisRotated, new System.Drawing.Size(257, 182), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.B5Transverse, new System.Drawing.Size(182, 257), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.B6Envelope, new System.Drawing.Size(176, 125), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.B6Jis, new System.Drawing.Size(128, 182), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.B6JisRotated, new System.Drawing.Size(182, 128), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.BPlus, new System.Drawing.Size(305, 487), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.C3Envelope, new System.Drawing.Size(324, 458), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.C4Envelope, new System.Drawing.Size(229, 324), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.C5Envelope, new System.Drawing.Size(162, 229), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.C65Envelope, new System.Drawing.Size(114, 229), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.C6Envelope, new System.Drawing.Size(114, 162), true));
					// Non-metric entries hold thousandths of an inch. For example, Letter 8500 x
					// 11000 becomes 8.5 x 11 inches after the division below.
					m_paperSize.Add(new PaperSizeEntry(PaperKind.CSheet, new System.Drawing.Size(17000, 22000), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.DLEnvelope, new System.Drawing.Size(110, 220), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.DSheet, new System.Drawing.Size(22000, 34000), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.ESheet, new System.Drawing.Size(34000, 44000), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Executive, new System.Drawing.Size(7250, 10500), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Folio, new System.Drawing.Size(8500, 13000), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.GermanLegalFanfold, new System.Drawing.Size(8500, 13000), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.GermanStandardFanfold, new System.Drawing.Size(8500, 12000), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.InviteEnvelope, new System.Drawing.Size(220, 220), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.IsoB4, new System.Drawing.Size(250, 353), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.ItalyEnvelope, new System.Drawing.Size(110, 230), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.JapaneseDoublePostcard, new System.Drawing.Size(200, 148), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.JapaneseDoublePostcardRotated, new System.Drawing.Size(148, 200), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.JapaneseEnvelopeChouNumber3, new System.Drawing.Size(0, 0), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.JapaneseEnvelopeChouNumber3Rotated, new System.Drawing.Size(0, 0), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.JapaneseEnvelopeChouNumber4, new System.Drawing.Size(0, 0), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.JapaneseEnvelopeChouNumber4Rotated, new System.Drawing.Size(0, 0), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.JapaneseEnvelopeKakuNumber2, new System.Drawing.Size(0, 0), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.JapaneseEnvelopeKakuNumber2Rotated, new System.Drawing.Size(0, 0), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.JapaneseEnvelopeKakuNumber3, new System.Drawing.Size(0, 0), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.JapaneseEnvelopeKakuNumber3Rotated, new System.Drawing.Size(0, 0), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.JapaneseEnvelopeYouNumber4, new System.Drawing.Size(0, 0), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.JapaneseEnvelopeYouNumber4Rotated, new System.Drawing.Size(0, 0), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.JapanesePostcard, new System.Drawing.Size(100, 148), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.JapanesePostcardRotated, new System.Drawing.Size(148, 100), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Ledger, new System.Drawing.Size(17000, 11000), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Legal, new System.Drawing.Size(8500, 14000), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.LegalExtra, new System.Drawing.Size(9275, 15000), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Letter, new System.Drawing.Size(8500, 11000), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.LetterExtra, new System.Drawing.Size(9275, 12000), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.LetterExtraTransverse, new System.Drawing.Size(9275, 12000), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.LetterPlus, new System.Drawing.Size(8500, 12690), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.LetterRotated, new System.Drawing.Size(11000, 8500), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.LetterSmall, new System.Drawing.Size(8500, 11000), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.LetterTransverse, new System.Drawing.Size(8275, 11000), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.MonarchEnvelope, new System.Drawing.Size(3875, 7500), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Note, new System.Drawing.Size(8500, 11000), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Number10Envelope, new System.Drawing.Size(4125, 9500), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Number11Envelope, new System.Drawing.Size(4500, 10375), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Number12Envelope, new System.Drawing.Size(4750, 11000), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Number14Envelope, new System.Drawing.Size(5000, 11500), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Number9Envelope, new System.Drawing.Size(3875, 8875), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.PersonalEnvelope, new System.Drawing.Size(3625, 6500), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Prc16K, new System.Drawing.Size(146, 215), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Prc16KRotated, new System.Drawing.Size(146, 215), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Prc32K, new System.Drawing.Size(97, 151), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Prc32KBig, new System.Drawing.Size(97, 151), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Prc32KBigRotated, new System.Drawing.Size(151, 97), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Prc32KRotated, new System.Drawing.Size(151, 97), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.PrcEnvelopeNumber1, new System.Drawing.Size(102, 165), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.PrcEnvelopeNumber10, new System.Drawing.Size(324, 458), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.PrcEnvelopeNumber10Rotated, new System.Drawing.Size(458, 324), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.PrcEnvelopeNumber1Rotated, new System.Drawing.Size(165, 102), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.PrcEnvelopeNumber2, new System.Drawing.Size(102, 176), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.PrcEnvelopeNumber2Rotated, new System.Drawing.Size(176, 102), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.PrcEnvelopeNumber3, new System.Drawing.Size(125, 176), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.PrcEnvelopeNumber3Rotated, new System.Drawing.Size(176, 125), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.PrcEnvelopeNumber4, new System.Drawing.Size(110, 208), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.PrcEnvelopeNumber4Rotated, new System.Drawing.Size(208, 110), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.PrcEnvelopeNumber5, new System.Drawing.Size(110, 220), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.PrcEnvelopeNumber5Rotated, new System.Drawing.Size(220, 110), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.PrcEnvelopeNumber6, new System.Drawing.Size(120, 230), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.PrcEnvelopeNumber6Rotated, new System.Drawing.Size(230, 120), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.PrcEnvelopeNumber7, new System.Drawing.Size(160, 230), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.PrcEnvelopeNumber7Rotated, new System.Drawing.Size(230, 160), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.PrcEnvelopeNumber8, new System.Drawing.Size(120, 309), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.PrcEnvelopeNumber8Rotated, new System.Drawing.Size(309, 120), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.PrcEnvelopeNumber9, new System.Drawing.Size(229, 324), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.PrcEnvelopeNumber9Rotated, new System.Drawing.Size(324, 229), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Quarto, new System.Drawing.Size(215, 275), true));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Standard10x11, new System.Drawing.Size(10000, 11000), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Standard10x14, new System.Drawing.Size(10000, 14000), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Standard11x17, new System.Drawing.Size(11000, 17000), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Standard12x11, new System.Drawing.Size(12000, 11000), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Standard15x11, new System.Drawing.Size(15000, 11000), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Standard9x11, new System.Drawing.Size(9000, 11000), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Statement, new System.Drawing.Size(5500, 8500), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.Tabloid, new System.Drawing.Size(11000, 17000), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.TabloidExtra, new System.Drawing.Size(11690, 18000), false));
					m_paperSize.Add(new PaperSizeEntry(PaperKind.USStandardFanfold, new System.Drawing.Size(14875, 11000), false));
				}
			}

			//round through PaperSize array to match the paperKind with the size
			//return the size
			int sizeCount = m_paperSize.Count;
			// A linear scan that stops at the first entry whose Kind matches. No kind appears
			// twice in the table.
			for(int i = 0; i < sizeCount; i++) 
			{
				PaperSizeEntry pk = (PaperSizeEntry) m_paperSize[i];
				if (pk.Kind == paperKind) 
				{
					if (pk.Metric == true) 
					{
						// Millimetres to inches at 25.4 mm per inch. For example, A4 gives
						// 210/25.4 ≈ 8.27 by 297/25.4 ≈ 11.69.
						return new SizeF((float) pk.Size.Width / 25.4F, (float) pk.Size.Height / 25.4F);
					}
					else 
					{
						// Thousandths of an inch to inches. For example, Legal gives 8500/1000 =
						// 8.5 by 14000/1000 = 14.
						return new SizeF((float) pk.Size.Width / 1000, (float) pk.Size.Height / 1000);
					}
				}
			}
			// Kinds that are absent from the table, such as PaperKind.Custom, yield a zero size.
			return new SizeF(0, 0);
		}

		/// <summary>
		/// Gets/sets the paper size type.
		/// </summary>
		/// <returns>PaperKind</returns>
		/// <remarks>
		/// If setting the PaperKind you should set DefaultPaperSize to false 
		/// (code will do this for you automatically)
		/// Use the PaperWidth and PaperHeight to return the Paper's Size.  This 
		/// is determined by PaperKind - see that property for more
		/// </remarks>
		public System.Drawing.Printing.PaperKind PaperKind
		{
			get { return m_PaperKind; }
			set	
			{
				// Only a different kind updates the dimensions and raises Changed.
				// DefaultPaperSize is cleared after this block on every assignment, even an equal
				// one, and that clearing raises no event.
				if (m_PaperKind != value) 
				{ 
					m_PaperKind = value;
					// 0 is PaperKind.Custom. For it, the current width and height are kept rather
					// than being looked up.
					if( m_PaperKind != 0 ) 
					{
						SizeF size = GetSizeOfPaperKind(m_PaperKind);
						// Overwrites any width or height set earlier, including the -1 sentinel,
						// so the printer query in the getters is skipped afterwards.
						m_PaperWidth = size.Width;
						m_PaperHeight = size.Height;
					}
					DisplayChanged();
				}
				//If you set paperKind, you don't want to use the printers default size
				m_DefaultPaperSize = false;
			}
		}

		/// <summary>
		/// Gets/sets the paper size name.
		/// </summary>
		/// <returns>Name of the size</returns>
		public string PaperName
		{
			get { return m_PaperName; }
			set 
			{ 
				// String comparison is by value, so assigning an equal string raises nothing.
				if (m_PaperName != value) 
				{ 
					m_PaperName = value; 
					DisplayChanged(); 
				} 
			}
		}

		/// <summary>
		/// Gets/sets the paper width.
		/// </summary>
		/// <returns>Paper width in inches</returns>
		public float PaperWidth
		{
			get 
			{
				// If either dimension is still -1, both are replaced by the printer default (or
				// 8.5 x 11). A value set only for height is therefore lost if width was unset.
				if ( m_PaperWidth == -1 || m_PaperHeight == -1 )
				{
					SetPaperWidthAndHeight();
				}
				return m_PaperWidth; 
			}
			set 
			{ 
				// The new width is stored before the negative check. Zero is accepted; negatives
				// throw.
				if(m_PaperWidth != value) 
				{ 
					m_PaperWidth = value;
					
					if( m_PaperWidth < 0 ) 
					{
						// The paperWidth must be greater than 0, since we allowed a zero value before,
						// we had to do this check here to maintain backward compatibility.
						throw new ArgumentOutOfRangeException(Localization.ResourceStrings.GetLocalizedString("PageSettingsException2", "PaperWidth"));
					}
					DisplayChanged(); 
				} 
			}
		}

		/// <summary>
		/// Gets/sets the paper height.
		/// </summary>
		/// <returns>Paper height in inches</returns>
		public float PaperHeight
		{
			get 
			{
				// Same lazy fill as PaperWidth: a -1 in either dimension triggers
				// SetPaperWidthAndHeight, which overwrites both.
				if ( m_PaperWidth == -1 || m_PaperHeight == -1 )
				{
					SetPaperWidthAndHeight();
				}
				return m_PaperHeight; 
			}
			set 
			{ 
				if (m_PaperHeight != value) 
				{ 
					// The new height is stored before the negative check. Zero is accepted;
					// negatives throw.
					m_PaperHeight = value; 
					
					if( m_PaperHeight < 0 ) 
					{
						// The paperHeight must be greater than 0, since we allowed a zero value before,
						// we had to do this check here to maintain backward compatibility.
						throw new ArgumentOutOfRangeException(Localization.ResourceStrings.GetLocalizedString("PageSettingsException3", "PaperHeight"));
					}
					DisplayChanged(); 
				} 
			}
		}

		/// <summary>
		/// Gets or sets the page orientation.
		/// </summary>
        /// <returns>PageOrientation</returns>
        public Document.PageOrientation Orientation
		{
            // After Reset this returns -1, a value that is not one of the named orientations,
            // until an orientation is set or loaded.
            get { return m_Orientation; }

			set	
			{ 
                if (m_Orientation != value) 
				{ 
					m_Orientation = value; 
					DisplayChanged(); 
				}
			}
		}

		/// <summary>
		/// Gets or sets what sides to print on.
		/// </summary>
		/// <returns>Duplex</returns>
		public System.Drawing.Printing.Duplex Duplex
		{
			get	{ return m_Duplex; }
			set	
			{ 
				// Changed is raised only for a different value.
				if (m_Duplex != value) 
				{ 
						m_Duplex = value; 
						DisplayChanged(); 
				} 
			}
		}

		/// <summary>
		/// Gets or sets whether the printer should sort the printed output.
		/// </summary>
		/// <returns>Collate</returns>
		public PrinterCollate Collate
		{
			get	{ return m_Collate; }
			set	
			{ 
				// Changed is raised only for a different value. Default means no Collate attribute
				// is saved.
				if (m_Collate != value) 
				{
					m_Collate = value; 
					DisplayChanged(); 
				} 
			}
		}

        private void DisplayChanged()
		{
			// The sender is this instance with empty event args. With no subscribers the call does
			// nothing.
			if (m_uiChanged != null)
			{
				m_uiChanged(this, System.EventArgs.Empty); 
			}
		}

		/// <summary>
		/// Occurs when PageSettings has changed.
		/// </summary>
		public event EventHandler Changed
		{
			// Custom accessors store handlers in m_uiChanged, which DisplayChanged invokes.
			add {m_uiChanged += value;}
			remove {m_uiChanged -= value;}
		}

		/// <summary>
		/// Shared by all instances. It stays null until GetSizeOfPaperKind first runs.
		/// </summary>
		private static System.Collections.ArrayList m_paperSize = null;

		/// <summary>
		/// One row of the paper-size table: the kind, its raw size and the unit flag.
		/// </summary>
		private class PaperSizeEntry 
		{
			public System.Drawing.Printing.PaperKind Kind;
			public System.Drawing.Size Size;
			public string Name = null;
			/// <summary>
			/// True when Size is in millimetres, false when it is in thousandths of an inch.
			/// </summary>
			public bool Metric;

			public PaperSizeEntry(System.Drawing.Printing.PaperKind paperKind, System.Drawing.Size paperSize, bool metric) 
			{
				Kind = paperKind;
				Size = paperSize;
				Metric = metric;
			}
		}

		/// <summary>
		/// Specifies whether the printer collates the printed output.
		/// </summary>
		public enum PrinterCollate
		{
			/// <summary>
			/// Default leaves collation to the printer and is never written to XML. DontCollate and
			/// Collate map to 0 and 1 in the file.
			/// </summary>
			Default = 0,
			Collate = 1,
			DontCollate = 2,
		}

		#region LoadFromXml

        /// <summary>
        /// Reset runs first, so any attribute missing from the node leaves the corresponding
        /// default. Values are written to fields directly, so the setters' checks and their Changed
        /// events are skipped. Margin edits go through the new Margins object Reset created.
        /// </summary>
        internal void LoadFromXml(System.Xml.XmlNode node)
        {
            Reset();
            string str = null;
            int num = 0;
            // Lengths are stored as integers at 1440 per inch. For example, LeftMargin 1080 loads
            // as 0.75 inch.
            if (XmlAttributeReader.ReadInt(node, "LeftMargin", ref num))
                m_Margins.Left = (float)num / 1440;
            
            if (XmlAttributeReader.ReadInt(node, "RightMargin", ref num))
                m_Margins.Right = (float)num / 1440;
            
            if (XmlAttributeReader.ReadInt(node, "TopMargin", ref num))
                m_Margins.Top = (float)num / 1440;
            
            if (XmlAttributeReader.ReadInt(node, "BottomMargin", ref num))
                m_Margins.Bottom = (float)num / 1440;

            if (XmlAttributeReader.ReadInt(node, "GutterMargin", ref num))
                m_Gutter = (float)num / 1440;

            // A missing attribute leaves the false value that Reset set.
            XmlAttributeReader.ReadBool(node, "MirrorMargins", ref this.m_Mirror);

            // The PaperName, PaperWidth and PaperHeight attributes are read only when PaperSize is
            // present, mirroring SaveToXml, which writes all four together.
            if (XmlAttributeReader.ReadInt(node, "PaperSize", ref num))
            {
                m_DefaultPaperSize = false;
                // 0 (Custom) leaves m_PaperKind at its previous value. The table is not consulted
                // when loading; width and height come from their own attributes.
                if (num != 0)
                    m_PaperKind = (PaperKind)num;

                if (XmlAttributeReader.ReadString(node, "PaperName", ref str))
                    m_PaperName = str;

                // Without this attribute, width stays at -1 from Reset and is later taken from the
                // default printer.
                if (XmlAttributeReader.ReadInt(node, "PaperWidth", ref num))
                    m_PaperWidth = (float)num / 1440;

                if (XmlAttributeReader.ReadInt(node, "PaperHeight", ref num))
                    m_PaperHeight = (float)num / 1440;
            }

            // The integer is cast directly, so any number in the file becomes the orientation
            // value.
            if (XmlAttributeReader.ReadInt(node, "Orientation", ref num))
            {
                m_Orientation = (Document.PageOrientation)num;
            }
            // The presence of a bin turns off the default paper source.
            if (XmlAttributeReader.ReadInt(node, "PaperBin", ref num))
            {
                m_DefaultPaperSource = false;
                m_PaperSource = (PaperSourceKind)num;
            }
            // Read even when PaperBin is absent. The name is then stored but not saved back,
            // because SaveToXml writes it only for a Custom source.
            XmlAttributeReader.ReadString(node, "PaperBinName", ref m_PaperSourceName);
            if (XmlAttributeReader.ReadInt(node, "PaperBin", ref num))
            {
                m_DefaultPaperSource = false;
                m_PaperSource = (PaperSourceKind)num;
            }
            // File codes are 1 for Simplex, 2 for Horizontal and 3 for Vertical. Any other number
            // leaves Duplex.Default from Reset.
            if (XmlAttributeReader.ReadInt(node, "Duplex", ref num))
            {
                switch (num)
                {
                    case 1:
                        m_Duplex = System.Drawing.Printing.Duplex.Simplex;
                        break;
                    case 2:
                        m_Duplex = System.Drawing.Printing.Duplex.Horizontal;
                        break;
                    case 3:
                        m_Duplex = System.Drawing.Printing.Duplex.Vertical;
                        break;
                }
            }
            // File code 0 means DontCollate and 1 means Collate. Any other number leaves
            // PrinterCollate.Default.
            if (XmlAttributeReader.ReadInt(node, "Collate", ref num))
            {
                switch (num)
                {
                    case 0:
                        m_Collate = PrinterCollate.DontCollate;
                        break;
                    case 1:
                        m_Collate = PrinterCollate.Collate;
                        break;
                }
            }
        }

		#endregion LoadFromXml

		#region SaveToXml

        /// <summary>
        /// Appends a new PageSettings element each time it is called. The document must already
        /// have a root element, or DocumentElement is null.
        /// </summary>
        internal void SaveToXml(XmlDocument layoutDoc)
        {
            XmlElement mainNode;
            mainNode = layoutDoc.CreateElement("PageSettings");
            layoutDoc.DocumentElement.AppendChild(mainNode);

            // Margins
            int width;
            // Margins equal to the one-inch default are omitted. LoadFromXml restores them through
            // Reset.
            if (m_Margins.Left != 1)
            {
                // The +0.5 rounds to the nearest unit instead of truncating. For example, 0.75
                // inch gives 1080 + 0.5, which becomes 1080, and a float just under 1080 still
                // reaches 1080.
                width = (int)(m_Margins.Left * 1440 + 0.5);
                ReportFormatHelper.AppendIntAttribute(mainNode, "LeftMargin", width);
            }

            if (m_Margins.Right != 1)
            {
                width = (int)(m_Margins.Right * 1440 + 0.5);
                ReportFormatHelper.AppendIntAttribute(mainNode, "RightMargin", width);
            }

            if (m_Margins.Top != 1)
            {
                width = (int)(m_Margins.Top * 1440 + 0.5);
                ReportFormatHelper.AppendIntAttribute(mainNode, "TopMargin", width);
            }

            if (m_Margins.Bottom != 1)
            {
                width = (int)(m_Margins.Bottom * 1440 + 0.5);
                ReportFormatHelper.AppendIntAttribute(mainNode, "BottomMargin", width);
            }

            // A zero gutter is the Reset default and is omitted.
            if (m_Gutter != 0)
            {
                width = (int)(m_Gutter * 1440 + 0.5);
                ReportFormatHelper.AppendIntAttribute(mainNode, "GutterMargin", width);
            }

            if (this.m_Mirror)
                ReportFormatHelper.AppendBoolAttribute(mainNode, "MirrorMargins", true);

            // Paper data is written only when the printer's default size is not in use. This
            // matches the block in LoadFromXml that is guarded by PaperSize.
            if (!this.m_DefaultPaperSize)
            {
                ReportFormatHelper.AppendIntAttribute(mainNode, "PaperSize", (int)m_PaperKind);

                // Reads go through the properties, so a -1 dimension is first filled from the
                // default printer. The saved value is then that printer's size.
                width = (int)(PaperWidth * 1440 + 0.5);
                ReportFormatHelper.AppendIntAttribute(mainNode, "PaperWidth", width);

                width = (int)(PaperHeight * 1440 + 0.5);
                ReportFormatHelper.AppendIntAttribute(mainNode, "PaperHeight", width);

                // Always written in this block, even when the name is empty.
                ReportFormatHelper.AppendStringAttribute(mainNode, "PaperName", this.m_PaperName);
            }

            // -1, the unspecified value left by Reset, produces no attribute.
            if ((int)m_Orientation != -1)
            {
                ReportFormatHelper.AppendIntAttribute(mainNode, "Orientation", (int)m_Orientation);
            }

            // The bin is written only when the printer's default source is not in use.
            if (!this.m_DefaultPaperSource)
            {
                ReportFormatHelper.AppendIntAttribute(mainNode, "PaperBin", (int)m_PaperSource);
                // The bin name matters only for a custom source, so it is written only then.
                if (m_PaperSource == PaperSourceKind.Custom)
                {
                    ReportFormatHelper.AppendStringAttribute(mainNode, "PaperBinName", this.m_PaperSourceName);
                }
            }

            // Duplex.Default (-1) is left unwritten, and LoadFromXml then restores it through
            // Reset.
            if (this.m_Duplex != (System.Drawing.Printing.Duplex)(-1))
            {
                // The file codes differ from the enum's numbers (Horizontal is 3 and Vertical is 2
                // in the enum), so a switch translates them rather than a cast. The codes match
                // LoadFromXml.
                switch (m_Duplex)
                {
                    case System.Drawing.Printing.Duplex.Horizontal:
                        ReportFormatHelper.AppendIntAttribute(mainNode, "Duplex", 2);
                        break;
                    case System.Drawing.Printing.Duplex.Simplex:
                        ReportFormatHelper.AppendIntAttribute(mainNode, "Duplex", 1);
                        break;
                    case System.Drawing.Printing.Duplex.Vertical:
                        ReportFormatHelper.AppendIntAttribute(mainNode, "Duplex", 3);
                        break;
                }
            }

            // Default writes nothing. The remaining two values use the same 1/0 codes that
            // LoadFromXml reads.
            if (this.m_Collate != PrinterCollate.Default)
            {
                if (m_Collate == PrinterCollate.Collate)
                    ReportFormatHelper.AppendIntAttribute(mainNode, "Collate", 1);
                else if (m_Collate == PrinterCollate.DontCollate)
                    ReportFormatHelper.AppendIntAttribute(mainNode, "Collate", 0);
            }
            // Reset keeps this field at zero, so in that state no GutterDirection attribute is
            // written.
            if (m_PaperSizeOrientation != 0)
            {
                ReportFormatHelper.AppendIntAttribute(mainNode, "GutterDirection", 0);
            }
        }
		#endregion SaveToXml
		
		/// <summary>
		/// Sets a default paper width and height.
		/// </summary>
		private void SetPaperWidthAndHeight()
		{
			// Letter-size defaults are set first, so they remain when no valid printer exists or
			// when the printer query throws.
			m_PaperWidth = 8.5F;
			m_PaperHeight = 11F;
			
			// Creating a PrintDocument picks up the system's default printer settings.
			System.Drawing.Printing.PrintDocument doc = new System.Drawing.Printing.PrintDocument();
            try
            {
                if (doc != null)
                {
                    // The PrintDocument found a valid printer.  When the PrintDocument doesn't find a 
                    // valid printer (i.e. the server), the system default resolution is returned.
                    if (doc.DefaultPageSettings.PrinterSettings.IsValid)
                    {
                        // PaperSize reports hundredths of an inch. For example, 850 x 1100 becomes
                        // 8.5 x 11 inches.
                        m_PaperWidth = (float)doc.DefaultPageSettings.PaperSize.Width / (float)100;
                        m_PaperHeight = (float)doc.DefaultPageSettings.PaperSize.Height / (float)100;
                    }
                    // Disposing here and nulling the reference keeps the finally block from
                    // disposing a second time.
                    doc.Dispose();
                    doc = null;
                }
            }
            catch (Exception)
            {
                // If we have some problem, we would like to use the default size of 8.5 x 11.
                m_PaperWidth = 8.5F;
                // The fallback keeps width and height as a consistent pair if the printer query
                // fails partway through.
                m_PaperHeight = 11F;
            }
            finally
            {
                // Reached when an exception skipped the dispose in the try block. The document is
                // released on every path out of the method.
                if (doc != null)
                {
                    doc.Dispose();
                    doc = null;
                }
            }
		}
	}
}
