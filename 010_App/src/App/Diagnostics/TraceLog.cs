/*
 * Writes diagnostic text to the Trace listeners. Calls are removed at compile time unless TRACE is
 * defined, and at run time nothing is written unless the boolean switch is enabled. Each message
 * is flushed at once.
 */
using System.Diagnostics;

namespace App.Diagnostics
{
    internal class TraceLog
    {
        /// <summary>
        /// Unless configuration sets a value for this switch name, Enabled is false.
        /// </summary>
        private static BooleanSwitch traceSwitch = new BooleanSwitch( "{6A2B47EA-8AEF-44af-944A-C263AD16F02E}", "{6A2B47EA-8AEF-44af-944A-C263AD16F02E}" );
        private const string SwitchName = "{6A2B47EA-8AEF-44af-944A-C263AD16F02E}";

        [DebuggerHidden, Conditional( "TRACE" )]
        internal static void TraceMessage( string message )
        {
            if (!traceSwitch.Enabled)
                return;

            Trace.WriteLine( message );
            Trace.Flush();
        }

        [Conditional( "TRACE" ), DebuggerHidden]
        internal static void TraceFormat( string message, params object[] args )
        {
            if (!traceSwitch.Enabled)
                return;
            Trace.WriteLine( string.Format( message, args ) );
            Trace.Flush();
        }
    }
}
