/*
 * Starts the program and the test assembly as separate Mono processes and checks their exit codes.
 * The runs cover a failing periodic check, a second start taking over from the first, and a
 * rejected argument. A last test drives SecurityMonitor's scheduling directly.
 */
using System.Diagnostics;
using System.Threading;
using Xunit;

public class StartTests : AppTest
{
    [Fact]
    public void ACheckThatTurnsTrueEndsTheProgramWithItsReasonAsExitCode()
    {
        using Process failing = Start("CoursePlayer.Tests.exe", "true");
        using Process passing = Start("CoursePlayer.Tests.exe", "false");

        Assert.True(failing.WaitForExit(8000));
        // The extra check is due every 250 ms, so within the wait the process ends with that
        // check's reason as its exit code.
        Assert.Equal((int)ExitReason.DebuggerDetected, failing.ExitCode);
        Assert.False(passing.HasExited);
        passing.Kill();
    }

    [Fact]
    public void ASecondStartEndsTheFirst()
    {
        using Process first = Start("CoursePlayer.exe", "");
        // Gives the first instance time to start before the second one ends it.
        Thread.Sleep(3000);
        using Process second = Start("CoursePlayer.exe", "");

        Assert.True(first.WaitForExit(8000));
        Assert.False(second.HasExited);
        second.Kill();
    }

    [Fact]
    public void AnArgumentThatTheCommandLineDoesNotAcceptEndsTheProgram()
    {
        using Process program = Start("CoursePlayer.exe", "course.file");

        Assert.True(program.WaitForExit(8000));
        Assert.Equal((int)ExitReason.CommandLineErrorUnknown, program.ExitCode);
    }

    [Fact]
    public void OnlyDueChecksRunAndTheFirstTrueGivesItsReason()
    {
        int runs = 0;
        // The interval is 60 seconds and the test returns false every time. The first call runs it
        // because LastRun starts at its default, and the second call skips it, so runs stays at 1.
        SecurityMonitor.Register(ExitReason.GpuRecordersDetected, 60000, () => ++runs < 0);

        Assert.Null(SecurityMonitor.RunDueChecks());
        Assert.Null(SecurityMonitor.RunDueChecks());
        Assert.Equal(1, runs);

        SecurityMonitor.Register(ExitReason.AntiCaptureFailed, 0, () => true);
        SecurityMonitor.Register(ExitReason.IllegaProcessDetected, 0, () => true);
        // Both zero-interval checks are due, and list order decides, so the one registered first
        // wins.
        Assert.Equal(ExitReason.AntiCaptureFailed, SecurityMonitor.RunDueChecks());
    }
}
