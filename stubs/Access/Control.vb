' Access stand-in: a control of a report section (Access's Control object: label, text box, line,
' rectangle, image, page break, subreport ...), its kind's ControlType, its properties from the
' description with Access's defaults; sizes in twips. Picture is the picture file's full path.
Imports System.Collections.Generic

Public Class Control
    Private Shared ReadOnly types As New Dictionary(Of String, Byte) From {
        {"Label", 100}, {"Rectangle", 101}, {"Line", 102}, {"Image", 103}, {"CommandButton", 104}, {"OptionButton", 105},
        {"CheckBox", 106}, {"OptionGroup", 107}, {"BoundObjectFrame", 108}, {"TextBox", 109}, {"ListBox", 110}, {"ComboBox", 111},
        {"Subform", 112}, {"ObjectFrame", 114}, {"PageBreak", 118}, {"CustomControl", 119}, {"ToggleButton", 122}, {"TabCtl", 123}, {"Page", 124}}

    Public ReadOnly Property Parent As Section
    Public Property InSelection As Boolean
    Public ReadOnly Property ControlType As Byte
    Public ReadOnly Property Name As String
    Public ReadOnly Property Left As Short
    Public ReadOnly Property Top As Short
    Public ReadOnly Property Width As Short
    Public ReadOnly Property Height As Short
    Public ReadOnly Property FontSize As Short
    Public ReadOnly Property FontWeight As Short
    Public ReadOnly Property BorderStyle As Byte
    Public ReadOnly Property BorderWidth As Byte
    Public ReadOnly Property SpecialEffect As Byte
    Public ReadOnly Property BackStyle As Byte
    Public ReadOnly Property TextAlign As Byte
    Public ReadOnly Property RunningSum As Byte
    Public ReadOnly Property PictureType As Byte
    Public ReadOnly Property PictureAlignment As Byte
    Public ReadOnly Property SizeMode As Byte
    Public ReadOnly Property BorderLineStyle As Byte
    Public ReadOnly Property BorderColor As Integer
    Public ReadOnly Property BackColor As Integer
    Public ReadOnly Property ForeColor As Integer
    Public ReadOnly Property Visible As Boolean
    Public ReadOnly Property FontBold As Boolean
    Public ReadOnly Property FontItalic As Boolean
    Public ReadOnly Property FontUnderline As Boolean
    Public ReadOnly Property CanGrow As Boolean
    Public ReadOnly Property CanShrink As Boolean
    Public ReadOnly Property Tag As String
    Public ReadOnly Property FontName As String
    Public ReadOnly Property Caption As String
    Public ReadOnly Property ControlSource As String
    Public ReadOnly Property SourceObject As String
    Public ReadOnly Property Picture As String

    Friend Sub New(section As Section, node As Node, index As Integer)
        Parent = section
        ControlType = types(node.Kind)
        Name = node.Value("Name", node.Kind & index)
        Left = CShort(node.Number("Left", 0))
        Top = CShort(node.Number("Top", 0))
        Width = CShort(node.Number("Width", 0))
        Height = CShort(node.Number("Height", 0))
        FontSize = CShort(node.Number("FontSize", 8))
        FontWeight = CShort(node.Number("FontWeight", 400))
        BorderStyle = CByte(node.Number("BorderStyle", If(ControlType = 100, 0, 1)))
        BorderWidth = CByte(node.Number("BorderWidth", 0))
        SpecialEffect = CByte(node.Number("SpecialEffect", 0))
        BackStyle = CByte(node.Number("BackStyle", If(ControlType = 100, 0, 1)))
        TextAlign = CByte(node.Number("TextAlign", 0))
        RunningSum = CByte(node.Number("RunningSum", 0))
        PictureType = CByte(node.Number("PictureType", 0))
        PictureAlignment = CByte(node.Number("PictureAlignment", 2))
        SizeMode = CByte(node.Number("SizeMode", 0))
        BorderLineStyle = CByte(node.Number("BorderLineStyle", 0))
        BorderColor = node.Number("BorderColor", 0)
        BackColor = node.Number("BackColor", 16777215)
        ForeColor = node.Number("ForeColor", 0)
        Visible = node.Flag("Visible", True)
        FontBold = node.Flag("FontBold", False)
        FontItalic = node.Flag("FontItalic", False)
        FontUnderline = node.Flag("FontUnderline", False)
        CanGrow = node.Flag("CanGrow", False)
        CanShrink = node.Flag("CanShrink", False)
        Tag = node.Value("Tag", "")
        FontName = node.Value("FontName", "Arial")
        Caption = node.Value("Caption", "")
        ControlSource = node.Value("ControlSource", "")
        SourceObject = node.Value("SourceObject", "")
        Picture = node.Value("Picture", "")
        If Picture <> "" Then Picture = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(section.Application.Database.File), Picture)
    End Sub

    Public ReadOnly Property ControlName As String
        Get
            Return Name
        End Get
    End Property

    Public ReadOnly Property Application As Application
        Get
            Return Parent.Application
        End Get
    End Property
End Class
