/// <summary>
/// The native start stage, which ayn sets to initializing and then to initialized.
/// </summary>
internal enum __scrt_native_startup_state
{
    uninitialized,
    initializing,
    initialized
}
