/*
 * Native C++ type, marked for managed code, with no fields declared.
 */
namespace std
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [NativeCppClass, StructLayout(LayoutKind.Sequential)]
    internal struct codecvt_base
    {
    }
}
