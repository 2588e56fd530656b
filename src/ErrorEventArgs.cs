using System;
using System.Diagnostics;

public sealed class ErrorEventArgs : EventArgs
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ContextType context;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string title;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string message;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string detail;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly uint? code;

    public ErrorEventArgs(ContextType context, string title, string message, string detail, uint? code)
    {
        this.context = context;
        this.title = title;
        this.message = message;
        this.detail = detail;
        this.code = code;
    }

    public ContextType Context()
    {
        return context;
    }

    public string Title2()
    {
        return title;
    }

    public string Message2()
    {
        return message;
    }

    public string Detail2()
    {
        return detail;
    }

    public uint? Code2()
    {
        return code;
    }
}
