/*
 * Lets the user build a format string by choosing a category (General, Number, Currency, Date,
 * Time, Percent or Custom) and shows a preview of it on a sample value. Every control's change
 * event goes to UpdateDialogState, which builds temporaryFormat from the controls and calls
 * UpdateUI to render the preview. Going the other way, assigning FormatString runs ParseFormat,
 * which tests the string against the date and time lists and against rebuilt percent, number and
 * currency patterns to choose a category and its options, and falls back to Custom. The
 * updatingForm flag is raised whenever code changes the controls itself, so the events that follow
 * don't rebuild the format partway through. OK copies temporaryFormat into FormatString only if it
 * has been rebuilt since FormatString was last assigned.
 */
using System;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Design;
using Resources;
using Tooltips;

namespace DataDynamics.ActiveReports.Design.Dialogs
{
	using Localizer = global::Resources.Localizer;
	internal partial class OutputFormatDialog : System.Windows.Forms.Form
	{
		#region Fields

		/// <summary>
		/// Only Dispose reads this container; nothing in this class ever assigns it.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The committed value returned by FormatString; only the FormatString setter changes it.
		/// </summary>
		private string formatString;

		/// <summary>
		/// The FormatString in effect at the last ApplyFormat; ParseFormat does nothing when
		/// temporaryFormat equals it.
		/// </summary>
		private string oldFormatText = "";

		/// <summary>
		/// The working format that UpdateDialogState builds and UpdateUI previews; an empty string
		/// means General.
		/// </summary>
		private string temporaryFormat = string.Empty;

		/// <summary>
		/// Set each time UpdateDialogState builds a format and cleared by the FormatString setter;
		/// ApplyFormat commits only while it is true.
		/// </summary>
		private bool temporaryFormatDirty = false;

		/// <summary>
		/// Re-entrancy guard: while true, UpdateDialogState returns at once, so control changes
		/// made by code don't trigger a rebuild.
		/// </summary>
		private bool updatingForm = false;

		/// <summary>
		/// Written by ParseFormat when the format matches an entry in m_dateFormats.
		/// </summary>
		private int selectedDateIndex;

		private int selectedTimeIndex;

		/// <summary>
		/// Parallel to currencySymbols and to cboSymbol.Items: index i in all three refers to the
		/// same specific culture.
		/// </summary>
		private CultureInfo[] cultures;

		private string[] currencySymbols;

		// Mapping of an index of this array to the item in lstSpecial.Items
		string[] m_dateFormats = new string[] {
			"M/d",
			"M/d/yy",
			"M/d/yyyy",
			"MM/dd/yy",
			"MM/dd/yyyy",
			"d-MMM",
			"d-MMM-yy",
			"d-MMM-yyyy",
			"dd-MMM-yy",
			"dd-MMM-yyyy",
			"MMM-yy",
			"MMM-yyyy",
			"MMMM-yy",
			"MMMM-yyyy",
			"MMMM d, yyyy",
			"M/d/yy h:mm tt",
			"M/d/yyyy h:mm tt",
			"M/d/yy h:mm",
			"M/d/yyyy h:mm"
		};

		/// <summary>
		/// Index i matches lstSpecial.Items[i] while the Time category is shown. Some entries also
		/// appear in m_dateFormats, and ParseFormat checks dates first, so "M/d/yy h:mm tt" is
		/// classed as Date.
		/// </summary>
		string[] m_timeFormats = new string[] {
			"h:mm",
			"h:mm tt",
			"h:mm:ss",
			"h:mm:ss tt",
			"mm:ss.0",
			"[h]:mm:ss",
			"M/d/yy h:mm tt",
			"M/d/yy h:mm",
			"M/d/yyyy h:mm tt",
			"M/d/yyyy h:mm"
			};

		/// <summary>
		/// In Custom mode, typing exactly this text produces an empty format, the same result as
		/// the General category.
		/// </summary>
		readonly string m_strGeneralFormat = "General";

