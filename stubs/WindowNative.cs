// Stand-in for the Windows API calls that the program makes: plain answers that let it run
// off Windows (no remote debugger, capture protection applied, termination through Exit).
using System;

internal static class WindowNative
{
    internal static bool TerminateProcess(IntPtr process, int exitCode)
    {
        Environment.Exit(exitCode);
        return true;
    }

    internal static bool CheckRemoteDebuggerPresent(IntPtr process, ref bool present)
    {
        present = false;
        return true;
    }

    internal static bool SetWindowDisplayAffinity(IntPtr window, uint affinity)
    {
        return true;
    }
}
