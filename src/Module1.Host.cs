using System;
using System.Collections.Generic;

/// <summary>
/// Reads from the host's action descriptors.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// The integer under key in the descriptor. A host error, such as a missing key, throws and
    /// names the key as its four characters.
    /// </summary>
    internal static unsafe Int32 ajf(Photoshop.Action.Descriptor * self, UInt32 key)
    {
        Int16 error = Photoshop.ActionDescriptorSuite.GetInteger(*(IntPtr *)self, key, out Int32 value);
        if (error != 0)
        {
            string name = new string(new[] { (char)(key >> 24), (char)((key >> 16) & 255), (char)((key >> 8) & 255), (char)(key & 255) });
            throw new KeyNotFoundException($"The descriptor has no integer '{name}' (error {error}).");
        }

        return value;
    }
}
