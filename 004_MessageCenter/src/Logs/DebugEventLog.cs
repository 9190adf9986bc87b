namespace MessageCenter.Logs
{
    /// <summary>
    /// Debug implementation of EventLog.
    /// </summary>
    internal sealed class DebugEventLog : EventLog
    {
        /// <summary>
        /// Do nothing.
        /// </summary>
        /// <inheritdoc /> 
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal override void Add(Event @event, bool isSynchronous) { /* no op */ }

        /// <summary>
        /// Do nothing.
        /// </summary>
        internal override void Add(ErrorEvent @event) { /* no op */ }

        /// <summary>
        /// Do nothing.
        /// </summary>
        /// <inheritdoc /> 
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal override void Flush(bool isSynchronous) { /* no op */ }
    }
}
