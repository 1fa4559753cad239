/*
 * Stores ruler guide marks as a position plus an integer style, with a typed list that adds an
 * existing guide or creates one at a given position. Both add methods return the index from
 * List.Add, and the indexer's hard cast throws on a non-Guide entry.
 */
using System.Collections;

namespace DataDynamics.ActiveReports
{
	// a guide line on the ruler
	internal class Guide
	{
		private float position = 0;

		private int style = 0;

		public Guide() {}
		public Guide( float position )
		{
			this.position = position;
		}

		#region properties
		public float Position
		{
			get
			{
				return this.position;
			}
			set
			{
				this.position = value;
			}
		}

		#region appearance properties

		public int Style
		{
			get
			{
				return this.style;
			}
			set
			{
				this.style = value;
			}
		}

		#endregion
		#endregion
	}

	#region guidecollection 'n' methods - collection class
	internal class GuideCollection : CollectionBase
	{
		public GuideCollection() { }

		public int AddGuide( Guide guide )
		{
			return List.Add( guide );
		}

		public int AddGuideAt( float position )
		{
			Guide guide = new Guide(position);
			return List.Add( guide );
		}
		public Guide this[ int index ] { get { return (Guide) List[index]; }}
	}
	#endregion
}
