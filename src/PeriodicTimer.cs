using System;
using System.Threading;

/// <summary>
/// Calls back every interval on a background thread, which also keeps the timer alive.
/// </summary>
internal sealed class PeriodicTimer
{
    public PeriodicTimer(Action callback, double intervalMs)
    {
        new Thread(() =>
        {
            while (true)
            {
                Thread.Sleep(TimeSpan.FromMilliseconds(intervalMs));
                callback();
            }
        }) { IsBackground = true }.Start();
    }
}
