' Access stand-in: an open report (Access's Report object) made from its description: record
' source, module, printer settings, sections by number (0 detail, 1/2 report header/footer, 3/4
' page header/footer, 5/6 first group's header/footer, 7/8 the next ...), group levels, controls.
Imports System.Collections.Generic
Imports System.Runtime.InteropServices

Public Class Report
    Private ReadOnly node As Node
    Private ReadOnly sections As New Dictionary(Of Integer, Section)
    Public ReadOnly Property Application As Application
    Public ReadOnly Property Name As String
    Public ReadOnly Property Controls As New Controls()

    Friend Sub New(app As Application, name As String, node As Node)
        Application = app
        Me.Name = name
        Me.node = node
        Dim numbers As New Dictionary(Of String, Integer) From {{"Section", 0}, {"FormHeader", 1}, {"FormFooter", 2}, {"PageHeader", 3}, {"PageFooter", 4}, {"BreakHeader", 5}, {"BreakFooter", 6}}
        For Each child As Node In node.Children
            If numbers.ContainsKey(child.Kind) Then
                Dim section As New Section(Me, child)
                sections(numbers(child.Kind)) = section
                If child.Kind.StartsWith("Break") Then numbers(child.Kind) += 2
                Controls.List.AddRange(section.Controls.List)
            End If
        Next
    End Sub

    Public ReadOnly Property RecordSource As String
        Get
            Return node.Value("RecordSource", "")
        End Get
    End Property

    ''' <summary>
    ''' Width and the other properties are read-only in this stub, whereas Access lets them be set
    ''' while the report is open in design view.
    ''' </summary>
    Public ReadOnly Property Width As Short
        Get
            Return CShort(node.Number("Width", 0))
        End Get
    End Property

    Public ReadOnly Property HasModule As Boolean
        Get
            Return node.Code.Trim().Length > 0
        End Get
    End Property

    Public ReadOnly Property [Module] As [Module]
        Get
            ' This stub throws when HasModule is False, whereas Access, in design view, creates
            ' the module and sets HasModule to True when Module is read.
            If Not HasModule Then Throw New COMException("The report has no module.")
            Return New [Module](node.Code)
        End Get
    End Property

    Public ReadOnly Property Printer As Printer
        Get
            Return New Printer(If(node.Child("Printer"), New Node("Printer")))
        End Get
    End Property

    Public ReadOnly Property Section(index As Integer) As Section
        Get
            If Not sections.ContainsKey(index) Then Throw New COMException("The section number you entered is invalid.")
            Return sections(index)
        End Get
    End Property

    Public ReadOnly Property GroupLevel(index As Integer) As GroupLevel
        Get
            Dim levels As List(Of Node) = node.Children.FindAll(Function(n) n.Kind = "BreakLevel")
            If index < 0 OrElse index >= levels.Count Then Throw New COMException("The number you used to refer to the group level is invalid.")
            Return New GroupLevel(levels(index))
        End Get
    End Property
End Class
