namespace Common.License
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Destroyed as a std.al, so it is one.
    /// </summary>
    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 32)]
    internal struct Header
    {
    }
}
