using System;

namespace DataDynamics.SpreadBuilder.Imaging
{
	/// <summary>
	/// Arrow head styles of the two line ends.
	/// </summary>
	internal struct LineEndStyle
	{
		#region	Members.

		public bool	StartEnabled;
		public bool	EndEnabled;
		private byte startStyle;
		private byte endStyle;
		private byte startWidth;
		private byte startLength;
		private byte endWidth;
		private byte endLength;

		#endregion	// Members.

		#region	Properties.

		/// <summary>
		/// Bytes can only be 3 bits.
		/// </summary>
		public byte StartStyle
		{
			get
			{
				return startStyle;
			}
			set
			{
				// A byte is never negative; only values above 7 throw.
				if (value > 0x0007 || value < 0x0000)
				{
					throw new ArgumentOutOfRangeException
						("startStyle", value, Localizer.ResourceStrings.GetString("VALUEMUSTFIT3", "Value must fit into 3 bits."));
				}
				startStyle = value;
			}
		}

		/// <summary>
		/// Bytes can only be 3 bits.
		/// </summary>
		public byte EndStyle
		{
			get
			{
				return endStyle;
			}
			set
			{
				if (value > 0x0007 || value < 0x0000)
				{
					throw new ArgumentOutOfRangeException
						("endstyle", value, Localizer.ResourceStrings.GetString("VALUEMUSTFIT3", "Value must fit into 3 bits."));
				}
				endStyle = value;
			}
		}

		/// <summary>
		/// Bytes can only be 2 bits.
		/// </summary>
		public byte StartWidth
		{
			get
			{
				return startWidth;
			}
			set
			{
				// Only 0 to 3 are allowed, so the value fits two bits.
				if (value > 0x0003 || value < 0x0000)
				{
					throw new ArgumentOutOfRangeException
						("startwidth", value, Localizer.ResourceStrings.GetString("VALUEMUSTFIT2", "Value must fit into 2 bits."));
				}
				startWidth = value;
			}
		}

		/// <summary>
		/// Bytes can only be 2 bits.
		/// </summary>
		public byte StartLength
		{
			get
			{
				return startLength;
			}
			set
			{
				if (value > 0x0003 || value < 0x0000)
				{
					throw new ArgumentOutOfRangeException
						("startlength", value, Localizer.ResourceStrings.GetString("VALUEMUSTFIT2", "Value must fit into 2 bits."));
				}
				startLength = value;
			}
		}

		/// <summary>
		/// Bytes can only be 2 bits.
		/// </summary>
		public byte EndWidth
		{
			get
			{
				return endWidth;
			}
			set
			{
				if (value > 0x0003 || value < 0x0000)
				{
					throw new ArgumentOutOfRangeException
						("endwidth", value, Localizer.ResourceStrings.GetString("VALUEMUSTFIT2", "Value must fit into 2 bits."));
				}
				endWidth = value;
			}
		}

		/// <summary>
		/// Bytes can only be 2 bits.
		/// </summary>
		public byte EndLength
		{
			get
			{
				return endLength;
			}
			set
			{
				if (value > 0x0003 || value < 0x0000)
				{
					throw new ArgumentOutOfRangeException
						("endlength", value, Localizer.ResourceStrings.GetString("VALUEMUSTFIT2", "Value must fit into 2 bits."));
				}
				endLength = value;
			}
		}

		#endregion	// Properties.
	}
}
