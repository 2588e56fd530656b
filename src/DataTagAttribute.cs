/*
 * Attribute that attaches raw bytes to a code element. The single-byte constructor wraps the byte
 * in a one-element array, while the array constructor keeps the caller's array, so later changes
 * to that array show through Data.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property |
                    AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter |
                    AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
[Map]
sealed class DataTagAttribute : Attribute
{
    public readonly byte[] Data;

    public DataTagAttribute(byte data)
    {
        Data = new byte[] { data };
    }

    public DataTagAttribute(byte[] data)
    {
        Data = data;
    }
}
