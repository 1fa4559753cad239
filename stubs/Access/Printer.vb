' Access stand-in: the printer settings of a report (Access's Printer object), margins and column
' width in twips.
Public Class Printer
    ''' <summary>
    ''' These settings are read-only in this stub, whereas Access lets a report's Printer margins,
    ''' columns and paper be set.
    ''' </summary>
    Public ReadOnly Property TopMargin As Integer
    Public ReadOnly Property BottomMargin As Integer
    Public ReadOnly Property LeftMargin As Integer
    Public ReadOnly Property RightMargin As Integer
    Public ReadOnly Property ItemsAcross As Integer
    Public ReadOnly Property ColumnWidth As Integer
    Public ReadOnly Property PaperSize As Integer
    Public ReadOnly Property Orientation As Integer
    Public ReadOnly Property DefaultSize As Boolean

    Friend Sub New(node As Node)
        TopMargin = node.Number("TopMargin", 1440)
        BottomMargin = node.Number("BottomMargin", 1440)
        LeftMargin = node.Number("LeftMargin", 1440)
        RightMargin = node.Number("RightMargin", 1440)
        ItemsAcross = node.Number("ItemsAcross", 1)
        ColumnWidth = node.Number("ColumnWidth", 1440)
        PaperSize = node.Number("PaperSize", 1)
        Orientation = node.Number("Orientation", 1)
        DefaultSize = node.Flag("DefaultSize", True)
    End Sub
End Class
