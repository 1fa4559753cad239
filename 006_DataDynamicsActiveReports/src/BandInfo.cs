/*
 * Holds the per-band sizes that the vertical ruler lays out, and a typed list of them. Each band
 * has a splitter thickness in pixels plus a static and a dynamic length. BandRuler converts
 * whichever length its highlighting flag selects into pixels and adds Thickness unconverted.
 */
using System.Collections;

namespace DataDynamics.ActiveReports
{
	// size information of a band shown on the ruler
	internal class BandInfo
	{
		public const int DefaultThickness = 3;

		private float dynamicLength = 0;
		private float length = 0;
		private int thickness = 0;

		public BandInfo() { }
		/// <summary>
		/// Arguments come in thickness, dynamic length, static length order, so swapping the two
		/// floats silently swaps which length the ruler shows.
		/// </summary>
		public BandInfo( int thickness, float dynaLen, float len )
		{
			this.thickness = thickness;
			this.dynamicLength = dynaLen;
			this.length = len;
		}

		#region properties
		public float DynamicLength
		{
			get
			{
				return this.dynamicLength;
			}
			set
			{
				this.dynamicLength = value;
			}
		}

		public float Length
		{
			get
			{
				return this.length;
			}
			set
			{
				this.length = value;
			}
		}

		public int Thickness
		{
			get
			{
				return this.thickness;
			}
			set
			{
				this.thickness = value;
			}
		}
		#endregion
	}

	#region bandcollection 'n' methods - collection class
	internal class BandInfoCollection : CollectionBase
	{
		public int AddBand( BandInfo bandInfo ) { return List.Add( bandInfo ); }
		public void InsertBand( int index, BandInfo bandInfo ) { List.Insert( index, bandInfo ); }
		/// <summary>
		/// The "as" cast yields null instead of throwing when an entry is not a BandInfo.
		/// </summary>
		public BandInfo this[ int index ] { get { return List[index] as BandInfo; }}
	}
	#endregion
}
