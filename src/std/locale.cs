/*
 * Declares the native std::locale, with its nested id, _Locimp and facet classes, as empty managed
 * structs so that pointers to them can be typed.
 */
namespace std
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [NativeCppClass, StructLayout(LayoutKind.Sequential)]
    internal struct locale
    {
        [NativeCppClass, StructLayout(LayoutKind.Sequential)]
        internal struct id
        {
        }

        [NativeCppClass, StructLayout(LayoutKind.Sequential)]
        internal struct _Locimp
        {
        }

        [NativeCppClass, StructLayout(LayoutKind.Sequential)]
        internal struct facet
        {
        }
    }
}