		/// <summary>
		/// A leading '!' marks an entry that SetCategory strips before listing; the '!' is never
		/// shown in lstSpecial.
		/// </summary>
		string[] m_customFormats = new string[] {
			"0",
			"0.00",
			"#,##0",
			"#,##0.00",
			"#,##0;(#,##0)",
			"#,##0.00;(#,##0.00)",
			"$#,##0;($#,##0)",
			"$#,##0.00;($#,##0.00)",
			"0%",
			"0.00%",
			"0.00E+00",
			"##0.0E+0",
			"# ?/?",
			"# ??/??",
			"!m/d/yy",
			"!d-mmm-yy",
			"!d-mmm",
			"!mmm-yy",
			"!h:mm tt",
			"!h:mm:ss tt",
			"!h:mm",
			"!h:mm:ss",
			"!m/d/yy h:mm",
			"!mm:ss",
			"!mm:ss.0"
		};

		/// <summary>
		/// Set by SetCategory to the index of the first '!' entry the first time Custom is shown,
		/// then left unchanged.
		/// </summary>
		int m_firstDateTimeFormatIndex = -1;

		#endregion

		public OutputFormatDialog()
		{
			// Raised so that events fired while InitializeComponent assigns control properties
			// return early from UpdateDialogState.
			updatingForm = true;
			InitializeComponent();
			FillCurrencySymbols();
			this.btnUnitTests.Visible = false;
			this.lblDebugSample.Visible = false;
			this.lblDebugFormat.Visible = false;
			// Index 28 is the item that the DecimalPlaces setter would select for 2, because the
			// setter maps n to index 30 - n.
			this.udDecimalPlaces.SelectedIndex = 28;
			SetCategory(OutputFormatCategory.General);
			updatingForm = false;
		}

		#region UI Update and DataType Calculation Functions

		/// <summary>
		/// Reads the controls for the current category, builds the matching format string and
		/// refreshes the preview. Every control handler funnels into this method.
		/// </summary>
		private void UpdateDialogState()
		{
			if (updatingForm) return;

			string m_strFormat;

			bool tUseParentheses = UseParenthesesNegative;
			int tInt32DecimalPlaces = DecimalPlaces;
			bool tUseThousandsSep = UseThousandsSeparator;

			m_strFormat = string.Empty;

			OutputFormatCategory tMode = Category;

			switch (tMode)
			{
				case OutputFormatCategory.General:
					m_strFormat = string.Empty;
					break;
				case OutputFormatCategory.Number:
					m_strFormat = ComputeNumberModeTextBoxValue(tInt32DecimalPlaces, tUseThousandsSep, tUseParentheses);
					break;
				case OutputFormatCategory.Currency:
					int ssForSymbol = this.cboSymbol.SelectedIndex;
					m_strFormat = ComputeCurrencyModeTextBoxValue(tInt32DecimalPlaces, ssForSymbol, tUseParentheses);
					break;
				case OutputFormatCategory.Date:
					int dateSelectedIndex = this.lstSpecial.SelectedIndex;
					// If Date or Time has no list selection, the method returns and
					// temporaryFormat and the dirty flag keep their previous values.
					if (dateSelectedIndex >= 0) {
						m_strFormat = m_dateFormats[dateSelectedIndex];
					}
					else {
						return;
					}
					break;
				case OutputFormatCategory.Time:
					int timeSelectedIndex = this.lstSpecial.SelectedIndex;
					if (timeSelectedIndex >= 0) {
						m_strFormat = m_timeFormats[timeSelectedIndex];
					}
					else {
						return;
					}
					break;
				case OutputFormatCategory.Percent:
					// Builds "0", then a point and one zero per decimal place, then "%": 2 places
					// gives "0.00%" and 0 places gives "0%".
					m_strFormat = "0";

					if (tInt32DecimalPlaces > 0)
					{
						m_strFormat = m_strFormat + ".";
						for (int i = tInt32DecimalPlaces; i > 0; i--)
						{
							m_strFormat = m_strFormat + "0";
						}
					}

					m_strFormat = m_strFormat + "%";
					break;
				case OutputFormatCategory.Custom:
					m_strFormat = this.txtCustomFormat.Text;

					if (m_strGeneralFormat == m_strFormat)
					{
						m_strFormat = string.Empty;
					}
					break;
			}

			// The debug label echoes the format; the constructor hides it.
			temporaryFormat = m_strFormat;
			this.lblDebugFormat.Text = temporaryFormat;
			temporaryFormatDirty = true;

			UpdateUI();
		}

