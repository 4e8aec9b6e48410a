/*
 * Calls the plug-in's host-facing functions in Module1 the way the host would. Descriptors are
 * built with ActionDescriptorSuite, and the address of the local holding each handle is passed as
 * a typed artboard or layer pointer. Error kinds are mapped to codes through typed null pointers.
 * WriteEventLog's output is read back from an event log redirected into a temporary folder through
 * a process-wide environment variable, which finally clears again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Photoshop;
using Xunit;

/// <summary>
/// What the host sees: the artboard check through its descriptors, the error codes and the event
/// log.
/// </summary>
public unsafe class HostTests
{
    /// <summary>
    /// Makes a descriptor holding one integer; the GCHandle value it returns is what the tests
    /// pass, by address, as a typed descriptor pointer.
    /// </summary>
    private static IntPtr Descriptor(UInt32 key, Int32 value)
    {
        IntPtr descriptor = ActionDescriptorSuite.Make();
        ActionDescriptorSuite.PutInteger(descriptor, key, value);
        return descriptor;
    }

    [Fact]
    public void ArtboardContainsLayersBetweenItsBoundsInclusive()
    {
        // The artboard carries 7 and 3 under two keys. The cases below expect item indexes 4
        // through 8 inside and 3 and 9 outside, so both ends of the range and the values just
        // beyond them are checked.
        IntPtr artboard = Descriptor(1416589344u, 7);
        ActionDescriptorSuite.PutInteger(artboard, 1114926957u, 3);
        foreach (var (itemIndex, inside) in new[] { (4, true), (8, true), (3, false), (9, false) })
        {
            IntPtr layer = Descriptor(1232366921u, itemIndex);
            // ArtboardContainsLayer reads each descriptor through a pointer to the local variable
            // holding its handle.
            Assert.Equal(inside, Module1.ArtboardContainsLayer((Photoshop.Action.Artboard *)&artboard, (Photoshop.Action.Layer *)&layer));
        }

        // A layer descriptor with no integers at all: GetLayerItemIndex must throw
        // KeyNotFoundException with the missing key quoted in its message, rather than return a
        // value.
        IntPtr * unnamed = stackalloc IntPtr[1];
        *unnamed = ActionDescriptorSuite.Make();
        KeyNotFoundException missing = Assert.Throws<KeyNotFoundException>(() => Module1.GetLayerItemIndex((Photoshop.Action.Layer *)unnamed));
        Assert.Contains("'ItmI'", missing.Message);
    }

    [Fact]
    public void EachErrorKindHasItsCode()
    {
        // Each error type is passed as a null pointer of that type, so the code comes from the
        // overload chosen by the pointer's static type, not from any object: -1 for the base
        // Error, 0 for Cancelled, then 2, 10, 16 and 24.
        Assert.Equal(new[] { -1, 0, 2, 10, 16, 24 }, new[]
        {
            Module1.ErrorCode((Common.Error *)null),
            Module1.ErrorCode((Common.Cancelled *)null),
            Module1.ErrorCode((Common.LicenseError *)null),
            Module1.ErrorCode((Common.UnsupportedMode *)null),
            Module1.ErrorCode((Common.CompressionError *)null),
            Module1.ErrorCode((Common.InvalidUriError *)null),
        });
    }

    [Fact]
    public void EventLogEntriesCarryTheFormattedTextAndTheLevelsType()
    {
        // A new folder for each run, so entries from earlier runs cannot be read back.
        string folder = Path.Combine(Path.GetTempPath(), "plugin-tests-" + Guid.NewGuid());
        // Mono reads this variable to choose its event log implementation; "local:" plus a folder
        // keeps the entries in files under that folder.
        Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + folder);
        IntPtr format = Marshal.StringToHGlobalAnsi("code %d in %s");
        IntPtr text = Marshal.StringToHGlobalAnsi("layer");
        // The variadic arguments take one 8-byte slot each, in order: 42 for %d and the address of
        // "layer" for %s, which gives "code 42 in layer".
        Int64 * args = stackalloc Int64[2];
        args[0] = 42;
        args[1] = (Int64)text;
        // debug is written as Warning, info as Information and error as Error, and the
        // out-of-range level 7 falls back to Error.
        var levels = new[]
        {
            (Common.Logger.level.debug, EventLogEntryType.Warning),
            (Common.Logger.level.info, EventLogEntryType.Information),
            (Common.Logger.level.error, EventLogEntryType.Error),
            ((Common.Logger.level)7, EventLogEntryType.Error),
        };
        try
        {
            foreach (var (level, type) in levels)
            {
                Module1.WriteEventLog(level, (SByte *)format, (SByte *)args);
            }

            // Reads every entry back; the folder is new, so the order check below compares exactly
            // the four entries written above, in write order.
            EventLogEntry[] entries = new EventLog("Application").Entries.Cast<EventLogEntry>().ToArray();
            Assert.All(entries, entry => Assert.Equal(Win.Plugin.EventSource, entry.Source));
            Assert.All(entries, entry => Assert.Equal("code 42 in layer", entry.Message));
            Assert.Equal(levels.Select(level => level.Item2), entries.Select(entry => entry.EntryType));
        }
        finally
        {
            // Runs even when an assertion fails: it frees both native strings and clears the
            // variable so later tests use the default event log.
            Marshal.FreeHGlobal(format);
            Marshal.FreeHGlobal(text);
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
            Directory.Delete(folder, true);
        }
    }
}
