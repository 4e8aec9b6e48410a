/*
 * How far one start step has got; ayn sets Started, then Finished.
 */
namespace b
{
    internal enum Progress
    {
        NotStarted,
        Started,
        Finished
    }
}
