/*
 * Event data pairing the text that failed validation with a DismissDialog flag that starts false
 * and that handlers may set.
 */
namespace DataDynamics.ActiveReports.Wizards.AccessImport
{
	public class ValidateFailedEventArgs
	{
		private	string 			invalidText;

		private	bool			dismissDialog	=	false;
		
		internal ValidateFailedEventArgs(string invalidText)
		{
			this.invalidText	=	invalidText;
		}
		
		public string InvalidText
		{
			get
			{
				return	invalidText;
			}
		}
		
		public	bool	DismissDialog
		{
			get
			{
				return	dismissDialog;
			}
			set
			{
				dismissDialog	=	value;
			}
		}
	}
}
