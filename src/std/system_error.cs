/*
 * Opaque native C++ class of 40 bytes, same size as _System_error.
 */
namespace std
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 40)]
    internal struct system_error
    {
    }
}
