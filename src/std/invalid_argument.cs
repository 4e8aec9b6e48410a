/*
 * Opaque native C++ class of 24 bytes with sequential layout, no fields.
 */
namespace std
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct invalid_argument
    {
    }
}
