/*
 * Option enumerations for report layout, columns, paging, pictures, lines, shapes, sizing, units
 * and summaries, followed by barcode interfaces in a separate namespace. Most enums count up from
 * zero, so zero is their default; a few encode combinations in their numbers, as noted on each.
 */
namespace DataDynamics.ActiveReports {
    public enum ColumnDirection {
        
        DownAcross = 0,
        
        AcrossDown = 1,
    }
    
    public enum GroupKeepTogether {
        
        None = 0,
        
        FirstDetail = 1,
        
        All = 2,
    }
    
    public enum ImageTypes {
        
        Metafile = 0,
        
        PNG = 1,
    }
    
    /// <summary>
    /// No member is zero, so default(LayoutAction) matches none; 1, 2 and 4 are separate bits, so
    /// PrintSection | NextRecord gives 5.
    /// </summary>
    public enum LayoutAction {
        
        PrintSection = 1,
        
        MoveLayout = 2,
        
        NextRecord = 4,
    }
    
    public enum LineStyle {
        
        Transparent = 0,
        
        Solid = 1,
        
        Dash = 2,
        
        Dot = 3,
        
        DashDot = 4,
        
        DashDotDot = 5,
    }
    
    public enum NewColumn {
        
        None = 0,
        
        Before = 1,
        
        After = 2,
        
        /// <summary>
        /// BeforeAfter equals Before | After (1 | 2 = 3), so a bit test for Before or for After
        /// also matches it.
        /// </summary>
        BeforeAfter = 3,
    }
    
    public enum NewPage {
        
        None = 0,
        
        Before = 1,
        
        After = 2,
        
        /// <summary>
        /// Same scheme as NewColumn: 3 is Before | After.
        /// </summary>
        BeforeAfter = 3,
    }
    
    public enum PictureAlignment {
        
        TopLeft = 0,
        
        TopRight = 1,
        
        Center = 2,
        
        BottomLeft = 3,
        
        BottomRight = 4,
    }
    
    public enum RepeatStyle {
        
        None = 0,
        
        OnPage = 1,
        
        OnColumn = 2,
        
        /// <summary>
        /// All is OnPage | OnColumn (1 | 2 = 3), while OnPageIncludeNoDetail is 4, a separate bit
        /// that All does not include.
        /// </summary>
        All = 3,
        
        OnPageIncludeNoDetail = 4,
    }
    
    public enum RichTextType {
        
        Rtf = 0,
        
        Html = 1,
        
        Text = 2,
    }
    
    public enum ShapeType {
        
        Rectangle = 0,
        
        Ellipse = 1,
        
        RoundRect = 2,
    }
    
    public enum SizeModes {
        
        Clip = 0,
        
        Stretch = 1,
        
        Zoom = 2,
    }
    
    public enum SummaryFunc {
        
        Sum = 0,
        
        Avg = 1,
        
        Count = 2,
        
        Min = 3,
        
        Max = 4,
        
        Var = 5,
        
        VarP = 6,
        
        StdDev = 7,
        
        StdDevP = 8,
        
        /// <summary>
        /// DSum to DStdDevP (9 to 15) pair with Sum, Avg, Count, Var, VarP, StdDev and StdDevP; Min
        /// and Max have no D form.
        /// </summary>
        DSum = 9,
        
        DAvg = 10,
        
        DCount = 11,
        
        DVar = 12,
        
        DVarP = 13,
        
        DStdDev = 14,
        
        DStdDevP = 15,
    }
    
    public enum SummaryRunning {
        
        None = 0,
        
        Group = 1,
        
        All = 2,
    }
    
    public enum SummaryType {
        
        None = 0,
        
        GrandTotal = 1,
        
        PageTotal = 2,
        
        SubTotal = 3,
        
        PageCount = 4,
    }
    
    public enum UnitType {
        
        Auto = 0,
        
        Pixel = 1,
        
        Percentage = 2,
        
        Inches = 3,
        
        Twips = 4,
    }
}

namespace GrapeCity.DD.BarCode {
    /// <summary>
    /// Common barcode contract: value, size, rotation, colors, check digit, caption text and font,
    /// options, and rendering to an image.
    /// </summary>
    public interface IBarCode {
        string Value {
            get;
            set;
        }
        
        System.Drawing.SizeF Size {
            get;
            set;
        }
        
        int Rotate {
            get;
            set;
        }
        
        System.Drawing.Color ForeColor {
            get;
            set;
        }
        
        System.Drawing.Color BackColor {
            get;
            set;
        }
        
        bool CheckDigit {
            get;
            set;
        }
        
        bool ShowMessage {
            get;
            set;
        }
        
        string MessageString {
            get;
            set;
        }
        
        System.Drawing.Font MessageFont {
            get;
            set;
        }
        
        IBarCodeOptions Options {
            get;
        }
        
        System.Drawing.Image CreateMetafile();
        
        /// <summary>
        /// This overload takes the horizontal and vertical resolution of the image separately.
        /// </summary>
        System.Drawing.Image CreateMetafile(int dpix, int dpiy);
    }
    
    /// <summary>
    /// Because it derives from ISerializable, every implementer must also supply GetObjectData;
    /// Dummy is its only own member.
    /// </summary>
    public interface IBarCodeOptions : System.Runtime.Serialization.ISerializable {
        void Dummy();
    }
    
    /// <summary>
    /// A single callback carrying the changed property's name and the sender object.
    /// </summary>
    public interface INotify {
        void ChangeValue(string propName, object sender);
    }
}
