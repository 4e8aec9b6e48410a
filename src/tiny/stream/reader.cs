/*
 * Opaque native C++ class of 224 bytes; managed code sees only its size.
 */
namespace tiny.stream
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 224)]
    internal struct reader
    {
    }
}
