' Access stand-in: Microsoft Access's Application object (ProgID Access.Application) with the
' members the import wizards call: a database opened from its text description (Database.vb),
' DoCmd to open and close its reports in design view, the open Reports, CurrentProject.AllReports,
' and RunCommand for copying a picture.
Imports System.Runtime.InteropServices

Public Class Application
    Friend Database As Database
    Public ReadOnly Property DoCmd As DoCmd
    Public ReadOnly Property Reports As New Reports()

    Public Sub New()
        DoCmd = New DoCmd(Me)
    End Sub

    Public Sub OpenCurrentDatabase(filepath As String, Exclusive As Boolean)
        If Not System.IO.File.Exists(filepath) Then Throw New COMException("Microsoft Access can't open the database because it is missing: " & filepath)
        Database = New Database(filepath)
    End Sub

    Public Sub CloseCurrentDatabase()
        Reports.List.Clear()
        Database = Nothing
    End Sub

    Public Sub Quit()
        CloseCurrentDatabase()
    End Sub

    Public ReadOnly Property CurrentProject As CurrentProject
        Get
            Return New CurrentProject(Database)
        End Get
    End Property

    ''' <summary>acCmdCopy (190): the picture of the selected image control goes to the clipboard.</summary>
    Public Sub RunCommand(Command As Integer)
        If Command <> 190 Then Throw New COMException("The command isn't available now.")
        For Each report As Report In Reports.List
            For Each control As Control In report.Controls.List
                If control.InSelection AndAlso control.ControlType = 103 Then System.Windows.Forms.Clipboard.SetImage(System.Drawing.Image.FromFile(control.Picture))
            Next
        Next
    End Sub
End Class
