/*
 * Lists the two command bar styles and the numeric command identifiers used for designer menu and
 * toolbar items.
 */
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Design
{
    public enum CommandBarStyle
    {
        Menu = 0,
        ToolBar = 1
    }

    public enum CommandBarType
    {
        /// <summary>
        /// The identifiers start at 1000 and are set explicitly, so anything that stores or
        /// compares them as numbers relies on these exact values.
        /// </summary>
        New = 1000,
        Open = 1001,
        Save = 1002,

        SelectAll = 1003,
        Cut = 1004,
        Copy = 1005,
        Paste = 1006,
        Delete = 1007,

        Undo = 1008,
        Redo = 1009,

        ZoomOut = 1010,
        ZoomIn = 1011,
        ZoomCombo = 1012,
        ActualSize = 1013,

        FontNamesCombo = 1014,
        FontSizesCombo = 1015,

        Bold = 1016,
        Italic = 1017,
        Underline = 1018,
        ForeColor = 1019,
        BackColor = 1020,

        AlignLeft = 1021,
        AlignCenter = 1022,
        AlignRight = 1023,
        AlignJustify = 1024,

        Indent = 1025,
        Outdent = 1026,

        AlignToGrid = 1027,

        AlignLefts = 1028,
        AlignCenters = 1029,
        /// <summary>
        /// No member has the value 1030; AlignRights follows AlignCenters at 1031.
        /// </summary>
        AlignRights = 1031,

        AlignTops = 1032,
        AlignMiddles = 1033,
        AlignBottoms = 1034,

        BringToFront = 1035,
        SendToBack = 1036,

		File = 1037,
		Export = 1038,
		Edit = 1039
    }
}
