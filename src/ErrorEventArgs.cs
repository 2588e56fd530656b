/*
 * Immutable error report for event handlers that carries a context, title, message, detail and an
 * optional numeric code. Every value is set once in the constructor and read through accessor
 * methods, and no value is checked, so nulls are kept as given. The code is nullable, so "no code"
 * stays distinct from 0.
 */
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

    public string Title()
    {
        return title;
    }

    public string Message()
    {
        return message;
    }

    public string Detail()
    {
        return detail;
    }

    public uint? Code()
    {
        return code;
    }
}
