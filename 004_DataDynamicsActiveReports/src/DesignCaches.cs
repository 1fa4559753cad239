/*
 * Holds two process-wide static hashtables, NameCache and TypeCache, which stay null until
 * assigned.
 */
using System.Collections;

internal class DesignCaches
{
	internal static Hashtable NameCache;
	internal static Hashtable TypeCache;
}
