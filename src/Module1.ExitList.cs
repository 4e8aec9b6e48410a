using System;
using System.Runtime.InteropServices;

/// <summary>
/// The exit lists: function pointers stored encoded, with begin and end pointers kept encoded too.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// Begin and end of the process exit list, and its capacity in entries.
    /// </summary>
    internal static unsafe void ** aej;

    internal static unsafe void ** aen;

    internal static UInt64 aek;

    /// <summary>
    /// Appends func to the process exit list, doubling the list when it is full. Returns -1 when
    /// there is no list.
    /// </summary>
    internal static unsafe Int32 _atexit_m(delegate*<void> func)
    {
        if (aej == null)
        {
            return -1;
        }

        void ** begin = (void **)DecodePointer(aej);
        void ** end = (void **)DecodePointer(aen);
        UInt64 count = (UInt64)(end - begin);
        if (count == aek)
        {
            aek *= 2;
            begin = (void **)Marshal.ReAllocHGlobal((IntPtr)begin, (IntPtr)(Int64)(aek * 8)).ToPointer();
            end = begin + count;
            aej = (void **)EncodePointer(begin);
        }

        *end = EncodePointer(func);
        aen = (void **)EncodePointer(end + 1);
        return 0;
    }

    internal static unsafe void _exit_callback()
    {
        RunExitList(ref aej, ref aen, ref aek);
    }

    internal static unsafe void _app_exit_callback()
    {
        RunExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain, ref __exit_list_size_app_domain);
    }

    /// <summary>
    /// Calls the list's functions, last registered first, frees the list and drops the lock
    /// reference that set it up.
    /// </summary>
    private static unsafe void RunExitList(ref void ** encodedBegin, ref void ** encodedEnd, ref UInt64 size)
    {
        if (encodedBegin == null)
        {
            return;
        }

        void ** begin = (void **)DecodePointer(encodedBegin);
        void ** end = (void **)DecodePointer(encodedEnd);
        while (end > begin)
        {
            end--;
            ((delegate*<void>)DecodePointer(*end))();
        }

        Marshal.FreeHGlobal((IntPtr)begin);
        encodedBegin = null;
        encodedEnd = null;
        size = 0;
        UninitializeLock();
    }

    /// <summary>
    /// The module's own per-process at-exit function: flushes the C runtime's output streams.
    /// </summary>
    internal static unsafe void azq()
    {
        fflush(null);
    }
}
