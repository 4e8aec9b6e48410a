using System;
using System.Runtime.InteropServices;

/// <summary>
/// The module lock's object, kept alive through the GCHandle stored in lockHandle.
/// </summary>
internal partial class Module1
{
    internal static object aze()
    {
        ValueType handle = GetLockHandle();
        return handle != null ? ((GCHandle)handle).Target : null;
    }

    internal static unsafe void azd(object value)
    {
        lockHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
    }

    internal static unsafe void azf()
    {
        GCHandle.FromIntPtr(new IntPtr(lockHandle)).Free();
        lockHandle = null;
    }
}
