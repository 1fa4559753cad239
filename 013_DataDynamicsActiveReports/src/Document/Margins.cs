using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Specifies sizes of each side of rectangle domain.
	/// </summary>
    public class Margins : ICloneable
	{		
		#region Events

        /// <summary>
		/// Occurs when any of margins has been changed.
		/// </summary>
		public event EventHandler Changed;

		#endregion

		#region	Data
		private float mLeft = 1F;
		private float mTop = 1F;
		private float mRight = 1F;
		private float mBottom = 1F;
		/// <summary>
		/// All stored values are in inches; Units only governs how the public properties convert on
		/// the way in and out.
		/// </summary>
		private Units mUnits = Units.Inches;
		#endregion
		#region Constructor (Margins)

		/// <summary>
		/// Initializes a new blank instance of the DataDynamics.ActiveReports.Margins class.
		/// </summary>
		public Margins()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the DataDynamics.ActiveReports.Margins class with 
		/// sizes of each side specified.
		/// </summary>
		/// <param name="left">The width of the left margin.</param>
		/// <param name="top">The height of the top margin.</param>
		/// <param name="right">The width of the right margin.</param>
		/// <param name="bottom">The height of the bottom margin.</param>
		public Margins(float left,float top, float right, float bottom) 
		{
			// The constructor runs before Units can be set, so its arguments are always taken as
			// inches.
			float tmp = Page.ConvertFromUnits(mUnits, left);
            // Zero is accepted despite the message; only negative values are rejected.
            if (tmp < 0f)
            {
                throw new System.ArgumentException("Left margin value must be greater than 0");
            }
			mLeft = tmp;
			tmp = Page.ConvertFromVerticalUnits(mUnits, top);
			if(tmp < 0f)
			{
				throw new System.ArgumentException("Top margin value must be greater than 0");
			}
			mTop = tmp;
			tmp = Page.ConvertFromUnits(mUnits, right);
			if(tmp < 0f)
			{
				throw new System.ArgumentException("Right margin value must be greater than 0");
			}
			mRight = tmp;
			tmp = Page.ConvertFromVerticalUnits(mUnits, bottom);
			if(tmp < 0f)
			{
				throw new System.ArgumentException("Bottom margin value must be greater than 0");
			}
			mBottom = tmp;
		}
		
		#endregion
		#region WriteTo

		internal bool WriteTo(System.IO.BinaryWriter writer, short fileVersion)
		{
			// Files older than format 3 store whole twips as Int32, so precision finer than 1/1440
			// inch is lost there.
			if (fileVersion < 3)
			{
				writer.Write(UnitConverter.ToTwipsX(mLeft));
				writer.Write(UnitConverter.ToTwipsY(mTop));
				writer.Write(UnitConverter.ToTwipsX(mRight));
				writer.Write(UnitConverter.ToTwipsY(mBottom));
			}
			else
			{
				// Format 3 and later store raw inch floats, so a reader must use the same version
				// that wrote the data.
				writer.Write(mLeft);
				writer.Write(mTop);
				writer.Write(mRight);
				writer.Write(mBottom);
			}
			return true;
		}
		#endregion

		#region ReadFrom

		internal bool ReadFrom(System.IO.BinaryReader reader, short fileVersion)
		{
			if (fileVersion < 3)
			{
				// The read order has to match WriteTo exactly: left, top, right, bottom.
				mLeft = UnitConverter.TwipsToInchesX(reader.ReadInt32());
				mTop = UnitConverter.TwipsToInchesY(reader.ReadInt32());
				mRight = UnitConverter.TwipsToInchesX(reader.ReadInt32());
				mBottom = UnitConverter.TwipsToInchesY(reader.ReadInt32());
			}
			else
			{
				// Reading assigns the fields directly, so it neither validates nor raises Changed.
				mLeft = reader.ReadSingle();
				mTop = reader.ReadSingle();
				mRight = reader.ReadSingle();
				mBottom = reader.ReadSingle();
			}
			return true;
		}
		#endregion

		#region Internal Members
        
		#region Units
		[DefaultValue(Units.Inches)]
		internal Units Units
		{
			get{ return mUnits; }
			set
			{
				// Changing units leaves the stored inches as they are, so the margins keep their
				// physical size and only their reported numbers change.
				mUnits = value;
				this.OnChanged();
			}
		}
		#endregion
        
		#endregion	//	Internal Members

		#region Margins public property 
				
		/// <summary>
		/// Gets or sets margin for left side of page
		/// </summary>
		[DefaultValue(1F)]
		public float Left 
		{
			get {return Page.ConvertToUnits(mUnits, mLeft);}
			set 
			{
				float tmp = Page.ConvertFromUnits(mUnits, value);
                if (tmp < 0f)  
                {
                    throw new System.ArgumentException("Left margin value must be greater than 0");
                }
				mLeft = tmp;
				this.OnChanged();
			}
		}

		/// <summary>
		/// Gets or sets margin for top side of page
		/// </summary>
        [DefaultValue(1F)]
		public float Top 
		{ 
					
			get{ return Page.ConvertToVerticalUnits(mUnits, mTop); }
			set
			{
				float tmp = Page.ConvertFromVerticalUnits(mUnits, value);
                if (tmp  < 0f)
                {
                    throw new System.ArgumentException("Top margin value must be greater than 0");
                }
				mTop = tmp;
				this.OnChanged();
			}
		}

		/// <summary>
		/// Gets or sets margin for right side of page
		/// </summary>
		[DefaultValue(1F)]
		public float Right
		{
			get{ return (Page.ConvertToUnits(mUnits, mRight));}
			set 
			{
				// The right margin uses the vertical conversion while its getter uses the
				// horizontal one.
				float tmp = Page.ConvertFromVerticalUnits(mUnits, value);
                if(tmp < 0f)
                {
                    throw new System.ArgumentException("Right margin value must be greater than 0");
                }
				mRight = tmp;
				this.OnChanged();
			}
		}
		/// <summary>
		/// Gets or sets margin for bottom side of page
		/// </summary>
		[DefaultValue(1F)]
		public float Bottom
		{
			get{ return Page.ConvertToVerticalUnits(mUnits, mBottom);}
			set
			{
				float tmp = Page.ConvertFromVerticalUnits(mUnits, value);
				if(tmp < 0f)
				{
					throw new System.ArgumentException("Bottom margin value must be greater than 0");
				}
				mBottom = tmp;
				this.OnChanged();
			}
		}
		
		#endregion Margins public property 
        
		#region OnChanged

		private void OnChanged()
		{
			if (this.Changed != null)
			{
				this.Changed(this, EventArgs.Empty);
			}
		}

		#endregion
		
		#region Clone
		
		public object Clone()
		{
            // The fields are already inches and the constructor treats its arguments as inches, so
            // the clone keeps the same sizes; Changed subscribers are not copied.
            Margins newObj = new Margins(mLeft, mTop, mRight, mBottom);
            newObj.mUnits = this.mUnits;
			return newObj;
		}
		
		#endregion
	}
}
