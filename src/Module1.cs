/*
 * Declares the native entry points that the managed half of a mixed-mode module calls, and adds
 * small managed helpers that run alongside them. The native side covers CRT memory and stdio,
 * locale and codecvt facets, stream buffers, image encoders, and signature checking. The helpers
 * are error-code mappers, destructors that forward to shared routines, codecvt stubs, an event-log
 * writer, and module lifetime support. Initialize raises the shared count ads and then runs ayn;
 * on failure it calls Cleanup and throws ModuleLoadException with the message stored through
 * SetTarget. Cleanup and DomainUnload each lower ads, and only the call that brings it to zero
 * runs ayq. The lock helpers keep a GCHandle-based lock object with a reference count, and the
 * atexit setup stores encoded begin and end pointers for its exit lists.
 */
using System;
using System.Threading;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using b;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;
using msclr.interop;
using System.Diagnostics;
using System.Security;
using System.Security.Permissions;

internal partial class Module1
{
    /// <summary>
    /// Reverses EncodePointer. Exit-list pointers stored by _initatexit_m and
    /// _initatexit_app_domain are opaque until they pass through this call.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [SuppressUnmanagedCodeSecurity]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    public extern static unsafe void* DecodePointer(void * _Ptr);

    /// <summary>
    /// Kernel32 mixes the pointer with a per-process secret, so the returned value cannot be
    /// dereferenced directly. A round trip through DecodePointer in the same process gives back the
    /// original address.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    public extern static unsafe void* EncodePointer(void * _Ptr);

    /// <summary>
    /// Latch holding 0 or 1. DomainUnload sets it with Interlocked.Exchange, so its unload work
    /// runs at most once until ResetDomainUninitialized puts it back to 0. FixedAddressValueType
    /// keeps the static at one address, so native code can hold a pointer to it.
    /// </summary>
    [FixedAddressValueType]
    internal static Int32 domainUninitialized;

    /// <summary>
    /// The three Progress markers and isDefaultDomain are only cleared here, each by its own Reset
    /// method, which sets it to the zero value.
    /// </summary>
    [FixedAddressValueType]
    internal static Progress nativeVtablesProgress;

    [FixedAddressValueType]
    internal static Progress nativeProgress;

    /// <summary>
    /// DomainUnload returns at once while this is 0, so unload handling only happens after
    /// something sets it nonzero.
    /// </summary>
    [FixedAddressValueType]
    internal static Int32 domainInitialized;

    [FixedAddressValueType]
    internal static bool isDefaultDomain;

    [FixedAddressValueType]
    internal static Progress perProcessProgress;

    [FixedAddressValueType]
    internal static Progress perAppDomainProgress;

    /// <summary>
    /// Set to the encoded begin pointer at setup, so it must also be decoded before use. The exit
    /// lists are void**: Mono cannot compile code that names a pointer to a function pointer.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void ** __onexitend_app_domain;

    /// <summary>
    /// Raw GCHandle value for the lock object, or null when no handle is recorded. GetLockHandle
    /// turns it back into a GCHandle, and SetLockObject clears it before handing the new object to
    /// azd.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void * lockHandle;

    /// <summary>
    /// Counts InitializeLock calls not yet matched by UninitializeLock. AddLockReference resets it
    /// to 0 whenever it creates a new lock object. It is changed with plain ++ and --, not
    /// Interlocked.
    /// </summary>
    [FixedAddressValueType]
    internal static Int32 lockReferenceCount;

    /// <summary>
    /// Capacity of the app-domain exit list in entries. _initatexit_app_domain sets it to 32
    /// because its 256-byte block holds 32 eight-byte pointers.
    /// </summary>
    [FixedAddressValueType]
    internal static UInt64 __exit_list_size_app_domain;

    /// <summary>
    /// Encoded start of the app-domain exit list. DecodePointer must be applied to it before it is
    /// dereferenced.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void ** __onexitbegin_app_domain;

    /// <summary>
    /// Methods marked MethodImplOptions.Unmanaged with no DllImport are bound to native code inside
    /// the same image, not loaded from a separate DLL.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void _invalid_parameter_noinfo_noreturn();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static Int32 __CxxQueryExceptionSize();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void _CxxThrowException(void * p0, _s__ThrowInfo * p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe Int32 __CxxDetectRethrow(void * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void __CxxUnregisterExceptionObject(void * p0, Int32 p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe Int32 __CxxExceptionFilter(void * p0, void * p1, Int32 p2, void * p3);

