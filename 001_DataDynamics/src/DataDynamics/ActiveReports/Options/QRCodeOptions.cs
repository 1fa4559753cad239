using System;
using System.Runtime.Serialization;
using System.Globalization;
using System.Collections;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Options
{
	/// <summary>
	/// QR Code generating options.
	/// </summary>
	public class QRCodeOptions : ISerializable
	{
		/// <summary>
		/// This event fires when the value of a property changes due to code or user interaction.
		/// </summary>
		public EventHandler Changed = null;

		#region Properties

		private void RaiseChangedEvent()
		{
			// Copying is not done before the check, so a handler removed on another thread between
			// the test and the call can still cause a null call.
			if (this.Changed != null)
				this.Changed(this, EventArgs.Empty);
		}

		/// <summary>
		/// QR-Code version to use (-1 - auto VERSION)
		/// </summary>
		[DefaultValue(-1)]
		[Category("Behavior")]	
		[NotifyParentProperty(true)]
		public int Version
		{
			get { return m_nVersion;}
			set
			{
				m_nVersion = value;
				RaiseChangedEvent();
			}
		}

		/// <summary>
		/// QR-code model.
		/// </summary>
		[DefaultValue(QRCodeModel.Model2)]
		[Category("Behavior")]	
		[NotifyParentProperty(true)]
		public QRCodeModel Model
		{
			get { return m_model;}
			set
			{
				m_model = value;
				RaiseChangedEvent();
			}
		}

		/// <summary>
		/// QR-code mask.
		/// </summary>
		[DefaultValue(QRCodeMask.Auto)]
		[Category("Behavior")]	
		[NotifyParentProperty(true)]
		public QRCodeMask Mask
		{
			get { return m_mask;}
			set
			{
				m_mask = value;
				RaiseChangedEvent();
			}
		}

		/// <summary>
		/// QR-Code error level to use.
		/// </summary>
		[DefaultValue(QRCodeErrorLevel.L)]
		[Category("Behavior")]
		[NotifyParentProperty(true)]
		public QRCodeErrorLevel ErrorLevel
		{
			get { return m_eErrLevel;}
			set
			{
				m_eErrLevel = value;
				RaiseChangedEvent();
			}
		}

		/// <summary>
		/// Specifies QR-Code for connection with others QR-Codes later. 
		/// After this option you should set ConnectionNumber option.
		/// </summary>
		[DefaultValue(false)]
		[Category("Behavior")]	
		[NotifyParentProperty(true)]
		public bool Connection
		{
			get { return m_bConn;}
			set
			{
				m_bConn = value;
				RaiseChangedEvent();
			}
		}

		/// <summary>
		/// QR-Code number in connection series.
		/// </summary>
		[DefaultValue(0)]
		[Category("Behavior")]	
		[NotifyParentProperty(true)]
		public int ConnectionNumber
		{
			get { return m_connNumber;}
			set
			{
				m_connNumber = value;
				RaiseChangedEvent();
			}
		}

		#endregion

		#region ISerialable

		/// <summary>
		/// Restoring sets the fields directly, so Changed is not raised during deserialization.
		/// </summary>
		protected QRCodeOptions(SerializationInfo info, StreamingContext context)
		{
			m_model = (QRCodeModel)info.GetValue("Model",typeof(QRCodeModel));
			m_eErrLevel = (QRCodeErrorLevel)info.GetValue("ErrorLevel",typeof(QRCodeErrorLevel));
			m_nVersion = (int)info.GetValue("Version",typeof(int));
			m_mask = (QRCodeMask)info.GetValue("Mask",typeof(QRCodeMask));
			m_bConn = (bool)info.GetValue("Connection",typeof(bool));
			// The stored key names must match those written in GetObjectData; changing either side
			// breaks reading saved data.
			m_connNumber = (int)info.GetValue("ConnectionNo",typeof(int));
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Model",m_model);
			info.AddValue("ErrorLevel",m_eErrLevel);
			info.AddValue("Version",m_nVersion);
			info.AddValue("Mask",m_mask);
			info.AddValue("Connection",m_bConn);
			info.AddValue("ConnectionNo",m_connNumber);
		}

		#endregion
	
		#region Constructor

		/// <summary>
		/// Default constructor.
		/// </summary>
		public QRCodeOptions()
		{
		}

		/// <summary>
		/// Constructor from string.
		/// </summary>
		/// <param name="str">String.</param>
		public QRCodeOptions(string str)
		{
			// A null string throws here; an empty string yields one empty part, which matches
			// nothing and leaves every default in place.
			string[] parts = str.Split(',');
			foreach(string opt in parts)
			{
				// Prefixes are matched case-insensitively and tried in this order; a part that
				// matches none, or is too short to hold a value after its prefix, is skipped
				// without error.
				if(opt.Length > 6 && opt.Substring(0,6).ToLower(CultureInfo.CurrentCulture) == "model=")
					m_model = (QRCodeModel)int.Parse(opt.Substring(6),CultureInfo.CurrentCulture);
				else if(opt.Length > 4 && opt.Substring(0,4).ToLower(CultureInfo.CurrentCulture) == "err=")
					m_eErrLevel = (QRCodeErrorLevel)TypeDescriptor.GetConverter(typeof(QRCodeErrorLevel)).ConvertFrom(null,CultureInfo.CurrentCulture,opt.Substring(4));
				else if(opt.Length > 4 && opt.Substring(0,4).ToLower(CultureInfo.CurrentCulture) == "ver=")
					m_nVersion = int.Parse(opt.Substring(4),CultureInfo.CurrentCulture);
				else if(opt.Length > 4 && opt.Substring(0,4).ToLower(CultureInfo.CurrentCulture) == "mask")
					m_mask = (QRCodeMask)TypeDescriptor.GetConverter(typeof(QRCodeMask)).ConvertFrom(null,CultureInfo.CurrentCulture,opt);
				else if(opt.Length > 4 && opt.Substring(0,4).ToLower(CultureInfo.CurrentCulture) == "con=")
				{
					// Any "Con=" part turns Connection on, even "Con=0", so a connection number
					// cannot be stored without the connection flag.
					m_bConn = true;
					m_connNumber = int.Parse(opt.Substring(4),CultureInfo.CurrentCulture);
				}
			}
		}
		#endregion

		#region Overrides

		public override string ToString()
		{
			string str = "";
			// The default tested in each line must stay the same as the field initializer and the
			// DefaultValue attribute, or the text form loses or repeats values.
			if(Model != QRCodeModel.Model2)
				str += ",Model=" + (int)Model;
			if(ErrorLevel != QRCodeErrorLevel.L)
				str += ",Err=" + ErrorLevel;
			if(Version != -1)
				str += ",Ver=" + Version;
			if(Mask != QRCodeMask.Auto)
				str += "," + Mask;
			if(m_bConn)
				str += ",Con=" + ConnectionNumber;
			// Only settings that differ from their defaults are written, so all-default options
			// give "". Example: version 5 with the rest default gives "Ver=5"; adding error level
			// M gives "Err=M,Ver=5".
			return str.Length != 0 ? str.Substring(1) : "";
		}

		/// <summary>
		/// Determines whether two Object instances are equal.
		/// </summary>
		/// <param name="obj"> The Object to compare with the current Object.</param>
		/// <returns>true if the specified Object is equal to the current Object; otherwise, false.</returns>
		public override bool Equals(Object obj)
		{
			// Two objects are equal when their short text forms match, so any object whose
			// ToString gives the same text compares equal, not only QRCodeOptions.
			return obj != null && obj.ToString() == this.ToString();
		}

		/// <summary>
		/// Gets the hash code.
		/// </summary>
		/// <returns>A hash code for the current Object.</returns>
		public override int GetHashCode()
		{
			// The hash comes from object identity, not from the text that Equals compares, so two
			// equal options may hash differently.
			return base.GetHashCode ();
		}
		#endregion
	
		#region Fields
		/// <summary>
		/// QR-Code number in connection series.
		/// </summary>
		private int m_connNumber = 0;
		/// <summary>
		/// Specifies QR-Code for connection with others QR-Codes later. 
		/// After this option you should set ConnectionNumber option.
		/// </summary>
		private bool m_bConn = false;
		/// <summary>
		/// QR-Code error level to use.
		/// </summary>
		private QRCodeErrorLevel m_eErrLevel = QRCodeErrorLevel.L;
		/// <summary>
		/// QR-Code version to use (-1 - auto VERSION)
		/// </summary>
		private int m_nVersion = -1;
		/// <summary>
		/// QR-code mask.
		/// </summary>
		private QRCodeMask m_mask = QRCodeMask.Auto;
		/// <summary>
		/// QR-code model.
		/// </summary>
		private QRCodeModel m_model = QRCodeModel.Model2;
	#endregion
	}

	/// <summary>
	/// Converts <see cref="QRCodeOptions"/> class into string.
	/// </summary>
	public class QRCodeConverter : TypeConverterBase
	{
		#region Methods

		/// <summary>
		/// Converts the given value object to the specified type, using the specified context and culture information.
		/// </summary>
		/// <param name="context">format context</param>
		/// <param name="culture">culture</param>
		/// <param name="value">object to convert</param>
		/// <returns></returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) 
		{
			// Only strings are parsed here; every other source type is left to the base converter.
			if(value is string)
				return new QRCodeOptions(value.ToString());
			return base.ConvertFrom (context, culture, value);
		}

		/// <summary>
		/// Determines if changing a value on this object should require a call to the CreateInstance(IDictionary) to create a new value.
		/// </summary>
		/// <param name="context">format context</param>
		/// <returns>true</returns>
		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			// Tells the designer to rebuild the whole object through CreateInstance whenever a
			// sub-property is edited.
			return true;
		}

		/// <summary>
		/// Gets a collection of properties.
		/// </summary>
		/// <param name="context">format context</param>
		/// <param name="value">property value</param>
		/// <param name="attributes">attributes</param>
		/// <returns></returns>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection pds = TypeDescriptor.GetProperties(value);

			// Fixes the order in which the designer lists the properties, instead of alphabetical
			// order.
			return pds.Sort(new string[] {"Model","ErrorLevel","Version","Mask","Connection","ConnectionNumber"});
		}

		/// <summary>
		/// Re-creates an Object given a set of property values for the object.
		/// </summary>
		/// <param name="context">A type descriptor through which additional context can be provided.</param>
		/// <param name="propertyValues">An IDictionary of new property values.</param>
		/// <returns>The newly created object, or null if the object could not be created.</returns>
		public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
		{
			// Starts from the all-default options, then every property is set from the dictionary;
			// a missing key gives null and the cast to a value type throws.
			QRCodeOptions val = new QRCodeOptions("");
			val.Model = (QRCodeModel) propertyValues["Model"];
			val.ErrorLevel = (QRCodeErrorLevel) propertyValues["ErrorLevel"];
			val.Version = (int)propertyValues["Version"];
			val.Mask = (QRCodeMask)propertyValues["Mask"];
			val.Connection = (bool)propertyValues["Connection"];
			val.ConnectionNumber = (int)propertyValues["ConnectionNumber"];
			return val;
		}
		#endregion
	}
}
