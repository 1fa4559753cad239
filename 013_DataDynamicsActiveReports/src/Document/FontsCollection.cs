/*
 * Keeps a document's list of GDI+ fonts and moves it to and from a binary stream. Load reads a
 * short format version, then a uint count, then that many font records, and Save writes the same
 * layout. FontRecord is the per-font record: it captures a Font's size, weight, style flags,
 * character set and face name, and rebuilds a Font on load. The format version decides how the
 * face name is stored: as a fixed 32-char block at 160 and below, or as a length-prefixed string
 * above that. AddUnique and BuildIndexMap let callers refer to fonts by index without storing
 * equal fonts twice.
 */
namespace DataDynamics.ActiveReports.Document
{
    using System;
    using System.IO;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Collections;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Windows.Forms;

#region FONTS

	/// <summary>
	/// Helper class that handles font serialization
	/// </summary>
	/// 
    internal class FontRecord
    {
        /// <summary>
        /// Width, in chars, of the fixed face-name block used by the older format. On write, longer
        /// names are cut to this length and shorter ones are padded with zero chars.
        /// </summary>
        private const int LF_FACESIZE = 32;

        /// <summary>
        /// Point size times 10000, so 8.25 pt is stored as 82500. The Reserved fields are written
        /// and read to keep the record layout, and they are zero when the record is built from a
        /// Font.
        /// </summary>
        public int SizeScaled;
        public int Reserved1;
        public int Reserved2;
        public int Reserved3;
        public int Weight;
        public byte Italic;
        public byte Underline;
        public byte Strikeout;
        public byte GdiCharSet;
        public byte Reserved4;
        public byte Reserved5;
        public byte Reserved6;
        public byte Reserved7;
        public string FaceName;

        public FontRecord()
        {
        }

        public FontRecord(Font font)
        {
            // The cast truncates, so any fraction below 1/10000 pt is dropped.
            SizeScaled = (int)(font.SizeInPoints * 10000);
            Reserved1 = 0;
            Reserved2 = 0;
            Reserved3 = 0;
            // Only two weights are produced: 700 for bold and 0 otherwise. ToFont treats anything
            // above 699 as bold.
            Weight = font.Bold ? 700 : 0;
            Italic = (byte)(font.Italic ? 0x01 : 0x00);
            Underline = (byte)(font.Underline ? 0x01 : 0x00);
            Strikeout = (byte)(font.Strikeout ? 0x01 : 0x00);
            GdiCharSet = (byte)font.GdiCharSet;
            Reserved4 = 0;
            Reserved5 = 0;
            Reserved6 = 0;
            Reserved7 = 0;
            FaceName = font.Name;
        }

        /// <summary>
        /// Rebuilds a Font from the stored fields. Style flags are OR-ed in from the nonzero byte
        /// fields, and the size is converted back from the scaled integer, so 82500 gives 8.25 pt.
        /// </summary>
        public Font ToFont()
        {
            Font theFont = null;
            FontStyle fontStyle = 0;

            if (0 != Italic)
                fontStyle |= FontStyle.Italic;
            if (0 != Strikeout)
                fontStyle |= FontStyle.Strikeout;
            if (0 != Underline)
                fontStyle |= FontStyle.Underline;
            if (Weight > 699)
                fontStyle |= FontStyle.Bold;

            float sizInPoints = SizeScaled / 10000f;

            // If the Font constructor throws, for instance on a face name or size that GDI+
            // rejects, the catch substitutes the default font, so one bad record does not stop a
            // load.
            try
            {
                theFont = new Font(FaceName, sizInPoints, fontStyle, GraphicsUnit.Point, GdiCharSet);
            }
            catch (System.Exception)
            {
                // A clone is stored because FontsCollection.Dispose disposes every font in its
                // list, and this leaves the shared DefaultFont instance untouched.
                theFont = (Font)System.Windows.Forms.Control.DefaultFont.Clone();
            }

            return theFont;
        }

        /// <summary>
        /// Reads the fields in exactly the order Write emits them. fileVersion is the value Load
        /// read from the stream header, and it selects the face-name encoding.
        /// </summary>
        public static FontRecord Read(BinaryReader reader, short fileVersion)
        {
            FontRecord item = new FontRecord();

            item.SizeScaled = reader.ReadInt32();
            item.Reserved1 = reader.ReadInt32();
            item.Reserved2 = reader.ReadInt32();
            item.Reserved3 = reader.ReadInt32();
            item.Weight = reader.ReadInt32();
            item.Italic = reader.ReadByte();
            item.Underline = reader.ReadByte();
            item.Strikeout = reader.ReadByte();
            item.GdiCharSet = reader.ReadByte();
            item.Reserved4 = reader.ReadByte();
            item.Reserved5 = reader.ReadByte();
            item.Reserved6 = reader.ReadByte();
            item.Reserved7 = reader.ReadByte();

            if (fileVersion > 160)
            {
                item.FaceName = reader.ReadString();
            }
            else
            {
                // Old-format records hold the name in a fixed 32-char block, which Write pads with
                // zero chars. The block is read whole and then trimmed.
                char[] carray = reader.ReadChars(LF_FACESIZE);
                item.FaceName = new string(carray);
                item.FaceName = item.FaceName.Trim();
            }

            return item;
        }

