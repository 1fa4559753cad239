namespace DataDynamics.SpreadBuilder
{
	using System;
    using System.Runtime.InteropServices;

	internal class CodePage
	{
		/// <summary>
		/// Gets the system's windows ansi code page.
		/// </summary>
		/// <returns>System's windows ANSI code page.</returns>
		public static ushort GetCodePage()
		{
			ushort retValue = 0;
			try
			{
				// When GetACP cannot be called, for example because Kernel32 is absent, the value
				// falls back to 1252.
				retValue = (ushort) GetACP_Native();
			}
			catch(Exception)
			{
                // Fall back to 1252, Western European
                retValue = 1252;
            }
            return retValue;
        }
		
        [DllImport("Kernel32", EntryPoint = "GetACP")]
		static extern uint GetACP_Native();
    }
}
