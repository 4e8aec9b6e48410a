namespace std
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// String of 2-byte characters, laid out as std.al; capacity 7 means inline.
    /// </summary>
    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 32)]
    internal struct ao
    {
    }
}
