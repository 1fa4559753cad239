using System;
using System.Reflection;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

using System.Globalization;

using DataDynamics.ActiveReports.Chart.Globalization;

namespace DataDynamics.ActiveReports.Chart
{
	/// <summary>
	/// Represents the grid layout.
	/// </summary>
	[TypeConverter(typeof(GridLayout.Converter))]
	public sealed class GridLayout : Item
	{
		/// <summary>
		/// Upper limit for both rows and columns; the full grid holds at most 10 * 10 = 100 cells.
		/// </summary>
		private const	float MaxSize	=	10;
		private			int			_rows;
		private			int			_columns;

		/// <exclude/>
		protected override bool IsDirty
		{
			// Always reports clean, so changes to rows or columns never mark this item dirty
			// through this property.
			get {return false;}
		}

		/// <summary>
		/// Creates a new instance of the GridLayout class.
		/// </summary>
		public GridLayout() : this(1,1)
		{
		}

		/// <summary>
		/// Creates a new instance of the GridLayout class using the specified parameters.
		/// </summary>
		/// <param name="rows"></param>
		/// <param name="columns"></param>
		public GridLayout(int rows,int columns)
		{
			Rows = rows;
			Columns = columns;
		}

		/// <summary>
		/// Gets or sets the number of columns in the grid.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(1)]
		public int Columns
		{
			get {return _columns;}
			set
			{
				// Accepts 0 to 10; the message names 1 as the lower bound although 0 passes this
				// check.
				if (value < 0 || value > MaxSize)
				{
					string message = ResourceLoader.GetFormattedString("Exception_Argument_InvalidRange",value,"Columns",1,MaxSize);
					throw new ArgumentException(message,"Columns");
				}
				if (_columns != value)
				{
					_columns = value;
					((IGraphItem)this).IsDirty = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of rows in the grid.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(1)]
		public int Rows
		{
			get {return _rows;}
			set
			{
				if (value < 0 || value > MaxSize)
				{
					string message = ResourceLoader.GetFormattedString("Exception_Argument_InvalidRange",value,"Rows",1,MaxSize);
					throw new ArgumentException(message,"Rows");
				}
				if (_rows != value)
				{
					_rows = value;
					((IGraphItem)this).IsDirty = true;
				}
			}
		}

		/// <summary>
		/// A grid layout size.
		/// </summary>
		[Browsable(false)]
		public int Size
		{
			// Number of cells, for example 3 rows by 4 columns gives 12.
			get {return Columns*Rows;}
		}

		/// <summary>
		/// Increases the grid layout by one row or one column.
		/// </summary>
		public void IncreaseSize()
		{
			// Throws only when both dimensions are at the limit; otherwise the smaller one grows
			// below.
			if (_rows == MaxSize && _columns == MaxSize)
			{
				string message = ResourceLoader.GetFormattedString("Exception_GridLayout_MaxCount",MaxSize*MaxSize);
				throw new InvalidOperationException(message);
			}
			// Grows the smaller dimension, columns on a tie, so the grid stays near square: 1x1
			// becomes 1x2, then 2x2.
			if (_rows < _columns)
				Rows++;
			else
				Columns++;
		}

		/// <summary>
		/// Decreases the grid layout by one row or one column.
		/// </summary>
		public void DecreaseSize()
		{
			// Shrinks the larger dimension, columns on a tie, mirroring IncreaseSize.
			if (_rows > _columns)
				Rows--;
			else
				Columns--;
		}
	
		/// <summary>
		/// Creates a clone of this GridLayout instance.
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			return base.Clone();
		}

		/// <summary>
		/// Determines whether the specified <see cref="Object"/> is equal to the current <see cref="Object"/>.
		/// </summary>
		/// <param name="obj">The obj object to compare.</param>
		/// <returns>The value true if the specified object is equal to the current one; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			if (obj is GridLayout)
			{
				GridLayout gridLayout = (GridLayout) obj;
				return (gridLayout._rows == this._rows) && (gridLayout._columns == this._columns);
			}
			return base.Equals (obj);
		}

		/// <summary>
		/// Gets the hash code for the current <see cref="Object"/>.
		/// </summary>
		/// <returns>The hash code for the current instance.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		/// <exclude/>
		/// <summary>
		/// Represents the conversion class.
		/// </summary>
		[Browsable(false)]
		public class Converter : TxExpandableObjectConverter
		{
			/// <exclude/>
			public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,object value,Attribute[] attributes)
			{
				// Lists Rows before Columns in the property grid, matching the "rows; columns"
				// text form.
				return base.GetProperties (context, value, attributes).Sort(new string[] {"Rows","Columns"});
			}

			/// <exclude/>
			public override bool CanConvertFrom(ITypeDescriptorContext context,Type sourceType)
			{
				if (sourceType == typeof(string))
					return true;
				return base.CanConvertFrom (context, sourceType);
			}

			/// <exclude/>
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) 
			{
				if (destinationType == typeof(InstanceDescriptor))
					return true;
				return base.CanConvertTo(context,destinationType);
			}

			/// <exclude/>
			public override object ConvertFrom(ITypeDescriptorContext context,CultureInfo culture,object value) 
			{
				if (value is string)
				{	
					string s = (string) value;
					// At most two parts are split, so "2; 3" gives rows 2 and columns 3; int.Parse
					// tolerates the space after the separator.
					string[] parts = s.Split(new char[]{';'},2);
					if (parts.Length != 2)
						throw new ArgumentException("Invalid format. Should be \"rows; columns\"");
					return new GridLayout(int.Parse(parts[0],CultureInfo.InvariantCulture),int.Parse(parts[1],CultureInfo.InvariantCulture));
				}
				return base.ConvertFrom(context,culture,value);
			}
		
			/// <exclude/>
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) 
			{
				if (destinationType == typeof(string))
				{
					GridLayout instance = (GridLayout) value;
					// Writes "rows; columns", the form ConvertFrom reads back.
					return instance._rows + "; " + instance._columns;
				}
				if (destinationType == typeof(InstanceDescriptor))
				{
					GridLayout instance = (GridLayout) value;					
					// The designer serializes the grid as a call to the (rows, columns)
					// constructor.
					ConstructorInfo info = typeof (GridLayout).GetConstructor(new Type[] {typeof(int),typeof(int)});
					return new InstanceDescriptor(info,new object[] {instance._rows,instance._columns});
				}
				return base.ConvertTo(context,culture,value,destinationType);
			}
		}
	}
}
