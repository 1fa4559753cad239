/*
 * Adds an anti-alias setting and custom PreDraw and PostDraw events to chart items. Subclasses
 * build their rendering object in ToCoreObject. GetCoreObject wraps that call and subscribes to
 * the result's own draw events, so when the engine draws that object the item raises PreDraw and
 * PostDraw with itself as sender. ApplyAntiAliasMode copies the stored mode onto a rendering
 * object.
 */
using System.ComponentModel;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartCore;
using ChartData;

namespace DataDynamics.ActiveReports.Chart
{
    /// <summary>
    /// Base class for most graphic objects in sharpGraph
    /// </summary>
	public abstract class DrawCustomizableItem : Item, ICustomDrawer
	{
		protected DrawCustomizableItem()
		{}

		protected DrawCustomizableItem(AntiAliasMode antiAliasMode)
		{
			AntiAliasMode = antiAliasMode;
		}

		#region Common Properties

		[RefreshProperties(RefreshProperties.All), DefaultValue(AntiAliasMode.Auto)]
		public AntiAliasMode AntiAliasMode
		{
			get { return antiAliasFlags; }
			set 
			{
				antiAliasFlags = value;
				// Changing the mode marks the item dirty, which through Item spreads to every
				// parent and raises Change.
				IsDirty = true;
			}
		}

		#region internsls

		internal void ApplyAntiAliasMode(RenderableElement coreObject)
		{
			coreObject.AntiAlias = this.AntiAliasMode;
		}

		protected bool HasSameAntiAliasMode(DrawCustomizableItem itemToCompare)
		{
			return this.antiAliasFlags == itemToCompare.antiAliasFlags;
		}

		private AntiAliasMode antiAliasFlags = AntiAliasMode.Auto;

		#endregion

		#endregion

		#region Custom painting

		public event CustomDrawEventHandler PreDraw;
		public event CustomDrawEventHandler PostDraw;

		internal abstract ObjectBase ToCoreObject(int generation);

		internal virtual ObjectBase GetCoreObject(int generation)
		{
			ObjectBase result = ToCoreObject(generation);
			RenderableElement visible = result as RenderableElement;
			// The handlers are attached once to every core object built by GetCoreObject.
			if (visible != null && visible != customDrawCore)
				AttachCoreHandlers(visible);
			return result;
		}

		internal void AttachCoreHandlers(RenderableElement coreObject)
		{
			coreObject.PreDraw+=new DrawEventHandler(coreObject_PreDraw);
			coreObject.PostDraw+=new DrawEventHandler(coreObject_PostDraw);
			customDrawCore = coreObject;
		}

		private void coreObject_PreDraw(object source, GraphicsDevice device)
		{
			if (PreDraw != null)
				PreDraw(this, new CustomDrawEventArgs());
		}

		private void coreObject_PostDraw(object source, GraphicsDevice device)
		{
			if (PostDraw != null)
				PostDraw(this, new CustomDrawEventArgs());
		}

		/// <summary>
		/// The last rendering object that received handlers. GetCoreObject compares against it so
		/// handlers are not added twice when ToCoreObject returns the same instance again.
		/// </summary>
		private RenderableElement customDrawCore = null;

		#endregion
	}
}
