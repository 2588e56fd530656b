using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;

internal static class InstanceGuard
{
    /// <summary>
    /// Ends the other running instances of this program and tells whether none is left after
    /// maxRetry tries.
    /// </summary>
    internal static bool KillOtherInstances(int maxRetry)
    {
        for (int i = 0; i < maxRetry; i++)
        {
            Process[] others = OtherInstances();
            if (others.Length == 0)
                return true;

            foreach (Process other in others)
            {
                try
                {
                    other.Kill();
                    other.WaitForExit(100);
                }
                catch (Exception) { }
            }
        }

        return OtherInstances().Length == 0;
    }

    /// <summary>
    /// Processes of this process's name and, where a runtime such as Mono gives every program
    /// its own name, the runtime's processes whose command line names this program's file.
    /// </summary>
    private static Process[] OtherInstances()
    {
        Process current = AppState.CurrentProcess();
        string program = Path.GetFileName(Assembly.GetEntryAssembly().Location);
        return Process.GetProcessesByName(current.ProcessName)
            .Concat(Process.GetProcessesByName(Path.GetFileNameWithoutExtension(AppState.ExePath())).Where(p => Runs(p, program)))
            .Where(p => p.Id != current.Id)
            .ToArray();
    }

    private static bool Runs(Process process, string program)
    {
        try
        {
            return File.ReadAllText("/proc/" + process.Id + "/cmdline").Split('\0').Any(arg => Path.GetFileName(arg) == program);
        }
        catch (Exception)
        {
            return false;
        }
    }

    internal static bool IsElevated()
    {
        return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
    }
}
