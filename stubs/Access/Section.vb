' Access stand-in: a section of an open report (Access's Section object) with its controls.
Public Class Section
    Private ReadOnly node As Node
    ''' <summary>
    ''' Height, BackColor and the other section properties are read-only in this stub, whereas
    ''' Access lets them be set in design view.
    ''' </summary>
    Public ReadOnly Property Parent As Report
    Public ReadOnly Property Controls As New Controls()

    Friend Sub New(report As Report, node As Node)
        Parent = report
        Me.node = node
        For Each child As Node In node.Children
            Controls.List.Add(New Control(Me, child, Controls.List.Count))
        Next
    End Sub

    Public ReadOnly Property Application As Application
        Get
            Return Parent.Application
        End Get
    End Property

    Public ReadOnly Property Name As String
        Get
            Return node.Value("Name", node.Kind)
        End Get
    End Property

    Public ReadOnly Property Height As Short
        Get
            Return CShort(node.Number("Height", 0))
        End Get
    End Property

    Public ReadOnly Property BackColor As Integer
        Get
            Return node.Number("BackColor", 16777215)
        End Get
    End Property

    Public ReadOnly Property ForceNewPage As Byte
        Get
            Return CByte(node.Number("ForceNewPage", 0))
        End Get
    End Property

    Public ReadOnly Property KeepTogether As Boolean
        Get
            Return node.Flag("KeepTogether", False)
        End Get
    End Property

    Public ReadOnly Property CanGrow As Boolean
        Get
            Return node.Flag("CanGrow", False)
        End Get
    End Property

    Public ReadOnly Property CanShrink As Boolean
        Get
            Return node.Flag("CanShrink", False)
        End Get
    End Property

    Public ReadOnly Property Visible As Boolean
        Get
            Return node.Flag("Visible", True)
        End Get
    End Property
End Class
