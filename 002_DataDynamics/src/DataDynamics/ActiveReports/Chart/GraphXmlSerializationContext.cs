using System.Xml;
using System.Collections;

namespace DataDynamics.ActiveReports.Chart
{
	/// <summary>
	/// Represents the xml serialization context.
	/// </summary>
	public sealed class GraphXmlSerializationContext
	{
		/// <summary>
		/// Gets the direction type.
		/// </summary>
		public enum DirectionType
		{
			/// <summary>
			/// xml serialization
			/// </summary>
			ToXml,
			/// <summary>
			/// From xml serialization
			/// </summary>
			FromXml
		}

		private XmlDocument _doc;

		/// <summary>
		/// Gets the xml document.
		/// </summary>
		public XmlDocument Doc
		{
			get {return _doc;}
		}

		/// <exclude/>
		public Hashtable RegisteredComponents
		{
			get {return _registeredComponents;}
		}
		/// <summary>
		/// Null unless component references are enabled in the constructor.
		/// </summary>
		private Hashtable _registeredComponents = null;

		/// <summary>
		/// Gets the value indicating whether the include data.
		/// </summary>
		public bool IncludeData
		{
			get {return _includeData;}
		}
		/// <summary>
		/// Whether data is saved or loaded along with the chart settings.
		/// </summary>
		private bool _includeData = true;

		/// <summary>
		/// Gets the value indicating whether the strict import.
		/// </summary>
		public bool StrictImport
		{
			get {return _strictImport;}
			set
			{
				_strictImport = value;
			}
		}
		private bool _strictImport = false;

		/// <summary>
		/// Gets the direction type.
		/// </summary>
		public DirectionType Direction
		{
			get {return _direction;}
		}
		private DirectionType _direction;

		private GraphXmlSerializationContext()
		{
		}

		/// <summary>
		/// Creates a new instance of the GraphXmlSerializationContext class.
		/// </summary>
		/// <param name="direction"></param>
		/// <param name="doc"></param>
		/// <param name="includeData"></param>
		public GraphXmlSerializationContext(DirectionType direction,XmlDocument doc,bool includeData) : this(direction,doc,includeData,true)
		{
		}

		/// <summary>
		/// Creates a new instance of the GraphXmlSerializationContext class.
		/// </summary>
		/// <param name="direction"></param>
		/// <param name="doc"></param>
		/// <param name="includeData"></param>
		/// <param name="useComponentReferences"></param>
		public GraphXmlSerializationContext(DirectionType direction,XmlDocument doc,bool includeData,bool useComponentReferences)
		{
			_doc = doc;
			_includeData = includeData;
			// Only with component references enabled is a table created; otherwise
			// RegisteredComponents stays null and callers must check for it.
			if (useComponentReferences)
				_registeredComponents = new Hashtable();
			_direction = direction;
		}
	}
}
