using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Eight-byte conversion state; CodecvtUnshift reads its first 16 bits.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct _Mbstatet
{
}
