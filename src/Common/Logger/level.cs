/*
 * Event log severities, numbered from 0; Program writes its entry at info.
 */
namespace Common.Logger
{
    internal enum level
    {
        debug,
        info,
        error
    }
}
