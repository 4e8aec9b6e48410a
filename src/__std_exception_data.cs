/*
 * Native exception data type, marked for managed code, with no fields declared.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass, StructLayout(LayoutKind.Sequential)]
internal struct __std_exception_data
{
}
