/*
 * Holds the assembly version as one compile-time string constant for other code.
 */
using System;

internal static class VersionInfo
{
    public const string Version = "11.0.8545.0";
}