    /// <summary>
    /// Both delete overloads bind to CRT free. free reads only the pointer, so the size argument p1
    /// of this overload is passed but has no effect.
    /// </summary>
    [DllImport("msvcrt", EntryPoint = "free", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void delete(void * p0, UInt64 p1);

    [DllImport("msvcrt", EntryPoint = "free", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void delete(void * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void __std_exception_copy(__std_exception_data * p0, __std_exception_data * p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void ThrowLengthError(SByte * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void ThrowOutOfRange(SByte * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void ThrowBadAlloc();

    /// <summary>
    /// Bound to malloc, not to a throwing allocator. When allocation fails the caller receives null
    /// instead of an exception.
    /// </summary>
    [DllImport("msvcrt", EntryPoint = "malloc", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void * @new(UInt64 p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe Int32 __CxxRegisterExceptionObject(void * p0, void * p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void * memmove(void * p0, void * p1, UInt64 p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void DeleteArray(void * p0, UInt64 p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void __std_exception_destroy(__std_exception_data * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void ThrowBadFunctionCall();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe UInt64 GetLocaleIdIndex(std.locale.id * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void AddLocaleFacet(std.locale._Locimp * p0, std.locale.facet * p1, UInt64 p2);

    /// <summary>
    /// Follows the codecvt out signature. It converts UTF-16 characters in [p2, p3) to bytes in
    /// [p5, p6). It writes the stopping points to *p4 and *p7 and returns a codecvt_base result
    /// code.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe Int32 WideCodecvtOut(std.am * p0, _Mbstatet * p1, Char * p2, Char * p3, Char ** p4, SByte * p5, SByte * p6, SByte ** p7);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe std.am * ConstructWideCodecvt(std.am * p0, UInt64 p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void DestroyWideCodecvt(std.am * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe std.aq * ConstructErrorWithMessage(std.aq * p0, SByte * p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe std.locale._Locimp * InitLocale([MarshalAs(UnmanagedType.U1)] bool p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe std.locale._Locimp * SetGlobalLocale(std.locale._Locimp * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void * memchr(void * p0, Int32 p1, UInt64 p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe tiny.fk * ConstructEncoder(tiny.fk * p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void DestroyEncoder(tiny.fk * p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void EncoderSetLayout(tiny.fk * p0, tiny.gfx.layout * p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void EncoderSetDimensions(tiny.fk * p0, tiny.data.dimensions * p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void EncoderSetBuffer(tiny.fk * p0, tiny.data.buffer * p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe tiny.gfx.row * EncoderFirstRow(tiny.fk * p0, tiny.gfx.row * p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe tiny.gfx.row * EncoderNextRow(tiny.fk * p0, tiny.gfx.row * p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe std.er * EncoderFinish(tiny.fk * p0, std.er * p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe tiny.eq * ConstructBitmapEncoder(tiny.eq * p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void DestroyBitmapEncoder(tiny.eq * p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void BitmapEncoderSetBitmap(tiny.eq * p0, tiny.gfx.bitmap * p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe std.er * BitmapEncoderFinish(tiny.eq * p0, std.er * p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe tiny.gfx.row * ConstructRow(tiny.gfx.row * p0, Byte * p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal extern static unsafe bool CodecvtBaseAlwaysNoconv(std.codecvt_base * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void DestroyInputStream(std.ar * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe std.at * AttachStreamBuffer(std.at * p0, std.av * p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void DestroyOutputStream(std.au * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void DestroyStreamBuffer(std.av * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void DestroyIosBase(std.aw * p0);

    /// <summary>
    /// NarrowCodecvtIn, NarrowCodecvtOut and NarrowCodecvtUnshift take the same pointer triples as
    /// WideCodecvtOut. Each reports how far it got through the out-parameters, so a partial result
    /// can be resumed from those positions.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe Int32 NarrowCodecvtIn(std.ap * p0, _Mbstatet * p1, SByte * p2, SByte * p3, SByte ** p4, SByte * p5, SByte * p6, SByte ** p7);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe Int32 NarrowCodecvtOut(std.ap * p0, _Mbstatet * p1, SByte * p2, SByte * p3, SByte ** p4, SByte * p5, SByte * p6, SByte ** p7);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe std.ar * ConstructInputStream(std.ar * p0, std.av * p1, Int32 p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe std.au * ConstructOutputStream(std.au * p0, std.av * p1, [MarshalAs(UnmanagedType.U1)] bool p2, Int32 p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe SByte * GetReadBegin(std.av * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void SetWriteArea(std.av * p0, SByte * p1, SByte * p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe SByte * GetReadCurrent(std.av * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe SByte * GetWriteCurrent(std.av * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe SByte * GetWriteEnd(std.av * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void SetReadArea(std.av * p0, SByte * p1, SByte * p2, SByte * p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe SByte * GetReadEnd(std.av * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe SByte * GetWriteBegin(std.av * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe SByte * DecrementReadPointer(std.av * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe SByte * IncrementWritePointer(std.av * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe SByte * IncrementReadPointer(std.av * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe std.aw * ConstructIos(std.aw * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void ClearIosState(std.aw * p0, Int32 p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe Int32 NarrowCodecvtUnshift(std.ap * p0, _Mbstatet * p1, SByte * p2, SByte * p3, SByte ** p4);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void InitStreamBuffer(std.av * p0, SByte ** p1, SByte ** p2, Int32 * p3, SByte ** p4, SByte ** p5, Int32 * p6);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void InitStreamBuffer(std.av * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe std.locale * GetStreamBufferLocale(std.av * p0, std.locale * p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe std.av * ConstructStreamBuffer(std.av * p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void ParseUInt32(UInt32 * p0, SByte * p1, void * p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void ParseUInt64(UInt64 * p0, SByte * p1, void * p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void ParseUInt16(UInt16 * p0, SByte * p1, void * p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void ParseInt16(Int16 * p0, SByte * p1, void * p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void ParseInt32(Int32 * p0, SByte * p1, void * p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void ParseInt64(Int64 * p0, SByte * p1, void * p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe UInt64 GetCodecvtCategory(std.locale.facet ** p0, std.locale * p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void * malloc(UInt64 p0);

    /// <summary>
    /// The UCRT call that exposes the addresses of a FILE's internal base pointer, current pointer
    /// and remaining count. A stream buffer can use these to read and write the FILE's own buffer
    /// directly.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe Int32 _get_stream_buffer_pointers(_iobuf * p0, SByte *** p1, SByte *** p2, Int32 ** p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe Int32 _fseeki64(_iobuf * p0, Int64 p1, Int32 p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe Int32 fsetpos(_iobuf * p0, Int64 * p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe Int32 ungetc(Int32 p0, _iobuf * p1);

    [DllImport("msvcrt", EntryPoint = "free", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void free(void * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe Int32 setvbuf(_iobuf * p0, SByte * p1, Int32 p2, UInt64 p3);

    /// <summary>
    /// NewArray binds to malloc, and DeleteArray binds to free. WriteEventLog pairs them for its
    /// temporary formatting buffer.
    /// </summary>
    [DllImport("msvcrt", EntryPoint = "malloc", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void * NewArray(UInt64 p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe Int32 fgetpos(_iobuf * p0, Int64 * p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe Int32 * _errno();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe UInt64 fwrite(void * p0, UInt64 p1, UInt64 p2, _iobuf * p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void _lock_file(_iobuf * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void _unlock_file(_iobuf * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void _invalid_parameter_noinfo();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe Int32 fgetc(_iobuf * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe _iobuf * OpenFile(SByte * p0, Int32 p1, Int32 p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe std.locale._Locimp * GetGlobalLocale();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void EnterLockit(Int32 p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void LeaveLockit(Int32 p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe Int32 fclose(_iobuf * p0);

    [DllImport("msvcrt", EntryPoint = "fflush", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe Int32 fflush(_iobuf * p0);

    /// <summary>
    /// The libsodium signed-message check. The signed message and its length go in p2 and p3, the
    /// public key in p4, the extracted message in p0, and its length in *p1. It returns 0 only when
    /// the signature verifies, and -1 otherwise.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe Int32 crypto_sign_open(Byte * p0, UInt64 * p1, Byte * p2, UInt64 p3, Byte * p4);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe Int32 fputc(Int32 p0, _iobuf * p1);

    [DllImport("msvcrt", EntryPoint = "free", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void DeleteArray(void * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe Int32 WideCharToMultiByte(UInt32 p0, UInt32 p1, Char * p2, Int32 p3, SByte * p4, Int32 p5, SByte * p6, Int32 * p7);

    /// <summary>
    /// vsprintf_s writes at most p1 bytes, including the terminator. WriteEventLog sizes that limit
    /// with _vscprintf, declared next, so the formatted text always fits.
    /// </summary>
    [DllImport("msvcrt", EntryPoint = "vsprintf_s", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe Int32 vsprintf_s(SByte * p0, UInt64 p1, SByte * p2, SByte * p3);

    [DllImport("msvcrt", EntryPoint = "_vscprintf", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe Int32 _vscprintf(SByte * p0, SByte * p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void * _getFiberPtrId();

    /// <summary>
    /// _cexit runs the CRT termination routines without ending the process. NativeExitCallback
    /// calls it only while adu is set.
    /// </summary>
    [DllImport("msvcrt", EntryPoint = "_cexit", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void _cexit();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void Sleep(UInt32 p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void abort();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void __security_init_cookie();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe Int32 __FrameUnwindFilter(_EXCEPTION_POINTERS * p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void terminate();

    /// <summary>
    /// Standard runtime hooks that guard thread-safe initialisation of function-local statics. The
    /// lock and unlock calls bracket the wait and notify calls.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal extern static bool _Init_thread_wait(UInt32 p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void _Init_thread_notify();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void _Init_thread_unlock();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void _Init_thread_lock();

    /// <summary>
    /// Each ErrorCode overload returns a fixed integer for one error type: Error -1, Cancelled 0,
    /// LicenseError 2, UnsupportedMode 10, CompressionError 16 and InvalidUriError 24. None of them
    /// reads self.
    /// </summary>
    internal static unsafe Int32 ErrorCode(Common.Error * self)
    {
        return -1;
    }

    internal static unsafe Int32 ErrorCode(Common.Cancelled * self)
    {
        return 0;
    }

    internal static unsafe Int32 ErrorCode(Common.UnsupportedMode * self)
    {
        return 10;
    }

    /// <summary>
    /// Passes true and 0 to agj. MoveAssign makes the same call to release the target's contents,
    /// and Destroy(Common.License.Header*) makes it after casting the header to std.al.
    /// </summary>
    internal static unsafe void Destroy(std.al * self)
    {
        agj(self, true, 0);
    }

    internal static unsafe void DestroyPointer(std.ax * self, SByte ** _Ptr)
    {
        // no implementation required
    }

    internal static unsafe void delete(void * pointer, void * placement)
    {
        // no implementation required
    }

    /// <summary>
    /// Turns the layer's key value into an index with GetLayerItemIndex, then checks it against two
    /// integer keys read from the artboard descriptor with ajf. Both bounds are inclusive. For
    /// example, with bounds 3 and 7, a layer key of 5 gives index 4 and returns true, while a key
    /// of 9 gives index 8 and returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ArtboardContainsLayer(Photoshop.Action.Artboard * self, Photoshop.Action.Layer * layer)
    {
        Int32 layerIndex = GetLayerItemIndex(layer);
        return layerIndex <= ajf((Photoshop.Action.Descriptor *)self, 1416589344u) && layerIndex >= ajf((Photoshop.Action.Descriptor *)self, 1114926957u);
    }

    /// <summary>
    /// End is always a zeroed 8-byte value, so iteration from Begin stops when the iterator becomes
    /// null.
    /// </summary>
    internal static unsafe std.ct * End(std.cu * self, std.ct * result)
    {
        *(Int64 *)result = 0;
        return result;
    }

    /// <summary>
    /// Begin copies the first 8-byte field of the container into the iterator. BeforeBegin instead
    /// stores the container's own address.
    /// </summary>
    internal static unsafe std.ct * Begin(std.cu * self, std.ct * result)
    {
        *(Int64 *)result = *(Int64 *)self;
        return result;
    }

    internal static unsafe void Destroy(std.cy * self)
    {
        // no implementation required
    }

    /// <summary>
    /// The cz and dg overloads reinterpret self as df and hand it to aic, the same routine
    /// Destroy(std.df*) uses. The same forwarding holds for da, di and dh with aid, and for db, dk
    /// and dj with aie.
    /// </summary>
    internal static unsafe void Destroy(std.cz * self)
    {
        aic((std.df *)self);
    }

    internal static unsafe void Destroy(std.da * self)
    {
        aid((std.dh *)self);
    }

    internal static unsafe void Destroy(std.db * self)
    {
        aie((std.dj *)self);
    }

    internal static unsafe void Destroy(tiny.data.dd * self)
    {
        // no implementation required
    }

    internal static unsafe void Destroy(tiny.data.de * self)
    {
        // no implementation required
    }

    internal static unsafe void Destroy(std.dg * self)
    {
        aic((std.df *)self);
    }

    internal static unsafe void Destroy(std.di * self)
    {
        aid((std.dh *)self);
    }

    internal static unsafe void Destroy(std.dk * self)
    {
        aie((std.dj *)self);
    }

    internal static unsafe void Destroy(std.df * self)
    {
        aic(self);
    }

    internal static unsafe void Destroy(std.dh * self)
    {
        aid(self);
    }

    internal static unsafe void Destroy(std.dj * self)
    {
        aie(self);
    }

    /// <summary>
    /// Stores the address of the container object itself, not its first field. This iterator
    /// therefore sits one step before the element that Begin returns.
    /// </summary>
    internal static unsafe std.ct * BeforeBegin(std.cu * self, std.ct * result)
    {
        *(Int64 *)result = (Int64)self;
        return result;
    }

    /// <summary>
    /// Returns 0, which in codecvt terms marks a variable-width encoding. CodecvtMaxLength gives an
    /// upper bound of 6 bytes per character.
    /// </summary>
    internal static unsafe Int32 CodecvtEncoding(std.dt * self)
    {
        return 0;
    }

    internal static unsafe Int32 CodecvtMaxLength(std.dt * self)
    {
        return 6;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CodecvtAlwaysNoconv(std.dt * self)
    {
        return false;
    }

    /// <summary>
    /// Writes nothing: *_Mid2 is set to _First2, so no bytes are consumed. It returns 0 (ok) when
    /// the first 16-bit field of the state is 0 or 1, and 2 (error) otherwise. For example, a state
    /// field of 1 gives 0, and a field of 5 gives 2.
    /// </summary>
    internal static unsafe Int32 CodecvtUnshift(std.dt * self, _Mbstatet * _State, SByte * _First2, SByte * _Last2, SByte ** _Mid2)
    {
        *_Mid2 = _First2;
        return 1u >= *(UInt16 *)_State ? 0 : 2;
    }

    internal static unsafe void Destroy(std.ao * self)
    {
        akk(self, true, 0);
    }

    /// <summary>
    /// Subtracts 1 from the integer ajf returns for this layer's key, so a key value of 1 gives
    /// index 0. ArtboardContainsLayer compares this shifted index, not the raw value.
    /// </summary>
    internal static unsafe Int32 GetLayerItemIndex(Photoshop.Action.Layer * self)
    {
        return ajf((Photoshop.Action.Descriptor *)self, 1232366921u) - 1;
    }

    internal static unsafe void Destroy(Common.Parameters * self)
    {
        anc(self);
    }

    internal static unsafe void Destroy(std.ed * self)
    {
        anu(self);
    }

    /// <summary>
    /// The self check stops agk from copying an object onto itself. Passing 0 and UInt64.MaxValue
    /// as the range is the usual way to request everything from position 0.
    /// </summary>
    internal static unsafe std.al * Assign(std.al * self, std.al * _Right)
    {
        if (self != _Right)
        {
            agk(self, _Right, 0, UInt64.MaxValue);
        }
        return self;
    }

    /// <summary>
    /// agj releases self's current contents before ait takes over _Right's. Without the self check,
    /// a self-move would clear the source before ait read it.
    /// </summary>
    internal static unsafe std.al * MoveAssign(std.al * self, std.al * _Right)
    {
        if (self != _Right)
        {
            agj(self, true, 0);
            ait(self, _Right);
        }
        return self;
    }

    internal static unsafe std.eg * Begin(std.ed * self, std.eg * result)
    {
        *(Int64 *)result = *(Int64 *)self;
        return result;
    }

    internal static unsafe Int32 ErrorCode(Common.LicenseError * self)
    {
        return 2;
    }

    internal static unsafe Int32 ErrorCode(Common.CompressionError * self)
    {
        return 16;
    }

    /// <summary>
    /// Reinterprets the buffer as std.an and releases it through aqq.
    /// </summary>
    internal static unsafe void Destroy(tiny.data.buffer * self)
    {
        aqq((std.an *)self);
    }

    internal static unsafe void Destroy(Common.License.Header * self)
    {
        agj((std.al *)self, true, 0);
    }

    /// <summary>
    /// The first 8 bytes of the object hold a GCHandle stored as an Int64. This returns the
    /// handle's current target without changing the handle.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe object GetTarget(ew * self)
    {
        return ((GCHandle)(IntPtr)(*(Int64 *)self)).Target;
    }

    /// <summary>
    /// Frees the handle and then zeroes the slot, so the object no longer refers to a handle that
    /// has been released.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void Destroy(ew * self)
    {
        ((GCHandle)(IntPtr)(*(Int64 *)self)).Free();
        *(Int64 *)self = 0;
    }

    /// <summary>
    /// Passes the pointer held in the first 8 bytes to aez with a count of 1 and a size of 32
    /// bytes. The std.fa overload differs only in using 56 bytes.
    /// </summary>
    internal static unsafe void FreeNode(std.ey * self)
    {
        aez(*(Int64 *)self, 1, 32);
    }

    internal static unsafe void FreeNode(std.fa * self)
    {
        aez(*(Int64 *)self, 1, 56);
    }

    internal static unsafe std.fd * Begin(std.es * self, std.fd * result)
    {
        *(Int64 *)result = *(Int64 *)self;
        return result;
    }

    internal static unsafe std.ek * Begin(std.et * self, std.ek * result)
    {
        *(Int64 *)result = *(Int64 *)self;
        return result;
    }

    internal static unsafe std.el * Begin(std.et * self, std.el * result)
    {
        *(Int64 *)result = *(Int64 *)self;
        return result;
    }

    /// <summary>
    /// Stores the pointer value in the first 8 bytes of self and returns self. Whatever the slot
    /// held before is overwritten.
    /// </summary>
    internal static unsafe std.fj * Attach(std.fj * self, std.ev * value)
    {
        *(Int64 *)self = (Int64)value;
        return self;
    }

    internal static unsafe void Deallocate(void * pointer)
    {
        free(pointer);
    }

    internal static unsafe void Destroy(msgpack.v1.@object.implicit_type * self)
    {
        // no implementation required
    }

    internal static unsafe void Destroy(msgpack.v1.fn * self)
    {
        Destroy((std.fr *)self);
    }

    internal static unsafe void Destroy(Common.SerializedData * self)
    {
        aun((Common.License.Data *)self);
    }

    /// <summary>
    /// The first field is a zone pointer, and null means there is nothing to release. avv runs
    /// before free, so the zone's own contents are torn down before its memory goes back to the
    /// CRT.
    /// </summary>
    internal static unsafe void Destroy(std.fr * self)
    {
        msgpack.v1.zone * zone = *(msgpack.v1.zone **)self;
        if (zone != null)
        {
            avv(zone);
            free(zone);
        }
    }

    internal static unsafe void Destroy(std.ft * self)
    {
        avw(self);
    }

    /// <summary>
    /// Maps mode bits one at a time. Bit 1 clear gives 4, and bit 1 set gives 0. Bit 2 clear adds
    /// 2, bit 8 set adds 8, and bit 4 set adds 16. For example, mode 1 gives 2, mode 9 gives 10,
    /// mode 3 gives 0, and mode 6 gives 20.
    /// </summary>
    internal static unsafe Int32 ConvertOpenMode(std.fv * self, Int32 _Mode)
    {
        Int32 _Result = (_Mode & 1) != 0 ? 0 : 4;
        _Result = (((_Mode & 2) == 0) ? (_Result | 2) : _Result);
        _Result = (((_Mode & 8) == 0) ? _Result : (_Result | 8));
        return (_Mode & 4) == 0 ? _Result : (_Result | 16);
    }

    internal static unsafe Byte AsByte(msgpack.v1.@object * obj)
    {
        return awx(obj);
    }

    internal static unsafe UInt32 AsUInt32(msgpack.v1.@object * obj)
    {
        return aww(obj);
    }

    internal static unsafe UInt64 AsUInt64(msgpack.v1.@object * obj)
    {
        return awv(obj);
    }

    internal static unsafe Int32 ErrorCode(Common.InvalidUriError * self)
    {
        return 24;
    }

    /// <summary>
    /// Releases the array whose pointer sits in the first 8 bytes, using DeleteArray, which binds
    /// to free.
    /// </summary>
    internal static unsafe void Destroy(msclr.interop.details.gp * self)
    {
        DeleteArray(*(void **)self);
    }

    /// <summary>
    /// Formats first, then logs. _vscprintf returns the length without the terminator, so 1 is
    /// added. For example, "%d items" with 12 measures 8 and allocates 9 bytes. The native buffer
    /// is released right after axf has turned it into a managed string, before any EventLog call.
    /// </summary>
    internal static unsafe void WriteEventLog(Common.Logger.level level, SByte * format, SByte * args)
    {
        UInt64 length = (UInt64)(_vscprintf(format, args) + 1);
        SByte * buffer = (SByte *)NewArray(length);
        vsprintf_s(buffer, length, format, args);
        string message = axf(buffer);
        DeleteArray(buffer);

        // Error is the default, so any level other than debug, info or error is logged as an
        // error. debug maps to Warning, not to Information.
        EventLogEntryType messageType = EventLogEntryType.Error;

        if (level == Common.Logger.level.debug)
        {
            messageType = EventLogEntryType.Warning;
        }
        else
        {
            if (level == Common.Logger.level.info)
            {
                messageType = EventLogEntryType.Information;
            }
            else
            {
                if (level == Common.Logger.level.error)
                {
                    messageType = EventLogEntryType.Error;
                }
            }
        }

        // Only SecurityException is caught. Any other failure from the EventLog calls reaches the
        // caller.
        try
        {
            // Create the event source if none exists.
            if(!EventLog.SourceExists(Win.Plugin.EventSource))
            {
                // Registers the source in the Application log. SourceExists searches every log,
                // including Security, and can itself throw SecurityException without administrator
                // rights; that case ends in the catch below.
                EventLog.CreateEventSource(Win.Plugin.EventSource, "Application");
            }

            EventLog.WriteEntry(Win.Plugin.EventSource, message, messageType);
        }
        catch (SecurityException)
        {
            // We do not have permissions to write to the event log, swallow the exception.
            // Administartor needs to create the EventLog manually, or give the plugin elevated privileges.
        }
    }

    /// <summary>
    /// Carries both the exception that stopped loading and the one raised while cleaning up.
    /// Cleanup passes null as nestedException when the second throw was not an Exception.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
    {
        throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
    {
        throw new ModuleLoadException(errorMessage, innerException);
    }

    internal static void RegisterUnloadHandler(EventHandler handler)
    {
        ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        // Returns false when __scrt_native_dllmain_reason is 0 or 1, and true for any larger
        // value.
        return __scrt_native_dllmain_reason > 1u;
    }

    [SecuritySafeCritical]
    internal static unsafe Int32 KeepModuleAlive(void *cookie)
    {
        GC.KeepAlive(Int32.MaxValue);
        return 0;
    }

    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInitializationNeeded()
    {
        // Needs initialisation either when axv() holds and adr is false, or when axw() holds, adx
        // is false and native startup is still uninitialized. NativeExitCallback clears adr and
        // adx and can reset the startup state, which makes this true again.
        return (axv() && !adr) || (axw() && !adx && (__scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsProcessInitialized()
    {
        return adp;
    }

    internal static void ResetDomainInitialized()
    {
        domainInitialized = 0;
    }

    internal static void ResetDomainUninitialized()
    {
        domainUninitialized = 0;
    }

    internal static void ResetIsDefaultDomain()
    {
        isDefaultDomain = false;
    }

    internal static void ResetPerProcessProgress()
    {
        perProcessProgress = 0;
    }

    internal static void ResetNativeVtablesProgress()
    {
        nativeVtablesProgress = 0;
    }

    internal static void ResetPerAppDomainProgress()
    {
        perAppDomainProgress = 0;
    }

    internal static void ResetNativeProgress()
    {
        nativeProgress = 0;
    }

    [SecuritySafeCritical]
    internal static unsafe void InitializeDefaultDomain(LanguageSupport * self)
    {
        // The message is stored before axz runs. If axz throws while Initialize is on the stack
        // for the same object, Initialize's catch blocks report this step's text.
        SetTarget((gr *)self, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        axz();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void RegisterForUnload(LanguageSupport * self)
    {
        SetTarget((gr *)self, "The C++ module failed to load during registration for the unload events.\n");
        // Registers DomainUnload through ModuleUninitializer, so the unload path runs when the
        // domain is torn down.
        RegisterUnloadHandler(new EventHandler(DomainUnload));
    }

    [SecurityCritical]
    internal static void InvokeAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Order matters here. _exit_callback runs first, then adr is cleared. _cexit runs only while
    /// adu is set, and adu is cleared straight after, so a repeated call cannot run _cexit twice.
    /// The cookie is ignored, and the return is always 0.
    /// </summary>
    [SecurityCritical]
    internal static unsafe Int32 NativeExitCallback(void *cookie)
    {
        _exit_callback();
        adr = false;
        if (adu)
        {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            adu = false;
        }
        adx = false;
        return 0;
    }

    /// <summary>
    /// Two guards come before any work: nothing happens while domainInitialized is 0, and
    /// Interlocked.Exchange lets only the first caller past the latch. _app_exit_callback runs on
    /// that call. ayq runs only when the decrement brings ads to zero. For example, if ads was 2,
    /// the result is 1 and ayq is skipped.
    /// </summary>
    [SecurityCritical]
    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void DomainUnload(object sender, EventArgs e)
    {
        if (domainInitialized == 0)
        {
            return;
        }

        if (Interlocked.Exchange(ref domainUninitialized, 1) != 0)
        {
            return;
        }

        Boolean isFinalShutdown = Interlocked.Decrement(ref ads) == 0;

        InvokeAppExitCallback();

        // If that was the last LanguageSupport registered for unload notifications, also call _exit_callback()
        if (isFinalShutdown)
        {
            ayq();
        }
    }

    /// <summary>
    /// Undoes the increment Initialize made, with the same final-shutdown rule as DomainUnload. Any
    /// throw here is wrapped with the original failure. The parameterless catch covers throws that
    /// are not Exception objects.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void Cleanup(LanguageSupport *self, Exception innerException)
    {
        try
        {
            Boolean isFinalShutdown = Interlocked.Decrement(ref ads) == 0;

            InvokeAppExitCallback();

            // If that was the last LanguageSupport registered for unload notifications, also call _exit_callback()
            if (isFinalShutdown)
            {
                ayq();
            }
        }
        catch (Exception innerNestedException)
        {
            ThrowNestedModuleLoadException(innerException, innerNestedException);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    /// <summary>
    /// Allocates the GCHandle that SetTarget and GetTarget rely on, so this must run before either
    /// of them. Destroy frees the handle.
    /// </summary>
    [SecurityCritical]
    internal static unsafe LanguageSupport *Construct(LanguageSupport *self)
    {
        Construct((gr *)self);
        return self;
    }

    [SecurityCritical]
    internal static unsafe void Destroy(LanguageSupport *self)
    {
        Destroy((gr *)self);
    }

    /// <summary>
    /// The increment sits in the finally of an empty try inside a constrained region, where a
    /// thread abort cannot interrupt it. The flag therefore tells the catch blocks exactly whether
    /// Cleanup has a count to undo. The reported message is whatever SetTarget stored last, which
    /// is the generic one unless ayn stores another.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void Initialize(LanguageSupport *self)
    {
        Boolean incrementedReferenceCount = false;

        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetTarget((gr *)self, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref ads);
                incrementedReferenceCount = true;
            }

            ayn(self);
        }
        catch (Exception e)
        {
            if (incrementedReferenceCount)
            {
                Cleanup(self, e);
            }

            ThrowModuleLoadException(GetTarget((gr *)self), e);
        }
        catch
        {
            if (incrementedReferenceCount)
            {
                Cleanup(self, null);
            }

            ThrowModuleLoadException(GetTarget((gr *)self), null);
        }
    }

    [SecuritySafeCritical]
    internal static unsafe string GetTarget(gr *self)
    {
        return (string)((GCHandle)(IntPtr)(*(Int64 *)self)).Target;
    }

    /// <summary>
    /// Replaces the target of the handle already in the first 8 bytes; it does not allocate a new
    /// one, so Construct must have run. Returns self, so calls can be chained.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe gr *SetTarget(gr *self, string target)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(Int64 *)self);
        handle.Target = target;
        return self;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void Destroy(gr *self)
    {
        ((GCHandle)(IntPtr)(*(Int64 *)self)).Free();
        *(Int64 *)self = 0;
    }

    /// <summary>
    /// GCHandle.Alloc(null) creates a normal handle with no target yet. Its IntPtr value is written
    /// into the first 8 bytes, where GetTarget, SetTarget and Destroy read it.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe gr *Construct(gr *self)
    {
        IntPtr gcHandle = (IntPtr)GCHandle.Alloc(null);
        *(Int64 *)self = (Int64)gcHandle;
        return self;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ValueType GetLockHandle()
    {
        // Returns the GCHandle boxed as a ValueType, or null when lockHandle is null.
        return lockHandle != null ? (ValueType)GCHandle.FromIntPtr(new IntPtr(lockHandle)) : null;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void SetLockObject(object value)
    {
        // lockHandle is cleared before azd receives the new object.
        lockHandle = null;
        azd(value);
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockCreated()
    {
        return aze() != null;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void AddLockReference()
    {
        // The lock object is created lazily, and the count restarts at 0 with it. The first
        // reference after creation therefore always leaves lockReferenceCount at 1.
        if (!IsLockCreated())
        {
            SetLockObject(new object());
            lockReferenceCount = 0;
        }

        lockReferenceCount++;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void RemoveLockReference()
    {
        // azf runs when the count drops to exactly 0. For example, after two InitializeLock calls,
        // the first UninitializeLock leaves 1 and the second reaches 0 and calls azf.
        lockReferenceCount--;
        if (lockReferenceCount == 0)
        {
            azf();
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void EnterLock()
    {
        // Monitor.Enter throws ArgumentNullException when aze() returns null, so this may only be
        // called once the lock exists. EnterLockIfCreated checks that first.
        Monitor.Enter(aze());
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ExitLock()
    {
        Monitor.Exit(aze());
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EnterLockIfCreated()
    {
        // The result tells the caller whether the monitor was actually entered. It is false when
        // no lock has been created.
        Boolean mutexHeld = false;
        if (IsLockCreated())
        {
            EnterLock();
            mutexHeld = true;
        }

        return mutexHeld;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ExitLockIfCreated()
    {
        Boolean mutexHeld = false;
        if (IsLockCreated())
        {
            ExitLock();
            mutexHeld = true;
        }

        return mutexHeld;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitializeLock()
    {
        // Adds a reference, creating the lock if needed, then reports whether a lock object now
        // exists. Each call must be matched by one UninitializeLock.
        AddLockReference();
        return IsLockCreated();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void UninitializeLock()
    {
        RemoveLockReference();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe Int32 _initatexit_m()
    {
        Int32 result = 0;
        if (InitializeLock())
        {
            // AllocHGlobal(256) gives room for 32 eight-byte pointers, which is why aek is set to
            // 32. AllocHGlobal throws on failure rather than returning null. Begin and end start
            // at the same encoded address because the list is empty.
            aej = (void**)EncodePointer(Marshal.AllocHGlobal(256).ToPointer());
            aen = aej;
            aek = 32;
            result = 1;
        }

        // Returns 1 only after the list has been set up, and 0 when InitializeLock reports no
        // lock.
        return result;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe Int32 _initatexit_app_domain()
    {
        // Same 256-byte, 32-entry layout as _initatexit_m. This version returns 1 even when
        // InitializeLock fails and the list pointers are left unchanged.
        if (InitializeLock())
        {
            __onexitbegin_app_domain = (void**)EncodePointer(Marshal.AllocHGlobal(256).ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32;
        }

        return 1;
    }

    internal static unsafe void RegisterAtExitCallback()
    {
        // Passes the address of azq to _atexit_m, which adds it to the managed exit list set up by
        // _initatexit_m.
        _atexit_m(&azq);
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        // typeof(ThisModule).Module is the module that contains this code, so tokens resolved
        // against this handle refer to this assembly's metadata.
        return typeof(ThisModule).Module.ModuleHandle;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        ModuleHandle moduleHandle = GetThisModuleHandle();
        // The parameter carries a metadata method token, not a callable address. Its value is
        // narrowed to Int32, resolved in this module, and the native entry point from
        // GetFunctionPointer is returned in its place.
        RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((Int32)(nint)methodToken);
        return (delegate*<void*>)runtimeMethodHandle.GetFunctionPointer().ToPointer();
    }


};
