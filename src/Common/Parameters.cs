namespace Common
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Holds one std.al, released by anc.
    /// </summary>
    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 32)]
    internal struct Parameters
    {
    }
}
