using System;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Chart
{
	/// <summary>An item that is found by its name (axes, series, areas, legends, ...).</summary>
	public interface INamedComponent
	{
		string Name { get; set; }
	}

	/// <summary>A named item that supports custom drawing but no mouse handling.</summary>
	public abstract class DrawCustomizableComponent : DrawCustomizableItem, INamedComponent, IDisposable
	{
		private string name = null;

		protected DrawCustomizableComponent()
		{
		}

		[DefaultValue(null)]
		public virtual string Name
		{
			get { return name; }
			set { name = value; }
		}

		public event EventHandler Disposed;

		public virtual void Dispose()
		{
			if (Disposed != null)
				Disposed(this, EventArgs.Empty);
		}

		public override string ToString()
		{
			return name != null && name.Length > 0 ? name : GetType().Name;
		}
	}

	/// <summary>A named item without drawing of its own (legend items).</summary>
	public abstract class ItemComponent : Item, INamedComponent, IDisposable
	{
		private string name = null;

		[DefaultValue(null)]
		public virtual string Name
		{
			get { return name; }
			set { name = value; }
		}

		public event EventHandler Disposed;

		public virtual void Dispose()
		{
			if (Disposed != null)
				Disposed(this, EventArgs.Empty);
		}

		public override string ToString()
		{
			return name != null && name.Length > 0 ? name : GetType().Name;
		}
	}
}
