' Access stand-in: Access's CurrentProject with AllReports, the reports of the database (open or
' not), each an AccessObject with its name.
Imports System.Collections.Generic
Imports System.Linq

Public Class CurrentProject
    Public ReadOnly Property AllReports As AllObjects

    Friend Sub New(database As Database)
        AllReports = New AllObjects(database.Reports.Keys.ToList())
    End Sub
End Class

Public Class AllObjects
    Private ReadOnly names As List(Of String)

    Friend Sub New(names As List(Of String))
        Me.names = names
    End Sub

    Public ReadOnly Property Count As Integer
        Get
            Return names.Count
        End Get
    End Property

    Default Public ReadOnly Property Item(index As Object) As AccessObject
        Get
            Return New AccessObject(If(TypeOf index Is String, CStr(index), names(CInt(index))))
        End Get
    End Property
End Class

Public Class AccessObject
    Public ReadOnly Property Name As String

    Friend Sub New(name As String)
        Me.Name = name
    End Sub
End Class