		/// <summary>
		/// Picks a sample value that suits the category and shows temporaryFormat applied to it in
		/// lblSample.
		/// </summary>
		private void UpdateUI()
		{
			OutputFormatCategory category = Category;
			object sampleValue = 123.456;

			switch (category)
			{
				case OutputFormatCategory.General:
				case OutputFormatCategory.Percent:
					sampleValue = 100;
					break;
				case OutputFormatCategory.Number:
				case OutputFormatCategory.Currency:
					sampleValue = 12345;
					break;
				case OutputFormatCategory.Date:
				case OutputFormatCategory.Time:
					sampleValue = new DateTime(1998, 4, 5, 14, 30, 0);
					break;
				case OutputFormatCategory.Custom:
					string fmt = temporaryFormat;
					// For Custom, any of h, m, y, M, s or d makes the preview use a date: "h:mm"
					// previews the 1998 date, while "0.00E+00" and "# ?/?" preview 100.
					if (fmt.IndexOf('h') != -1 || fmt.IndexOf('m') != -1 || fmt.IndexOf('y') != -1 ||
						fmt.IndexOf('M') != -1 || fmt.IndexOf('s') != -1 || fmt.IndexOf('d') != -1)
					{
						sampleValue = new DateTime(1998, 4, 5, 14, 30, 0);
					}
					else
					{
						sampleValue = 100;
					}
					break;
			}

			// Update the sample text with the current format string
			this.lblSample.Text = ValueFormatter.Format(sampleValue, temporaryFormat);
		}

		/// <summary>
		/// Lists every specific culture in cboSymbol and records each culture's currency symbol at
		/// the same index.
		/// </summary>
		private void FillCurrencySymbols()
		{
			this.cboSymbol.Items.Clear();
			int defaultIndex = -1;
			cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
			currencySymbols = new string[cultures.Length];
			// Scans from the end, and the defaultIndex < 0 test keeps the first hit, so the
			// default is the highest index whose LCID is 1033; if none matches, the selection
			// stays -1.
			for (int i = cultures.Length - 1; i >= 0; i--)
			{
				currencySymbols[i] = cultures[i].NumberFormat.CurrencySymbol;
				if (defaultIndex < 0 && cultures[i].LCID == 1033)
				{
					defaultIndex = i;
				}
			}
			// Selecting the default raises cboSymbol_SelectedIndexChanged, and the flag makes that
			// call return early. The flag is left false afterwards, even when it was true before
			// this call.
			updatingForm = true;
			this.cboSymbol.Items.AddRange(cultures);
			this.cboSymbol.SelectedIndex = defaultIndex;
			updatingForm = false;
		}

