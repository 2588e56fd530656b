using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

internal static class HeaderReader
{
    /// <summary>
    /// Gives the header on the first line of the course file, or null when it holds none.
    /// </summary>
    internal static Header Read(string path)
    {
        byte[] line = Encoding.UTF8.GetBytes(File.ReadLines(path).FirstOrDefault() ?? string.Empty);
        try
        {
            Header header = (Header)new DataContractJsonSerializer(typeof(Header)).ReadObject(new MemoryStream(line));
            return header.Info == null ? null : header;
        }
        catch (SerializationException)
        {
            return null;
        }
    }
}
