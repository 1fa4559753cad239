using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Text;

namespace DataDynamics.SpreadBuilder.Cells
{
	/// <summary>
	/// Keeps the shared strings of a workbook and writes them as the SST record.
	/// </summary>
	internal class SharedStringTable
	{
		private const int TableCapacity = 151;

		/// <summary>
		/// Strings in insertion order; a string's position here is the code handed out by
		/// GetStringCode.
		/// </summary>
		private StringCollection strings;
		/// <summary>
		/// Maps each string to its position in strings, so a repeated string gets its first code
		/// back.
		/// </summary>
		private Hashtable stringIndex;

		#region	Constructor.

		public SharedStringTable()
		{
			stringIndex = new Hashtable(151);
			strings = new StringCollection();
		}

		#endregion	//Constructor.

		#region Collection Functions

		/// <summary>
		/// Adds the specified string to the String Data Table.
		/// </summary>
		/// <param name="entry">A <see cref="String"/> to search for or add in the String Data Table.</param>
		/// <returns>The index of the entry in the Global String Data Table.</returns>
		public int GetStringCode(string entry)
		{
			if (entry == null)
			{
				throw new ArgumentNullException("entry");
			}

			// Check to see if we have that entry stored already.
			object o = stringIndex[entry];
			if (o != null)
			{
				return (int) o;
			}

			// The new string goes at the end of the list, so its code equals the count before the
			// add, and the map entry stores that code.
			int i = strings.Add(entry);
			stringIndex.Add(entry, i);
			return i;
		}

		/// <summary>
		/// Gets the string at the specified String Data Table index.
		/// </summary>
		/// <value>
		/// Returns the entry at the specified List position.
		/// </value>
		/// <param name="stringCode">The <see cref="Int32"/>position of the entry in the Global String Data Table.</param>
		public string this[int stringCode]
		{
			get { return strings[stringCode]; }
		}

		/// <summary>
		/// No reference counting is done; this method does nothing.
		/// </summary>
		public void ReleaseStringCode(int code)
		{
		}

		/// <summary>
		/// Gets the corresponding value of this entry in the SST record.
		/// </summary>
		/// <param name="code"></param>
		/// <returns></returns>
		public int NormalizeCode(int code)
		{
			// In our approach this method just returns the code itself.
			return code;
		}

		#endregion	// Collection functions.

		/// <summary>
		/// Writes this Global String Data Table to the specified BinaryWriter.
		/// Nothing is written for BIFF7 files.
		/// </summary>
		public void WriteStringTable(BinaryWriter binWriter, BiffVersion fileVersion)
		{
			// BIFF7 gets no SST and no EXTSST; the table is still kept in memory.
			if (fileVersion == BiffVersion.V7) return;

			// Save the starting position of the SST record in the stream.
			long posStart = binWriter.BaseStream.Seek(0, SeekOrigin.Current);

			// write the SST record and all the CONTINUE records
			WriteSstRecords(binWriter);
			
			// Write the EXTSST record.
			WriteExtSstRecord(binWriter, posStart);
		}

		#region Private Properties.

		private int StringCount { get { return strings.Count; } }

		#endregion	// Private Properties.