		/// <summary>
		/// Reads the current format string and selects the matching category and options
		/// </summary>
		private void ParseFormat()
		{
			try
			{
				bool found = false;
				// When the incoming format equals oldFormatText, no controls change; this is what
				// happens when ApplyFormat re-assigns an unchanged format.
				if (temporaryFormat == oldFormatText)
				{
					return;
				}
				// Every SetCategory call and list selection below raises events; the flag stops
				// each of them from rebuilding temporaryFormat until the finally block clears it.
				updatingForm = true;
				if (temporaryFormat == null || temporaryFormat == string.Empty)
				{
					SetCategory(OutputFormatCategory.General);
				}
				else
				{
					int i;
					// Computed once and used by the percent, number and currency checks. For
					// "#,##0.00;(#,##0.00)" it is 2.
					int decimals = ComputeAmountOfDecimals(temporaryFormat);
					bool accountingNeg = false;

					for (i = 0; i < m_dateFormats.Length; i++)
					{
						if (m_dateFormats[i] == temporaryFormat)
						{
							selectedDateIndex = i;
							SetCategory(OutputFormatCategory.Date);
							this.lstSpecial.SelectedIndex = selectedDateIndex;
							found = true;
						}
					}

					if (!found)
					{
						for (i = 0; i < m_timeFormats.Length; i++)
						{
							if (m_timeFormats[i] == temporaryFormat)
							{
								selectedTimeIndex = i;
								SetCategory(OutputFormatCategory.Time);
								this.lstSpecial.SelectedIndex = selectedTimeIndex;
								found = true;
							}
						}
					}

					// Indexing the last character is only reached with a non-empty string, because
					// empty and null were handled above.
					if (!found && temporaryFormat[temporaryFormat.Length - 1] == '%')
					{
						StringBuilder percentFormat = new StringBuilder(30);
						percentFormat.Append('0');
						if (decimals > 0)
						{
							percentFormat.Append('.');
							percentFormat.Append('0', decimals);
						}
						percentFormat.Append('%');
						// Matches only the canonical form: "0.00%" rebuilds to "0.00%" and
						// matches, but "0.0#%" counts 1 decimal, rebuilds to "0.0%" and falls
						// through.
						if (temporaryFormat == percentFormat.ToString().Trim())
						{
							SetCategory(OutputFormatCategory.Percent);
							DecimalPlaces = decimals;
							found = true;
						}
					}

					if (!found)
					{
						bool useComma = temporaryFormat.IndexOf(',') >= 0;
						// Parentheses together with a section separator count as accounting
						// negatives. The same value is reused by the currency test below.
						if (temporaryFormat.IndexOf('(') >= 0 && temporaryFormat.LastIndexOf(')') >= 0 && temporaryFormat.IndexOf(';') >= 0)
						{
							accountingNeg = true;
						}
						else
						{
							accountingNeg = false;
						}
						string numberFormat = ComputeNumberModeTextBoxValue(decimals, useComma, accountingNeg);
						// Example: "#,##0.00;(#,##0.00)" gives comma true, negatives true and 2
						// decimals; these rebuild the identical string, so Number is chosen with
						// those options.
						if (numberFormat.Trim() == temporaryFormat.Trim())
						{
							SetCategory(OutputFormatCategory.Number);
							DecimalPlaces = decimals;
							UseParenthesesNegative = accountingNeg;
							this.chkUseThousandsSep.Checked = useComma;
							found = true;
						}
					}

					if (!found)
					{
						// Tries each culture whose symbol appears in the text and rebuilds the
						// string with that culture's pattern. The last culture that matches
						// exactly becomes the cboSymbol selection.
						for (i = 1; i < currencySymbols.Length; i++)
						{
							if (temporaryFormat.IndexOf(currencySymbols[i]) != -1)
							{
								string currencyFormat = ComputeCurrencyModeTextBoxValue(decimals, i, accountingNeg);
								if (currencyFormat.Trim() == temporaryFormat.Trim())
								{
									SetCategory(OutputFormatCategory.Currency);
									DecimalPlaces = decimals;
									if (accountingNeg)
									{
										this.lstFormatsNegative.SelectedIndex = 1;
									}
									else
									{
										this.lstFormatsNegative.SelectedIndex = 0;
									}
									this.cboSymbol.SelectedIndex = i;
									found = true;
								}
							}
						}
					}

					if (!found)
					{
						// SetCategory(Custom) selects list item 0, and that selection writes item
						// 0 into txtCustomFormat. The text must therefore be assigned after the
						// SetCategory call, or it would be overwritten.
						SetCategory(OutputFormatCategory.Custom);
						this.txtCustomFormat.Text = temporaryFormat;
						// Highlights the format if it is one of the listed custom entries;
						// otherwise IndexOf returns -1 and the list has no selection.
						this.lstSpecial.SelectedIndex = this.lstSpecial.Items.IndexOf(temporaryFormat);
					}
				}
			}
			finally
			{
				// Runs on every exit, including the early return above and any exception.
				updatingForm = false;
			}
		}

