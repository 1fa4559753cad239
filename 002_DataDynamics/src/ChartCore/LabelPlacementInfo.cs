using System;


using DataDynamics.ActiveReports.Chart.Graphics;

namespace ChartCore
{
	/// <summary>
	///		Holds placement information for a label.
	/// </summary>
	internal struct LabelPlacementInfo
	{
		/// <summary>
		///		Initializes state of a new instance
		///		of the <see cref="LabelPlacementInfo"/> structure 
		///		with specified <see cref="LegendLayout.LegendAlignment"/>
		///		value.
		///	</summary>
		public LabelPlacementInfo(LegendLayout.LegendAlignment alignment)
		{
			// This constructor sets only Placement. The anchor and margins stay zero, and
			// UseMargins is false.
			this.UseMargins = false;
			this.Placement = alignment;
			this.Anchor = 0;
			this.MarginX = this.MarginY = 0;
		}

		/// <summary>
		///		Initializes state of a new instance
		///		of the <see cref="LabelPlacementInfo"/> structure 
		///		with specified <see cref="ItemPlacement"/> and
		///		margins.
		///	</summary>
		public LabelPlacementInfo( ItemPlacement alignment, int marginX, int marginY )
		{
			this.UseMargins = true;
			this.Anchor = alignment;
			// Negative margins are clamped to zero.
			this.MarginX = Math.Max(0, marginX);
			this.MarginY = Math.Max(0, marginY);
			this.Placement = 0;
		}
		/// <summary>
		///		<p>
		///			Flag that specified whether <see cref="ItemPlacement"/>
		///			should be used instead of 
		///			alignment.
		///		</p>
		/// </summary>
		public bool UseMargins;

		/// <summary>
		///		<p>
		///			Requested aligmnent specification.
		///		</p>
		/// </summary>
		public LegendLayout.LegendAlignment Placement;
		
		/// <summary>
		///		<p>
		///			Requested anchoring specification.
		///		<br/>
		///		See <see cref="ItemPlacement"/> for details.
		///		</p>
		/// </summary>
		public ItemPlacement Anchor;

		public ItemPlacement Position { get { return Anchor; } }
		
		/// <summary>
		///		<p>
		///			Requested horizontal margin value.
		///		</p>
		/// </summary>
		public int MarginX;
		/// <summary>
		///		<p>
		///			Requested vertical margin value.
		///		</p>
		/// </summary>
		public int MarginY;
	}
}
