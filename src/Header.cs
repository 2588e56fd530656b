/// <summary>
/// The header of a course file: the file's first line, as DataContract JSON.
/// </summary>
public sealed class Header
{
    public HeaderInfo Info { get; set; }

    public string GetDescription()
    {
        return Info.Description;
    }
}

public sealed class HeaderInfo
{
    public string Serial { get; set; }

    public string Description { get; set; }
}
