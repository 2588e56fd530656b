/*
 * Holds process-wide state in static fields behind paired get/set methods, and runs the startup,
 * shutdown and environment-check steps. The static constructor records the start time, starts
 * Decoding.Initialize on a background task, and resolves the executable path, its directory, the
 * settings file path and the window icon. ProcessCommandLine loads settings and may open a file
 * named on the command line, setting LicensePath and CurrentHeader. ApplyResponse and the ad popup
 * read Settings(), so settings must be loaded before they run. ExitApplication is the common exit
 * point and ends the process with the ExitReason as its code.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

internal sealed partial class AppState
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static Form mainForm;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static MultiCourse.Settings settings;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static Icon appIcon;

    /// <summary>
    /// Exposed so callers can wait for the decoding initialisation that the static constructor
    /// starts in the background.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static Task startupTask;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static Course session;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static MultiCourse.Lesson configuration;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static string settingsPath;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static string serverUrl;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static string clientToken;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static int retryCount;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static DateTime startTime;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static Process currentProcess;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static string licensePath;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static string exePath;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static string baseDirectory;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static Header currentHeader;

    static AppState()
    {
        // Recorded first so that the elapsed time logged by ExitApplication covers all of startup.
        StartTime(DateTime.Now);
        // The task is created and then started separately; StartupTask() returns it so others can
        // wait on it.
        StartupTask(new Task(() => Decoding.Initialize()));
        StartupTask().Start();
        CurrentProcess(Process.GetCurrentProcess());
        ExePath(CurrentProcess().MainModule.FileName);
        BaseDirectory(Path.GetDirectoryName(ExePath()));
        SettingsPath(Path.Combine(Environment.ExpandEnvironmentVariables(AppConstants.ResourceDirectory), "settings.json"));
        // An icon file placed next to the executable, if present, overrides the icon taken from
        // the executable itself.
        string extraIconFile = Path.Combine(BaseDirectory(), StringDecoder.Decode(-597582505));
        AppIcon(File.Exists(extraIconFile) ? new Icon(extraIconFile) : Icon.ExtractAssociatedIcon(ExePath()));
    }

    internal static Form MainForm()
    {
        return mainForm;
    }

    internal static void MainForm(Form value)
    {
        mainForm = value;
    }

    internal static MultiCourse.Settings Settings()
    {
        return settings;
    }

    internal static void Settings(MultiCourse.Settings value)
    {
        settings = value;
    }

    /// <summary>
    /// Combines the standalone serials with the serials of every license. It returns an empty
    /// array, never null, when settings are not loaded or both lists are empty, and it keeps
    /// duplicates.
    /// </summary>
    internal static string[] CollectSerials()
    {
        List<string> filterStrings = new List<string>();
        if (Settings() != null)
        {
            if (Settings().Serials != null && Settings().Serials.Count > 0)
            {
                filterStrings.AddRange(Settings().Serials);
            }

            if (Settings().Licenses != null && Settings().Licenses.Count > 0)
            {
                filterStrings.AddRange(Settings().Licenses.Select(l => l.Serial));
            }
        }

        string[] filters = filterStrings.ToArray();
        return filters;
    }

    internal static Icon AppIcon()
    {
        return appIcon;
    }

    private static void AppIcon(Icon value)
    {
        appIcon = value;
    }

    internal static Task StartupTask()
    {
        return startupTask;
    }

    private static void StartupTask(Task value)
    {
        startupTask = value;
    }

    internal static Course Session()
    {
        return session;
    }

    internal static void Session(Course value)
    {
        session = value;
    }

    internal static MultiCourse.Lesson Configuration()
    {
        return configuration;
    }

    internal static void Configuration(MultiCourse.Lesson value)
    {
        configuration = value;
    }

    internal static string SettingsPath()
    {
        return settingsPath;
    }

    private static void SettingsPath(string value)
    {
        settingsPath = value;
    }

    internal static string ServerUrl()
    {
        return serverUrl;
    }

    internal static void ServerUrl(string value)
    {
        serverUrl = value;
    }

    internal static string ClientToken()
    {
        return clientToken;
    }

    internal static void ClientToken(string value)
    {
        clientToken = value;
    }

    internal static int RetryCount()
    {
        return retryCount;
    }
    internal static void RetryCount(int value)
    {
        retryCount = value;
    }

    internal static DateTime StartTime()
    {
        return startTime;
    }

    private static void StartTime(DateTime value)
    {
        startTime = value;
    }

    internal static Process CurrentProcess()
    {
        return currentProcess;
    }

    private static void CurrentProcess(Process value)
    {
        currentProcess = value;
    }

    internal static string LicensePath()
    {
        return licensePath;
    }

    internal static void LicensePath(string value)
    {
        licensePath = value;
    }

    internal static string ExePath()
    {
        return exePath;
    }
    private static void ExePath(string value)
    {
        exePath = value;
    }

    internal static string BaseDirectory()
    {
        return baseDirectory;
    }
    private static void BaseDirectory(string value)
    {
        baseDirectory = value;
    }

    internal static Header CurrentHeader()
    {
        return currentHeader;
    }

    internal static void CurrentHeader(Header value)
    {
        currentHeader = value;
    }

    internal static void ExtractPayload()
    {
        string resDir = Environment.ExpandEnvironmentVariables(AppConstants.ResourceDirectory);
        PackageArchive.ExtractResource(StringDecoder.Decode(-597582554), resDir);
    }

    /// <summary>
    /// Replaces the settings' ad, movie, notification, user and license data with the server reply
    /// and then saves to disk. Courses are rebuilt from the licenses, so any course not listed
    /// under a license is dropped. It needs Settings() loaded and a non-null Licenses list in the
    /// reply.
    /// </summary>
    internal static void ApplyResponse(ServerReply value)
    {
        Settings().Ads = value.Response.Ads;
        Settings().Movies = value.Response.Movies;
        Settings().Courses = new List<Course>();
        Settings().Notifies = value.Response.Notifies;
        Settings().UserData = value.Response.UserData;
        Settings().Licenses = new List<License>();
        foreach (License license in value.Response.Licenses)
        {
            // The new License gets its own course list, but the lists hold the same Course
            // objects, so the serial and watermark set below also show through License.Courses.
            Settings().Licenses.Add(new License { Error = license.Error, Serial = license.Serial, Courses = license.Courses.Select(c => c).ToList() });
            foreach (Course course in license.Courses)
            {
                course.Serial = license.Serial;
                course.Watermark = license.Watermark;
                Settings().Courses.Add(course);
            }
        }
        Settings().Save();
    }

    /// <summary>
    /// Makes up to 100 attempts to end other running instances and exits the application if they
    /// all fail.
    /// </summary>
    private static void EnsureSingleInstance()
    {
        Log.Write(StringDecoder.Decode(-597582533), false, false);
        if (!InstanceGuard.KillOtherInstances(maxRetry: 100))
        {
            Log.Write(StringDecoder.Decode(-597582564), false, true);
            ExitApplication(ExitReason.KillOtherInstanceErrorReachMaximumeRetry, false);
        }
    }

    internal static void RunSecurityChecks()
    {
        // The timer is started first so its ticks also run while the checks below execute; the
        // instance is discarded here.
        _ = new PeriodicTimer(OnCheckTick, 1e3);

        // Each failed check calls ExitApplication, which normally does not return, so later checks
        // run only when the earlier ones pass.
        if (!InstanceGuard.IsElevated())
        {
            Log.Write(StringDecoder.Decode(-597582397), false, true);
            ExitApplication(ExitReason.RequireAdministrator, false);
        }

        if (!AdminChecker.IsAdministrator())
        {
            Log.Write(StringDecoder.Decode(-597582420), false, true);
            ExitApplication(ExitReason.RequireAdministrator, false);
        }

        if (MultiCourse.VirtualMachine.IsVirtualMachine())
        {
            Log.Write(StringDecoder.Decode(-597582451), false, true);
            ExitApplication(ExitReason.VirtualMachineDetected, false);
        }

        // A hardware check failure adds its code to the log line and exits with the same reason as
        // virtual machine detection.
        if (HardwareChecks.TryGetFailure(out string failCode))
        {
            Log.Write(StringDecoder.Decode(-597582239) + failCode, false, true);
            ExitApplication(ExitReason.VirtualMachineDetected, false);
        }

        // Each monitor pairs an exit reason with a period value and a check method, for
        // SecurityMonitor to run repeatedly after this method returns.
        SecurityMonitor.Register(ExitReason.IllegaProcessDetected, 1e3, IsIllegalProcessRunning);
        SecurityMonitor.Register(ExitReason.DebuggerDetected, 250, IsDebuggerAttached);
        SecurityMonitor.Register(ExitReason.DebuggerRemoved, 250, AdminChecker.DebuggerWasRemoved);
        SecurityMonitor.Register(ExitReason.RemoteDebuggerDetected, 250, IsRemoteDebuggerAttached);
        SecurityMonitor.Register(ExitReason.RemoteDesktopSessionDetected, 250, IsRemoteDesktopSession);
        SecurityMonitor.Register(ExitReason.GpuRecordersDetected, 3000, AreGpuRecordersRunning);
        SecurityMonitor.Register(ExitReason.AntiCaptureFailed, 500, HasAntiCaptureFailed);

    }

    private static void RegisterExceptionHandlers()
    {
        Application.ThreadException += OnThreadException;
        AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
    }

    /// <summary>
    /// Application.Run blocks on the message loop until the main window closes.
    /// </summary>
    internal static void RunMainForm()
    {
        Log.Write(StringDecoder.Decode(-597582256), false, false);
        Application.Run(new MainWindow());
    }

    internal static void LoadSettings()
    {
        Log.Write(StringDecoder.Decode(-597582302), false, false);
        Settings(MultiCourse.Settings.Load());
        Settings().Initialize();
    }

    /// <summary>
    /// Environment.GetCommandLineArgs includes the executable as element 0, so exactly one user
    /// argument is expected. With no argument, or one shorter than 3 characters after trimming,
    /// only the settings are loaded.
    /// </summary>
    internal static void ProcessCommandLine()
    {
        Log.Write(StringDecoder.Decode(-597582275), false, false);
        string[] args = Environment.GetCommandLineArgs();
        if (args == null || args.Length != 2 || args[1] == null || args[1].Trim().Length < 3)
        {
            LoadSettings();
            return;
        }
        string argValue = args[1].Trim();
        Log.Write(StringDecoder.Decode(-597582316) + argValue, false, false);
        // The 3-character minimum keeps Substring(1, 2) in range; for "C:\f" it takes ":\". When
        // validation is off, every argument leads to the exit branch.
        if (AppConstants.EnableValidation && argValue.Substring(1, 2).Equals(StringDecoder.Decode(-597582090)))
        {
            LoadSettings();
            OpenFile(argValue);
            return;
        }
        else
        {
            Log.Write(StringDecoder.Decode(-597582081), false, false);
            ExitApplication(ExitReason.CommandLineErrorUnknown, false);
        }
    }
    /// <summary>
    /// Accepts a file only if it exists and has a readable header. If the header's serial is not
    /// among the known serials, a purchase dialog must return OK. The return after each
    /// ExitApplication stops the method if exiting did not end the process.
    /// </summary>
    private static void OpenFile(string argValue)
    {
        if (!File.Exists(argValue))
        {
            Log.Write(StringDecoder.Decode(-597582156), false, false);
            ExitApplication(ExitReason.FileNotExists, false);
            return;
        }

        var header = HeaderReader.Read(argValue);
        if (header == null)
        {
            Log.Write(StringDecoder.Decode(-597582180), false, false);
            ExitApplication(ExitReason.InvalidFileHeader, false);
            return;
        }

        // FirstOrDefault returns null when no known serial matches the header's serial, which
        // triggers the purchase dialog.
        string serial = CollectSerials()?.FirstOrDefault(s => s == header.Info.Serial);
        if (serial == null)
        {
            PurchaseDialog purchaseDialog = new PurchaseDialog { TextContent = header.GetDescription() };
            if (purchaseDialog.ShowDialog() != DialogResult.OK)
            {
                Log.Write(StringDecoder.Decode(-597582016), false, false);
                ExitApplication(ExitReason.Successfully, false);
                return;
            }
        }
        // After a matching serial or an OK from the dialog, the file path and header are stored
        // for later use.
        LicensePath(argValue);
        CurrentHeader(header);

    }

    internal static void StartAdPopup()
    {
        if (AppConstants.EnableAds)
        {
            Log.Write(StringDecoder.Decode(-597582037), false, false);
            // The popup runs its own modal loop on a separate thread so it does not block the
            // caller. A new Thread is a foreground thread, so an open popup keeps the process
            // alive until it closes or ExitApplication runs.
            new Thread(ShowAdPopup).Start();
        }
    }

    private static void ShowAdPopup()
    {

        AdPopup adPopup = new AdPopup();
        if (adPopup.AdShown())
        {
            adPopup.ShowDialog();
        }
        else
        {
            // When ads are just disabled, ErrorMessage() is null and only the prefix text is
            // logged.
            Log.Write(StringDecoder.Decode(-597582076) + adPopup.ErrorMessage(), false, false);
        }
    }

    /// <summary>
    /// The process exit code is the numeric value of the ExitReason. The restart flag only
    /// suppresses the elapsed-time log line here.
    /// </summary>
    internal static void ExitApplication(ExitReason reason, bool restart)
    {
        int code = (int)reason;

        if (!restart)
        {
            // Elapsed time since the static constructor; a call 1.25 seconds after start logs 1250
            // milliseconds.
            TimeSpan dist = DateTime.Now - StartTime();
            Log.Write(string.Format(StringDecoder.Decode(-597582054), reason, dist.TotalMilliseconds), false, false);
        }

        try
        {
            Environment.Exit(code);
        }
        catch { }

        //Environment.Exit() will not guarantee quit for some very rare cases
        try
        {
            // If both exit attempts fail, the method returns to its caller, which is why callers
            // return right after calling it.
            WindowNative.TerminateProcess(CurrentProcess().Handle, code);
        }
        catch { }
    }
}
