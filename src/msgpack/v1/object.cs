namespace msgpack.v1
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// msgpack object: the Int32 type at offset 0 (2 positive integer, 3 negative integer), the
    /// value at offset 8.
    /// </summary>
    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct @object
    {
        [NativeCppClass, StructLayout(LayoutKind.Sequential)]
        internal struct implicit_type
        {
        }
    }
}
