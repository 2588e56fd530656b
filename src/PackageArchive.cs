/*
 * Packs every file under a source directory into one archive and extracts such an archive into a
 * folder. The layout is a magic byte sequence, a version byte and a ushort file count, then for
 * each entry a name-length byte, the ASCII name, a uint size and an int timestamp, then all
 * contents back to back in entry order. ReadEntries derives each entry's offset by adding up the
 * sizes from the end of the header. ExtractResource uses those offsets to copy only out-of-date
 * files and then restores their timestamps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

public sealed class PackageArchive
{
    private readonly string sourceDirectory;
    private readonly List<FileEntry> entries = new List<FileEntry>();

    /// <summary>
    /// The stored directory is later stripped from each file path in AddFile to form the relative
    /// names kept in the archive.
    /// </summary>
    public PackageArchive(string sourceDirectory)
    {
        if (sourceDirectory == null)
            throw new ArgumentNullException(StringDecoder.Decode(-597576736));
        if (!Directory.Exists(sourceDirectory))
            throw new Exception(StringDecoder.Decode(-597576725));

        this.sourceDirectory = sourceDirectory;
    }

    private static readonly byte FormatVersion = 1;
    private static readonly byte[] Magic = Encoding.ASCII.GetBytes(StringDecoder.Decode(-597576753));

    /// <summary>
    /// Records only metadata; the file content is read later in Pack. The limits are a size that
    /// fits a uint, a name of at most 255 ASCII bytes and a write time no earlier than
    /// FileEntry.MinTimestamp.
    /// </summary>
    private void AddFile(string path)
    {
        if (string.IsNullOrEmpty(path))
            throw new ArgumentNullException(StringDecoder.Decode(-597576743));
        if (!File.Exists(path))
            throw new Exception(StringDecoder.Decode(-597576788) + path + StringDecoder.Decode(-597576783));

        FileInfo fi = new FileInfo(path);

        if (fi.Length > uint.MaxValue)
            throw new Exception(string.Format(StringDecoder.Decode(-597576819), uint.MaxValue));

        uint fileSize = Convert.ToUInt32(fi.Length);
        // Removes the directory and one separator, so "C:\data\img\a.png" under "C:\data" becomes
        // "img\a.png". The source directory is expected without a trailing separator.
        string fileName = path.Substring(sourceDirectory.Length + 1);
        int fileNameLen = Encoding.ASCII.GetBytes(fileName).Length;

        if (fileNameLen > byte.MaxValue)
            throw new Exception(string.Format(StringDecoder.Decode(-597576598), byte.MaxValue));

        //Check if the timestamp is smaller than the min value (sneaky)
        if (fi.LastWriteTimeUtc < FileEntry.MinTimestamp)
            throw new Exception(string.Format(StringDecoder.Decode(-597576657), FileEntry.MinTimestamp.ToString()));

        int timeStampVal = FileEntry.ToTimestamp(fi.LastWriteTimeUtc);
        FileEntry entry = new FileEntry();
        entry.Size(fileSize);
        entry.Timestamp(timeStampVal);
        entry.Name(fileName);
        entries.Add(entry);
    }

    /// <summary>
    /// Entries are cleared first so repeated calls do not pile up. Since a count of 65535 or more
    /// is rejected, at most 65534 files fit.
    /// </summary>
    public void Pack(string outPath)
    {
        string[] dataFiles = Directory.GetFiles(sourceDirectory, StringDecoder.Decode(-597583789), SearchOption.AllDirectories);

        entries.Clear();
        foreach (string dataFile in dataFiles)
            AddFile(dataFile);

        if (entries.Count >= ushort.MaxValue)
            throw new Exception(string.Format(StringDecoder.Decode(-597576678), ushort.MaxValue));

        ushort numFiles = Convert.ToUInt16(entries.Count);

        // File.Create overwrites any existing file at outPath.
        using (FileStream stream = File.Create(outPath))
        {
            using (BinaryWriter bw = new BinaryWriter(stream))
            {
                // Write(byte[]) writes the raw bytes with no length prefix, which is why readers
                // take exactly Magic.Length bytes.
                bw.Write(Magic);
                bw.Write(FormatVersion);
                bw.Write(numFiles);

                foreach (FileEntry info in entries)
                {
                    byte[] nameBytes = Encoding.ASCII.GetBytes(info.Name());
                    byte nameLen = Convert.ToByte(nameBytes.Length);
                    bw.Write(nameLen);
                    bw.Write(nameBytes);
                    bw.Write(info.Size());
                    bw.Write(info.Timestamp());
                }

                // Contents are read again here, so each file must still have the size recorded in
                // AddFile for the offsets computed on reading to line up.
                foreach (FileEntry info in entries)
                {
                    string fileName = Path.Combine(sourceDirectory, info.Name());
                    byte[] fileData = File.ReadAllBytes(fileName);
                    bw.Write(fileData);
                }
            }
        }
    }

    /// <summary>
    /// Also returns false when ReadBytes came back short at the end of the stream, because the
    /// lengths then differ.
    /// </summary>
    private static bool BytesEqual(byte[] array1, byte[] array2)
    {
        if (array1.Length != array2.Length)
            return false;

        for (int i = 0; i < array1.Length; i++)
        {
            if (array1[i] != array2[i])
                return false;
        }

        return true;
    }

    /// <summary>
    /// The BinaryReader is not disposed, which leaves the caller's stream open for the content
    /// copy. Newer format versions are rejected and equal or older ones are accepted.
    /// </summary>
    public static List<FileEntry> ReadEntries(Stream stream)
    {
        BinaryReader br = new BinaryReader(stream);

        byte[] magic = br.ReadBytes(Magic.Length);
        if (!BytesEqual(magic, Magic))
            throw new Exception(StringDecoder.Decode(-597576505));

        byte formatVersion = br.ReadByte();
        if (formatVersion > FormatVersion)
            throw new Exception(StringDecoder.Decode(-597576488));

        ushort numFiles = br.ReadUInt16();

        List<FileEntry> returnInfo = new List<FileEntry>();

        for (int i = 0; i < numFiles; i++)
        {
            byte fileNameLen = br.ReadByte();

            byte[] fileNameBytes = br.ReadBytes(fileNameLen);
            string fileName = Encoding.ASCII.GetString(fileNameBytes);

            uint fileSize = br.ReadUInt32();
            int timeStampVal = br.ReadInt32();

            FileEntry entry = new FileEntry();
            entry.Size(fileSize);
            entry.Timestamp(timeStampVal);
            entry.Name(fileName);
            returnInfo.Add(entry);
        }

        // Offsets are absolute stream positions: if the header ends at 40 and sizes are 100 and
        // 20, the offsets are 40 and 140.
        long offset = stream.Position;

        foreach (FileEntry info in returnInfo)
        {
            info.Offset(offset);
            offset += info.Size();
        }

        return returnInfo;
    }

    /// <summary>
    /// Seeks to the absolute offset and copies in 4 KB chunks, trimming the last chunk. For 5000
    /// bytes it copies 4096 and then 904 and stops. For 0 bytes it writes nothing, and an early end
    /// of stream stops with fewer bytes.
    /// </summary>
    private static void CopyRange(Stream inStream, Stream outStream, long offset, long numBytes)
    {
        inStream.Seek(offset, SeekOrigin.Begin);

        byte[] buff = new byte[4096];
        long numRead = 0;

        while (true)
        {
            int read = inStream.Read(buff, 0, buff.Length);

            if (read < 1)
                break;

            if ((numRead + read) >= numBytes)
                read = (int)(numBytes - numRead);

            numRead += read;

            outStream.Write(buff, 0, read);

            if (numRead >= numBytes)
                break;
        }
    }

    /// <summary>
    /// Both paths are resolved to full form, and the root gets a trailing separator so that
    /// "C:\out2\x" does not count as inside "C:\out". The comparison ignores case, and an empty
    /// base means the current directory.
    /// </summary>
    private static bool IsInsideFolder(string baseFolder, string path)
    {
        string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            root += Path.DirectorySeparatorChar;

        return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Looks for a manifest resource with the given name first and then a file at that path. If
    /// neither exists, it logs and exits.
    /// </summary>
    public static void ExtractResource(string packedResourceName, string destFolder)
    {
        Stream inStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(packedResourceName);

        if (inStream == null && File.Exists(packedResourceName))
            inStream = File.OpenRead(packedResourceName);

        if (inStream == null)
        {
            Log.Write(packedResourceName + StringDecoder.Decode(-597576521), false, false);
            AppState.ExitApplication(ExitReason.Failed, false);
        }

        try
        {
            // One stream serves both the header and the contents; CopyRange seeks to each entry's
            // offset, so the copy does not depend on where the previous one stopped.
            List<FileEntry> contentsInfo = ReadEntries(inStream);

            foreach (FileEntry info in contentsInfo)
            {
                string destPath = Path.Combine(destFolder, info.Name());

                // Rejects names such as "..\x" or rooted paths that resolve outside the
                // destination; the exception stops the remaining entries, and the finally block
                // still closes the stream.
                if (!IsInsideFolder(destFolder, destPath))
                    throw new InvalidDataException("Package entry name points outside the destination folder: " + info.Name());

                // Entries for which FileEntry.IsUpToDate reports the destination as current are
                // skipped without being rewritten.
                if (info.IsUpToDate(destPath))
                    continue; //Only replace the file if needed

                string parentDirectory = Path.GetDirectoryName(destPath);
                if (!Directory.Exists(parentDirectory))
                    Directory.CreateDirectory(parentDirectory);

                // FileMode.Create truncates an existing file so that no old bytes remain past the
                // new length.
                using (FileStream outStream = File.Open(destPath, FileMode.Create, FileAccess.Write, FileShare.Write))
                {
                    CopyRange(inStream, outStream, info.Offset(), info.Size());
                }

                // The stored timestamp is applied after the using block has closed the file, so no
                // later write on that handle changes it.
                FileEntry.ApplyTimestamp(destPath, info.Timestamp());
            }
        }
        finally
        {
            inStream.Dispose();
        }
    }
}