		/// <summary>
		/// Method to calculate the value of the number mode calculated text box
		/// from the UI of the dialog
		/// </summary>
		/// <param name="numDecPlaces">Number of decimal places</param>
		/// <param name="bComma">Whether or not to use thousands sepeartor</param>
		/// <param name="accountingNeg">Whether or not to use parenthesized accounting negative</param>
		/// <returns>Returns the value that textBoxNumberMode should be assigned to</returns>
		private string ComputeNumberModeTextBoxValue(int numDecPlaces, bool bComma, bool accountingNeg)
		{
			// Example: (2, true, true) gives "#,##0.00;(#,##0.00)", and (0, false, false) gives
			// "0".
			System.Text.StringBuilder sb;
			if (bComma == true)
			{
				sb = new System.Text.StringBuilder("#,##0", 20);
			}
			else
			{
				sb = new System.Text.StringBuilder("0", 20);
			}

			if (numDecPlaces > 0)
			{
				sb.Append('.');
				sb.Append('0', numDecPlaces);
			}
			if (accountingNeg == true)
			{
				// The negative section repeats the positive section inside parentheses, so it has
				// the same precision and separators.
				string holder = sb.ToString();
				sb.Append(";(");
				sb.Append(holder);
				sb.Append(')');
			}
			return sb.ToString();
		}

		/// <summary>
		/// Method to calculate the value of the currency mode calculated text box
		/// from the UI of the dialog
		/// </summary>
		/// <param name="decPlaces">The number of decimal places</param>
		/// <param name="symbolIndex">The index of the culture that supplies the currency symbol</param>
		/// <param name="accountingNeg">Whether to use the negative accounting or not</param>
		/// <returns>The calculated value for textBoxCurrencyMode</returns>
		private string ComputeCurrencyModeTextBoxValue(int decPlaces, int symbolIndex, bool accountingNeg)
		{
			// Always starts from the grouped "#,##0", because Currency mode has no
			// thousands-separator option.
			System.Text.StringBuilder sb = new System.Text.StringBuilder("#,##0", 20);
			if (decPlaces > 0)
			{
				sb.Append('.');
				sb.Append('0', decPlaces);
			}
			// An out-of-range index, including -1 when nothing is selected, leaves the pattern
			// without a symbol.
			if ((symbolIndex >= 0) && (symbolIndex < cultures.Length))
			{
				int CurrentCurrencyStuff;
				string symbol;
				// Need to insure the + 0 is in the right spot regaurding the symbol
				CurrentCurrencyStuff = cultures[symbolIndex].NumberFormat.CurrencyPositivePattern;
				symbol = cultures[symbolIndex].NumberFormat.CurrencySymbol;
				switch (CurrentCurrencyStuff)
				{
						// symbol before number with no space
					case 0:
						sb.Insert(0, symbol);
						break;
						// symbol after number with no space
					case 1:
						sb.Append(symbol);
						break;
						// symbol before number with a space after the symbol
					case 2:
						sb.Insert(0, (symbol + " "));
						break;
						// symbol after number with a space before the symbol
					case 3:
						sb.Append((' ' + symbol));
						break;
				}
			}
			if (accountingNeg == true)
			{
				// The copied text already contains the symbol: a symbol-first pattern "$" with 2
				// places and parentheses gives "$#,##0.00;($#,##0.00)".
				string holder = sb.ToString();
				sb.Append(";(");
				sb.Append(holder);
				sb.Append(')');
			}
			return sb.ToString();
		}

