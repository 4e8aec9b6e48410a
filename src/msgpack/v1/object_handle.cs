/*
 * Opaque native C++ class occupying 32 bytes, fields hidden from managed code.
 */
namespace msgpack.v1
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 32)]
    internal struct object_handle
    {
    }
}
