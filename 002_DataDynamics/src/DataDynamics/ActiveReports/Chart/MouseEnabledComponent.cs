/*
 * Adds a name, a Disposed event and name-based ToString to mouse-enabled items. Implementing
 * INamedComponent makes instances subject to id and reference-id handling during XML
 * serialization.
 */
using System;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Chart
{

	/// <summary>
	/// Base class for most graphic objects in sharpGraph
	/// </summary>
	public abstract class MouseEnabledComponent : MouseEnabledItem, INamedComponent, IDisposable
	{
		#region Component members

		private string name = null;

		[DefaultValue(null)]
		public virtual string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public event EventHandler Disposed;

		/// <summary>
		/// Only raises Disposed; nothing else is released here.
		/// </summary>
		public virtual void Dispose()
		{
			if (Disposed != null)
				Disposed(this, EventArgs.Empty);
		}

		public override string ToString()
		{
			if (name != null && name != string.Empty)
				return name;
			else
				return this.GetType().Name;
		}

		#endregion
	}

}