		/// <summary>
		/// Counts the zeros that directly follow the first decimal point
		/// </summary>
		/// <param name="decimals">The string to be examined</param>
		/// <returns>The number found</returns>
		private int ComputeAmountOfDecimals(string decimals)
		{
			if (decimals == null) return 0;
			int Count = 0;
			int iPlaces = 0;

			// Only the first '.' is used: "#,##0.00%" gives 2, "0.0#" gives 1, and "0" gives 0
			// because it has no point.
			for (; iPlaces < decimals.Length; iPlaces++)
			{
				if (decimals[iPlaces] != '.') continue;
				else break;
			}
			if (iPlaces == decimals.Length) return 0;
			iPlaces++;
			for (; iPlaces < decimals.Length; iPlaces++)
			{
				if (decimals[iPlaces] == '0') Count++;
				else break;
			}
			return Count;
		}

		/// <summary>
		/// Method to handle setting up the UI for each category
		/// </summary>
		/// <param name="category">Index into the lstCategory selecteIndex - 0 is General, 1 is Number, 2 is Currency, 3 is date, 4 is time, 5 is Percent, 6 is custom format</param>
		private void SetCategory(OutputFormatCategory category)
		{
			// Assigning the index raises lstCategory_SelectedIndexChanged, which calls SetCategory
			// again; the inequality test makes that inner call skip the assignment, so the
			// recursion stops.
			if (lstCategory.SelectedIndex != (int)category)
			{
				lstCategory.SelectedIndex = (int)category;
			}

			// The switch relies on the enum's integer values following lstCategory's item order.
			switch (category)
			{
				case OutputFormatCategory.Number:
					this.lblGeneral.Visible = false;
					this.pnlFormatNumber.Visible = true;
					pnlFormatSpecial.Visible = false;

					this.pnlDecimalPlaces.Visible = true;
					this.chkUseThousandsSep.Visible = true;
					this.pnlSymbol.Visible = false;
					this.pnlNegativeNumbers.Visible = true;
					break;
				case OutputFormatCategory.Currency:
					this.lblGeneral.Visible = false;
					this.pnlFormatNumber.Visible = true;
					pnlFormatSpecial.Visible = false;

					this.pnlDecimalPlaces.Visible = true;
					this.chkUseThousandsSep.Visible = false;
					this.pnlSymbol.Visible = true;
					this.pnlNegativeNumbers.Visible = true;
					break;
				case OutputFormatCategory.Custom:
					this.lblGeneral.Visible = false;
					this.pnlFormatNumber.Visible = false;
					pnlFormatSpecial.Visible = true;

					// The list is refilled every time Custom is shown. Selecting item 0 below
					// fires lstSpecial_SelectedIndexChanged, which copies that item into
					// txtCustomFormat.
					lstSpecial.Items.Clear();
					int count = m_customFormats.Length;
					for (int i = 0; i < count; i++)
					{
						string ItemToAdd = m_customFormats[i];
						if ((ItemToAdd[0]) == '!')
						{
							if (this.m_firstDateTimeFormatIndex == -1) this.m_firstDateTimeFormatIndex = i;
							ItemToAdd = ItemToAdd.Substring(1);
						}
						lstSpecial.Items.Add(ItemToAdd);
					}
					lstSpecial.SelectedIndex = 0;
					break;
				case OutputFormatCategory.Date:
					this.lblGeneral.Visible = false;
					this.pnlFormatNumber.Visible = false;
					pnlFormatSpecial.Visible = true;

					lstSpecial.Items.Clear();
					// lstSpecial indexes now line up with m_dateFormats, which UpdateDialogState
					// relies on for its lookup.
					lstSpecial.Items.AddRange(m_dateFormats);
					lstSpecial.SelectedIndex = 0;
					break;
				case OutputFormatCategory.General:
					// Show a label saying there are no options
					this.lblGeneral.Visible = true;
					this.pnlFormatNumber.Visible = false;
					this.pnlFormatSpecial.Visible = false;
					break;
				case OutputFormatCategory.Percent:
					this.lblGeneral.Visible = false;
					this.pnlFormatNumber.Visible = true;
					pnlFormatSpecial.Visible = false;

					this.pnlDecimalPlaces.Visible = true;
					this.chkUseThousandsSep.Visible = false;
					this.pnlSymbol.Visible = false;
					pnlNegativeNumbers.Visible = false;
					break;
				case OutputFormatCategory.Time:
					this.lblGeneral.Visible = false;
					pnlFormatNumber.Visible = false;
					pnlFormatSpecial.Visible = true;

					lstSpecial.Items.Clear();
					lstSpecial.Items.AddRange(m_timeFormats);
					lstSpecial.SelectedIndex = 0;
					break;
			}
		}

