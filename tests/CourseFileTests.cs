/*
 * Checks that HeaderReader parses JSON only from a course file's first line. A file whose JSON
 * sits on a later line gives no header.
 */
using System.IO;
using Xunit;

public class CourseFileTests : AppTest
{
    [Fact]
    public void HeaderReaderReadsTheFirstLineOrGivesNull()
    {
        Directory.CreateDirectory(Resources);
        string course = Path.Combine(Resources, "with.course");
        string plain = Path.Combine(Resources, "without.course");
        File.WriteAllText(course, "{\"Info\":{\"Serial\":\"S-1\",\"Description\":\"Course one\"}}\nvideo bytes");
        File.WriteAllText(plain, "video bytes\n{\"Info\":{\"Serial\":\"S-1\"}}");

        Header header = HeaderReader.Read(course);

        Assert.Equal("S-1", header.Info.Serial);
        Assert.Equal("Course one", header.GetDescription());
        // The first line here is plain text, so parsing fails and Read gives null.
        Assert.Null(HeaderReader.Read(plain));
    }
}
