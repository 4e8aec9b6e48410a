using System;
using System.Runtime.InteropServices;

/// <summary>
/// Native strings (std.al, and std.ao with 2-byte characters): 16 bytes of inline characters or
/// the heap pointer, then the size and the capacity, each a UInt64.
/// </summary>
internal partial class Module1
{
    internal static unsafe void agj(std.al * self, bool built, UInt64 newSize)
    {
        TidyString(self, built, newSize, 1);
    }

    internal static unsafe void akk(std.ao * self, bool built, UInt64 newSize)
    {
        TidyString(self, built, newSize, 2);
    }

    /// <summary>
    /// Assigns at most count characters of right from pos, moving onto the heap when they do not
    /// fit. A pos past right's size is out of range, as in the native code.
    /// </summary>
    internal static unsafe void agk(std.al * self, std.al * right, UInt64 pos, UInt64 count)
    {
        UInt64 rightSize = ((UInt64 *)right)[2];
        if (pos > rightSize)
        {
            throw new ArgumentOutOfRangeException(nameof(pos), "invalid string position");
        }

        UInt64 size = Math.Min(count, rightSize - pos);
        Byte * source = StringCharacters(right) + pos;
        UInt64 capacity = ((UInt64 *)self)[3];
        if (size > capacity)
        {
            // The new block is filled before the old one is released.
            Byte * block = (Byte *)@new(size + 1);
            Buffer.MemoryCopy(source, block, size, size);
            TidyString(self, true, 0, 1);
            *(Byte **)self = block;
            ((UInt64 *)self)[3] = size;
        }
        else
        {
            Buffer.MemoryCopy(source, StringCharacters(self), capacity, size);
        }

        ((UInt64 *)self)[2] = size;
        StringCharacters(self)[size] = 0;
    }

    /// <summary>
    /// Takes right's content, inline characters or the heap pointer, and leaves right empty.
    /// </summary>
    internal static unsafe void ait(std.al * self, std.al * right)
    {
        Buffer.MemoryCopy(right, self, 32, 32);
        ((UInt64 *)right)[2] = 0;
        ((UInt64 *)right)[3] = 15;
        *(Byte *)right = 0;
    }

    /// <summary>
    /// The C string as a System.String, as msclr.interop marshals a const char*.
    /// </summary>
    internal static unsafe string axf(SByte * text)
    {
        return Marshal.PtrToStringAnsi((IntPtr)text);
    }

    /// <summary>
    /// Capacity 15 means the characters are inline; above it they are on the heap.
    /// </summary>
    private static unsafe Byte * StringCharacters(std.al * self)
    {
        return ((UInt64 *)self)[3] > 15 ? *(Byte **)self : (Byte *)self;
    }

    /// <summary>
    /// When built, releases heap characters; then the string is inline again with newSize and a
    /// terminating 0.
    /// </summary>
    private static unsafe void TidyString(void * self, bool built, UInt64 newSize, Int32 characterSize)
    {
        UInt64 inlineCapacity = (UInt64)(16 / characterSize - 1);
        if (built && ((UInt64 *)self)[3] > inlineCapacity)
        {
            delete(*(void **)self);
        }

        ((UInt64 *)self)[3] = inlineCapacity;
        ((UInt64 *)self)[2] = newSize;
        for (Int32 i = 0; i < characterSize; i++)
        {
            ((Byte *)self)[newSize * (UInt64)characterSize + (UInt64)i] = 0;
        }
    }
}
