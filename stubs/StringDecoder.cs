// Stand-in for the program's hidden strings. It decodes nothing and holds no plain text:
// each call returns the id's own decimal text.
using System.Globalization;

internal static class StringDecoder
{
    internal static string Decode(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }

    internal static string cdu(int id)
    {
        return Decode(id);
    }
}

internal static class Decoding
{
    internal static void Initialize()
    {
    }
}
