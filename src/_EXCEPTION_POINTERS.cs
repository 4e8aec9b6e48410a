/*
 * Native exception record type, marked for managed code, with no fields declared.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass, StructLayout(LayoutKind.Sequential)]
internal struct _EXCEPTION_POINTERS
{
}
