/*
 * Checks the module's start and unload cycle through Module1's static state. Restart unloads,
 * resets each flag and progress value, and runs Initialize between Construct and Destroy of a
 * LanguageSupport. AssertStarted checks the state that a finished start leaves. Every test that
 * unloads calls Restart at its end, because all tests share one module and the assembly attribute
 * runs them one at a time. Exit functions registered with _atexit_m record themselves in calls, so
 * that their order and count can be checked.
 */
using System;
using System.Collections.Generic;
using b;
using Xunit;

// The tests share the module's static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Module start, unload, lock, exit lists, managed roots and method tokens. Each test leaves the
/// module started, as the module constructor left it.
/// </summary>
public unsafe class ModuleTests
{
    /// <summary>
    /// Names of the exit functions in the order the module ran them.
    /// </summary>
    private static readonly List<string> calls = new List<string>();

    /// <summary>
    /// Set before ThrowOnce is registered; cleared at the first throw, so a later run of the same
    /// exit list does not throw again.
    /// </summary>
    private static bool throwOnce;

    private static void First()
    {
        calls.Add("first");
    }

    private static void Other()
    {
        calls.Add("other");
    }

    private static void ThrowOnce()
    {
        if (throwOnce)
        {
            throwOnce = false;
            throw new InvalidOperationException("exit callback");
        }
    }

    /// <summary>
    /// Unloads (a no-op when already unloaded), clears the start state and starts again.
    /// </summary>
    private static void Restart()
    {
        // After these resets, Initialize must bring the module back to the state that
        // AssertStarted checks.
        Module1.DomainUnload(null, EventArgs.Empty);
        Module1.ResetDomainInitialized();
        Module1.ResetDomainUninitialized();
        Module1.ResetIsDefaultDomain();
        Module1.ResetPerProcessProgress();
        Module1.ResetNativeVtablesProgress();
        Module1.ResetPerAppDomainProgress();
        Module1.ResetNativeProgress();
        LanguageSupport languageSupport;
        // Destroy sits in finally so that the LanguageSupport is torn down even if Initialize
        // throws.
        Module1.Construct(&languageSupport);
        try
        {
            Module1.Initialize(&languageSupport);
        }
        finally
        {
            Module1.Destroy(&languageSupport);
        }
    }

    private static void AssertStarted()
    {
        Assert.Equal(1, Module1.domainInitialized);
        Assert.False(Module1.IsInitializationNeeded());
        Assert.True(Module1.IsProcessInitialized());
        // All four start phases must read Finished.
        Assert.Equal(new[] { Progress.Finished, Progress.Finished, Progress.Finished, Progress.Finished },
            new[] { Module1.nativeVtablesProgress, Module1.nativeProgress, Module1.perProcessProgress, Module1.perAppDomainProgress });
        Assert.True(Module1.IsLockCreated());
        // A started module holds two lock references, and LockGoesAwayWithItsLastReference counts
        // from this value.
        Assert.Equal(2, Module1.lockReferenceCount);
        // Both exit lists start with room for 32 entries.
        Assert.Equal(32uL, Module1.aek);
        Assert.Equal(32uL, Module1.__exit_list_size_app_domain);
    }

    [Fact]
    public void StartSetsUpTheModuleAgainAfterReset()
    {
        AssertStarted();
        Restart();
        AssertStarted();
    }

    [Fact]
    public void UnloadRunsExitFunctionsLastFirstOnce()
    {
        calls.Clear();
        // The first registration returns 0 for success; 40 more follow, so 41 entries in all.
        Assert.Equal(0, Module1._atexit_m(&First));
        for (Int32 i = 0; i < 40; i++)
        {
            Module1._atexit_m(&Other);
        }

        // 41 entries exceed the initial 32, so the list has grown to 64.
        Assert.Equal(64uL, Module1.aek);
        // Unload runs the exits with the last registered first: the 40 calls to Other, then First
        // as call 41.
        Module1.DomainUnload(null, EventArgs.Empty);

        Assert.Equal(41, calls.Count);
        Assert.Equal("first", calls[40]);
        // After unload the exit-list pointers are null, the size is 0, the lock is gone, the three
        // flags are false and the module needs initializing again, so a new registration fails
        // with -1.
        Assert.True(Module1.aej == null && Module1.aen == null && Module1.__onexitbegin_app_domain == null);
        Assert.Equal(0uL, Module1.aek);
        Assert.False(Module1.IsLockCreated());
        Assert.False(Module1.adr || Module1.adx || Module1.adu);
        Assert.True(Module1.IsInitializationNeeded());
        Assert.Equal(-1, Module1._atexit_m(&First));

        // A second unload runs nothing: ads stays 0 and the call count stays at 41.
        Module1.DomainUnload(null, EventArgs.Empty);
        Assert.Equal(0, Module1.ads);
        Assert.Equal(41, calls.Count);
        Restart();
    }

