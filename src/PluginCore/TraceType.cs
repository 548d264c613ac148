/*
 * Trace kinds: negative values mark process events, zero through four rise in severity.
 */
using System;

namespace PluginCore
{
    public enum TraceType
    {
        ProcessStart = -1,
        ProcessEnd = -2,
        ProcessError = -3, // Exception
        Info = 0,
        Debug = 1,
        Warning = 2,
        Error = 3, // Bug
        Fatal = 4
    }
}
