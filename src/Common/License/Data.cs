namespace Common.License
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Holds one byte vector (std.an), released by aun.
    /// </summary>
    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct Data
    {
    }
}
