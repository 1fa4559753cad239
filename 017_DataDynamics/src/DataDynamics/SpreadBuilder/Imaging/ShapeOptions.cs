using System;
using System.IO;

namespace DataDynamics.SpreadBuilder.Imaging
{
	internal class ShapeOptions
	{
		#region	Members.

		public ShapeHeader	Header = new ShapeHeader();
		public ShapeExtras	Extras = new ShapeExtras();

		public DataDynamics.SpreadBuilder.Style.ColorValue LineColor = default(DataDynamics.SpreadBuilder.Style.ColorValue);
		public int	Rotation = 0;
		public int	LineStyle = 0;
		public ushort	ExtraFlags = 0;
		public LineEndStyle	ArrowStyle;

		private byte[]	optionsBytes = null;
		private int		optionsLength;

		#endregion	// Members.

		#region	Constructor.

		internal ShapeOptions()
		{
			Header.ShapeKind = 1;	// a line object
		}

		#endregion	// Constructor.

		#region	MakeMsofbtSpContainer Methods.

		/// <summary>
		/// 
		/// </summary>
		/// <param name="biffVer"></param>
		/// <param name="binWriter"></param>
		/// <param name="objectNumber"></param>
		public void WriteShape(BiffVersion biffVer, BinaryWriter binWriter, uint objectNumber)
		{
			ushort objectID = (ushort)objectNumber;

			WriteShapeWithId(biffVer, binWriter, objectNumber, objectID);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="biffVer"></param>
		/// <param name="binWriter"></param>
		/// <param name="objectNumber"></param>
		/// <param name="objectID"></param>
		public void WriteShapeWithId(BiffVersion biffVer, BinaryWriter binWriter, uint objectNumber, ushort objectID)
		{
			Header.ObjectNumber = objectNumber;
			Header.ObjectId = objectID;

			// Written as the second word of the record, after the OBJ record id.
			ushort instance = 42;

			// write Record header.
			binWriter.Write((ushort)93/* OBJ */);
			binWriter.Write(instance);

			// Write payload structures.

			Header.WriteHeader(binWriter);
			// Four zero bytes between the header and the extras.
			binWriter.Write((uint)0);
			Extras.WriteExtras(binWriter);
		}

		internal void BuildOptions()
		{
			MemoryStream memStream = new MemoryStream();
			BinaryWriter binWriter = new BinaryWriter(memStream);

			// Start of the stream, remembered so the header can be written again once the length
			// is known.
			long startingPosition = binWriter.Seek(0, SeekOrigin.Current);

			RecordHeader id;
			ShapeOption pd;

			id = new RecordHeader();

			// write Record header.
			id.RecordVersion = 3;		// must be 3.
			// Base count of the fixed options below; each optional one increments it, and the
			// header is rewritten at the end with the final count.
			id.RecordInstance = 8;		// OPT has 8 records.
			id.RecordType = 61451;	// always 0xF00B

			id.WriteRecordHeader(binWriter);

			// Write payload element.

			pd = new ShapeOption();
			pd.PropertyId = 191;
			pd.OptionValue = (uint)0x00080008;
			pd.WriteOption(binWriter);

			pd = new ShapeOption();
			pd.PropertyId = 324;
			pd.OptionValue = 4;
			pd.WriteOption(binWriter);

			pd = new ShapeOption();
			pd.PropertyId = 383;
			pd.OptionValue = 0x00010000;
			pd.WriteOption(binWriter);

			pd = new ShapeOption();
			pd.PropertyId = 447;
			pd.OptionValue = 0x00110000;
			pd.WriteOption(binWriter);

			// line color.
			pd = new ShapeOption();
			pd.PropertyId = 448;		
			// Property 448 carries the line color.
			pd.OptionValue = DataDynamics.SpreadBuilder.Style.ColorValue.ToUInt(LineColor);
			pd.WriteOption(binWriter);

			// line width.
			pd = new ShapeOption();
			pd.PropertyId = 459;
			// The value is multiplied by 12700 per unit: a value of 2 writes 25400.
			pd.OptionValue = (uint)(Rotation * 12700);
			pd.WriteOption(binWriter);

			// dash style.
			if (LineStyle != 0 && LineStyle != 12)
			{
				pd = new ShapeOption();
				pd.PropertyId = 462;
				if (LineStyle == 11)
				{
					pd.OptionValue = 2;
				}
				else
				{
					pd.OptionValue = (uint)LineStyle;
				}
				pd.WriteOption(binWriter);

				// increment the number of properties.
				id.RecordInstance++;
			}
			if (LineStyle == 11)
			{
				pd = new ShapeOption();
				pd.PropertyId = 471;
				pd.OptionValue = 0;
				pd.WriteOption(binWriter);

				// increment the number of properties.
				id.RecordInstance++;
			}

			// line end styles.  Only write if there is an element to write.
			if (HasStartArrow())
			{
				pd = new ShapeOption();
				pd.PropertyId = 464;
				pd.OptionValue = (uint)ArrowStyle.StartStyle;
				pd.WriteOption(binWriter);

				// increment the number of properties.
				id.RecordInstance++;
			}
			if (HasEndArrow())
			{
				pd = new ShapeOption();
				pd.PropertyId = 465;
				pd.OptionValue = (uint)ArrowStyle.EndStyle;
				pd.WriteOption(binWriter);

				// increment the number of properties.
				id.RecordInstance++;
			}
			// the docs say that we should include the following properties whenevr we reference them.
			if (HasStartArrow())
			{
				pd = new ShapeOption();
				pd.PropertyId = 466;
				pd.OptionValue = ArrowStyle.StartWidth;
				pd.WriteOption(binWriter);

				// increment the number of properties.
				id.RecordInstance++;

				pd = new ShapeOption();
				pd.PropertyId = 467;
				pd.OptionValue = ArrowStyle.StartLength;
				pd.WriteOption(binWriter);

				// increment the number of properties.
				id.RecordInstance++;
			}
			if (HasEndArrow())
			{
				pd = new ShapeOption();
				pd.PropertyId = 468;
				pd.OptionValue = ArrowStyle.EndWidth;
				pd.WriteOption(binWriter);

				// increment the number of properties.
				id.RecordInstance++;

				pd = new ShapeOption();
				pd.PropertyId = 469;
				pd.OptionValue = ArrowStyle.EndLength;
				pd.WriteOption(binWriter);

				// increment the number of properties.
				id.RecordInstance++;
			}

			pd = new ShapeOption();
			pd.PropertyId = 511;
			pd.OptionValue = 0x00180018;
			pd.WriteOption(binWriter);

			// flags.
			pd = new ShapeOption();
			pd.PropertyId = 959;
			pd.OptionValue = 0x00080000;
			pd.WriteOption(binWriter);

			// The writer now stands at the end of all options, so this is the total size including
			// the 8-byte header.
			optionsLength = (int)binWriter.Seek(0, SeekOrigin.Current);

			// write the real id containing the number of bytes.
			binWriter.Seek((int)startingPosition, SeekOrigin.Begin);
			// The stored length excludes the header itself: 8 base options of 6 bytes give 56 - 8
			// = 48.
			id.RecordLength = (uint)(optionsLength - RecordHeader.HeaderSize);
			id.WriteRecordHeader(binWriter);

			// Copied after the header rewrite, so the stored bytes carry the final count and
			// length.
			optionsBytes = memStream.ToArray();

			binWriter.Close();
		}

		/// <summary>
		/// Retrieves the array.
		/// Throws an exception if the method make_msofbtOPT was not previously called.
		/// </summary>
		/// <returns></returns>
		public byte[] GetOptionsBytes()
		{
			// Only BuildOptions sets this, so it must run first.
			if (optionsBytes == null)
			{
				throw new System.ApplicationException(
					Localizer.ResourceStrings.GetString("MSOFBTOPT", "You must call make_msofbtOPT() before calling get_msofbtOPT()."));
			}
			return optionsBytes;
		}

		public int GetOptionsLength()
		{
			return optionsLength;
		}

		public bool HasStartArrow()
		{
			return ArrowStyle.StartEnabled;
		}

		public bool HasEndArrow()
		{
			return ArrowStyle.EndEnabled;
		}

		#endregion	// MakeMsofbtSpContainer Methods.
	}
}
