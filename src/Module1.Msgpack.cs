using System;

/// <summary>
/// msgpack integer conversions. Only a positive integer (type 2) that fits the width converts;
/// anything else is msgpack's type_error, a bad_cast.
/// </summary>
internal partial class Module1
{
    internal static unsafe Byte awx(msgpack.v1.@object * obj)
    {
        UInt64 value = awv(obj);
        if (value > Byte.MaxValue)
        {
            throw new InvalidCastException();
        }

        return (Byte)value;
    }

    internal static unsafe UInt32 aww(msgpack.v1.@object * obj)
    {
        UInt64 value = awv(obj);
        if (value > UInt32.MaxValue)
        {
            throw new InvalidCastException();
        }

        return (UInt32)value;
    }

    internal static unsafe UInt64 awv(msgpack.v1.@object * obj)
    {
        if (*(Int32 *)obj != 2)
        {
            throw new InvalidCastException();
        }

        return *(UInt64 *)((Byte *)obj + 8);
    }
}
