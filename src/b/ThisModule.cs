namespace b
{
    /// <summary>
    /// Only typeof(ThisModule).Module is used: it names the module that method tokens resolve in.
    /// </summary>
    internal class ThisModule
    {
    }
}
