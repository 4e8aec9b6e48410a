/*
 * Opaque native C++ class of 24 bytes, sequential layout, no visible fields.
 */
namespace msgpack.v2
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct @object
    {
    }
}
