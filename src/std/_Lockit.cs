/*
 * Opaque native C++ class of only 4 bytes, held by value.
 */
namespace std
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct _Lockit
    {
    }
}
