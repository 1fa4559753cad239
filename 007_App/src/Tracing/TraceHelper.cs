/*
 * Trace entry points whose calls the compiler keeps only when the TRACE symbol is defined, and
 * which check a BooleanSwitch.
 */
using System;
using System.Diagnostics;

namespace Tracing
{
    internal class TraceHelper
    {

        /// <summary>
        /// Serves as both the name and the description of the switch.
        /// </summary>
        const String SWITCH_NAME = "{7B777E68-66D2-4337-8A3C-17FC71A45C74}";

        [Conditional("TRACE"), DebuggerHidden]
        internal static void WriteTrace(String message)
        {
            if (!traceSwitch.Enabled)
            {
            }
        }

        [Conditional("TRACE"), DebuggerHidden]
        internal static void WriteTraceFormat(String message, params object[] args)
        {
            if (!traceSwitch.Enabled)
            {
            }
        }

        /// <summary>
        /// Switch used to enable/disable debug messages.
        /// </summary>
        private static BooleanSwitch traceSwitch = new BooleanSwitch(SWITCH_NAME, SWITCH_NAME);

    }

}
