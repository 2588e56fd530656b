/// <summary>
/// Each value is the process exit code.
/// </summary>
internal enum ExitReason
{
    Successfully = 0,
    Failed,
    KillOtherInstanceErrorReachMaximumeRetry,
    RequireAdministrator,
    VirtualMachineDetected,
    IllegaProcessDetected,
    DebuggerDetected,
    DebuggerRemoved,
    RemoteDebuggerDetected,
    RemoteDesktopSessionDetected,
    GpuRecordersDetected,
    AntiCaptureFailed,
    CommandLineErrorUnknown,
    FileNotExists,
    InvalidFileHeader
}
