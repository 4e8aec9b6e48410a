namespace Common
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Destroyed as a Common.License.Data, so it is one.
    /// </summary>
    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct SerializedData
    {
    }
}
