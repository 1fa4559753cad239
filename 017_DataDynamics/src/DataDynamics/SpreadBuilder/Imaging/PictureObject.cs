using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace DataDynamics.SpreadBuilder.Imaging
{
	internal class PictureObject
	{
		#region	Members.

		private PictureKind		blipKind;
		private byte[]	nameBytes;	// holds the record data.

		private Image	image;
		internal Rectangle	SourceBounds;
		public byte[]	imageBytes = null;
		public byte[]	hashedBytes = null;

		public string	PictureName;
		public ushort	ReservedWordA = 0;
		public ushort	ReservedWordB = 0;

		public DataDynamics.SpreadBuilder.Style.ColorValue BackColor = default(DataDynamics.SpreadBuilder.Style.ColorValue);
		public DataDynamics.SpreadBuilder.Style.ColorValue ForeColor = default(DataDynamics.SpreadBuilder.Style.ColorValue);
		public int		ReservedIntA = 0;
		public int		ReservedIntB = 0;

		internal bool	IsMetafile = false;
		public ShapeHeader		ShapeInfo;
		public BlipInfo		BlipInfo;

		#endregion	// Members.

		#region Constructor.

		/// <summary>
		/// 
		/// </summary>
		/// <param name="theImage"></param>
		/// <param name="imageType"></param>
		public PictureObject(Image theImage, PictureKind imageType)
		{
			//	Clone the image.
			image = (Image)theImage.Clone();

			// Only EMF and PNG are accepted; the image is cloned before this check, so a bad kind
			// still clones it.
			if (PictureKind.Emf != imageType
				&& PictureKind.Png != imageType)
			{
				throw new ArgumentOutOfRangeException
					("imageType", imageType.ToString(), Localizer.ResourceStrings.GetString("IMAGETYPEERROR", 
					"imageType must either be MSOBLIPTYPE.msoblipEMF or MSOBLIPTYPE.msoblipPNG."));
			}
			blipKind = imageType;

			IsMetafile = false;

			ShapeInfo = new ShapeHeader();
			BlipInfo = new BlipInfo();

			ShapeInfo.ShapeKind = 8;
			ShapeInfo.Anchor.MoveWithCells = true;
			ShapeInfo.Anchor.IsGrouped = true;
			ShapeInfo.Anchor.IsPrintable = true;
			ShapeInfo.Anchor.IsEditable = true;

			BlipInfo.LineStyle = 255;
			BlipInfo.LineWeight = 1;
			BlipInfo.Opacity = 38;
			BlipInfo.BlipVersion = 9;
			BlipInfo.FillColorIndex = 9;
			BlipInfo.LineColorIndex = 8;
			BlipInfo.CompressedSize = 8585244;

			MemoryStream memWrite;
			if (BlipKind == PictureKind.Emf)
			{
				// The original image is converted, not the clone; EmfPlusDual holds both EMF+ and
				// plain EMF records.
				memWrite = MetafileConverter.ConvertToStream(theImage, EmfType.EmfPlusDual);
				memWrite.Seek(0, SeekOrigin.Begin);
				MetafileHeader header	= Metafile.GetMetafileHeader(memWrite);
				// Only metafiles get bounds; for PNG they stay empty.
				SourceBounds	= header.Bounds;
				IsMetafile	= true;
			}
			else if (BlipKind == PictureKind.Png)
			{
				memWrite = new MemoryStream();
				theImage.Save(memWrite, ImageFormat.Png);
			}
			else
			{
				throw new System.ArgumentException(Localizer.ResourceStrings.GetString("INVALIDMSOBLIPTYPE", 
					"Invalid MSOBLIPTYPE specified in OBJImage.OBJImage(..)!"),
					"imageType");
			}

			// These bytes feed GetHashedBytes, so they decide which pictures count as duplicates.
			imageBytes = memWrite.ToArray();
			memWrite.Close();
		}

		#endregion	// Constructor.

		#region	Write Methods.

		/// <summary>
		/// 
		/// </summary>
		/// <param name="biffVer"></param>
		/// <param name="binWriter"></param>
		/// <param name="objectNumber"></param>
		public void WriteObjectRecord(BiffVersion biffVer, BinaryWriter binWriter, uint objectNumber, ushort objectID)
		{
			BiffFunctionIds recordId = BiffFunctionIds.OBJ;
			// Sent as the second word after the record id.
			ushort instance = 60;	// This is the size of MSOFBTOPT group.

			// write Record header.
			binWriter.Write((ushort)recordId);
			binWriter.Write(instance);

			// Write payload structures.
			// RECORD-METAFILE-OR-IMAGE

			// write recordType
			binWriter.Write(objectNumber);
			binWriter.Write((ushort)8);

			// write objectID.
			binWriter.Write(objectID);

			// write flags.
			byte aFlags = 0;
			aFlags |= 0x02;
			aFlags |= 0x04;
			binWriter.Write(aFlags);

			aFlags = 0;
			aFlags |= 0x02;
			aFlags |= 0x04;
			binWriter.Write(aFlags);

			// flags got written.
			// now we write the RecordData.

			binWriter.Write(ShapeInfo.colL);
			binWriter.Write(ShapeInfo.dxL);
			binWriter.Write(ShapeInfo.rwT);
			binWriter.Write(ShapeInfo.dyT);
			binWriter.Write(ShapeInfo.colR);
			binWriter.Write(ShapeInfo.dxR);
			binWriter.Write(ShapeInfo.rwB);
			binWriter.Write(ShapeInfo.dyB);
			binWriter.Write((ushort)0);	// Reserved2, MUST BE 0x0000

			// write MSOFBTOPT opt.
			byte[] rgchUID = new byte[6];
			rgchUID[0] = 0;
			rgchUID[1] = 0;
			rgchUID[2] = 0;
			rgchUID[3] = 0;
			rgchUID[4] = 0;
			rgchUID[5] = 0;

			binWriter.Write(rgchUID);
			binWriter.Write((byte)0);
			binWriter.Write((byte)0);
			binWriter.Write((byte)0);
			binWriter.Write((byte)0);
			binWriter.Write((byte)0);
			binWriter.Write((byte)0);
			binWriter.Write((byte)0);
			binWriter.Write((byte)0);
			binWriter.Write((ushort)0);
			binWriter.Write((ushort)2);
			binWriter.Write((uint)0x00400552);
			binWriter.Write((ushort)0);	// picture compression, bswap, color, invert
			binWriter.Write((ushort)0);
			binWriter.Write((ushort)0x0100);	// determines amt of contrast.
			binWriter.Write((uint)0);

			// write the OPT that contains the image data
			byte[] dataBuffer = MetafileConverter.GetMetafileBytes(image);
			
			// An empty conversion writes no picture data at all.
			if (dataBuffer.Length > 0)
			{
				// write by hand.

				MemoryStream memStream = new MemoryStream();
				BinaryWriter binWrite	= new BinaryWriter(memStream);
		
				binWrite.Write((UInt16)2);				// cPefit must be 2 to mean complex property.
				binWrite.Write((UInt16)1);				// cbComplexData always contains 1 picture
				// Size covers the 8-byte name part, the data, and the two 4-byte values after it.
				binWrite.Write((UInt32)(dataBuffer.Length+8+8)); // NameLength, MUST be 8 bytes, Data, then "0x00000000"

				binWrite.Write((UInt16)8);				// NameLength, MUST be 8 bytes
	
				binWrite.Write((UInt16)0x059B);

				binWrite.Write((UInt16)0x0565);

				binWrite.Write((UInt16)0);

				binWrite.Write(dataBuffer);
				dataBuffer = null;

				binWrite.Write((UInt32)0);
				binWrite.Write((UInt32)8585244);
				byte[] reallyWrite = memStream.ToArray();

				binWrite.Close();
				binWrite = null;
				memStream = null;

				// now create our own rh (stuff) for this OPT, because we know how to do it.

				int cbComplexLeft = reallyWrite.Length;

				// The first IMDATA chunk may be 0x81C (2076) bytes, each CONTINUE after it 0x814
				// (2068); 5000 bytes go as 2076 + 2068 + 856.
				int cbToWrite = 0x81c;
				int startingPos = 0;

				BiffFunctionIds thisRh = BiffFunctionIds.IMDATA;
				while(cbComplexLeft != 0)
				{
					cbToWrite = (System.Math.Min(cbToWrite, cbComplexLeft));
					binWriter.Write((UInt16)thisRh);
					binWriter.Write((UInt16)cbToWrite);
					binWriter.Write(reallyWrite, startingPos, cbToWrite);

					startingPos += cbToWrite;
					cbComplexLeft -= cbToWrite;

					thisRh = BiffFunctionIds.CONTINUE;
					cbToWrite = 0x814;
				}
			}
		}

		/// <summary>
		/// Returns the id of the image data, a checksum over four quarters of the data.
		/// </summary>
		/// <returns></returns>
		public byte[] GetHashedBytes()
		{
			MemoryStream memStream = new MemoryStream(16);
			BinaryWriter binWriter = new BinaryWriter(memStream);

			// Computed once and cached; changing imageBytes later does not change the key.
			if (hashedBytes != null)
			{
				return hashedBytes;
			}

			// calculate a checksum of this data.
			int width = imageBytes.Length >> 2;
			Checksums.Adler32Checksum checksum = new Checksums.Adler32Checksum();

			// write the byte data to a block.
			int pos = 0;
			for(int i = 0; i < 4; i++)
			{
				long hash = checksum.Update(0, imageBytes, pos, width);
				// The checksum is cut to 4 bytes, so the key is always 16 bytes.
				binWriter.Write((int)hash);
				pos += width;
			}
			hashedBytes = memStream.ToArray();

			binWriter.Close();

			return hashedBytes;
		}

		/// <summary>
		/// 
		/// </summary>
		public void WriteNameRecord(uint cnt)
		{
			const string pictureType = "PNGTEST";

			MemoryStream	memStream = new MemoryStream();
			BinaryWriter	binWriter = new BinaryWriter(memStream, System.Text.Encoding.Unicode);

			int startingPosition = (int)binWriter.Seek(0, SeekOrigin.Current);

			RecordHeader id = new RecordHeader();

			// write Record header.
			uint	numProperties = 2;

			id.RecordVersion = 3;		// must be 3
			id.RecordType = 61451;	// always 0xF00B
			id.WriteRecordHeader(binWriter);

			ShapeOption pd = new ShapeOption();
			pd.PropertyId = 260;
			pd.IsComplex = true;
			pd.OptionValue = (uint)cnt;
			pd.WriteOption(binWriter);

			// write the PngProtocol.
			string pictureTypeAndNull = pictureType + '\0';

			pd.PropertyId = 0x0105;
			pd.IsComplex = true;
			pd.IsBlip = true;
			// The option value is the byte count of the UTF-16 name with its terminating null.
			pd.OptionValue = (uint)System.Text.Encoding.Unicode.GetByteCount(pictureTypeAndNull);
			pd.WriteOption(binWriter);

			// write the alt text if we have it.
			if (PictureName.Length > 0)
			{
				pd.PropertyId = 898;
				pd.IsComplex = true;
				pd.IsBlip = true;
				// The value is two bytes per character plus 46.
				pd.OptionValue = (uint)((PictureName.Length * 2) + 46);
				pd.WriteOption(binWriter);

				numProperties++;
			}

			if (PictureName.Length > 0)
			{
				pd = new ShapeOption();
				pd.PropertyId = 959;
				pd.IsComplex = false;
				pd.IsBlip = false;
				pd.OptionValue = 524296;
				pd.WriteOption(binWriter);

				numProperties ++;
			}

			// write the opt.
			binWriter.Write(System.Text.Encoding.Unicode.GetBytes(pictureTypeAndNull));

			// write the alt text.
			if (PictureName.Length > 0)
			{
				// The alt text block starts with that fixed prefix, then a 4-byte byte count, then
				// the UTF-16 text with a null.
				binWriter.Write(BiffWriterHelper.HyperlinkGuid);

				PictureName = PictureName + '\0';
				binWriter.Write(PictureName.Length * 2);
				binWriter.Write(System.Text.Encoding.Unicode.GetBytes(PictureName));
				// The null is appended only for writing and stripped again, so PictureName looks
				// unchanged afterwards; a name that already ended in nulls loses them.
				PictureName = PictureName.TrimEnd('\0');
			}

			int endingPosition = (int)binWriter.Seek(0, SeekOrigin.Current);

			// write the real id containing the number of bytes.
			id.RecordLength = (uint)(endingPosition - RecordHeader.HeaderSize);
			// Instance holds the number of options: 2, or 4 when a name is present.
			id.RecordInstance = (ushort)numProperties;
			binWriter.Seek(startingPosition, SeekOrigin.Begin);
			id.WriteRecordHeader(binWriter);

			nameBytes = memStream.ToArray();

			memStream.Close();
		}

		/// <summary>
		/// Returns the array that was created by WriteNameRecord.
		/// </summary>
		/// <returns></returns>
		public byte[] GetNameBytes()
		{
			return nameBytes;
		}

		/// <summary>
		/// If the block was previously created, it returns its size otherwise 0.
		/// </summary>
		/// <returns></returns>
		public int GetNameLength()
		{
			// Zero until WriteNameRecord has run.
			if (nameBytes != null)
			{
				return nameBytes.Length;
			}
			return 0;
		}

		#endregion	// Write Methods.

		#region	Properties

		/// <summary>
		/// 
		/// </summary>
		public PictureKind BlipKind
		{
			get
			{
				return blipKind;
			}
		}

		#endregion	// Properties.
	}
}
