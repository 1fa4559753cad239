/*
 * Describes one custom legend entry and converts it into a cached core LabelAttributes object.
 * Text and Style setters mark the item dirty, while sub-object setters attach the new value to
 * this item. GetCoreItem rebuilds the cached object only when the item is dirty, uncached, or
 * asked for a different non-zero generation.
 */
namespace DataDynamics.ActiveReports.Chart
{
	#region Imports
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;

	using DataDynamics.ActiveReports.Chart.Graphics;
	using DataDynamics.ActiveReports.Chart.InternalC;

	#endregion

	[TypeConverter(typeof(LegendItemTypeConverter))]
	public sealed class LegendItem : ItemComponent
	{
		public override object Clone()
		{
			// Nested sub-objects are deep-copied through their setters, which attach them to the
			// copy; the cache is cleared so the copy builds its own core item.
			LegendItem legendItem = (LegendItem)base.Clone();

			//	Clone nested components.
			legendItem.Line = (Graphics.Line)_line.Clone();
			legendItem.Backdrop = (Graphics.Backdrop)_backdrop.Clone();
			legendItem.Border = (Border)_border.Clone();
			//	Clone Marker
			legendItem.Marker = (Marker)_marker.Clone();

			legendItem._coreCache = null;
			legendItem._coreCacheGeneration = 0;
			return legendItem;
		}

		#region Fields

		private string _text = String.Empty;
		private StdLegendMarker _markerStyle = StdLegendMarker.None;
		//	Attributes.
		private Graphics.Line _line = null;
		private Graphics.Backdrop _backdrop = null;
		private Border _border = null;
		private Marker _marker = null;
		private ChartCore.LabelAttributes _coreCache = null;
		private int _coreCacheGeneration = 0;
		#endregion

		public LegendItem()
		{
			Text = "";
			Style = StdLegendMarker.Bar;
			Line = new Graphics.Line();
			Backdrop = new Graphics.Backdrop();
			Border = new Border();
			Marker = new Marker();
		}

		public string Text
		{
			get { return _text; }
			set
			{
				// The item is marked dirty on every set, even when the text is unchanged.
				_text = value;
				((IGraphItem)this).IsDirty = true;
			}
		}

		[DefaultValue(typeof(StdLegendMarker), "Bar")]
		[RefreshProperties(RefreshProperties.All)]
		public StdLegendMarker Style
		{
			get { return _markerStyle; }
			set
			{
				_markerStyle = value;
				((IGraphItem)this).IsDirty = true;
			}
		}

		[DefaultValue(typeof(Graphics.Line), "(Default)")]
		[RefreshProperties(RefreshProperties.All)]
		public Graphics.Line Line
		{
			get { return _line; }
			set
			{
				// The value must not be null, since AttachParent is called on it; the same holds
				// for Backdrop, Border and Marker.
				_line = value;
				((IGraphItem)value).AttachParent(this);
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(typeof(Graphics.Backdrop), "(Default)")]
		public Graphics.Backdrop Backdrop
		{
			get { return _backdrop; }
			set
			{
				_backdrop = value;
				((IGraphItem)value).AttachParent(this);
			}
		}

		[DefaultValue(typeof(Border), "(Default)")]
		[RefreshProperties(RefreshProperties.All)]
		public Border Border
		{
			get { return _border; }
			set
			{
				_border = value;
				((IGraphItem)value).AttachParent(this);
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(typeof(Marker), "(Default)")]
		public Marker Marker
		{
			get { return _marker; }
			set 
			{ 
				_marker = value;
				((IGraphItem)value).AttachParent(this);
			}
		}

		internal ChartCore.LabelAttributes GetCoreItem(int generation)
		{
			// Same rebuild rule as Legend.ToCoreObject: generation 0 reuses any clean cached item.
			if (((IGraphItem)this).IsDirty || _coreCache == null || (generation != 0 && generation != _coreCacheGeneration))
			{
				ChartCore.LabelAttributes item = new ChartCore.LabelAttributes();
				item.Text = Text;
				// Style is cast by numeric value to the core marker kind, and Outline receives the
				// Line object itself rather than a core copy.
				item.Kind = (ChartCore.LegendMarkerKind)Style;
				item.Marker = (ChartCore.LegendMarker)Marker.GetCoreObject(generation);
				item.Format = Border.ToCoreObject(generation);
				item.Outline = Line;
				item.Fill = (ChartCore.BackdropElement)Backdrop.GetCoreObject(generation);
				_coreCache = item;
				((IGraphItem)this).IsDirty = false;
				_coreCacheGeneration = generation;
			}
			return _coreCache;
		}

		public override string ToString()
		{
			// Empty text is displayed as "(blank)".
			return _text.Length > 0 ? _text : "(blank)";
		}
	}
}
