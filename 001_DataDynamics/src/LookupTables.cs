/*
 * Six static Hashtables with no initializer, so each is null until assigned, and every caller
 * shares them.
 */
using System.Collections;

internal class LookupTables
{
    internal static System.Collections.Hashtable FontTable;
    internal static System.Collections.Hashtable ColorTable;
    internal static System.Collections.Hashtable StyleTable;
    internal static System.Collections.Hashtable ImageTable;
    internal static System.Collections.Hashtable ControlTable;
    internal static System.Collections.Hashtable ParaTable;
}
