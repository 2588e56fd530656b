using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

internal sealed partial class AppState
{
    // The product's names are data that the code hides, so these lists hold none.
    private static readonly string[] IllegalProcessNames = { };

    private static readonly string[] GpuRecorderNames = { };

    [STAThread]
    private static void Main()
    {
        // Mono's libgdiplus breaks when two threads measure their first text at once, so the
        // first form is made here, before the ad popup's thread makes its own.
        new Form().Dispose();
        RegisterExceptionHandlers();
        EnsureSingleInstance();
        RunSecurityChecks();
        ProcessCommandLine();
        StartAdPopup();
        RunMainForm();
    }

    private static void OnCheckTick()
    {
        ExitReason? reason = SecurityMonitor.RunDueChecks();
        if (reason.HasValue)
            ExitApplication(reason.Value, false);
    }

    private static bool IsDebuggerAttached()
    {
        return Debugger.IsAttached;
    }

    private static bool IsRemoteDebuggerAttached()
    {
        bool present = false;
        WindowNative.CheckRemoteDebuggerPresent(CurrentProcess().Handle, ref present);
        return present;
    }

    private static bool HasAntiCaptureFailed()
    {
        // 1 asks Windows to show the window black in any capture; a window that is not shown yet,
        // or closed already, has no handle to protect.
        Form form = MainForm();
        return form != null && form.IsHandleCreated && !WindowNative.SetWindowDisplayAffinity(form.Handle, 1);
    }

    private static bool IsRemoteDesktopSession()
    {
        return SystemInformation.TerminalServerSession;
    }

    private static bool IsIllegalProcessRunning()
    {
        return IsAnyRunning(IllegalProcessNames);
    }

    private static bool AreGpuRecordersRunning()
    {
        return IsAnyRunning(GpuRecorderNames);
    }

    private static bool IsAnyRunning(string[] names)
    {
        return names.Any(name => Process.GetProcessesByName(name).Length > 0);
    }

    private static void OnThreadException(object sender, ThreadExceptionEventArgs e)
    {
        Log.Write(e.Exception.ToString(), false, true);
        ExitApplication(ExitReason.Failed, false);
    }

    private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        Log.Write(e.ExceptionObject.ToString(), false, true);
        ExitApplication(ExitReason.Failed, false);
    }
}
