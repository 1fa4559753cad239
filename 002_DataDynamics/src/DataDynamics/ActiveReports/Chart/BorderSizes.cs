using ChartData;

namespace DataDynamics.ActiveReports.Chart
{
	/// <summary>
	/// Represents size of a border at certain direction.
	/// </summary>
	public sealed class BorderSizes
	{
		#region Fields(4)

		/// <summary>
		/// Sizes are stored as given; negative values are not rejected here.
		/// </summary>
		private float _left = 0;
		private float _right = 0;
		private float _top = 0;
		private float _bottom = 0;

		#endregion

		#region Constructors(2)

		/// <summary>
		/// All four sides start at zero.
		/// </summary>
		public BorderSizes()
		{
		}

		public BorderSizes( float left, float right, float top, float bottom )
		{
			_left = left;
			_right = right;
			_top = top;
			_bottom = bottom;
		}

		#endregion

		#region Properties(4)

		/// <summary>
		/// Size of the border in the left side.
		/// </summary>
		public float Left
		{
			get
			{
				return _left;
			}
			set
			{
				_left = value;
			}
		}
		
		/// <summary>
		/// Size of the border in the right side.
		/// </summary>
		public float Right
		{
			get
			{
				return _right;
			}
			set
			{
				_right = value;
			}
		}

		/// <summary>
		/// Size of the border in the top side.
		/// </summary>
		public float Top
		{
			get
			{
				return _top;
			}
			set
			{
				_top = value;
			}
		}

		/// <summary>
		/// Size of the border in the bottom side.
		/// </summary>
		public float Bottom
		{
			get
			{
				return _bottom;
			}
			set
			{
				_bottom = value;
			}
		}

		#endregion

		#region Methods(1)

		/// <summary>
		/// Copies the four side sizes into the chart engine's Margins type, for use by the border
		/// adapter.
		/// </summary>
		internal Margins ToNative()
		{
			Margins bs = new Margins();
			bs.Bottom = Bottom;
			bs.Left = Left;
			bs.Top = Top;
			bs.Right = Right;
			return bs;
		}

		#endregion
	}
}
