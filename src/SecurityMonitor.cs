using System;
using System.Collections.Generic;

internal static class SecurityMonitor
{
    private static readonly List<Check> checks = new List<Check>();

    internal static void Register(ExitReason reason, double intervalMs, Func<bool> check)
    {
        lock (checks)
            checks.Add(new Check(reason, intervalMs, check));
    }

    /// <summary>
    /// Runs the checks whose interval has passed since their last run, and gives the reason of
    /// the first that returns true, or null.
    /// </summary>
    internal static ExitReason? RunDueChecks()
    {
        DateTime now = DateTime.UtcNow;
        lock (checks)
        {
            foreach (Check check in checks)
            {
                if ((now - check.LastRun).TotalMilliseconds < check.IntervalMs)
                    continue;

                check.LastRun = now;
                if (check.Test())
                    return check.Reason;
            }
        }

        return null;
    }

    private sealed record Check(ExitReason Reason, double IntervalMs, Func<bool> Test)
    {
        public DateTime LastRun { get; set; }
    }
}
