/*
 * Callback taking one WPF Size value and returning nothing to its caller.
 */
namespace Win
{
    public delegate void CompressDimensionsCallback(System.Windows.Size size);
}
