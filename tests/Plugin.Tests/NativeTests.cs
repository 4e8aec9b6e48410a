/*
 * Lays out native objects by hand in stack or module-heap memory and checks Module1's native
 * helpers on them. Strings go through MakeString and Text; the other tests cover a linked list
 * walked to its null link, vector and zone releases, msgpack integer conversions, open modes and
 * codecvt unshift. Every layout is written as raw 8-byte fields, so its offsets must match the
 * native side.
 */
using System;
using System.Linq;
using System.Text;
using Xunit;

/// <summary>
/// Native strings, containers, releases, msgpack integers, codecvt and open modes, laid out as the
/// module's native side lays them out.
/// </summary>
public unsafe class NativeTests
{
    /// <summary>
    /// A std.al holding text: inline up to 15 characters, else on the module's heap.
    /// </summary>
    private static void MakeString(std.al * self, string text)
    {
        UInt64 size = (UInt64)text.Length;
        UInt64 * fields = (UInt64 *)self;
        Byte * characters = (Byte *)self;
        // Field 3 is the capacity, where 15 means the inline buffer, and field 2 is the length;
        // longer text moves to the heap, with its pointer in field 0.
        fields[3] = 15;
        if (size > 15)
        {
            // One extra byte holds the terminating zero: the 26-character long text below takes 27
            // bytes and has capacity 26.
            characters = (Byte *)Module1.@new(size + 1);
            *(Byte **)self = characters;
            fields[3] = size;
        }

        System.Runtime.InteropServices.Marshal.Copy(Encoding.ASCII.GetBytes(text), 0, (IntPtr)characters, text.Length);
        characters[size] = 0;
        fields[2] = size;
    }

    private static string Text(std.al * self)
    {
        UInt64 * fields = (UInt64 *)self;
        // A capacity above 15 means field 0 points to the characters; otherwise they start at the
        // object itself. The zero after the last character is checked as well.
        Byte * characters = fields[3] > 15 ? *(Byte **)self : (Byte *)self;
        Assert.Equal(0, characters[fields[2]]);
        return Encoding.ASCII.GetString(characters, (Int32)fields[2]);
    }

    [Fact]
    public void StringsAssignMoveAndDestroy()
    {
        std.al * strings = stackalloc std.al[3];
        std.al * target = strings, shortText = strings + 1, longText = strings + 2;
        MakeString(target, "");
        MakeString(shortText, "short");
        MakeString(longText, "a text longer than fifteen");

        // Assigning the short text and then the long one moves target from inline storage to the
        // heap, which the capacity above 15 confirms.
        Module1.Assign(target, shortText);
        Assert.Equal("short", Text(target));
        Module1.Assign(target, longText);
        Assert.Equal("a text longer than fifteen", Text(target));
        Assert.True(((UInt64 *)target)[3] > 15);
        // agk copies 4 characters from offset 2: "a text…" gives "text". Offset 6 lies past the
        // end of the 5-character "short", so that call throws.
        Module1.agk(target, longText, 2, 4);
        Assert.Equal("text", Text(target));
        Assert.Throws<ArgumentOutOfRangeException>(() => Module1.agk(target, shortText, 6, 1));

        // A move takes the source's text and leaves the source empty, both for heap text and for
        // inline text.
        Module1.MoveAssign(target, longText);
        Assert.Equal("a text longer than fifteen", Text(target));
        Assert.Equal("", Text(longText));
        Module1.MoveAssign(longText, shortText);
        Assert.Equal("short", Text(longText));
        Assert.Equal("", Text(shortText));

        // Destroy leaves an empty string with its capacity back at 15, the inline state.
        Module1.Destroy(target);
        Assert.Equal("", Text(target));
        Assert.Equal(15uL, ((UInt64 *)target)[3]);
    }

    [Fact]
    public void ListIteratesToTheNullLink()
    {
        // Two nodes of two Int64 each: the first links to the second, whose null link ends the
        // list. Following each node's first field from Begin until it equals End gives 2 steps.
        Int64 * nodes = stackalloc Int64[4];
        nodes[0] = (Int64)(nodes + 2);
        nodes[2] = 0;
        Int64 list = (Int64)nodes;
        Int64 position, end;
        Module1.End((std.cu *)&list, (std.ct *)&end);
        Int32 count = 0;
        for (Module1.Begin((std.cu *)&list, (std.ct *)&position); position != end; position = *(Int64 *)position)
        {
            count++;
        }

        Assert.Equal(2, count);
    }

    [Fact]
    public void ReleasesLeaveVectorsAndZonesEmpty()
    {
        // A 16-byte vector whose last and end-of-storage pointers sit 8 and 16 bytes past first;
        // Destroy must set all three pointers to null.
        void ** vector = stackalloc void *[3];
        vector[0] = Module1.@new(16);
        vector[1] = (Byte *)vector[0] + 8;
        vector[2] = (Byte *)vector[0] + 16;
        Module1.Destroy((std.cz *)vector);
        Assert.True(vector[0] == null && vector[1] == null && vector[2] == null);

        // Two blocks chained newest first through their first field; avv must leave the zone
        // pointer null.
        void * older = Module1.@new(16);
        *(void **)older = null;
        void * newer = Module1.@new(16);
        *(void **)newer = older;
        void * zone = newer;
        Module1.avv((msgpack.v1.zone *)&zone);
        Assert.True(zone == null);
    }

    [Fact]
    public void MsgpackIntegersConvertOnlyWhenPositiveAndInRange()
    {
        // Field 0 is the msgpack type tag and field 1 the value. With tag 2, 200 fits a byte, 300
        // fits only 32 bits and 2^40 fits only 64 bits. Tag 3 is refused even by AsUInt64.
        Int64 * obj = stackalloc Int64[3];
        obj[0] = 2;
        obj[1] = 200;
        Assert.Equal(200, Module1.AsByte((msgpack.v1.@object *)obj));
        obj[1] = 300;
        Assert.Throws<InvalidCastException>(() => Module1.AsByte((msgpack.v1.@object *)obj));
        Assert.Equal(300u, Module1.AsUInt32((msgpack.v1.@object *)obj));
        obj[1] = 1L << 40;
        Assert.Throws<InvalidCastException>(() => Module1.AsUInt32((msgpack.v1.@object *)obj));
        Assert.Equal(1uL << 40, Module1.AsUInt64((msgpack.v1.@object *)obj));
        obj[0] = 3;
        Assert.Throws<InvalidCastException>(() => Module1.AsUInt64((msgpack.v1.@object *)obj));
    }

    [Fact]
    public void OpenModesAndCodecvtUnshift()
    {
        // The owner pointer is null, so only the mode decides the result; mode 3, for example,
        // gives 0.
        Assert.Equal(new[] { 2, 4, 0, 6, 10 }, new[] { 1, 2, 3, 0, 9 }.Select(mode => Module1.ConvertOpenMode(null, mode)));

        // With state 0 or 1, unshift returns 0 and leaves mid at first. With state 2 it returns 2,
        // the codecvt error result.
        Int64 state = 0;
        SByte * first = (SByte *)8, mid;
        Assert.Equal(0, Module1.CodecvtUnshift(null, (_Mbstatet *)&state, first, first, &mid));
        Assert.True(mid == first);
        state = 1;
        Assert.Equal(0, Module1.CodecvtUnshift(null, (_Mbstatet *)&state, first, first, &mid));
        state = 2;
        Assert.Equal(2, Module1.CodecvtUnshift(null, (_Mbstatet *)&state, first, first, &mid));
    }
}
