/*
 * Win32 interop for formatting the text of a WinForms RichTextBox through rich edit messages. Each
 * formatting helper makes the same round trip: fill a format structure's Size, read the
 * selection's current format with a GET message, change one field, narrow Mask to that field, and
 * write it back with the matching SET message so other formatting stays as it was. Keyboard
 * message and virtual-key codes and library load and free calls are exposed to other classes in
 * the assembly. Every helper reads editor.Handle, which creates the control's window if it does
 * not exist yet.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

using WF = System.Windows.Forms;

namespace DataDynamics.ActiveReports.Design
{
    internal class RichTextInterop
    {
        /// <summary>
        /// Sequential layout of the rich edit paragraph-format structure; the fields after TabStops
        /// form its PARAFORMAT2 extension. Field order and sizes must match the native layout or
        /// the control reads the wrong offsets.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct ParagraphFormat
        {
            public int Size;
            public UInt32 Mask;
            public short Numbering;
            public short Effects;
            public int StartIndent;
            public int RightIndent;
            public int Offset;
            public short Alignment;
            public short TabCount;
            /// <summary>
            /// Marshalled inline as exactly 32 ints, as the native structure expects.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public int[] TabStops;
            /* PARAFORMAT2 from here onwards */
            public int SpaceBefore;
            public int SpaceAfter;
            public int LineSpacing;
            public short Style;
            public byte LineSpacingRule;
            public byte OutlineLevel;
            public short ShadingWeight;
            public short ShadingStyle;
            public short NumberingStart;
            public short NumberingStyle;
            public short NumberingTab;
            public short BorderSpace;
            public short BorderWidth;
            public short Borders;
        }

        /// <summary>
        /// Sequential layout of the rich edit character-format structure with its extended fields;
        /// with CharSet.Auto the face name is marshalled as UTF-16 on Unicode platforms, matching
        /// the CharSet.Auto SendMessage overloads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private struct CharacterFormat
        {
            public int Size;
            public UInt32 Mask;
            public int Effects;
            public Int32 Height;
            public Int32 Offset;
            public Int32 TextColor;
            public byte CharSet;
            public byte PitchAndFamily;
            /// <summary>
            /// A fixed 32-character inline buffer; a longer name is cut to fit when marshalled.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string FaceName;
            public short Weight;
            public short Spacing;
            public int BackColor;
            public int Lcid;
            public int Reserved;
            public short Style;
            public short Kerning;
            public byte UnderlineType;
            public byte Animation;
            public byte RevAuthor;
            public byte Reserved1;
        }

        /// <summary>
        /// CFM_ values are Mask bits telling which fields are valid; CFE_ values are the matching
        /// bits inside Effects.
        /// </summary>
        private const int CFM_BOLD = 0x00000001;
        private const int CFM_ITALIC = 0x00000002;
        private const int CFM_UNDERLINE = 0x00000004;

        private const int CFE_BOLD = 0x0001;
        private const int CFE_ITALIC = 0x0002;
        private const int CFE_UNDERLINE = 0x0004;

        /// <summary>
        /// Passed as wParam, SCF_SELECTION makes the character-format messages act on the current
        /// selection.
        /// </summary>
        private const int SCF_SELECTION = 0x0001;
        private const int SCF_WORD = 0x0002;
        private const int SCF_DEFAULT = 0x0000;

        private const int PFM_OFFSET = 0x00000004;
        private const int PFM_ALIGNMENT = 0x00000008;
        private const int CFM_STRIKEOUT = 0x00000008;
        private const int CFM_WEIGHT = 0x00400000;
        /// <summary>
        /// Declared uint because 0x80000000 is outside int's range; Mask is UInt32, so the
        /// assignment needs no cast.
        /// </summary>
        private const uint CFM_SIZE = 0x80000000;
        private const uint CFM_FACE = 0x20000000;
        private const int WM_USER = 0x0400;
        private const int EM_GETCHARFORMAT = 0x043A;
        private const int EM_SETCHARFORMAT = 0x0444;
        private const int EM_GETPARAFORMAT = 0x043D;
        private const int EM_SETPARAFORMAT = 0x0447;

        internal const int WmKeyDown = 0x0100;
        internal const int WmKeyUp = 0x0101;
        internal const int WmChar = 0x0102;
        internal const int VkLeft = 0x25;
        internal const int VkUp = 0x26;
        internal const int VkRight = 0x27;
        internal const int VkDown = 0x28;
        internal const int VkDelete = 0x2E;
        #region Windows messages

        /// <summary>
        /// Typed overloads pass the structure by reference, so the control reads it and, for GET
        /// messages, fills it in place.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        [DllImport("User32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, ref ParagraphFormat lParam);

        [SuppressUnmanagedCodeSecurity]
        [DllImport("User32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, ref CharacterFormat lParam);

        /// <summary>
        /// The same export under another name, for messages whose lParam is a plain integer.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        [DllImport("User32.dll", EntryPoint = "SendMessage", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern IntPtr SendMessage2(HandleRef hWnd, int msg, int wParam, int lParam);

        [SuppressUnmanagedCodeSecurity]
        [DllImport("Kernel32.dll", SetLastError = true)]
        internal static extern IntPtr LoadLibrary(string activeXPath);

        [SuppressUnmanagedCodeSecurity]
        [DllImport("Kernel32.dll", SetLastError = true)]
        internal static extern bool FreeLibrary(IntPtr activeX);

        #endregion

        /// <summary>
        /// On GET the control leaves a Mask bit clear when that attribute differs across the
        /// selection. So bold is removed only when the whole selection is bold; for half-bold text
        /// CFM_BOLD is missing from Mask, CFE_BOLD is set, and the whole selection becomes bold.
        /// </summary>
        internal static void ToggleBold(WF.RichTextBox editor)
        {
            CharacterFormat cF = new CharacterFormat();
            cF.Size = Marshal.SizeOf(cF);
            SendMessage(
                new HandleRef(editor, editor.Handle), EM_GETCHARFORMAT, SCF_SELECTION, ref cF);

            if ((cF.Mask & CFM_BOLD) != 0 
                && (cF.Effects & CFE_BOLD) != 0)
                cF.Effects = cF.Effects ^ CFE_BOLD;
            else
                cF.Effects = cF.Effects | CFE_BOLD;

            // Narrowing Mask to the bold bit makes the SET message apply only that effect and
            // ignore the other fields read above.
            cF.Mask = CFM_BOLD;
            SendMessage(
                new HandleRef(editor, editor.Handle), EM_SETCHARFORMAT, SCF_SELECTION, ref cF);
        }

        /// <summary>
        /// Same toggle rule as ToggleBold, for italic.
        /// </summary>
        internal static void ToggleItalic(WF.RichTextBox editor)
        {
            CharacterFormat cF = new CharacterFormat();
            cF.Size = Marshal.SizeOf(cF);
            SendMessage(
                new HandleRef(editor, editor.Handle), EM_GETCHARFORMAT, SCF_SELECTION, ref cF);

            if ((cF.Mask & CFM_ITALIC) != 0 
                && (cF.Effects & CFE_ITALIC) != 0)
                cF.Effects = cF.Effects ^ CFE_ITALIC;
            else
                cF.Effects = cF.Effects | CFE_ITALIC;

            cF.Mask = CFM_ITALIC;
            SendMessage(
                new HandleRef(editor, editor.Handle), EM_SETCHARFORMAT, SCF_SELECTION, ref cF);
        }

        /// <summary>
        /// Same toggle rule as ToggleBold, for underline.
        /// </summary>
        internal static void ToggleUnderline(WF.RichTextBox editor)
        {
            CharacterFormat cF = new CharacterFormat();
            cF.Size = Marshal.SizeOf(cF);
            SendMessage(
                new HandleRef(editor, editor.Handle), EM_GETCHARFORMAT, SCF_SELECTION, ref cF);

            if ((cF.Mask & CFM_UNDERLINE) != 0 
                && (cF.Effects & CFE_UNDERLINE) != 0)
                cF.Effects = cF.Effects ^ CFE_UNDERLINE;
            else
                cF.Effects = cF.Effects | CFE_UNDERLINE;

            cF.Mask = CFM_UNDERLINE;
            SendMessage(
                new HandleRef(editor, editor.Handle), EM_SETCHARFORMAT, SCF_SELECTION, ref cF);
        }

        /// <summary>
        /// val is written directly into Alignment, so it must be a value the control accepts; only
        /// alignment is applied, to the selected paragraphs.
        /// </summary>
        internal static void SetParagraphAlignment(WF.RichTextBox editor, short val)
        {
            ParagraphFormat pF = new ParagraphFormat();
            pF.Size = Marshal.SizeOf(pF);
            pF.Mask = PFM_ALIGNMENT; 
            SendMessage(
                new HandleRef(editor, editor.Handle), EM_GETPARAFORMAT, SCF_SELECTION, ref pF);

            pF.Alignment = val;
            pF.Mask = PFM_ALIGNMENT; 
            SendMessage(
                new HandleRef(editor, editor.Handle), EM_SETPARAFORMAT, SCF_SELECTION, ref pF);
        }

        /// <summary>
        /// Returns the Height field exactly as the control reports it, converted to float without
        /// scaling.
        /// </summary>
        internal static float GetFontSize(WF.RichTextBox editor)
        {
            CharacterFormat cF = new CharacterFormat();
            cF.Size = Marshal.SizeOf(cF);
            SendMessage(
                new HandleRef(editor, editor.Handle), EM_GETCHARFORMAT, SCF_SELECTION, ref cF);
            return Convert.ToSingle(cF.Height);
        }

        internal static void SetFontSize(WF.RichTextBox editor, float val)
        {
            CharacterFormat cF = new CharacterFormat();
            cF.Size = Marshal.SizeOf(cF);
            SendMessage(
                new HandleRef(editor, editor.Handle), EM_GETCHARFORMAT, SCF_SELECTION, ref cF);
            // Points to twips at 20 per point, so 12 gives 240. Convert.ToInt16 rounds to the
            // nearest integer and throws OverflowException past 32767, that is for sizes above
            // 1638.35 points.
            cF.Height = Convert.ToInt16(val * 20);
            cF.Mask = CFM_SIZE;
            SendMessage(
                new HandleRef(editor, editor.Handle), EM_SETCHARFORMAT, SCF_SELECTION, ref cF);
        }

        internal static string GetFontName(WF.RichTextBox editor)
        {
            CharacterFormat cF = new CharacterFormat();
            cF.Size = Marshal.SizeOf(cF);
            SendMessage(
                new HandleRef(editor, editor.Handle), EM_GETCHARFORMAT, SCF_SELECTION, ref cF);
            // The selection's face name as marshalled from the fixed buffer.
            return cF.FaceName;
        }

        internal static void SetFontName(WF.RichTextBox editor, string val)
        {
            CharacterFormat cF = new CharacterFormat();
            cF.Size = Marshal.SizeOf(cF);
            SendMessage(
                new HandleRef(editor, editor.Handle), EM_GETCHARFORMAT, SCF_SELECTION, ref cF);
            // Only the face name is applied, through CFM_FACE.
            cF.FaceName = val;
            cF.Mask = CFM_FACE;
            SendMessage(
                new HandleRef(editor, editor.Handle), EM_SETCHARFORMAT, SCF_SELECTION, ref cF);
        }
    }
}
