using System;
using System.IO;
using System.Runtime.InteropServices;
using Photoshop;

/// <summary>
/// Plays the host's part: an artboard and three layers as action descriptors, the plug-in's
/// artboard check on each, and one event log entry.
/// </summary>
internal static class Program
{
    private static unsafe void Main()
    {
        IntPtr artboard = ActionDescriptorSuite.Make();
        ActionDescriptorSuite.PutInteger(artboard, 1416589344u, 7); // 'Top '
        ActionDescriptorSuite.PutInteger(artboard, 1114926957u, 3); // 'Bttm'

        foreach (Int32 itemIndex in new[] { 2, 5, 9 })
        {
            IntPtr layer = ActionDescriptorSuite.Make();
            ActionDescriptorSuite.PutInteger(layer, 1232366921u, itemIndex); // 'ItmI'
            bool inside = Module1.ArtboardContainsLayer((Photoshop.Action.Artboard *)&artboard, (Photoshop.Action.Layer *)&layer);
            Console.WriteLine($"layer with item index {itemIndex}: {(inside ? "inside" : "outside")} the artboard (Top 7, Bttm 3)");
        }

        // The argument list is the Windows x64 one: one 8-byte slot per argument.
        Int64 * args = stackalloc Int64[1];
        args[0] = 3;
        IntPtr format = Marshal.StringToHGlobalAnsi("checked %d layers");
        Module1.WriteEventLog(Common.Logger.level.info, (SByte *)format, (SByte *)args);
        Marshal.FreeHGlobal(format);

        string folder = (Environment.GetEnvironmentVariable("MONO_EVENTLOG_TYPE") ?? "").Replace("local:", "");
        foreach (string file in Directory.Exists(folder) ? Directory.GetFiles(folder, "*", SearchOption.AllDirectories) : new string[0])
        {
            Console.WriteLine($"event log entry: {file}");
        }
    }
}
