' An ActiveReports report whose constructor loads its layout from an embedded .rpx resource with
' LoadLayout.
Imports DataDynamics.ActiveReports
Imports DataDynamics.ActiveReports.Document

Public Class [!output SAFE_CLASS_NAME]
    Inherits DataDynamics.ActiveReports.ActiveReport

    Public Sub New()
        MyBase.New()
        InitializeComponent()
    End Sub

#Region "ActiveReports Designer generated code"
    Private Sub InitializeComponent()
        Me.LoadLayout(Me.GetType(), "[!output SAFE_NAMESPACE_NAME].[!output SAFE_CLASS_NAME].rpx")
    End Sub
#End Region

End Class
