' Access stand-in: Access's DoCmd object: opening a report of the database (design view) and
' closing it again.
Imports System.Runtime.InteropServices

Public Class DoCmd
    Private ReadOnly app As Application

    Friend Sub New(app As Application)
        Me.app = app
    End Sub

    Public Sub OpenReport(ReportName As String, View As Integer)
        If app.Database Is Nothing OrElse Not app.Database.Reports.ContainsKey(ReportName) Then
            Throw New COMException("The report name '" & ReportName & "' you entered is misspelled or refers to a report that isn't open or doesn't exist.")
        End If
        If app.Reports.List.Find(Function(r) r.Name = ReportName) Is Nothing Then app.Reports.List.Add(New Report(app, ReportName, app.Database.Reports(ReportName)))
    End Sub

    ''' <summary>ObjectType acReport (3) closes the open report ObjectName; nothing is saved back.</summary>
    Public Sub Close(ObjectType As Integer, ObjectName As String, Save As Integer)
        app.Reports.List.RemoveAll(Function(r) r.Name = ObjectName)
    End Sub
End Class
