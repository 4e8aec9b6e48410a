/*
 * Opaque native C++ class of 40 bytes; members live only in native code.
 */
namespace std
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 40)]
    internal struct _System_error
    {
    }
}
