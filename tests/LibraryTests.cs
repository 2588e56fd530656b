/*
 * Checks small helpers on their own: RadixNumber's digit text, RegistryEntry's keys under the
 * current user, FourCcConverter's four-character codes, ArrayComparer, and ObjectValue copying. It
 * does not derive from AppTest, since it sets no resource folder.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Xunit;

public class LibraryTests
{
    [Fact]
    public void RadixNumberWritesDigitsFromTheAlphabetAndReadsThemBack()
    {
        string alphabet = StringDecoder.cdu(-597585512);

        // Each digit of 305 picks the alphabet symbol at that index, highest digit first, and
        // parsing that text gives 305 back.
        Assert.Equal(new string(new[] { alphabet[3], alphabet[0], alphabet[5] }), new RadixNumber(305).Text());
        Assert.Equal(305L, (long)new RadixNumber(new RadixNumber(305).Text()));
        // Zero still writes one digit, the alphabet's first symbol, rather than an empty text.
        Assert.Equal(alphabet[0].ToString(), new RadixNumber(0).Text());
    }

    [Fact]
    public void RegistryEntryWritesAndRemovesTheHandlerKeys()
    {
        RegistryEntry entry = new RegistryEntry();
        entry.AppName("CoursePlayerTest");
        entry.IconPath("icon.ico");
        entry.Command("open %1");
        // The handler key is a fixed prefix plus the app name, opened under the current user's
        // hive.
        string key = StringDecoder.cdu(-597570676) + entry.AppName();

        entry.Register(true);
        using (RegistryKey written = Registry.CurrentUser.OpenSubKey(key))
        {
            // The key's default value is the app name; two subkeys hold the icon path and the
            // command as their default values.
            Assert.Equal("CoursePlayerTest", written.GetValue(null));
            Assert.Equal("icon.ico", written.OpenSubKey(StringDecoder.cdu(-597570441)).GetValue(null));
            Assert.Equal("open %1", written.OpenSubKey(StringDecoder.cdu(-597570495)).GetValue(null));
        }

        // Removing twice checks that a removal with the keys already gone does not throw.
        entry.Register(false);
        entry.Register(false);
        Assert.Null(Registry.CurrentUser.OpenSubKey(key));
    }

    [Fact]
    public void FourCcConvertsBetweenTextNumberAndMemory()
    {
        uint riff = FourCcConverter.ParseFourCc("RIFF");
        Assert.Equal(0x46464952u, riff);
        Assert.Equal(string.Format(StringDecoder.Decode(-597562939), 'R', 'I', 'F', 'F'), FourCcConverter.FormatFourCc(riff));

        IntPtr memory = Marshal.AllocHGlobal(4);
        try
        {
            FourCcConverter.WriteFourCc("WAVE", memory);
            // WriteFourCc stores the same 32-bit value that ParseFourCc returns.
            Assert.Equal(FourCcConverter.ParseFourCc("WAVE"), (uint)Marshal.ReadInt32(memory));
        }
        finally
        {
            Marshal.FreeHGlobal(memory);
        }

        // Codes must be exactly four characters; three or five give ArgumentException.
        Assert.Throws<ArgumentException>(() => FourCcConverter.ParseFourCc("RIF"));
        Assert.Throws<ArgumentException>(() => FourCcConverter.WriteFourCc("RIFFS", memory));
    }

    [Fact]
    public void ArraysEqualComparesItemByItem()
    {
        int[] items = { 1, 2, 3 };

        Assert.True(ArrayComparer.ArraysEqual(items, new[] { 1, 2, 3 }));
        // Two nulls count as equal, while a null against an array and arrays of different lengths
        // do not.
        Assert.True(ArrayComparer.ArraysEqual(null, null));
        Assert.False(ArrayComparer.ArraysEqual(items, new[] { 1, 2, 4 }));
        Assert.False(ArrayComparer.ArraysEqual(items, new[] { 1, 2 }));
        Assert.False(ArrayComparer.ArraysEqual(items, null));
    }

    [Fact]
    public void ObjectValueCopiesValueAndTypeAndClonesShallow()
    {
        ObjectValue original = new ObjectValue();
        original.Value(new object());
        original.Type(typeof(object));

        TypedValue copy = new ObjectValue().CopyFrom(original);
        TypedValue clone = original.Clone();

        // Both the copy and the clone share the very same value object and keep the type, so the
        // copy is shallow.
        Assert.Same(original.Value(), copy.Value());
        Assert.Equal(typeof(object), copy.Type());
        Assert.Same(original.Value(), clone.Value());
        Assert.Equal(typeof(object), clone.Type());
    }
}
