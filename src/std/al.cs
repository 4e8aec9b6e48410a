namespace std
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// std::string: 16 bytes of inline characters or the heap pointer, then size and capacity
    /// (UInt64 each). Capacity 15 means the characters are inline.
    /// </summary>
    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 32)]
    internal struct al
    {
    }
}
