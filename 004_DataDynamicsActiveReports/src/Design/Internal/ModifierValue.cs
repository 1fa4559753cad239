/*
 * Wraps a short access-modifier code that ModifiersConverter maps to and from display names. The
 * default code 4 displays as Private.
 */
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace DataDynamics.ActiveReports.Design.Internal
{
	[TypeConverter(typeof(ModifiersConverter))]
	public class ModifierValue
	{
		private short _val = 4;

		public ModifierValue(){}

		public ModifierValue(short val)
		{
			_val = val;
		}

		public short Value
		{
			get{return _val;}
			set{_val = value;}
		}
		
	}
}
