/*
 * A report class template whose markers take the item's namespace and class names. The layout
 * loads from the .rpx resource embedded under that same qualified name.
 */
using System;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace [!output SAFE_NAMESPACE_NAME]
{
	/// <summary>
	/// Summary description for [!output SAFE_CLASS_NAME].
	/// </summary>
	public class [!output SAFE_CLASS_NAME] : DataDynamics.ActiveReports.ActiveReport
	{
		public [!output SAFE_CLASS_NAME]()
		{
			InitializeComponent();
		}

		#region ActiveReports Designer generated code
		private void InitializeComponent()
		{
			this.LoadLayout(this.GetType(), "[!output SAFE_NAMESPACE_NAME].[!output SAFE_CLASS_NAME].rpx");
		}
		#endregion
	}
}
