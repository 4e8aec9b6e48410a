namespace b
{
    using System;

    /// <summary>
    /// Thrown when cleaning up after a failed load fails too: the inner exception is the first
    /// cause, NestedException the cleanup's own.
    /// </summary>
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        internal ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
        {
            NestedException = nestedException;
        }

        internal Exception NestedException { get; }
    }
}
