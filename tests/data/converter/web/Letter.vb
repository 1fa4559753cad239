''' <summary>
''' An ActiveReports report whose constructor loads its layout from the Web.Letter.rpx resource.
''' </summary>
Public Class Letter
    Inherits DataDynamics.ActiveReports.ActiveReport

    Public Sub New()
        Me.LoadLayout(Me.GetType(), "Web.Letter.rpx")
    End Sub
End Class