        /// <summary>
        /// Writes the record in the order Read expects. The return value is always true.
        /// </summary>
        public bool Write(BinaryWriter writer, short fileVersion)
        {
            writer.Write(SizeScaled);
            writer.Write(Reserved1);
            writer.Write(Reserved2);
            writer.Write(Reserved3);
            writer.Write(Weight);
            writer.Write(Italic);
            writer.Write(Underline);
            writer.Write(Strikeout);
            writer.Write(GdiCharSet);
            writer.Write(Reserved4);
            writer.Write(Reserved5);
            writer.Write(Reserved6);
            writer.Write(Reserved7);

            // Versions up to 160 use the fixed block, truncating or zero-padding the name to 32
            // chars. Later versions use BinaryWriter's length-prefixed string, which ReadString
            // reads back.
            if (fileVersion < 161)
            {
                char[] faceNameArray = new char[LF_FACESIZE];

                for (int i = 0; i < LF_FACESIZE; i++)
                {
                    if (i < FaceName.Length)
                        faceNameArray[i] = FaceName[i];
                    else
                        faceNameArray[i] = (char)0;
                }

                writer.Write(faceNameArray, 0, LF_FACESIZE);
            }
            else
            {
                writer.Write(FaceName);
            }

            return true;
        }
    }

	/// <summary>
	/// Collection which holds fonts of the document. 
    /// Used to serialize these Font objects.
	/// </summary>
	public class FontsCollection : System.Collections.CollectionBase, IDisposable
	{
        //--------------------------------------------------------------------
        //                              Members
        //--------------------------------------------------------------------

        private short m_fileVersion;
        /// <summary>
        /// Set only by a Dispose call with disposing true; after that, repeated Dispose calls do
        /// nothing.
        /// </summary>
        private bool _disposed = false;


        //--------------------------------------------------------------------
        //                              Internal API
        //--------------------------------------------------------------------

        internal FontsCollection()
		{
		}


        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes every font held and empties the list. When disposing is false nothing happens,
        /// and the flag stays unset.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {

            if (!this._disposed)
            {
                if (disposing)
                {
                    foreach (Font theFont in List)
                    {
                        theFont.Dispose();
                    }
                    List.Clear();
                    _disposed = true;
                }
            }
        }

        #endregion

        /// <summary>
        ///     Fonts indexer
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
		public Font this[int index]
		{
            get
            {
                // An empty collection is given an Arial 8 regular font on its first indexed read,
                // so index 0 is valid from then on. Other out-of-range indexes still throw from
                // the list.
                if (List.Count == 0)
                {
                    // add default Arial 8/Regular font
                    List.Add(new Font("Arial", 8));
                }
                return (Font)List[index];
            }
		}
        
        /// <summary>
        /// Linear search by Font.Equals. It returns the index of an equal font already present, or
        /// appends inFont and returns its new index. For a list {A, B}, adding a font equal to B
        /// returns 1 and adds nothing, while adding C returns 2.
        /// </summary>
        internal int AddUnique(Font inFont)
        {
            int nCount = List.Count;
            for (int i = 0; i < nCount; i++)
            {
                Font font = (Font)List[i];
                if (font.Equals(inFont))
                {
                    return i;
                }
            }

            return List.Add(inFont);
        }

        /// <summary>
        /// Merges another collection into this one and returns, for each index in fonts, the index
        /// of the equal font here, appending any fonts not yet present. With this list {A, B} and
        /// fonts {B, C}, the result is {1, 2} and this list becomes {A, B, C}. A null argument
        /// returns null, and an empty one returns an empty array.
        /// </summary>
        internal short[] BuildIndexMap(FontsCollection fonts)
        {
            if (fonts == null)
                return null;
            int i;
            int nCount = fonts.Count;
            short[] indexes = new short[nCount];
            for (i = 0; i < nCount; i++)
            {
                bool fMatch = false;
                Font newVal = fonts[i];
                int nMyCount = List.Count;
                for (short j = 0; j < nMyCount; j++)
                {
                    if (newVal.Equals(List[j]))
                    {
                        indexes[i] = j;
                        fMatch = true;
                        break;
                    }
                }
                if (!fMatch)
                {
                    // List.Add returns the new position, which is narrowed to short like the
                    // search index j.
                    indexes[i] = (short)List.Add(newVal);
                }
            }

            return indexes;
        }

        // Reads collection from file. THe file cursor must be 
        // set to the position where items are saved.
        internal bool Load( BinaryReader reader )
        {
            // Replaces the current contents rather than appending to them.
            List.Clear();

            // Stored so each FontRecord.Read call decodes face names in the format this stream was
            // written with.
            m_fileVersion = reader.ReadInt16();

            uint count = reader.ReadUInt32();
            for (uint i = 0; i < count; i++)
            {
                FontRecord fontInfo = FontRecord.Read(reader, m_fileVersion);
                if (fontInfo == null)
                    return false;

                // ToFont substitutes the default font instead of throwing on a bad face or size,
                // so the loaded count matches the stored count.
                Font theFont = fontInfo.ToFont();

                List.Add(theFont);
            }

            return true;
        }

		// Saves collection to the file. The file must be opened 
        // before and closed after.
		internal void Save(BinaryWriter writer, short fileVersion)
		{
            // The record format is chosen from the caller's document version. Below 3 it writes
            // 160 (fixed 32-char names), and otherwise 161 (length-prefixed names); fileVersion 2,
            // for example, writes 160.
            this.m_fileVersion = 161;
            if (fileVersion < 3)
            {
                this.m_fileVersion = 160;
            }

			writer.Write(m_fileVersion);

			uint nCount = (uint)List.Count;
			writer.Write(nCount);

			for (int i = 0; i < nCount; i++)
			{
				// Reads through the indexer. With an empty list the loop does not run, so Save
				// adds no default font.
				FontRecord fontInfo = new FontRecord(this[i]);
				fontInfo.Write(writer, m_fileVersion);
			}
		}
	}

	#endregion
}