		#endregion

		/// <summary>
		/// This routine draws stuf in the owner-drawn cboSymbol.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cboSymbol_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			// Each item is a CultureInfo; the bold currency symbol is drawn first, then
			// DisplayName in the regular font just to its right.
			CultureInfo ci = this.cboSymbol.Items[e.Index] as CultureInfo;
			if (ci == null) return;

			string symbol, symbolCaption;
			Font boldFont = new Font(e.Font, FontStyle.Bold);
			SolidBrush br = new SolidBrush(e.ForeColor);

			try
			{
				System.Drawing.Graphics g = e.Graphics;
				System.Drawing.Rectangle r = e.Bounds;
				System.Drawing.Font f = e.Font;

				e.DrawBackground();
				if (e.State == DrawItemState.Focus) e.DrawFocusRectangle();
				GetSymbolCaption(ci, out symbol, out symbolCaption);
				g.DrawString(symbol + ' ', boldFont, br, r);
				SizeF lsize = g.MeasureString(symbol + ' ', boldFont);
				// Moves the caption's left edge past the measured symbol width, rounded up so the
				// two texts don't overlap.
				r.X += (int)Math.Ceiling(lsize.Width);
				g.DrawString(symbolCaption, f, br, r);
			}
			catch (System.Exception ex)
			{
				// Wraps any drawing failure with a localized message; the finally block still
				// disposes the font and brush.
				throw new System.ApplicationException(Localizer.GetString("cboSymbol_DrawItemError", "An error occured drawing a cboSymbol list item."), ex);
			}
			finally
			{
				if (boldFont != null) boldFont.Dispose();
				if (br != null) br.Dispose();
			}
		}

		/// <summary>
		/// Set the height of the control
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cboSymbol_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
		{
			// cboSymbol uses OwnerDrawVariable, so each item's height and width come from
			// measuring its own "symbol caption" text.
			Graphics g = e.Graphics;
			CultureInfo ci = this.cboSymbol.Items[e.Index] as CultureInfo;
			if (ci == null) return;

			string symbol, symbolCaption;
			GetSymbolCaption(ci, out symbol, out symbolCaption);
			SizeF s = g.MeasureString(symbol + " " + symbolCaption, this.cboSymbol.Font);

			e.ItemHeight = (int)Math.Ceiling(s.Height);
			e.ItemWidth = (int)Math.Ceiling(s.Width);
		}

		/// <summary>
		/// This routine obtains the caption for the currency symbol
		/// </summary>
		/// <param name="culture">The culture with the caption</param>
		private void GetSymbolCaption(CultureInfo culture, out string theSymbol, out string theRestOfTheCaption)
		{
			if (culture == null) throw new ArgumentNullException(Localizer.GetString("OutputFormatDialogGetCurrencySymbolCaptionError", "culture"));

			theRestOfTheCaption = culture.DisplayName;
			theSymbol = culture.NumberFormat.CurrencySymbol;
		}

