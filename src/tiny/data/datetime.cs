/*
 * Opaque native C++ class of 12 bytes, fields kept on the native side.
 */
namespace tiny.data
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct datetime
    {
    }
}
