using System;
using System.IO;

/// <summary>
/// One file of a PackageArchive. The timestamp is stored as whole seconds since MinTimestamp.
/// </summary>
public sealed class FileEntry
{
    public static readonly DateTime MinTimestamp = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    private uint size;
    private int timestamp;
    private string name;
    private long offset;

    public uint Size()
    {
        return size;
    }

    public void Size(uint value)
    {
        size = value;
    }

    public int Timestamp()
    {
        return timestamp;
    }

    public void Timestamp(int value)
    {
        timestamp = value;
    }

    public string Name()
    {
        return name;
    }

    public void Name(string value)
    {
        name = value;
    }

    public long Offset()
    {
        return offset;
    }

    public void Offset(long value)
    {
        offset = value;
    }

    public static int ToTimestamp(DateTime value)
    {
        return (int)(value.ToUniversalTime() - MinTimestamp).TotalSeconds;
    }

    /// <summary>
    /// True when the file at path already has this entry's size and timestamp.
    /// </summary>
    public bool IsUpToDate(string path)
    {
        FileInfo file = new FileInfo(path);
        return file.Exists && file.Length == Size() && ToTimestamp(file.LastWriteTimeUtc) == Timestamp();
    }

    public static void ApplyTimestamp(string path, int value)
    {
        File.SetLastWriteTimeUtc(path, MinTimestamp.AddSeconds(value));
    }
}