		private void lstCategory_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A selection of -1 happens when the list is cleared or deselected, and it is ignored.
			if (lstCategory.SelectedIndex < 0) return;

			OutputFormatCategory lastIndex = (OutputFormatCategory)lstCategory.SelectedIndex;
			SetCategory(lastIndex);
			UpdateDialogState();
		}

		private void btnUnitTests_Click(object sender, System.EventArgs e)
		{
		}

		private void udDecimalPlaces_SelectedItemChanged(object sender, System.EventArgs e)
		{
			UpdateDialogState();
		}

		private void cboSymbol_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateDialogState();
		}

		private void lstFormatsNegative_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateDialogState();
		}

		private void chkUseThousandsSep_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateDialogState();
		}

		private void lstSpecial_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.lstSpecial.SelectedIndex < 0) return;
			// Raising the flag stops txtCustomFormat_TextChanged from rebuilding the format; the
			// saved value is restored, and one rebuild then runs below.
			bool wasUpdating = updatingForm;
			updatingForm = true;
			this.txtCustomFormat.Text = lstSpecial.Items[this.lstSpecial.SelectedIndex].ToString();
			updatingForm = wasUpdating;
			UpdateDialogState();

		}

		private void txtCustomFormat_TextChanged(object sender, System.EventArgs e)
		{
			UpdateDialogState();
		}

		#region "Properties"

		/// <summary>
		/// Assigning this property stores the format, loads it into the controls through
		/// ParseFormat, and then marks the working copy clean.
		/// </summary>
		public string FormatString
		{
			get
			{
				return formatString;
			}
			set
			{
				formatString = value;
				temporaryFormat = value;
				ParseFormat();
				temporaryFormatDirty = false;
			}
		}

		/// <summary>
		/// Returns 0 when the up-down text isn't an integer. The setter ignores values outside
		/// 0..30 and selects index 30 - value, so 2 selects index 28.
		/// </summary>
		internal int DecimalPlaces
		{
			get
			{
				try
				{
					return int.Parse(this.udDecimalPlaces.Text);
				}
				catch (Exception)
				{
					return 0;
				}
			}
			set
			{
				if (value > 30)
				{
					return;
				}
				if (value < 0)
				{
					return;
				}
				this.udDecimalPlaces.SelectedIndex = 30 - value;
			}
		}

		internal bool UseParenthesesNegative
		{
			// Only item 1 means parentheses; item 0 or no selection (-1) means a plain minus sign.
			get
			{
				return this.lstFormatsNegative.SelectedIndex == 1;
			}
			set
			{
				if (value)
				{
					this.lstFormatsNegative.SelectedIndex = 1;
					return;
				}
				this.lstFormatsNegative.SelectedIndex = 0;
			}
		}

		internal bool UseThousandsSeparator
		{
			get
			{
				return this.chkUseThousandsSep.Checked;
			}
			set
			{
				this.chkUseThousandsSep.Checked = value;
			}
		}

		internal OutputFormatCategory Category
		{
			get
			{
				// Casts the raw index, so with nothing selected it is -1, which matches no named
				// category.
				return (OutputFormatCategory)this.lstCategory.SelectedIndex;
			}
			set
			{
				this.lstCategory.SelectedIndex = (int)value;
			}
		}

		#endregion

		#region OK and Cancel Code

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			ApplyFormat();
			this.Close();
		}

		/// <summary>
		/// Records the current FormatString, then re-assigns it from temporaryFormat if that was
		/// rebuilt. Because of the record made first, ParseFormat skips the controls when the
		/// format has not changed.
		/// </summary>
		private void ApplyFormat()
		{
			oldFormatText = FormatString;
			if (temporaryFormatDirty == true)
			{
				// Apply the new format
				FormatString = temporaryFormat;
			}
		}


		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		#endregion
	}
}
