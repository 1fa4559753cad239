/*
 * Collects legend entries from the chart series and from custom items and arranges them in
 * columns. Prepare rebuilds the entry list on every call, gives each entry the area's text style
 * and prepares it. PrepareLayout then creates a fresh vertical LegendLayout with one horizontal
 * column layout per column, and assigns entries either round robin or in filled runs. ColumnCount
 * and ItemsPerColumn decide the number of columns; RoundRobin decides the distribution and which
 * offset the area reports.
 */
using System;
using System.Collections;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace ChartCore
{
	internal class LegendItemsArea : CompositeElement
	{
		public LegendItemsArea()
		{
		}

		private LabelTextStyle textStyle = new LabelTextStyle();

		/// <summary>Font and colour of the item texts.</summary>
		public LabelTextStyle TextStyle
		{
			get { return textStyle; }
			set { textStyle = value ?? new LabelTextStyle(); }
		}

		/// <summary>
		/// Alias for TextStyle, with the same null handling.
		/// </summary>
		public LabelTextStyle LabelsFont
		{
			get { return TextStyle; }
			set { TextStyle = value; }
		}

		/// <summary>
		/// Negative values are stored as 0; with 0, ItemsPerColumn decides the column count.
		/// </summary>
		public int ColumnCount
		{
			get { return distributeToColumns; }
			set
			{
				distributeToColumns = value;
				if(distributeToColumns < 0)
					distributeToColumns = 0;
			}
		}

		public int ItemsPerColumn
		{
			get { return distributeToColumnsBySeries; }
			set 
			{ 
				distributeToColumnsBySeries = value;
				if(distributeToColumnsBySeries < 0)
					distributeToColumnsBySeries = 0;			
			}
		}

		/// <summary>
		/// May be null, in which case Prepare adds no custom entries.
		/// </summary>
		public LabelAttributesCollection CustomItems
		{
			get { return legendCustomItems; }
			set { legendCustomItems = value; }
		}

		public ChartSeriesCollection SeriesViews
		{
			get
			{
				// Created on first access, so Prepare never sees a null collection.
				if(legendItems == null)
				{
					legendItems = new ChartSeriesCollection();
				}

				return legendItems;
			}
		}

		
		public bool RoundRobin
		{
			get { return columnsMajor; }
			set { columnsMajor = value; }
		}

		/// <summary>
		/// The area reports an offset of 1 in exactly one direction: X when columns fill in runs, Y
		/// when round robin. LegendLayout.ArrangeItems uses a positive offset to stretch an element
		/// or give it a share of the spare space.
		/// </summary>
		public override float OffsetX
		{
			get { return RoundRobin == false ? 1 : 0; }
		}

		public override float OffsetY
		{
			get { return RoundRobin ? 1 : 0; }
		}
		
		#region Prepare

		public override void Prepare(GraphicsDevice device)
		{
			if(legendItemControls != null)
				legendItemControls.Clear();
			else
				legendItemControls = new ArrayList(SeriesViews.Count);

			foreach(ChartSeries view in SeriesViews)
			{
				// Series are skipped when disabled, without a parent layer, on a hidden layer or
				// not interactive. Each remaining series lets its layer's chart style create zero
				// or more entries.
				if(view.IsEnabled == false ||
				   view.ParentLayer == null)
					continue;

				if(view.ParentLayer.Visible == false || view.Interactive == false)
					continue;

				LegendItemBase[] items = view.ParentLayer.ChartStyle.CreateLegendItems(view);
				if(items != null)
				{
					foreach(LegendItemBase item in items)
					{
						legendItemControls.Add(item);
					}
				}
			}

			// add custom legends
			if(legendCustomItems != null)
			{
				foreach(LabelAttributes customItem in legendCustomItems)
				{
					legendItemControls.Add(new MarkerLegendItem(customItem));
				}
			}

			foreach(LegendItemBase item in legendItemControls)
			{
				// Every entry shares this one style object, and it must be set before Prepare
				// because entries measure their text with it.
				item.TextStyle = TextStyle;
				item.Prepare(device);
			}

			PrepareLayout();
			base.Prepare(device);
		}

		void PrepareLayout()
		{
			// A new layout on each call drops columns from earlier preparations; with no entries
			// it stays empty.
			Layout = new LegendLayout(LegendLayout.LegendOrientation.Vertical);
			// set arrange direction for items strip (table or column strip, left->right, top->bottom)
			// table arrange
			if(legendItemControls.Count == 0)
			{
				return;
			}

			int nCols = 0;
			// Both counts at 0 give one column. ColumnCount 0 gives ceil(entries /
			// ItemsPerColumn), so 7 entries at 3 per column give 3 columns. Otherwise ColumnCount
			// is used, even when ItemsPerColumn is set.
			if(ColumnCount == 0 && ItemsPerColumn == 0)
				nCols = 1;
			else if(ColumnCount == 0)
				nCols = (int)Math.Ceiling((double)legendItemControls.Count / (double)ItemsPerColumn);
			else
				nCols = ColumnCount;

			CompositeElement[] legendColumns = new CompositeElement[nCols];

			for(int i = 0; i < nCols; ++i)
			{
				CompositeElement c = new CompositeElement();
				c.Layout = new LegendLayout(LegendLayout.LegendOrientation.Horizontal);
				
				legendColumns[i] = c;
				Layout.SetAlignment(c, LegendLayout.LegendAlignment.Near);
			}

			// add all items to layout
			int k = 0;

			// Round robin puts entry i in column i mod nCols: 7 entries in 3 columns give 3, 2 and
			// 2.
			if(RoundRobin)
			{
				foreach(LegendItemBase item in this.legendItemControls)
				{
					legendColumns[k].Layout.SetAlignment(item, LegendLayout.LegendAlignment.Near);
					if(++k >= nCols)
						k = 0;
				}
			}
			else
			{
				int n = 0;
				// Otherwise columns fill in runs of ceil(entries / nCols). 7 entries in 3 columns
				// give 3, 3 and 1, and trailing columns can stay empty: 4 entries give 2, 2 and 0.
				int l = (int)Math.Ceiling((double)legendItemControls.Count / (double)nCols);

				foreach(LegendItemBase item in this.legendItemControls)
				{
					legendColumns[k].Layout.SetAlignment(item, LegendLayout.LegendAlignment.Near);
					if(++n >= l)
					{
						k ++;
						n = 0;
					}
				}
			}
		}

		#endregion

		#region private members

		private LabelAttributesCollection legendCustomItems = null;
		private ArrayList legendItemControls = null;
		private ChartSeriesCollection legendItems = null;
		/// <summary>
		/// By default there is one column, no per-column limit, and filling in runs rather than
		/// round robin.
		/// </summary>
		private int distributeToColumns = 1;
		private int distributeToColumnsBySeries = 0;
		private bool columnsMajor = false;
		#endregion
	}
}
