/*
 * Opaque native C++ class of 368 bytes, held by value with unchecked buffer layout.
 */
namespace tiny.formats
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 368)]
    [UnsafeValueType]
    internal struct xmp_reader
    {
    }
}
