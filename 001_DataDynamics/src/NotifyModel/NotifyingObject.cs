/*
 * Base for option objects that report changes: SetNotifier stores the owner and a property name,
 * and NotifyChange passes both to it, doing nothing while no owner is set.
 */
using System.ComponentModel;
using GrapeCity.DD.BarCode;

namespace NotifyModel
{
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class NotifyingObject
	{
		private string propertyName;
		private INotify notifier = null;

		public NotifyingObject()
		{
		}

		internal void SetNotifier(string propName, INotify notify)
		{
			notifier = notify;
			propertyName = propName;
		}

		protected void NotifyChange()
		{
			if (notifier != null)
			{
				notifier.ChangeValue(propertyName, this);
			}
		}
	}
}
