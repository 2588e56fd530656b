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
        StartTime2(DateTime.Now);
        StartupTask2(new Task(() => Decoding.Initialize()));
        StartupTask2().Start();
        CurrentProcess2(Process.GetCurrentProcess());
        ExePath2(CurrentProcess2().MainModule.FileName);
        BaseDirectory2(Path.GetDirectoryName(ExePath2()));
        SettingsPath2(Path.Combine(Environment.ExpandEnvironmentVariables(AppConstants.ResourceDirectory), "settings.json"));
        string extraIconFile = Path.Combine(BaseDirectory2(), StringDecoder.Decode(-597582505));
        AppIcon(File.Exists(extraIconFile) ? new Icon(extraIconFile) : Icon.ExtractAssociatedIcon(ExePath2()));
    }

    internal static Form MainForm2()
    {
        return mainForm;
    }

    internal static void MainForm2(Form value)
    {
        mainForm = value;
    }

    internal static MultiCourse.Settings Settings2()
    {
        return settings;
    }

    internal static void Settings2(MultiCourse.Settings value)
    {
        settings = value;
    }

    internal static string[] CollectSerials()
    {
        List<string> filterStrings = new List<string>();
        if (Settings2() != null)
        {
            if (Settings2().Serials != null && Settings2().Serials.Count > 0)
            {
                filterStrings.AddRange(Settings2().Serials);
            }

            if (Settings2().Licenses != null && Settings2().Licenses.Count > 0)
            {
                filterStrings.AddRange(Settings2().Licenses.Select(l => l.Serial));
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

    internal static Task StartupTask2()
    {
        return startupTask;
    }

    private static void StartupTask2(Task value)
    {
        startupTask = value;
    }

    internal static Course Session2()
    {
        return session;
    }

    internal static void Session2(Course value)
    {
        session = value;
    }

    internal static MultiCourse.Lesson Configuration2()
    {
        return configuration;
    }

    internal static void Configuration2(MultiCourse.Lesson value)
    {
        configuration = value;
    }

    internal static string SettingsPath2()
    {
        return settingsPath;
    }

    private static void SettingsPath2(string value)
    {
        settingsPath = value;
    }

    internal static string ServerUrl2()
    {
        return serverUrl;
    }

    internal static void ServerUrl2(string value)
    {
        serverUrl = value;
    }

    internal static string ClientToken2()
    {
        return clientToken;
    }

    internal static void ClientToken2(string value)
    {
        clientToken = value;
    }

    internal static int RetryCount2()
    {
        return retryCount;
    }
    internal static void RetryCount2(int value)
    {
        retryCount = value;
    }

    internal static DateTime StartTime2()
    {
        return startTime;
    }

    private static void StartTime2(DateTime value)
    {
        startTime = value;
    }

    internal static Process CurrentProcess2()
    {
        return currentProcess;
    }

    private static void CurrentProcess2(Process value)
    {
        currentProcess = value;
    }

    internal static string LicensePath2()
    {
        return licensePath;
    }

    internal static void LicensePath2(string value)
    {
        licensePath = value;
    }

    internal static string ExePath2()
    {
        return exePath;
    }
    private static void ExePath2(string value)
    {
        exePath = value;
    }

    internal static string BaseDirectory2()
    {
        return baseDirectory;
    }
    private static void BaseDirectory2(string value)
    {
        baseDirectory = value;
    }

    internal static Header CurrentHeader2()
    {
        return currentHeader;
    }

    internal static void CurrentHeader2(Header value)
    {
        currentHeader = value;
    }

    internal static void ExtractPayload()
    {
        string resDir = Environment.ExpandEnvironmentVariables(AppConstants.ResourceDirectory);
        PackageArchive.ExtractResource(StringDecoder.Decode(-597582554), resDir);
    }

    internal static void ApplyResponse(ServerReply value)
    {
        Settings2().Ads = value.Response.Ads;
        Settings2().Movies = value.Response.Movies;
        Settings2().Courses = new List<Course>();
        Settings2().Notifies = value.Response.Notifies;
        Settings2().UserData = value.Response.UserData;
        Settings2().Licenses = new List<License>();
        foreach (License license in value.Response.Licenses)
        {
            Settings2().Licenses.Add(new License { Error = license.Error, Serial = license.Serial, Courses = license.Courses.Select(c => c).ToList() });
            foreach (Course course in license.Courses)
            {
                course.Serial = license.Serial;
                course.Watermark = license.Watermark;
                Settings2().Courses.Add(course);
            }
        }
        Settings2().Save();
    }

    private static void EnsureSingleInstance()
    {
        Log.Write(StringDecoder.Decode(-597582533), false, false);
        if (!InstanceGuard.KillOtherInstances(maxRetry: 100))
        {
            Log.Write(StringDecoder.Decode(-597582564), false, true);
            ExitApplication(ExitReason.KillOtherInstanceErrorReachMaximumeRetry, false);
        }
        return;
    }

    internal static void RunSecurityChecks()
    {
        _ = new PeriodicTimer(OnCheckTick, 1e3);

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

        if (HardwareChecks.TryGetFailure(out string failCode))
        {
            Log.Write(StringDecoder.Decode(-597582239) + failCode, false, true);
            ExitApplication(ExitReason.VirtualMachineDetected, false);
        }

        Monitor2.Register(ExitReason.IllegaProcessDetected, 1e3, IsIllegalProcessRunning);
        Monitor2.Register(ExitReason.DebuggerDetected, 250, IsDebuggerAttached);
        Monitor2.Register(ExitReason.DebuggerRemoved, 250, AdminChecker.DebuggerWasRemoved);
        Monitor2.Register(ExitReason.RemoteDebuggerDetected, 250, IsRemoteDebuggerAttached);
        Monitor2.Register(ExitReason.RemoteDesktopSessionDetected, 250, IsRemoteDesktopSession);
        Monitor2.Register(ExitReason.GpuRecordersDetected, 3000, AreGpuRecordersRunning);
        Monitor2.Register(ExitReason.AntiCaptureFailed, 500, HasAntiCaptureFailed);

    }

    private static void RegisterExceptionHandlers()
    {
        Application.ThreadException += OnThreadException;
        AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
    }

    internal static void RunMainForm()
    {
        Log.Write(StringDecoder.Decode(-597582256), false, false);
        Application.Run(new MainWindow());
    }

    internal static void LoadSettings()
    {
        Log.Write(StringDecoder.Decode(-597582302), false, false);
        Settings2(MultiCourse.Settings.Load());
        Settings2().Initialize();
    }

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
        LicensePath2(argValue);
        CurrentHeader2(header);

    }

    internal static void StartAdPopup()
    {
        if (AppConstants.EnableTelemetry)
        {
            Log.Write(StringDecoder.Decode(-597582037), false, false);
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
            Log.Write(StringDecoder.Decode(-597582076) + adPopup.ErrorMessage(), false, false);
        }
    }

    internal static void ExitApplication(ExitReason value, bool restart)
    {
        int code = (int)value;

        if (!restart)
        {
            TimeSpan dist = DateTime.Now - AppState.StartTime2();
            Log.Write(string.Format(StringDecoder.Decode(-597582054), value, dist.TotalMilliseconds), false, false);
        }

        try
        {
            Environment.Exit(code);
        }
        catch { }

        //Environment.Exit() will not guarantee quit for some very rare cases
        try
        {
            WindowNative.TerminateProcess(CurrentProcess2().Handle, code);
        }
        catch { }
    }
}
