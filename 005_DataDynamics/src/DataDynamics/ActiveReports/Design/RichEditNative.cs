/*
 * Sends rich edit formatting messages to the window of a Windows Forms RichTextBox, and exposes
 * LoadLibrary and FreeLibrary for loading a module by path. Each static formatting method builds a
 * fresh struct and sets its Size to the marshaled size. It then sends a get message that fills the
 * struct for the current selection, changes one field, sets Mask to a single flag, and sends the
 * matching set message to the same handle. The struct is passed by ref, so the control writes into
 * the managed copy, and no state is kept between calls.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;

namespace DataDynamics.ActiveReports.Design
{
	internal class RichEditNative
	{
        /// <summary>
        /// Sequential layout keeps the fields in declaration order, which the native side reads by
        /// offset; CharSet.Auto decides whether TableName marshals as ANSI or wide characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct ParaFormatData
        {
            /// <summary>
            /// Callers fill this with Marshal.SizeOf before sending, so the control can tell how
            /// large a struct it received.
            /// </summary>
            public int Size;
            /// <summary>
            /// Bits naming which fields are valid, so that only the flagged fields are read or
            /// applied.
            /// </summary>
            public int Mask;
            public int Numbering;
            public int StartIndent;
            public int RightIndent;
            public int FirstLineIndent;
            public byte NumberingStyle;
            public byte NumberingType;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string TableName;
            public short SpaceBefore;
            public short SpaceAfter;
            public int LineSpacing;
            public int Reserved1;
            public int Reserved2;
            public short TabCount;
            public short Tab1;
            public byte Alignment;
            public byte Shading;
            public byte Borders;
            public byte Flags;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private struct CharFormatData
        {
            public int Size;
            public uint Mask;
            public short Effects;
            public short Weight;
            public int Height;
            public int Offset;
            public int TextColor;
            public short FontSize;
            public short Spacing;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public int[] CharsetArray;
            public int BackColor;
            public int LocaleId;
            public int Reserved;
            public short Kerning;
            public byte CharSet;
            public byte PitchFamily;
            public short Language;
            public short Style;
            public short Underline;
            public short Animation;
            public short Spare1;
            public short Spare2;
            public short Spare3;
            public short Spare4;
        }

		#region replace with EM_GETCHARFORMAT - EM_SETCHARFORMAT
		/// <summary>
		/// CFM bits mark a property as valid in Mask, and CFE bits give its on or off value in
		/// Effects; each pair shares the value 1, 2 or 4.
		/// </summary>
		private const int CFM_BOLD = 0x00000001;
		private const int CFM_ITALIC = 0x00000002;
		private const int CFM_UNDERLINE = 0x00000004;
		private const int CFE_ITALIC = 0x00000002;
		private const int CFE_BOLD = 0x00000001;
		private const int CFE_UNDERLINE = 0x00000004;

		/// <summary>
		/// Passed as wParam so that character formatting reads and writes the current selection.
		/// </summary>
		private const int SCF_SELECTION = 0x00000001;

		private const uint PFM_ALIGNMENT = 0x00000008;
		private const uint PFM_NUMBERING = 0x00000020;
		private const short PFN_BULLET = 1;
		private const short PFN_ARABIC = 2;
		#endregion

		#region Unmanaged Calls
		
		/// <summary>
		/// The SendMessage overloads differ only in the ref struct type, so each struct marshals
		/// with its own layout; callers ignore the IntPtr result.
		/// </summary>
		[DllImport("User32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		private static extern IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, ref ParaFormatData lParam);

		[DllImport("User32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		private static extern IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, ref CharFormatData lParam);

		/// <summary>
		/// Returns IntPtr.Zero when the module cannot be loaded; FreeLibrary releases one load
		/// reference on a returned handle.
		/// </summary>
		[DllImport("Kernel32.dll", SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern IntPtr LoadLibrary(String activeXPath);

		[DllImport("Kernel32.dll", SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern bool FreeLibrary(IntPtr activeX);

		#region Char Format
		private const int EM_GETCHARFORMAT = 1082;
		private const int EM_SETCHARFORMAT = 1092;
		#endregion

		#region Paragraph Format
		private const int EM_GETPARAFORMAT = 1085;
		private const int EM_SETPARAFORMAT = 1095;
		#endregion

		#endregion
	
		/// <summary>
		/// Reads the current selection's paragraph format into cf, switches the numbering value in
		/// Effects between none and bullet, then writes back with Mask narrowed to that single flag,
		/// so no other property is touched.
		/// </summary>
		internal static void ToggleParaBullet ( System.Windows.Forms.RichTextBox editor )
		{
			CharFormatData cf = new CharFormatData();
			cf.Size = Marshal.SizeOf(cf); 
			// HandleRef keeps editor reachable until the native call returns, and reading Handle
			// creates the window if it does not exist yet.
			SendMessage(new HandleRef(editor, editor.Handle), EM_GETPARAFORMAT, 0, ref cf);
			
			//Toggle Bullet
			if(cf.Effects == PFN_BULLET)
			{
				cf.Effects = 0;
			}
			else 
			{
				cf.Effects = PFN_BULLET;
			}
 
			cf.Mask = PFM_NUMBERING;
			SendMessage(new HandleRef(editor, editor.Handle), EM_SETPARAFORMAT, 0, ref cf);		
		}

		/// <summary>
		/// Same read, flip, write sequence as ToggleParaBullet, using the arabic numbering value.
		/// </summary>
		internal static void ToggleParaNumbering ( System.Windows.Forms.RichTextBox editor )
		{
			CharFormatData cf = new CharFormatData();
			cf.Size = Marshal.SizeOf(cf); 
			SendMessage(new HandleRef(editor, editor.Handle), EM_GETPARAFORMAT, 0, ref cf);
			
			//Toggle Numbering
			if(cf.Effects == PFN_ARABIC)
			{
				cf.Effects = 0;
			}
			else 
			{
				cf.Effects = PFN_ARABIC;
			}
			
			cf.Mask = PFM_NUMBERING;
			SendMessage(new HandleRef(editor, editor.Handle), EM_SETPARAFORMAT, 0, ref cf);
		}

		internal static void ToggleParaIndent ( System.Windows.Forms.RichTextBox editor )
		{
			ParaFormatData cf = new ParaFormatData();
			cf.Size = Marshal.SizeOf(cf); 
			SendMessage(new HandleRef(editor, editor.Handle), EM_GETCHARFORMAT, SCF_SELECTION, ref cf);
			
			//Toggle Underline Flag
			if((cf.Mask & CFM_UNDERLINE) != 0)
			{
				// With Numbering 5, XOR with 4 gives 1, and with 1 it gives 5, so repeated calls
				// alternate the bit.
				cf.Numbering = cf.Numbering ^ CFE_UNDERLINE;
			}
			else 
			{
				// OR sets the bit without clearing the others: 1 becomes 5.
				cf.Numbering = cf.Numbering | CFE_UNDERLINE;
			}
		
			cf.Mask = CFM_UNDERLINE;
			SendMessage(new HandleRef(editor, editor.Handle), EM_SETCHARFORMAT, SCF_SELECTION, ref cf);
		}

		internal static void SetCharFontSize(System.Windows.Forms.RichTextBox editor, short val)
		{
			CharFormatData pf = new CharFormatData();
			pf.Size = Marshal.SizeOf(pf);
			// Mask is set before the get as well as after it, so both messages carry the same
			// single flag; wParam is 1 on both.
			pf.Mask = PFM_ALIGNMENT;

			SendMessage(new HandleRef(editor, editor.Handle), EM_GETPARAFORMAT, 1, ref pf);

			// Only FontSize changes; every other field keeps what the get call returned.
			pf.FontSize = val;

			pf.Mask = PFM_ALIGNMENT;
			SendMessage(new HandleRef(editor, editor.Handle), EM_SETPARAFORMAT, 1, ref pf);
		}
	}
}
