/*
 * Holds style entries and writes each one, in the order added, as its own BIFF record with id 659.
 * Each record has a 4-byte payload built from the entry's Length, RecordType and RecordFlags.
 * AddDefaultStyles seeds six entries.
 */
namespace DataDynamics.SpreadBuilder
{
	using System.IO;
    using System.Collections;

	internal class StyleList
	{
        #region [ private variables ]

        private ArrayList styles = new ArrayList(10);

        #endregion

        #region [ constructor ]
        public StyleList()
		{
		}

        #endregion

        #region [ class methods ]

        public void AddStyle(BiffHeader style)
		{
			styles.Add(style);
		}

		public void WriteStyles(BinaryWriter binWriter)
		{
            // Nothing is written when the list is empty.
            foreach (BiffHeader style in styles)
            {
                // Write the header
                binWriter.Write((ushort)659);
                ushort recSize = 4;
                binWriter.Write(recSize);
                // Write the data
                binWriter.Write(style.Length);
                binWriter.Write(style.RecordType);
                binWriter.Write(style.RecordFlags);
            }
        }

		public void AddDefaultStyles()
		{
            BiffHeader elem;
            // BiffHeader is a value type, so reusing elem works: each AddStyle call boxes a copy
            // into the list, and later changes to RecordType leave the stored entries untouched.
            // All six entries share Length and RecordFlags.
            elem.Length = 0x8000;
            elem.RecordType = 3;
            elem.RecordFlags = 0xFF;
            AddStyle(elem);
            elem.RecordType = 6;
            AddStyle(elem);
            elem.RecordType = 4;
            AddStyle(elem);
            elem.RecordType = 7;
            AddStyle(elem);
            elem.RecordType = 0;
            AddStyle(elem);
            elem.RecordType = 5;
            AddStyle(elem);
        }
		
        public void ClearStyles()
		{
			styles.Clear();
		}

		#endregion
	}//StyleList class
}
