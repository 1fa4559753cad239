namespace DataDynamics.ActiveReports.Export.InternalC
{
	#region イベント ハンドラ デリゲート

	/// <summary>
	/// プリント スレッドエラー イベント ハンドラ デリゲートを定義します。
	/// </summary>
	public delegate void PrintingThreadErrorEventHandler(object sender, DataDynamics.ActiveReports.Document.PrintingThreadErrorEventArgs e);

	#endregion
}
