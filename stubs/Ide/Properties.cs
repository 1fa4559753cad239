// IDE stand-in: the named properties of a project or project item (EnvDTE.Properties).
using System;
using System.Collections;
using System.Linq;

namespace Ide
{
	public partial class Properties : IdeObject<EnvDTE.Properties>
	{
		private readonly Property[] items;

		internal Properties(params (string Name, object Value)[] values)
		{
			items = values.Select(v => new Property(v.Name, v.Value)).ToArray();
		}

		public int Count { get { return items.Length; } }

		/// <summary>By name or 1-based position; a name the object lacks throws as in the IDE.</summary>
		public Property Item(object index)
		{
			return index is int i ? items[i - 1] : items.FirstOrDefault(p => p.Name == (string)index) ?? throw new ArgumentException("no property " + index);
		}

		public IEnumerator GetEnumerator()
		{
			return items.Select(p => p.Com).GetEnumerator();
		}
	}
}
