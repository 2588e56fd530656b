/*
 * Growable byte list that stores each byte passed through Mask with its index and returns it
 * through Unmask; both helpers come from the other part of this partial class. Writing beyond the
 * end fills the gap with masked zeros. Dispose clears the list and sets it to null, so any later
 * call throws.
 */
using System;
using System.Collections.Generic;

sealed partial class EmptyByteStore : IByteStore, IDisposable
{
    List<byte> data = new List<byte>();

    public EmptyByteStore()
    {

    }

    public int Count()
    {
        return data.Count;
    }

    public void Clear()
    {
        data.Clear();
    }

    public IByteStore CreateNew()
    {
        return new EmptyByteStore();
    }

    public void Dispose()
    {
        Clear();
        data = null;
    }

    /// <summary>
    /// An index outside 0..Count-1 throws from the list indexer.
    /// </summary>
    public void ReadAt(int index, out byte value)
    {
        value = Unmask(data[index], index);
    }

    /// <summary>
    /// Overwrites an existing slot or grows the list up to the index. With Count 2, WriteAt(4) adds
    /// Mask(0, 2) and Mask(0, 3) and then the value at 4, giving Count 5. A negative index goes to
    /// the indexer, which throws.
    /// </summary>
    public void WriteAt(int index, ref byte value)
    {
        int required = data.Count;
        while (true)
        {
            if (required > index)
            {
                data[index] = Mask(value, index);
                break;
            }

            if (required == index)
            {
                data.Add(Mask(value, required));
                break;
            }

            data.Add(Mask(0, required));
            required++;
        }
    }
}

/// <summary>
/// Attribute that stores a single level byte for the element it marks.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
[Vault]
sealed class LevelAttribute : Attribute
{
    public readonly byte Level;

    public LevelAttribute(byte level)
    {
        Level = level;
    }
}
