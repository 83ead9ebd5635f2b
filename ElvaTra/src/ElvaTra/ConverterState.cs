namespace ElvaTra
{
    /// <summary>
    /// The states of an AVI export, polled by the export dialog.
    /// </summary>
    public enum ConverterState
    {
        Initializing,
        Ready,
        Converting,
        Error,
        Finished,
        Stoped
    }
}