		/// <summary>
		/// This function will write the SST record (and its ancillary CONTINUE records as needed) 
		/// to the specified BinaryWriter.
		/// </summary>
		/// <param name="binWriter"></param>
		private void WriteSstRecords(BinaryWriter binWriter)
		{
			// create a list of the byte data for the string, i.e. convert the string to unicode
			byte[] dataBytes = null;
			bool isEOF = false;
			bool isSST = true;
			MemoryStream result = new MemoryStream(8227);
			int stringBytesPos = 0;
			// The first record also carries the two 4-byte string counts, so its payload room is
			// 8224 - 8 - 1 = 8215 as an index.
			int maxDataPayload = (8224 /* max data payload */ - 8 /* string counts */ - 1);  // -1 because we index this.
			string currString = null;
			short currStringLength = 0;

			StringEnumerator enumerator = strings.GetEnumerator();

			if (enumerator.MoveNext())
			{
				// populate the variables to save some cycles.
				currString = enumerator.Current;
				// The length is the character count, not the byte count; a string longer than
				// 32767 characters does not fit a short.
				currStringLength = (short)currString.Length;

				dataBytes = System.Text.Encoding.Unicode.GetBytes(currString);

				stringBytesPos = 0;
			}

			while (!isEOF)
			{
				if (dataBytes != null && (stringBytesPos < dataBytes.Length || dataBytes.Length == 0))
				{
					// see if we need to add the string header data for continued strings.
					if (stringBytesPos == 0)  // this is the regular case.
					{
						result.WriteByte((byte)(currStringLength));
						result.WriteByte((byte)(currStringLength >> 8));
						// 0x01 marks the characters as UTF-16, two bytes each.
						result.WriteByte(0x01);  // this is a unicode string!
					}
					else // this is a string that was continued on the next one.
					{
						// A string split across records restarts in the next record with only its
						// option byte, without the length.
						result.WriteByte(0x01);  // this is a unicode string!
					}
	
					// Write as many bytes are needed to either fill up this Continue block or to write out the rest of the data.
					int bytesToWrite = (int)System.Math.Min(dataBytes.Length - stringBytesPos, 
						(maxDataPayload - (int)result.Position));

					// Keeps the split on a character boundary: with 7 bytes of room left only 6
					// are written, so no UTF-16 character is cut in half.
					if (bytesToWrite > 0 && bytesToWrite % 2 != 0) bytesToWrite--; //must not end with a single byte
					result.Write(dataBytes, stringBytesPos, bytesToWrite);

					// Advance the position in the bytes array.
					stringBytesPos += bytesToWrite;
				}

				// move on to the next string
				if (dataBytes == null || stringBytesPos == dataBytes.Length)
				{
					// The enumerator only moves on once the whole current string has been written;
					// a partly written string stays current for the next record.
					isEOF = !enumerator.MoveNext();

					if (!isEOF)  // if it is eof, we don't need to do anything.
					{
						currString = enumerator.Current;
						dataBytes = System.Text.Encoding.Unicode.GetBytes(currString);
						stringBytesPos = 0;

						currStringLength = (short)currString.Length;
					}
				}

				// write the payload and create a new one if necessary.
				if (result.Position >= maxDataPayload - 5 || isEOF)
				{
					if (isSST)
					{
						binWriter.Write((short)0xFC); // SST
						// The record length counts the 8 bytes of the two string counts as well as
						// the string data.
						binWriter.Write((short)(8 + result.Position));

						// total number of strings is the same as the number out output because each string is saved separately.
						binWriter.Write(StringCount);
						binWriter.Write(StringCount);

						//	Reinitialize the maxDataPayload to exclude unneeded room for the additional headers.
						maxDataPayload = (8220 /* max data payload */ + 4 /* header */ - 1);  // -1 because we index this.
						isSST = false;
					}
					else
					{
						binWriter.Write((short)0x3C); // CONTINUE
						binWriter.Write((short)result.Position);
					}

					// GetBuffer avoids a copy; only bytes up to Position are valid, and resetting
					// Position reuses the same buffer.
					binWriter.Write(result.GetBuffer(), 0, (int)result.Position);

					result.Position = 0;
				}
			}
		}

		/// <summary>
		/// This function writes the ExtSST record to the end of the SST record.
		/// </summary>
		/// <param name="binWriter"></param>
		/// <param name="sstStreamPosition"></param>
		private void WriteExtSstRecord(BinaryWriter binWriter, long sstStreamPosition)
		{
			// we have to write the extsst record.
			binWriter.Write((short)0xFF);  // EXTSST
			// Fixed length of 10: the two-byte bucket size, then one 8-byte bucket.
			binWriter.Write((short)10);
			binWriter.Write((short)StringCount);	/* out number of buckets needed. */

			// all that's here is one bucket to keep Microsoft happy.
			binWriter.Write((int)sstStreamPosition);		/* position in the given CONTINUE record(s) */

			// Offset 12 skips the 4-byte record header and the 8 bytes of string counts to reach
			// the first string.
			binWriter.Write((short)12);	/* offset relative to the first CONTINUE record. */
			binWriter.Write((short)0);    /* ichfirst -- Index to first string in bucket: not used */
		}
	}
}
