/*
 * Exception for a failed module load, built with or without the exception that caused it.
 */
namespace b
{
    using System;

    internal class ModuleLoadException : Exception
    {
        internal ModuleLoadException(string message) : base(message)
        {
        }

        internal ModuleLoadException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
