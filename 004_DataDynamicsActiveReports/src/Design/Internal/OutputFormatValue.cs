/*
 * Holds an output format name. The Editor attribute names OutputFormatTypeEditor by its type name
 * as the property-grid editor. The Name setter stores null as an empty string, but the constructor
 * stores its argument as given.
 */
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DataDynamics.ActiveReports.Design.Dialogs;

namespace DataDynamics.ActiveReports.Design.Internal
{
	[Editor(
		 "DataDynamics.ActiveReports.Design.Internal.OutputFormatTypeEditor",
		 typeof(UITypeEditor)) 
	]
	public class OutputFormatValue
	{
		string _name = "";

		public OutputFormatValue() {}

		public OutputFormatValue(string name)
		{
			_name = name;
		}

		public string Name 
		{
			get { return _name; }
			set 
			{ 
				if (value == null)
				{
					_name = "";
				}
				else
				{
					_name = value; 
				}
			}
		}
	}//class OutputFormatValue
}
