namespace msgpack.v1
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The pointer to the newest chunk; each chunk starts with the pointer to the one before.
    /// </summary>
    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct zone
    {
    }
}
