/*
 * Builds an ordered list of Segment values from strings of digit characters, one segment per
 * accepted character. Each Append method checks characters in order and returns false at the first
 * one it rejects, but segments added before that point stay in the list. Callers read the list
 * back through Count and Get. A separate text buffer is filled through Write, gated by the lock
 * and enable flags.
 */
using System.Text;
using System.Collections;

namespace QRCodeSegments
{
	internal class SegmentBuilder
	{
		public SegmentBuilder()
		{
			m_locked = false;
			m_enabled = true;
		}

		#region Public methods

		public string ToText()
		{
			return m_buff.ToString();
		}

		#region AddData methods

		/// <summary>
		/// Digits 0–3 give Value 0–3 with IsHigh false. Digits 5–8 give Value 0–3 with IsHigh true.
		/// '4' gives Value 0 with IsHigh true, the same as '5'. For example, "27" yields (2, low)
		/// then (2, high), and '9' returns false.
		/// </summary>
		public bool AppendNumeric(string data505)
		{
			int nParam = 0;
			int nMode = 0;
			for(int i = 0; i < data505.Length; i++)
			{
				switch(data505[i])
				{
					case '0':
					case '1':
					case '2':
					case '3':
						nParam = data505[i] - '0';
						nMode = 0;
						break;
					case '4':
						nParam = 0;
						nMode = 1;
						break;
					case '5':
					case '6':
					case '7':
					case '8':
						nParam = data505[i] - '5';
						nMode = 1;
						break;
					default: // bad code
						return false;
				}

				Segment val = new Segment();
				val.Mode = SegmentMode.Numeric;
				val.Value = nParam;
				val.IsHigh = (nMode != 0) ? true : false;
				m_array.Add(val);
			}
			return true; // good :-)
		}

		public bool AppendAlternating(string data93)
		{
			int nParam = 0;
			int nMode;
			// The first new segment is high when the list already holds an even number of
			// segments, and low when it holds an odd number. With 3 existing segments, "14" yields
			// (0, low) then (3, high).
			if((m_array.Count & 1) != 0)
				nMode = 0;
			else
				nMode = 1;
			for(int i = 0; i < data93.Length; i++)
			{
				switch(data93[i])
				{
					case '1':
					case '2':
					case '3':
					case '4':
						nParam = data93[i] - '1';
						break;
					default: // bad code
						return false;
				}
				Segment val = new Segment();
				val.Mode = SegmentMode.Numeric;
				val.Value = nParam;
				val.IsHigh = (nMode != 0) ? true : false;
				m_array.Add(val);
				// Toggles the high flag so consecutive characters alternate.
				nMode = nMode ^ 1;
			}
			return true; // good :-)
		}

		/// <summary>
		/// Each '0' or '1' becomes a Binary segment. Value and IsHigh keep their defaults.
		/// </summary>
		public bool AppendBits(string dataS2)
		{
			for(int i = 0; i < dataS2.Length; i++)
			{
				Segment val = new Segment();
				val.Mode = SegmentMode.Binary;
				char ch = dataS2[i];
				switch(ch)
				{
					case '0':
						val.BitValue = false;
						break;
					case '1':
						val.BitValue = true;
						break;
					default: // bad code
						return false;
				}
				m_array.Add(val);
			}
			return true; // good :-)
		}

		public bool AppendQuaternary(string dataS4)
		{
			for(int i = 0; i < dataS4.Length; i++)
			{
				Segment val = new Segment();
				val.Mode = SegmentMode.Quaternary;
				char ch = dataS4[i];
				switch(ch)
				{
					case '0':
					case '1':
					case '2':
					case '3':
						// Digits 0–3 are stored unchanged in Digit.
						val.Digit = ch - '0';
						break;
					default: // bad code
						return false;
				}
				m_array.Add(val);
			}
			return true; // good :-)
		}

		#endregion // AddData methods

		public int Count()
		{
			return m_array.Count;
		}

		public Segment Get(int index)
		{
			// Segment is a struct, so changing the returned copy leaves the stored entry
			// unchanged.
			return (SegmentBuilder.Segment)m_array[index];
		}

		// Working with string buff
		public void Write(char ch)
		{
			// Characters written while locked or disabled are dropped without notice.
			if(m_locked || !m_enabled) return;
			m_buff.Append(ch);
		}
		public bool SetLock(bool bLock)
		{
			// Returns the previous lock state, so a later call can restore it.
			bool val = m_locked;
			m_locked = bLock;
			return val;
		}
		public void SetEnabled(bool bEnable)
		{
			m_enabled = bEnable;
		}
		#endregion // Public methods

		#region Private data

		private bool m_locked;
		private bool m_enabled;
		private ArrayList m_array = new ArrayList();
		private StringBuilder m_buff = new StringBuilder();

		#endregion // Private data

		#region Segment struct

		/// <summary>
		/// Only the properties that match Mode are set by the Append methods. The others stay at
		/// their defaults.
		/// </summary>
		public struct Segment
		{
			private SegmentMode m_mode;
			private int m_value;
			private bool m_isHigh;
			private bool m_bitValue;
			private int m_digit;

			/// <summary>
			/// Data mode 
			/// </summary>
			public SegmentMode Mode
			{
				get { return m_mode;}
				set {m_mode = value;}
			}
			/// <summary>
			/// Code data
			/// </summary>
			public int Value
			{
				get { return m_value;}
				set {m_value = value;}
			}
			/// <summary>
			/// Mode flag of the code data
			/// </summary>
			public bool IsHigh
			{
				get { return m_isHigh;}
				set {m_isHigh = value;}
			}
			/// <summary>
			/// code binary data
			/// </summary>
			public bool BitValue
			{
				get { return m_bitValue;}
				set {m_bitValue = value;}
			}
			/// <summary>
			/// S4 data
			/// </summary>
			public int Digit
			{
				get { return m_digit;}
				set {m_digit = value;}
			}
		}
		public enum SegmentMode
		{
			/// <summary>
			/// Numeric data mode
			/// </summary>
			Numeric = 0,
			/// <summary>
			/// Binary (bit) data mode
			/// </summary>
			Binary = 1,
			/// <summary>
			/// S4 data mode
			/// </summary>
			Quaternary = 2
		}
		#endregion // Segment struct
	}
}
