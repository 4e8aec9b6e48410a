/*
 * Opaque native C++ class of 24 bytes, matching invalid_argument's size, without fields.
 */
namespace std.experimental
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct bad_optional_access
    {
    }
}
