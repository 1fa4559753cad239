using Microsoft.Win32;
using System;
using System.Drawing;
using System .Drawing .Imaging; 
using System .Windows .Forms; 
using System .Text;
using System .IO ; 


namespace DataDynamics.ActiveReports.Interop
{
    public class DBUtil
    {
        /// <summary>
        /// Asks for a connection string in a plain prompt over the window hWnd (the OLE DB data
        /// link dialog is not here). On OK the typed text replaces connectionString and true comes
        /// back; on Cancel it stays as it was.
        /// </summary>
        public static bool BuildConnectionString(IntPtr hWnd, ref string connectionString)
        {
            using (Form prompt = new Form())
            {
                TextBox text = new TextBox { Text = connectionString, Multiline = true, Dock = DockStyle.Fill };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
                prompt.Text = "Connection String";
                prompt.ClientSize = new Size(400, 150);
                prompt.Controls.AddRange(new Control[] { text, ok, cancel });
                prompt.AcceptButton = ok;
                prompt.CancelButton = cancel;
                if (prompt.ShowDialog(Control.FromHandle(hWnd)) != DialogResult.OK)
                    return false;
                connectionString = text.Text;
                return true;
            }
        }
    }

    /// <summary>
    /// This is helper class for manipulation RTF Controls
    /// </summary>
    public class RTFHelper
    {
        /// <summary>
        /// The fonts of the characters of the selection (bForSelection nonzero; the insertion
        /// point's font when nothing is selected) or of the whole control, read through the
        /// RichTextBox itself (Mono's SendMessage does nothing), from a copy of the text so the
        /// control's own selection stays as it is.
        /// </summary>
        protected static Font[] GetCharFormat(IntPtr hWnd, int bForSelection)
        {
            RichTextBox box = (RichTextBox)Control.FromHandle(hWnd);
            // Counted on the text: Mono's SelectionLength counts a line end twice.
            int count = bForSelection != 0 ? box.SelectedText.Length : box.TextLength;
            if (bForSelection != 0 && count == 0)
                return box.SelectionFont == null ? new Font[0] : new Font[] { box.SelectionFont };
            using (RichTextBox copy = new RichTextBox())
            {
                copy.Rtf = bForSelection != 0 ? box.SelectedRtf : box.Rtf;
                Font[] fonts = new Font[count];
                for (int i = 0; i < fonts.Length; i++)
                {
                    copy.Select(i, 1);
                    fonts[i] = copy.SelectionFont;
                }
                return fonts;
            }
        }

        /// <summary>
        /// Same flag rule as GetCharFormat: nonzero formats the current selection, 0 the whole
        /// control.
        /// </summary>
        protected static void SetCharFormat(IntPtr hWnd, Font font, int bForSelection)
        {
            RichTextBox box = (RichTextBox)Control.FromHandle(hWnd);
            if (bForSelection != 0)
                box.SelectionFont = font;
            else
                box.Font = font;
        }

        /// <summary>The face of the selection, or null when it mixes faces.</summary>
        public static string GetSelFontName(IntPtr hWnd)
        {
            Font[] fonts = GetCharFormat(hWnd, 1);
            foreach (Font font in fonts)
                if (font.Name != fonts[0].Name) return null;
            return fonts.Length == 0 ? null : fonts[0].Name;
        }

        /// <summary>The size of the selection in twips, or -1 when it mixes sizes.</summary>
        public static int GetSelFontSize(IntPtr hWnd)
        {
            Font[] fonts = GetCharFormat(hWnd, 1);
            foreach (Font font in fonts)
                if (font.SizeInPoints != fonts[0].SizeInPoints) return -1;
            return fonts.Length == 0 ? -1 : (int)Math.Round(fonts[0].SizeInPoints * 20);
        }

        public static int GetSelFontBold(IntPtr hWnd) { return GetSelFontStyle(hWnd, FontStyle.Bold); }

        public static int GetSelFontItalic(IntPtr hWnd) { return GetSelFontStyle(hWnd, FontStyle.Italic); }

        public static int GetSelFontUnderline(IntPtr hWnd) { return GetSelFontStyle(hWnd, FontStyle.Underline); }

        /// <summary>1 when the whole selection has the style, else 0.</summary>
        protected static int GetSelFontStyle(IntPtr hWnd, FontStyle style)
        {
            Font[] fonts = GetCharFormat(hWnd, 1);
            foreach (Font font in fonts)
                if ((font.Style & style) == 0) return 0;
            return fonts.Length == 0 ? 0 : 1;
        }
    }

    public class PictStream
    { 
        /// <summary>
        /// Reads the picture an OLE picture stream holds: the header "lt\0\0" and the size of the
        /// data, then the bitmap, metafile or icon file itself (a stream without the header is the
        /// picture file alone).
        /// </summary>
        public static System.Drawing.Image ImageFromIPictureStream(byte[] data)
        {
            int offset = 0, size = data.Length;
            if (data.Length >= 8 && BitConverter.ToInt32(data, 0) == 0x746C && BitConverter.ToInt32(data, 4) <= data.Length - 8)
            {
                offset = 8;
                size = BitConverter.ToInt32(data, 4);
            }
            return System.Drawing.Image.FromStream(new MemoryStream(data, offset, size));
        }
    }
}
