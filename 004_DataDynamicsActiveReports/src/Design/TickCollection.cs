/*
 * Typed list of Tick markers, each holding a position and flags; AddTick wraps a float position,
 * and the indexer casts entries back to Tick.
 */
#region using directives
using System;
using System.Collections;
#endregion

namespace DataDynamics.ActiveReports.Design
{

	internal class TickCollection : CollectionBase
	{
		public TickCollection()
			: base()
		{}

		public void AddTick(float position)
		{
			Tick tick = new Tick();
			tick.Position = position;
			
			List.Add(tick);
		}

		public Tick this[int index]
		{
			get { return ((Tick)(List[index])); }
		}


		internal class Tick
		{
			public float Position = 0;
			public int Flags = 0;

			public Tick()
			{}
		}

	}
}
