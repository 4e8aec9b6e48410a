/*
 * Opaque native C++ class of 56 bytes, held by value, with unchecked buffer layout.
 */
namespace Photoshop.Legacy
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 56)]
    [UnsafeValueType]
    internal struct Slice
    {
    }
}
