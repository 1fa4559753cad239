using Microsoft.Win32;
using System .Drawing .Imaging; 
using System .Windows .Forms; 
using System .Text;
using System .IO ; 


namespace DataDynamics.ActiveReports.Interop
{
    public class DBUtil
    {
		  
    }

    /// <summary>
    /// This is helper class for manipulation RTF Controls
    /// </summary>
    public class RTFHelper
    {
        protected static unsafe void GetCharFormat(HWND__* hWnd, _charformatw* cfCharFormat, int bForSelection)
        {
            // Any nonzero bForSelection is collapsed to 1, so the control receives only 1 (the
            // selection) or 0 (the whole control).
            Module.SendMessageA(hWnd, 0x43a, (uint)(bForSelection != 0 ? 1 : 0), cfCharFormat); 
        }

        protected static unsafe void SetCharFormat(HWND__* hWnd, _charformatw* cfCharFormat, int bForSelection)
        {
            // Same flag rule as GetCharFormat: 1 formats the current selection, 0 the whole
            // control.
            Module.SendMessageA(hWnd, 0x444, (uint)(bForSelection != 0 ? 1 : 0), cfCharFormat); 
        }
    }

    public class PictStream
    { 
    }
}
