<%@ Page Language="C#" %>
<%@ Import Namespace="System.IO" %>
<%@ Import Namespace="DataDynamics.ActiveReports" %>
<%@ Import Namespace="DataDynamics.ActiveReports.Web" %>
<%@ Register TagPrefix="ar" Namespace="DataDynamics.ActiveReports.Web" Assembly="Core" %>
<script runat="server">
	// ?viewer=HtmlViewer|RawHtml|AcrobatReader|ActiveXViewer picks the viewer; ?report=compiled shows
	// the compiled report (ReportName), otherwise QueuingReport loads orders.rpx.
	void Page_Load(object sender, EventArgs e)
	{
		if (Request.QueryString["viewer"] != null)
			viewer.ViewerType = (ViewerType)Enum.Parse(typeof(ViewerType), Request.QueryString["viewer"], true);
		if (Request.QueryString["report"] == "compiled")
			viewer.ReportName = "WebReports.Orders";
	}

	void viewer_QueuingReport(object sender, QueuingReportEventArgs e)
	{
		if (e.Report != null)
			return;
		ActiveReport report = new ActiveReport();
		using (Stream layout = File.OpenRead(Server.MapPath("orders.rpx")))
			report.LoadLayout(layout);
		e.Report = report;
	}

	void runAgain_Click(object sender, EventArgs e)
	{
		viewer.ClearCachedReport();
	}
</script>
<html>
<head><title>Orders</title></head>
<body>
	<form id="form" runat="server">
		<asp:Button id="runAgain" runat="server" Text="Run again" OnClick="runAgain_Click" />
		<ar:WebViewer id="viewer" runat="server" Width="100%" Height="600px" OnQueuingReport="viewer_QueuingReport" />
	</form>
</body>
</html>
