/*
 * Flips one format bit on the current selection of a Windows Forms RichTextBox by sending native
 * get-format and set-format messages. Each toggle reads the selection's format, computes the new
 * effect bit and writes back only that bit, so the selection's other attributes stay unchanged.
 */
namespace DataDynamics.ActiveReports.Design {
    using DataDynamics.ActiveReports.Interop;
    using System;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Windows.Forms;

#pragma warning disable 0169
    internal class ParagraphNative {
        private const int CFM_BOLD = 1;
        private const int CFM_ITALIC = 2;
        private const int CFM_UNDERLINE = 4;
        private const int CFE_BOLD = 1;
        private const int CFE_ITALIC = 2;
        private const int CFE_UNDERLINE = 4;
        private const int SCF_SELECTION = 1;
        private const int SCF_WORD = 2;
        private const int SCF_DEFAULT = 0;
        private const int SCF_ALL = 4;
        private const int SCF_USEUIRULES = 8;
        private const int WM_USER = 0x400;
        private const int EM_GETCHARFORMAT = 0x43a;
        private const int EM_SETCHARFORMAT = 0x444;

        [DllImport("User32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto, SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        private static extern IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, ref CHARFORMAT lParam);

        internal static void ToggleBullets(RichTextBox editor) {
            CHARFORMAT structure;
            structure = new CHARFORMAT();
            CHARFORMAT lParam = structure;
            // SizeBytes must hold the marshalled struct size so the control can recognise the
            // layout; the struct is new, so every other field starts at zero.
            lParam.SizeBytes = Marshal.SizeOf(structure);
            // 0x43a (EM_GETCHARFORMAT) with wParam 1 (SCF_SELECTION) fills the struct from the
            // selection; in the result, a set mask bit means the attribute is the same across the
            // whole selection.
            SendMessage(new HandleRef(editor, editor.Handle), 0x43a, 1, ref lParam);
            // A uniform state is flipped, so on becomes off and off becomes on; a mixed selection
            // (mask bit clear) is switched on throughout. Bit 1 is the value of CFM_BOLD and
            // CFE_BOLD above.
            if ((lParam.Mask & 1) != 0) {
                lParam.Effects = lParam.Effects ^ 1;
            } else {
                lParam.Effects = lParam.Effects | 1;
            }
            // Narrowing the mask to this one bit makes 0x444 (EM_SETCHARFORMAT) change only that
            // attribute.
            lParam.Mask = 1;
            SendMessage(new HandleRef(editor, editor.Handle), 0x444, 1, ref lParam);
        }

        internal static void ToggleNumbering(RichTextBox editor) {
            CHARFORMAT structure;
            structure = new CHARFORMAT();
            CHARFORMAT lParam = structure;
            lParam.SizeBytes = Marshal.SizeOf(structure);
            SendMessage(new HandleRef(editor, editor.Handle), 0x43a, 1, ref lParam);
            // Same read, flip-or-set and write sequence as ToggleBullets, here with bit 2, the
            // value of CFM_ITALIC.
            if ((lParam.Mask & 2) != 0) {
                lParam.Effects = lParam.Effects ^ 2;
            } else {
                lParam.Effects = lParam.Effects | 2;
            }
            lParam.Mask = 2;
            SendMessage(new HandleRef(editor, editor.Handle), 0x444, 1, ref lParam);
        }

        internal static void ToggleSubNumbering(RichTextBox editor) {
            CHARFORMAT structure;
            structure = new CHARFORMAT();
            CHARFORMAT lParam = structure;
            lParam.SizeBytes = Marshal.SizeOf(structure);
            SendMessage(new HandleRef(editor, editor.Handle), 0x43a, 1, ref lParam);
            // Same sequence again with bit 4, the value of CFM_UNDERLINE.
            if ((lParam.Mask & 4) != 0) {
                lParam.Effects = lParam.Effects ^ 4;
            } else {
                lParam.Effects = lParam.Effects | 4;
            }
            lParam.Mask = 4;
            SendMessage(new HandleRef(editor, editor.Handle), 0x444, 1, ref lParam);
        }

        /// <summary>
        /// Sequential layout with CharSet.Auto marshals the fields, including the 32-character
        /// StyleName buffer, in declaration order for the native call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct CHARFORMAT {
            public int SizeBytes;
            public int Mask;
            public int Effects;
            public int StartIndent;
            public int RightIndent;
            public int FirstLineOffset;
            public byte NumberingStyle;
            public byte NumberingKind;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=32)]
            public string StyleName;
            public short TabCount;
            public short LineSpacingRule;
            public int SpaceBefore;
            public int SpaceAfter;
            public int LineSpacing;
            public short StyleHandle;
            public short TableLevel;
            public byte Alignment;
            public byte Reserved1;
            public byte Reserved2;
            public byte Reserved3;
        }
    }
}
