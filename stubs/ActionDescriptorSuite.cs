// Stand-in for Photoshop, the host: its action-descriptor suite, reduced to what the plug-in and
// the programs that play the host's part call. A descriptor holds integers under four-character
// keys; the reference handed out is a GCHandle value.
namespace Photoshop
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    internal static class ActionDescriptorSuite
    {
        /// <summary>
        /// The answer when a descriptor has nothing under the key asked for; any nonzero answer is
        /// an error.
        /// </summary>
        internal const Int16 KeyMissing = -1;

        internal static IntPtr Make()
        {
            return GCHandle.ToIntPtr(GCHandle.Alloc(new Dictionary<UInt32, Int32>()));
        }

        internal static Int16 PutInteger(IntPtr descriptor, UInt32 key, Int32 value)
        {
            Values(descriptor)[key] = value;
            return 0;
        }

        internal static Int16 GetInteger(IntPtr descriptor, UInt32 key, out Int32 value)
        {
            return Values(descriptor).TryGetValue(key, out value) ? (Int16)0 : KeyMissing;
        }

        private static Dictionary<UInt32, Int32> Values(IntPtr descriptor)
        {
            return (Dictionary<UInt32, Int32>)GCHandle.FromIntPtr(descriptor).Target;
        }
    }
}
