/*
 * Opaque native C++ class of 128 bytes; managed code sees only its size.
 */
namespace msgpack.v2.detail
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 128)]
    internal struct create_object_visitor
    {
    }
}
