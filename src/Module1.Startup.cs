using System;
using b;

/// <summary>
/// The module's start: what a C++/CLI module constructor runs before any other code of the module.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// How many starts are registered for unload: Initialize raises it, DomainUnload and Cleanup
    /// lower it.
    /// </summary>
    internal static Int32 ads;

    /// <summary>
    /// The per-process step has run.
    /// </summary>
    internal static bool adr;

    /// <summary>
    /// The native step has run.
    /// </summary>
    internal static bool adx;

    /// <summary>
    /// The native step was run by this module's own start, so NativeExitCallback also runs _cexit.
    /// </summary>
    internal static bool adu;

    /// <summary>
    /// The start ran in the default domain.
    /// </summary>
    internal static bool adp;

    internal static __scrt_native_startup_state __scrt_current_native_startup_state;

    /// <summary>
    /// The reason of a DllMain call in progress. None runs in this module, so it holds no reason,
    /// a value above process attach (1).
    /// </summary>
    internal static UInt32 __scrt_native_dllmain_reason = UInt32.MaxValue;

    static unsafe Module1()
    {
        LanguageSupport languageSupport;
        Construct(&languageSupport);
        try
        {
            Initialize(&languageSupport);
        }
        finally
        {
            Destroy(&languageSupport);
        }
    }

    /// <summary>
    /// The module has per-process start work: its process exit list and azq.
    /// </summary>
    internal static bool axv()
    {
        return true;
    }

    /// <summary>
    /// The module has native start work.
    /// </summary>
    internal static bool axw()
    {
        return true;
    }

    internal static unsafe void ayn(LanguageSupport * self)
    {
        isDefaultDomain = AppDomain.CurrentDomain.IsDefaultAppDomain();
        if (isDefaultDomain)
        {
            adp = true;
        }

        SetTarget((gr *)self, "The C++ module failed to load during vtable initialization.\n");
        nativeVtablesProgress = Progress.Started;
        nativeVtablesProgress = Progress.Finished;

        if (isDefaultDomain)
        {
            SetTarget((gr *)self, "The C++ module failed to load during native initialization.\n");
            __scrt_current_native_startup_state = __scrt_native_startup_state.initializing;
            nativeProgress = Progress.Started;
            __scrt_current_native_startup_state = __scrt_native_startup_state.initialized;
            nativeProgress = Progress.Finished;
            adx = true;
            adu = true;

            SetTarget((gr *)self, "The C++ module failed to load during process initialization.\n");
            perProcessProgress = Progress.Started;
            _initatexit_m();
            RegisterAtExitCallback();
            perProcessProgress = Progress.Finished;
            adr = true;
        }
        else if (IsInitializationNeeded())
        {
            InitializeDefaultDomain(self);
        }

        SetTarget((gr *)self, "The C++ module failed to load during appdomain initialization.\n");
        perAppDomainProgress = Progress.Started;
        _initatexit_app_domain();
        perAppDomainProgress = Progress.Finished;

        domainInitialized = 1;
        RegisterForUnload(self);
    }

    /// <summary>
    /// Has the default domain run the module's start. This process has one domain, the current one,
    /// so only the do-nothing callback runs there.
    /// </summary>
    internal static unsafe void axz()
    {
        KeepModuleAlive(null);
    }

    internal static unsafe void ayq()
    {
        if (adp)
        {
            NativeExitCallback(null);
        }
    }
}
