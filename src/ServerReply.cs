/*
 * The reply to a server call. Its response carries ads, movies, notices, user data and licences
 * for AppState to apply.
 */
using System.Collections.Generic;

internal sealed class ServerReply
{
    public ServerResponse Response { get; set; }
}

internal sealed class ServerResponse
{
    public MultiCourse.Ads Ads { get; set; }

    public List<string> Movies { get; set; }

    public List<MultiCourse.Notify> Notifies { get; set; }

    public UserInfo UserData { get; set; }

    public List<License> Licenses { get; set; }
}
