/*
 * Names a native C++ class as an empty managed struct for typed pointers.
 */
namespace tiny
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [NativeCppClass, StructLayout(LayoutKind.Sequential)]
    internal struct eq
    {
    }
}
