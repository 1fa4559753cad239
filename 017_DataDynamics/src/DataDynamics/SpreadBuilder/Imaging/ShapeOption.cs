using System.IO;

namespace DataDynamics.SpreadBuilder.Imaging
{
	internal struct ShapeOption
	{
		#region	Members.

		private ushort	propertyId;
		public bool			IsComplex;
		public bool			IsBlip;
		public uint			OptionValue;
		#endregion	// Members.

		#region	Properties.

		/// <summary>
		/// 
		/// </summary>
		public ushort PropertyId
		{
			get
			{
				return propertyId;
			}
			set
			{
				// Ids only go up to 0x3FFF because bits 14 and 15 are the complex and blip flags
				// in WriteOption.
				if (value > 0x3FFF || value < 0x0000)
				{
					throw new System.ArgumentOutOfRangeException
						("pid", value, Localizer.ResourceStrings.GetString("VALUEMUSTFIT14", "Value must fit into 14 bits (0-16383)."));
				}
				propertyId = value;
			}
		}
		#endregion	// Properties.

		#region	Write Methods.

		/// <summary>
		/// Writes this PropertyDescriptor out to the BinaryWriter.
		/// </summary>
		/// <param name="binWriter"></param>
		public void WriteOption(BinaryWriter binWriter)
		{
			ushort flags = 0;

			// add if this is a complex property or not. if it is, we set the flag.
			flags |= this.PropertyId;

			if (IsComplex)
			{
				// Bit 14 marks a complex option whose data follows the option table.
				flags |= 0x4000;
			}
			else
			{
				flags &= unchecked((int)0xBFFF);
			}
			if (IsBlip)
			{
				// Bit 15 marks a blip reference.
				flags |= unchecked((int)0x8000);
			}
			else
			{
				flags &= unchecked((int)0x7FFF);
			}

			binWriter.Write((ushort)flags);
			binWriter.Write((uint)this.OptionValue);
		}
		#endregion	// Write Methods.
	}
}
