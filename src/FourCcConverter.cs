/*
 * Converts between 32-bit values and four-character codes in little-endian order, with the first
 * character in the lowest byte, so "ABCD" becomes 0x44434241 and formats back the same way. Both
 * string-taking methods reject input whose length is not exactly 4.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

public static class FourCcConverter
{
    /// <summary>
    /// Each byte from low to high becomes one character argument of the format string.
    /// </summary>
    public static string FormatFourCc(uint type)
    {
        return string.Format(StringDecoder.Decode(-597562939),
                                       (char)(type & 0xFF),
                                       (char)((type >> 8) & 0xFF),
                                       (char)((type >> 16) & 0xFF),
                                       (char)((type >> 24) & 0xFF));
    }

    public static uint ParseFourCc(string str)
    {
        if (str.Length != 4)
            throw new ArgumentException(StringDecoder.Decode(-597562928), StringDecoder.Decode(-597562950));

        byte[] bytes = Encoding.ASCII.GetBytes(str);

        return (uint)bytes[0] | ((uint)bytes[1] << 8) | ((uint)bytes[2] << 16) | ((uint)bytes[3] << 24);
    }

    /// <summary>
    /// Writes the four ASCII bytes to unmanaged memory starting at ptr; the caller must provide at
    /// least 4 writable bytes there.
    /// </summary>
    public static void WriteFourCc(string str, IntPtr ptr)
    {
        if(str.Length!= 4)
            throw new ArgumentException(StringDecoder.Decode(-597562928), StringDecoder.Decode(-597562995));

        byte[] bytes = Encoding.ASCII.GetBytes(str);

        for (int i = 0; i < 4; i++)
            Marshal.WriteByte(ptr, i, bytes[i]);
    }
}
