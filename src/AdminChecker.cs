using System.Diagnostics;

internal static class AdminChecker
{
    private static bool debuggerSeen;

    internal static bool IsAdministrator()
    {
        return InstanceGuard.IsElevated();
    }

    /// <summary>
    /// True when a debugger was seen attached at an earlier check and is gone now.
    /// </summary>
    internal static bool DebuggerWasRemoved()
    {
        if (Debugger.IsAttached)
        {
            debuggerSeen = true;
            return false;
        }

        return debuggerSeen;
    }
}
