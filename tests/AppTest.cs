using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

// The tests share AppState's static settings, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Gives every test, and every program that a test starts, a resource directory of its own.
/// </summary>
public abstract class AppTest
{
    protected static readonly string Resources = Setup();

    private static string Setup()
    {
        string root = Path.Combine(Path.GetTempPath(), "CoursePlayer.Tests." + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("LOCALAPPDATA", root);
        return Environment.ExpandEnvironmentVariables(AppConstants.ResourceDirectory);
    }

    /// <summary>
    /// Starts a program of the test folder under Mono.
    /// </summary>
    protected static Process Start(string program, string arguments)
    {
        string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program);
        return Process.Start(new ProcessStartInfo("mono", "\"" + path + "\" " + arguments) { UseShellExecute = false });
    }

    /// <summary>
    /// Run by the tests as a program of its own: the start-up checks with one more that
    /// answers as the argument says.
    /// </summary>
    private static void Main(string[] args)
    {
        AppState.RunSecurityChecks();
        SecurityMonitor.Register(ExitReason.DebuggerDetected, 250, () => args[0] == "true");
        Thread.Sleep(10000);
    }
}
