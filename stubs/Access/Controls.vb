' Access stand-in: the controls of a report or section (Access's Controls collection), by
' position from 0 or by name.
Imports System.Collections.Generic

Public Class Controls
    Friend ReadOnly List As New List(Of Control)

    Public ReadOnly Property Count As Integer
        Get
            Return List.Count
        End Get
    End Property

    Default Public ReadOnly Property Item(index As Object) As Control
        Get
            If TypeOf index Is String Then Return List.Find(Function(c) String.Equals(c.Name, CStr(index), StringComparison.OrdinalIgnoreCase))
            Return List(CInt(index))
        End Get
    End Property
End Class
