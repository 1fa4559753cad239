' Access stand-in: a database file, a text description of its reports in the form Access's
' SaveAsText writes them, each after a line naming it:
'     Report ="Orders"
'     Begin Report
'         RecordSource ="Orders"
'         Begin Printer ... End                    (TopMargin, ItemsAcross, PaperSize ... in twips)
'         Begin BreakLevel ... End                 (one group level: ControlSource, SortOrder ...)
'         Begin FormHeader / PageHeader / BreakHeader / Section / BreakFooter / PageFooter / FormFooter
'             Height =720
'             Begin Label / TextBox / Line / Rectangle / Image / PageBreak / Subform ... End
'         End
'     End
'     CodeBehindForm
'     (the report's module, up to the next report)
' A value is a number, True/False, or a quoted string; lines starting with ' are comments.
Imports System.Collections.Generic
Imports System.IO

Public Class Node
    Public ReadOnly Kind As String
    Public ReadOnly Values As New Dictionary(Of String, String)(StringComparer.OrdinalIgnoreCase)
    Public ReadOnly Children As New List(Of Node)
    Public Code As String = ""

    Public Sub New(kind As String)
        Me.Kind = kind
    End Sub

    Public Function Value(name As String, fallback As String) As String
        Dim found As String = Nothing
        If Values.TryGetValue(name, found) Then Return found
        Return fallback
    End Function

    Public Function Number(name As String, fallback As Integer) As Integer
        Return CInt(Value(name, fallback.ToString()))
    End Function

    Public Function Flag(name As String, fallback As Boolean) As Boolean
        Return CBool(Value(name, fallback.ToString()))
    End Function

    Public Function Child(kind As String) As Node
        Return Children.Find(Function(n) n.Kind = kind)
    End Function
End Class

Public Class Database
    Public ReadOnly File As String
    Public ReadOnly Reports As New Dictionary(Of String, Node)(StringComparer.OrdinalIgnoreCase)

    Public Sub New(file As String)
        Me.File = file
        Dim stack As New Stack(Of Node)
        Dim current As Node = Nothing
        Dim name As String = Nothing
        Dim inCode As Boolean = False
        For Each raw As String In System.IO.File.ReadAllLines(file)
            Dim line As String = raw.Trim()
            If line.StartsWith("Report =") Then
                name = Unquote(line.Substring(8))
                inCode = False
            ElseIf inCode Then
                Reports(name).Code &= raw & vbCrLf
            ElseIf line = "CodeBehindForm" Then
                inCode = True
            ElseIf line.StartsWith("Begin ") Then
                Dim node As New Node(line.Substring(6).Trim())
                If stack.Count = 0 Then Reports(name) = node Else stack.Peek().Children.Add(node)
                stack.Push(node)
            ElseIf line = "End" Then
                stack.Pop()
            ElseIf line.Contains("=") AndAlso Not line.StartsWith("'") AndAlso stack.Count > 0 Then
                Dim i As Integer = line.IndexOf("="c)
                stack.Peek().Values(line.Substring(0, i).Trim()) = Unquote(line.Substring(i + 1).Trim())
            End If
        Next
    End Sub

    Private Shared Function Unquote(text As String) As String
        text = text.Trim()
        If text.StartsWith("""") AndAlso text.EndsWith("""") AndAlso text.Length > 1 Then Return text.Substring(1, text.Length - 2).Replace("""""", """")
        Return text
    End Function
End Class
