' Access stand-in: the code module of a report (Access's Module object), read by lines from 1.
Public Class [Module]
    Private ReadOnly code() As String

    Friend Sub New(text As String)
        code = text.TrimEnd().Split(New String() {vbCrLf}, StringSplitOptions.None)
    End Sub

    Public ReadOnly Property CountOfLines As Integer
        Get
            Return code.Length
        End Get
    End Property

    Public ReadOnly Property Lines(Line As Long, NumLines As Long) As String
        Get
            Return String.Join(vbCrLf, code, CInt(Line) - 1, CInt(Math.Min(NumLines, code.Length - Line + 1)))
        End Get
    End Property
End Class
