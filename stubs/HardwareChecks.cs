// Stand-in for the Windows hardware queries behind the start-up checks: a plain answer that
// lets the program run here.
internal static class HardwareChecks
{
    internal static bool TryGetFailure(out string failure)
    {
        failure = null;
        return false;
    }
}
