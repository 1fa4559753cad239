/*
 * Holds four page margins in converted internal units. The constructor and the setters pass values
 * through Page.ToNewUnits for left and right or ToNewUnitsV for top and bottom, and they reject
 * converted results below zero with ArgumentException. The getters convert back with ToOldUnits or
 * ToOldUnitsV using the current Units. Each setter, including Units, raises Changed afterwards,
 * while the constructor raises nothing. Write and Read handle the four values in the order left,
 * top, right, bottom: as integers through helper conversions for file versions below 3, and as raw
 * floats otherwise.
 */
using System;
using System.IO;
namespace DataDynamics.ActiveReports.Document
{
	#region Margins
	/// <summary>
	/// Gets or sets the page margins.
	/// </summary>
	public class Margins: ICloneable
	{
		private float mLeft;
		private float mTop;
		private float mRight;
		private float mBottom;
		/// <summary>
		/// Unit used by the public getters and setters; it starts as inches, and the constructor
		/// converts with it.
		/// </summary>
		private Units mUnits=Units.Inches;
		private EventHandler mEventHandler;

		public Margins()
		{
		}

		/// <summary>
		/// Each side is converted first and only the converted value is checked, so any side whose
		/// converted value is negative makes construction throw.
		/// </summary>
		public Margins(float left,float top,float right,float bottom)
		{
			float margin;

			margin=Page.ToNewUnits(this.mUnits,left);

			if(margin<0)
				throw(new ArgumentException("Left margin value must be greater than 0"));

			this.mLeft=margin;

			margin=Page.ToNewUnitsV(this.mUnits,top);

			if(margin<0)
				throw(new ArgumentException("Top margin value must be greater than 0"));

			this.mTop=margin;

			margin=Page.ToNewUnits(this.mUnits,right);

			if(margin<0)
				throw(new ArgumentException("Right margin value must be greater than 0"));

			this.mRight=margin;

			margin=Page.ToNewUnitsV(this.mUnits,bottom);

			if(margin<0)
				throw(new ArgumentException("Bottom margin value must be greater than 0"));

			this.mBottom=margin;
		}

		#region Public Methods
		/// <summary>
		/// Values go out in the same order Read expects; the method always returns true.
		/// </summary>
		internal bool Write(BinaryWriter writer,short fileVersion)
		{
			if(fileVersion<3)
			{
				writer.Write(dl.RoundInInches(this.mLeft));
				writer.Write(dl.RoundInInchesV(this.mTop));
				writer.Write(dl.RoundInInches(this.mRight));
				writer.Write(dl.RoundInInchesV(this.mBottom));
			}
			else
			{
				writer.Write(this.mLeft);
				writer.Write(this.mTop);
				writer.Write(this.mRight);
				writer.Write(this.mBottom);
			}
		
			return true;
		}

		internal bool Read(BinaryReader reader,short fileVersion)
		{
			if(fileVersion<3)
			{
				// Old formats store four 32-bit integers; each converted value is truncated to a
				// whole number before it is stored.
				this.mLeft=(int)dl.FromArcs(reader.ReadInt32());
				this.mTop=(int)dl.FromArcsV(reader.ReadInt32());
				this.mRight=(int)dl.FromArcs(reader.ReadInt32());
				this.mBottom=(int)dl.FromArcsV(reader.ReadInt32());
			}
			else
			{
				this.mLeft=reader.ReadSingle();
				this.mTop=reader.ReadSingle();
				this.mRight=reader.ReadSingle();
				this.mBottom=reader.ReadSingle();
			}
			
			return true;
		}
		#endregion
		#region Properties
        /// <summary>
        /// Changing units leaves the stored values untouched, so the getters simply report them in
        /// the new unit; Changed is raised.
        /// </summary>
        internal Units Units
        {
            get { return this.mUnits; }
            set 
			{ 
				this.mUnits = value;
				this.OnChange(); 
			}
        }

        public float Left
        {
            get { return Page.ToOldUnits(this.mUnits,this.mLeft); }
            set 
			{ 
				float val=Page.ToNewUnits(this.mUnits,value);

				if(val<0)
					throw(new ArgumentException("Left margin value must be greater than 0"));

				this.mLeft=val;
			    
				this.OnChange(); 
			}
        }

        public float Top
        {
            get { return Page.ToOldUnitsV(this.mUnits,this.mTop); }
            set 
			{
				float val=Page.ToNewUnitsV(this.mUnits,value);

				if(val<0)
					throw(new ArgumentException("Top margin value must be greater than 0"));

				this.mTop=val;

				this.OnChange(); 
			}
        }

        public float Right
        {
            get { return Page.ToOldUnits(this.mUnits,this.mRight); }
            set 
			{
				float val=Page.ToNewUnits(this.mUnits,value);

				if(val<0)
					throw(new ArgumentException("Right margin value must be greater than 0"));

				this.mRight=val;
				
				this.OnChange();
			}
        }

        public float Bottom
        {
            get { return Page.ToOldUnitsV(this.mUnits,this.mBottom); }
            set 
			{
				float val=Page.ToNewUnitsV(this.mUnits,value);

				if(val<0)
					throw(new ArgumentException("Bottom margin value must be greater than 0"));

				this.mBottom=val;
				
				this.OnChange();
			}
        }

		public event EventHandler Changed
		{
			add
			{
				this.mEventHandler+=value;
			}
			remove
			{
				this.mEventHandler-=value;
			}
		}

		#endregion
		#region Event Handlers
		/// <summary>
		/// Raises Changed with this object as sender when at least one handler is attached.
		/// </summary>
		private void OnChange()
		{
			if(this.mEventHandler!=null)
				this.mEventHandler(this,EventArgs.Empty);
		}

		#endregion
		#region ICloneable Members
		/// <summary>
		/// The copy is built from the stored values and then given this object's Units; Changed
		/// subscribers are not carried over.
		/// </summary>
		public object Clone()
		{
			Margins margins;

			margins=new Margins(this.mLeft,this.mTop,this.mRight,this.mBottom);

			margins.mUnits=this.mUnits;

			return margins;
		}
		#endregion
	}
	#endregion
}
