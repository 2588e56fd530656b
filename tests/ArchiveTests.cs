/*
 * Tests PackageArchive on real files under the resource folder. They pack three files of growing
 * size, read the entry table back, and extract with up-to-date files skipped. They also check that
 * bad archives and names outside the target are refused, and that AppState.ExtractPayload unpacks
 * into the resource directory. Folder gives each step a fresh place, so runs never see each
 * other's files.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

public class ArchiveTests : AppTest
{
    // Pack takes the files that match the hidden search pattern; with the stand-in that is
    // the pattern's own id, so each folder holds one file of that name.
    private static readonly string Packed = StringDecoder.Decode(-597583789);

    /// <summary>
    /// Makes a new folder under Resources with a random name, so each call starts empty.
    /// </summary>
    private static string Folder()
    {
        return Directory.CreateDirectory(Path.Combine(Resources, Guid.NewGuid().ToString("N"))).FullName;
    }

    private static string PackFolder(string archive)
    {
        string source = Folder();
        // The same file name at three depths (root, a, and a/b) checks that relative paths survive
        // packing.
        string[] names = { Packed, Path.Combine("a", Packed), Path.Combine("a", "b", Packed) };
        for (int i = 0; i < names.Length; i++)
        {
            string path = Path.Combine(source, names[i]);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // File i holds 1000 * (i + 1) bytes, giving sizes 1000, 2000 and 3000, and its byte
            // pattern is shifted by i so no two files match.
            File.WriteAllBytes(path, Enumerable.Range(0, 1000 * (i + 1)).Select(n => (byte)(n * 7 + i)).ToArray());
            // Whole-second UTC times a day apart, because FileEntry stores whole seconds and the
            // restored times must compare exactly.
            File.SetLastWriteTimeUtc(path, new DateTime(2020, 1, 2 + i, 3, 4, 5, DateTimeKind.Utc));
        }

        new PackageArchive(source).Pack(archive);
        return source;
    }

    [Fact]
    public void PackReadAndExtractKeepFilesAndSkipUpToDateOnes()
    {
        string archive = Path.Combine(Folder(), "course.pak");
        string source = PackFolder(archive);

        using (FileStream stream = File.OpenRead(archive))
        {
            var entries = PackageArchive.ReadEntries(stream);
            Assert.Equal(3, entries.Count);
            Assert.Equal(new uint[] { 1000, 2000, 3000 }, entries.Select(e => e.Size()).OrderBy(s => s));
            // The data lies back to back after the table, at the end of the file. With 1000 + 2000
            // + 3000 = 6000 bytes, the first offset is the length minus 6000, and each next entry
            // starts where the previous one ends.
            Assert.Equal(stream.Length - 6000, entries[0].Offset());
            Assert.Equal(entries[0].Offset() + entries[0].Size(), entries[1].Offset());
        }

        string dest = Folder();
        PackageArchive.ExtractResource(archive, dest);
        foreach (string file in Directory.GetFiles(source, Packed, SearchOption.AllDirectories))
        {
            // The copy's path is the original's path relative to source, placed under dest.
            string copy = dest + file.Substring(source.Length);
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(copy));
            Assert.Equal(File.GetLastWriteTimeUtc(file), File.GetLastWriteTimeUtc(copy));
        }

        // Same size and timestamp: kept as it is. Another timestamp: extracted again.
        string kept = Path.Combine(dest, Packed);
        string replaced = Path.Combine(dest, "a", Packed);
        DateTime keptTime = File.GetLastWriteTimeUtc(kept);
        // Same size and write time as the entry but zeroed bytes. IsUpToDate compares only size
        // and timestamp, so extraction must leave these zeros alone.
        File.WriteAllBytes(kept, new byte[1000]);
        File.SetLastWriteTimeUtc(kept, keptTime);
        // Right size of 2000 but a fresh write time, so the entry no longer matches and the file
        // is written again.
        File.WriteAllBytes(replaced, new byte[2000]);
        PackageArchive.ExtractResource(archive, dest);
        Assert.Equal(new byte[1000], File.ReadAllBytes(kept));
        Assert.Equal(File.ReadAllBytes(Path.Combine(source, "a", Packed)), File.ReadAllBytes(replaced));
    }

    [Fact]
    public void ExtractRefusesAnotherFormatAndNamesOutsideTheFolder()
    {
        // Sixteen zero bytes are not an archive, so reading the entry table must fail.
        Assert.ThrowsAny<Exception>(() => PackageArchive.ReadEntries(new MemoryStream(new byte[16])));

        string archive = Path.Combine(Folder(), "evil.pak");
        byte[] name = Encoding.ASCII.GetBytes("../evil");
        // A hand-written archive whose single entry is named ../evil and carries one byte of data,
        // which would land outside the target folder.
        using (BinaryWriter writer = new BinaryWriter(File.Create(archive)))
        {
            writer.Write(Encoding.ASCII.GetBytes(StringDecoder.Decode(-597576753)));
            writer.Write((byte)1);
            writer.Write((ushort)1);
            writer.Write((byte)name.Length);
            writer.Write(name);
            writer.Write(1u);
            writer.Write(0);
            writer.Write((byte)1);
        }

        // Extraction must reject that name with InvalidDataException.
        Assert.Throws<InvalidDataException>(() => PackageArchive.ExtractResource(archive, Folder()));
    }

    [Fact]
    public void ExtractPayloadExtractsThePayloadIntoTheResourceDirectory()
    {
        string work = Folder();
        string previous = Environment.CurrentDirectory;
        // The payload is placed by name in the current directory. The test switches into work and
        // restores the old directory in finally, so other tests are unaffected.
        Environment.CurrentDirectory = work;
        try
        {
            PackFolder(Path.Combine(work, StringDecoder.Decode(-597582554)));
            AppState.ExtractPayload();
        }
        finally
        {
            Environment.CurrentDirectory = previous;
        }

        // The deepest file, 3000 bytes, arrives under Resources/a/b with its path kept.
        Assert.Equal(3000, new FileInfo(Path.Combine(Resources, "a", "b", Packed)).Length);
    }
}
