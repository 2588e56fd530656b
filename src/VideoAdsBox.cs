/// <summary>
/// A public type that has no members and runs no code.
/// </summary>
public sealed class VideoAdsBox
{
}
