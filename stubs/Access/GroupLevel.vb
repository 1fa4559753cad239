' Access stand-in: a group level of a report (Access's GroupLevel object).
Public Class GroupLevel
    ''' <summary>
    ''' These properties are read-only in this stub, whereas Access lets a group level's properties
    ''' be set in design view.
    ''' </summary>
    Public ReadOnly Property ControlSource As String
    Public ReadOnly Property SortOrder As Boolean
    Public ReadOnly Property GroupHeader As Boolean
    Public ReadOnly Property GroupFooter As Boolean
    Public ReadOnly Property GroupOn As Integer
    Public ReadOnly Property GroupInterval As Integer
    Public ReadOnly Property KeepTogether As Integer

    Friend Sub New(node As Node)
        ControlSource = node.Value("ControlSource", "")
        SortOrder = node.Flag("SortOrder", False)
        GroupHeader = node.Flag("GroupHeader", False)
        GroupFooter = node.Flag("GroupFooter", False)
        GroupOn = node.Number("GroupOn", 0)
        GroupInterval = node.Number("GroupInterval", 1)
        KeepTogether = node.Number("KeepTogether", 0)
    End Sub
End Class
