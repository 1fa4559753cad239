/*
 * Rich-text editing surface: whole-content properties (RTF, Text, colors), selection-scoped font,
 * alignment, bullet, offset, indent and protection settings, plus clearing and loading content.
 */
namespace DataDynamics.ActiveReports.Design {
    public interface IRichEditDesignTarget {
        System.Drawing.Color BackColor {
            get;
            set;
        }
        
        System.Drawing.Color ForeColor {
            get;
            set;
        }
        
        System.Drawing.Font SelectionFont {
            get;
            set;
        }
        
        string RTF {
            get;
            set;
        }
        
        string SelectedText {
            get;
            set;
        }
        
        /// <summary>
        /// Alignment uses the report library's own TextAlignment type rather than a Windows Forms
        /// enum.
        /// </summary>
        DataDynamics.ActiveReports.TextAlignment SelectionAlignment {
            get;
            set;
        }
        
        bool SelectionBullet {
            get;
            set;
        }
        
        /// <summary>
        /// Offsets and indents are floats, while SelectionStart and SelectionLength are ints.
        /// </summary>
        float SelectionCharOffset {
            get;
            set;
        }
        
        float SelectionHangingIndent {
            get;
            set;
        }
        
        float SelectionIndent {
            get;
            set;
        }
        
        float SelectionRightIndent {
            get;
            set;
        }
        
        int SelectionLength {
            get;
            set;
        }
        
        bool SelectionProtected {
            get;
            set;
        }
        
        int SelectionStart {
            get;
            set;
        }
        
        string Text {
            get;
            set;
        }
        
        void Clear();
        
        /// <summary>
        /// Content can be loaded either from a file path or from an already open stream.
        /// </summary>
        void LoadFile(string file);
        
        void LoadFile(System.IO.Stream stream);
    }
}