    [Fact]
    public void CleanupKeepsTheCauseWhenAnExitFunctionThrows()
    {
        // ThrowOnce throws on its first run only, which happens while Cleanup runs the exit list.
        throwOnce = true;
        Module1._atexit_m(&ThrowOnce);
        Exception cause = new Exception("cause");
        LanguageSupport * languageSupport = stackalloc LanguageSupport[1];

        // Cleanup keeps the start failure as the inner exception and the exit callback's exception
        // as the nested one, so neither is lost.
        ModuleLoadExceptionHandlerException thrown = Assert.Throws<ModuleLoadExceptionHandlerException>(() => Module1.Cleanup(languageSupport, cause));

        Assert.Same(cause, thrown.InnerException);
        Assert.Equal("exit callback", thrown.NestedException.Message);
        // Cleanup runs only for a start that failed: finish its unload, then start again.
        Module1.ResetDomainInitialized();
        Module1._exit_callback();
        Restart();
    }

    [Fact]
    public void LockGoesAwayWithItsLastReference()
    {
        // One more reference on top of the two a started module holds gives 3; entering and
        // leaving the lock both report true while it exists.
        Module1.AddLockReference();
        Assert.Equal(3, Module1.lockReferenceCount);
        Assert.True(Module1.EnterLockIfCreated());
        Assert.True(Module1.ExitLockIfCreated());

        // The lock survives until the third release drops the last reference; after that its
        // handle is null and entering reports false.
        Module1.RemoveLockReference();
        Module1.RemoveLockReference();
        Assert.True(Module1.IsLockCreated());
        Module1.RemoveLockReference();
        Assert.False(Module1.IsLockCreated());
        Assert.Null(Module1.GetLockHandle());
        Assert.False(Module1.EnterLockIfCreated());

        // Recreates the lock and restores the second reference, so the count is back at 2 as
        // AssertStarted expects.
        Assert.True(Module1.InitializeLock());
        Module1.AddLockReference();
        Assert.Equal(2, Module1.lockReferenceCount);
    }

    [Fact]
    public void RootsTokensAndDllMainReason()
    {
        // A root holding a managed string: after Destroy all 8 of its bytes read 0.
        gr root;
        Module1.Construct(&root);
        Module1.SetTarget(&root, "text");
        Assert.Equal("text", Module1.GetTarget(&root));
        Module1.Destroy(&root);
        Assert.Equal(0L, *(Int64 *)&root);

        // ResolveMethodPointer turns a method's metadata token into a callable pointer; calling
        // IsProcessInitialized through it returns true in a started module.
        Int32 token = typeof(Module1).GetMethod("IsProcessInitialized", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).MetadataToken;
        delegate*<bool> method = (delegate*<bool>)Module1.ResolveMethodPointer((delegate*<void*>)token);
        Assert.True(method());

        // Managed code counts as safe at the current reason and unsafe at reasons 0 and 1. The
        // last line sets the reason to UInt32.MaxValue for the tests that follow.
        Assert.True(Module1.__scrt_is_safe_for_managed_code());
        Module1.__scrt_native_dllmain_reason = 0;
        Assert.False(Module1.__scrt_is_safe_for_managed_code());
        Module1.__scrt_native_dllmain_reason = 1;
        Assert.False(Module1.__scrt_is_safe_for_managed_code());
        Module1.__scrt_native_dllmain_reason = UInt32.MaxValue;
    }
}
