' Access stand-in: Access's collection of the open reports, by name or position.
Imports System.Collections.Generic

Public Class Reports
    Friend ReadOnly List As New List(Of Report)

    Public ReadOnly Property Count As Integer
        Get
            Return List.Count
        End Get
    End Property

    Default Public ReadOnly Property Item(index As Object) As Report
        Get
            If TypeOf index Is String Then Return List.Find(Function(r) String.Equals(r.Name, CStr(index), StringComparison.OrdinalIgnoreCase))
            Return List(CInt(index))
        End Get
    End Property
End Class
