namespace DataDynamics.SpreadBuilder.Cells
{
	/// <summary>
	/// A cell of a <see cref="DDSheet"/>, as <see cref="DDSheet.Cell"/> hands it out: the value and
	/// the format go to the sheet's cell records.
	/// </summary>
	public class DDCell
	{
		private readonly DDSheet sheet;
		private readonly int row;
		private readonly int column;

		internal DDCell(DDSheet sheet, int row, int column)
		{
			this.sheet = sheet;
			this.row = row;
			this.column = column;
		}

		public void SetValue(double value)
		{
			sheet.SetDoubleValue(row, column, value);
		}

		public void SetValue(string value)
		{
			sheet.SetStringValue(row, column, value);
		}

		public bool WrapText
		{
			get { return sheet.GetWrapText(row, column); }
			set { sheet.SetWrapText(row, column, value); }
		}

		public string Hyperlink
		{
			get { return sheet.FindHyperlink(row, column); }
			set { sheet.AddHyperlink(row, column, value); }
		}

		public string NumberFormat
		{
			get { return sheet.GetNumberFormat(row, column); }
			set { sheet.SetNumberFormat(row, column, value); }
		}

		public bool FontBold
		{
			get { return sheet.GetBold(row, column); }
			set { sheet.SetBold(row, column, value); }
		}

		/// <summary>Font size in points; a larger font makes an automatic row taller.</summary>
		public double FontSize
		{
			get { return sheet.GetFontSize(row, column); }
			set { sheet.SetFontSize(row, column, value, true); }
		}
	}
}
