/// <summary>
/// User data carried by server replies and settings; it has no members.
/// </summary>
public sealed class UserInfo
{
}
