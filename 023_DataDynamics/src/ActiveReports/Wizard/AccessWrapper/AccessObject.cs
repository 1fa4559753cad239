using System;
using System.Runtime.InteropServices;

namespace DataDynamics.ActiveReports.Wizard.AccessWrapper
{
	/// <summary>
	/// One of Access's automation objects, reached late bound; disposing releases it.
	/// </summary>
	public abstract class AccessObject : IDisposable
	{
		protected object accessObject;

		protected AccessObject(object accessObject)
		{
			this.accessObject = accessObject;
		}

		protected object Get(string name)
		{
			return AccessHelper.GetProperty(accessObject, name);
		}

		public virtual void Dispose()
		{
			if (accessObject != null && Marshal.IsComObject(accessObject))
				Marshal.ReleaseComObject(accessObject);
			accessObject = null;
		}
	}
}
