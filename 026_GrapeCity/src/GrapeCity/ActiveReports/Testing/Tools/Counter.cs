/*
 * Keeps named counters in a static registry so code can bump a counter by name without holding a
 * reference. Creating a counter registers it, and Dispose unregisters it, which frees the name for
 * reuse.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace GrapeCity.ActiveReports.Testing.Tools
{
	public sealed class Counter : IDisposable
	{
		static readonly IDictionary<string, Counter> _counters = new Dictionary<string, Counter>();
		readonly string _name;
		int _count;

		public Counter(string counterName)
		{
			if (_counters.ContainsKey(counterName))
				throw new ArgumentException(string.Format("counterName '{0}' already exists.", counterName));

			_name = counterName;
			_counters.Add(counterName, this);
		}
		public int Count { get { return _count; } }

		public void Increment()
		{
			Interlocked.Increment(ref _count);
		}

		public static void IncrementCounter(string counterName)
		{
			Counter counter;
			// Unknown names are ignored, so an increment with no live counter of that name is
			// dropped.
			if (_counters.TryGetValue(counterName, out counter))
				counter.Increment();
		}
		public void Dispose()
		{
			_counters.Remove(_name);
		}
	}
}
