/*
 * Holds VerticalLine items in an untyped ArrayList, adds a typed indexer, and prints the count
 * followed by each line's text; disposing only sets a flag.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Text;

namespace DataDynamics.ActiveReports
{
	internal class VerticalLineCollection : ArrayList, IDisposable
	{
		public VerticalLineCollection(int capacity) : base(capacity) {}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if(disposing && !_disposed)
			{
				_disposed = true;
			}
		}

		[IndexerName("kzf")]
		public VerticalLine this[int index]
		{
			// Items added through the inherited object-typed Add are cast here, so any element
			// that is not a VerticalLine throws InvalidCastException.
			get { return (VerticalLine) base[index]; }
			set { base[index] = value; }
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("\tLine Count: {0}\r\n", this.Count);
			// No separator is added between items, so any line breaks come from
			// VerticalLine.ToString.
			foreach(VerticalLine sz in this) sb.AppendFormat("{0}", sz.ToString());

			return sb.ToString();
		}

		private bool _disposed = false;
	}
}
