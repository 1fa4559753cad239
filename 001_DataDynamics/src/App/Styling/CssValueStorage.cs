/*
 * Holds one slot each for an int, a float, a string and a colour, plus a tag recording which slot
 * was written last. A setter changes only its own slot and the tag, so the other slots keep their
 * contents. ToString prints the last-written slot, uses the string slot for colours, and gives an
 * empty string for a fresh default value.
 */
using System.Drawing;

namespace App.Styling
{
	internal struct CssValueStorage
	{
		private enum ValueKind
		{
			None,
			IntValue,
			FloatValue,
			StringValue,
			ColorValue
		}

		private int intValue;

		private float floatValue;

		private string stringValue;

		private Color colorValue;

		private CssValueStorage.ValueKind valueKind;

		public int IntValue
		{
			get
			{
				return this.intValue;
			}
			set
			{
				this.valueKind = CssValueStorage.ValueKind.IntValue;
				this.intValue = value;
			}
		}

		public float FloatValue
		{
			get
			{
				return this.floatValue;
			}
			set
			{
				this.valueKind = CssValueStorage.ValueKind.FloatValue;
				this.floatValue = value;
			}
		}

		public string StringValue
		{
			get
			{
				return this.stringValue;
			}
			set
			{
				this.valueKind = CssValueStorage.ValueKind.StringValue;
				this.stringValue = value;
			}
		}

		public Color ColorValue
		{
			get
			{
				return this.colorValue;
			}
			set
			{
				this.valueKind = CssValueStorage.ValueKind.ColorValue;
				this.colorValue = value;
			}
		}

		public override string ToString()
		{
			switch (this.valueKind)
			{
			case CssValueStorage.ValueKind.None:
				return "";
			case CssValueStorage.ValueKind.IntValue:
				return this.intValue.ToString();
			case CssValueStorage.ValueKind.FloatValue:
				return this.floatValue.ToString();
			case CssValueStorage.ValueKind.StringValue:
				return this.stringValue;
			case CssValueStorage.ValueKind.ColorValue:
				return this.stringValue;
			default:
				return "";
			}
		}
	}
}
