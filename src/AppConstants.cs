/*
 * Holds the resource folder, left unexpanded for callers to expand, and two feature switches.
 */
using System.IO;

internal static class AppConstants
{
    internal static readonly string ResourceDirectory = Path.Combine("%LOCALAPPDATA%", "CoursePlayer");

    internal const bool EnableValidation = true;

    internal const bool EnableAds = true;
}
